/*
 * Translates the two system-database size enums to localized display text and back for WPF
 * bindings. A static constructor fills two lookup tables once. Convert picks a table by the
 * runtime type of the value. ConvertBack searches the item texts first and then the category texts
 * for an exact string match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Seagull.Administration.Module.SystemDb.Properties;
using Seagull.Administration.Module.SystemDb.ViewModels;
using Seagull.Wpf.ValueConverters;

namespace Seagull.Administration.Module.SystemDb.ValueConverters
{
	public class SystemDbCategoryEnumsToStringConverter : ValueConverterBase
	{
		private const string _resourceAssembly = "Seagull.Administration.Module.SystemDb";
		private const string _resourceDict = "Resources";

		/// <summary>
		/// The tables store boxed enum keys, so a lookup matches only the same enum type and
		/// member. The resource strings are captured once, when the type is initialized.
		/// </summary>
		[Localizable(false)]
		static SystemDbCategoryEnumsToStringConverter()
		{
			_sizeItems = new Dictionary<object, string>
			{
				{ SystemDbSizeItems.ApplicationMessages, Resources.SystemDbSizeItems_ApplicationMessages },
				{ SystemDbSizeItems.DatabaseFile, Resources.SystemDbSizeItems_DatabaseFile },
				{ SystemDbSizeItems.GlobalFieldData, Resources.SystemDbSizeItems_GlobalFieldData },
				{ SystemDbSizeItems.LibrarianData, Resources.SystemDbSizeItems_LibrarianData },
				{ SystemDbSizeItems.PrintJobBarTenderDocs, Resources.SystemDbSizeItems_PrintJobBarTenderDocs },
				{ SystemDbSizeItems.PrintJobPrintedItemImages, Resources.SystemDbSizeItems_PrintJobPrintedItemImages },
				{ SystemDbSizeItems.PrintJobTemplateData, Resources.SystemDbSizeItems_PrintJobTemplateData },
				{ SystemDbSizeItems.PrintJobTotal, Resources.SystemDbSizeItems_PrintJobTotal },
				{ SystemDbSizeItems.PrinterMaestroData, Resources.SystemDbSizeItems_PrinterMaestroData },
				{ SystemDbSizeItems.TransactionLog, Resources.SystemDbSizeItems_TransactionLog },
				{ SystemDbSizeItems.Integrations, Resources.SystemDbSizeItems_Integrations },
			};
			_sizeCategories = new Dictionary<object, string>
			{
				{ SystemDbSizeCategories.SystemDbFiles, Resources.SystemDbSizeCategories_SystemDbFiles },
				{ SystemDbSizeCategories.SystemDbTables, Resources.SystemDbSizeCategories_SystemDbTables },
			};
		}

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Dispatch uses the exact runtime type. Any other type, including a plain integer,
			// yields DependencyProperty.UnsetValue, so the binding uses its fallback instead of
			// showing a wrong string.
			var type = value.GetType();
			if (type == typeof(SystemDbSizeItems))
			{
				return ConvertSystemDbSizeItems((SystemDbSizeItems)value);
			}
			if (type == typeof(SystemDbSizeCategories))
			{
				return ConvertSystemDbSizeCategories((SystemDbSizeCategories)value);
			}
			return DependencyProperty.UnsetValue;
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var stringValue = value as string;

			object targetValue;
			// When no text matches, FirstOrDefault returns a default pair whose Key is null, which
			// the next check detects. If one text appeared in both tables, the item wins.
			targetValue = _sizeItems.FirstOrDefault(x => x.Value == stringValue).Key;
			if (targetValue != null) return targetValue;
			targetValue = _sizeCategories.FirstOrDefault(x => x.Value == stringValue).Key;
			// Returns null when neither table holds the text, including when the value is not a
			// string.
			return targetValue;
		}

		private string ConvertSystemDbSizeItems(SystemDbSizeItems item)
		{
			object key = item;
			// An enum member missing from the table gives null rather than throwing, for example a
			// value cast from an undefined number.
			if (_sizeItems.ContainsKey(key)) return _sizeItems[key];
			return null;
		}
		private string ConvertSystemDbSizeCategories(SystemDbSizeCategories category)
		{
			object key = category;
			if (_sizeCategories.ContainsKey(key)) return _sizeCategories[key];
			return null;
		}
		private static Dictionary<object, string> _sizeItems;
		private static Dictionary<object, string> _sizeCategories;
	}
}
