/*
 * Supplies XAML with a static map from the two maintenance-task frequency values to their
 * localized display strings. ProvideValue and GetEnumList both return the same shared dictionary
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Markup;
using Seagull.BtSystem;

namespace Seagull.Administration.Module.SystemDb.MarkupExtensions
{
	internal class MaintenanceTaskFrequencyToStringExtension : MarkupExtension
	{
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return GetEnumList();
		}

		public Dictionary<object, string> GetEnumList()
		{
			return _dict;
		}

		/// <summary>
		/// Built once, at type initialization, so the resource strings are read then and later
		/// culture changes do not refresh them.
		/// </summary>
		private static Dictionary<object, string> _dict = new Dictionary<object, string>
		{
			{ DataServiceMaintenanceTasksTaskFrequencyType.Daily, Properties.Resources.DataServiceMaintenanceTasksTaskFrequencyType_Daily },
			{ DataServiceMaintenanceTasksTaskFrequencyType.Weekly, Properties.Resources.DataServiceMaintenanceTasksTaskFrequencyType_Weekly },
		};
	}
}
