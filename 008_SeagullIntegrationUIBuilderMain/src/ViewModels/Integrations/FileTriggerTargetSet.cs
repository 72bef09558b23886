/*
 * Holds two folder path strings for a file trigger as plain auto-properties, with no change
 * notification or validation of the paths.
 */
using System.Windows;
using System.Diagnostics.Contracts;

using Caliburn.Micro;

using Ninject;

using Seagull.Framework;
using Seagull.Framework.Logging;
using Seagull.Framework.Exceptions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
	internal class FileTriggerTargetSet
	{
        public string MoveFolder
        {
            get;
            set;
        }

        public string FailureFolder
        {
            get;
            set;
        }
	}
}
