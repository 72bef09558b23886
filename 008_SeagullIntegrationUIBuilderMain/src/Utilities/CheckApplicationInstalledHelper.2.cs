using Seagull.BtSystem.Support;
using System;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
	/// <summary>
	/// This class checks whether a Seagull application is installed on user's machine
	/// </summary>
	internal class CheckApplicationInstalledHelper
	{
		public bool this[string applicationName]
		{
			get
			{
				if (string.IsNullOrEmpty(applicationName))
				{
					return false;
				}

				// Only the text before the first space is checked, so "Name Extra" is looked up as
				// "Name".
				return SeagullAppManager.IsInstalled(applicationName.Split(' ')[0]);
			}
		}
	}
}
