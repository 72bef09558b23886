namespace Seagull.Administration.Common
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;  
    using System.Linq;    
    using System.Threading;
    using System.Windows;
    using System.Windows.Interop;    
    using Seagull.BtSystem.UI;
    using Seagull.BtSystem.Support;
    
    /// <summary>
    /// Wrapper for system database wizard. Encapsulate installer executable, manage
    /// its instance, fire events when wizard is executed. Calculate window position
    /// to be displayed above Seagull main window.
    /// </summary>
    public class SystemDatabaseWizardHelper
    {
        private const string _languageParam = "/Language={0}";
        private const string _parentHwndParam = "/ParentHWND={0}";
        private const string _enableMaintenanceParam = "/EnableMaintenance=True";
        private const string _doUpgradeParam = "/Upgrade";

        private Process _wizardProcess;

        /// <summary>
        /// Generated when "System Database" wizard process starts.
        /// </summary>
        public event EventHandler BeginWizard;

        /// <summary>
        /// Generated when "System Database" wizard process ends.
        /// </summary>
        public event EventHandler EndWizard;

        /// <summary>
        /// Displays "System Database" wizard window in modal mode.
        /// </summary>
        /// <param name="isUpgrade">Indicates whether wizard is triggered with or without automatic upgrade flag.</param>
        public void ShowWizard(bool isUpgrade = false)
        {
            // Launch failures raised as SeagullMessageException are swallowed, so no wizard starts
            // and no Exited handler is attached.
            try
            {
                // Building the arguments reads the WPF main window, so ShowWizard must run on the
                // UI thread.
                var wizardParams = PrepareWizardParams(isUpgrade).ToList();
                OnBeginWizard();
                _wizardProcess = SeagullAppManager.LaunchDatabaseWizardProcess(wizardParams.ToArray());

                if (_wizardProcess != null)
                {
                    // Without EnableRaisingEvents the Exited handler never fires and EndWizard is
                    // never raised.
                    _wizardProcess.EnableRaisingEvents = true;
                    _wizardProcess.Exited += OnWizardProcessExited;
                }
                else
                {
                    OnEndWizard();
                }
            }
            catch (SeagullMessageException)
            {
                OnEndWizard();
            }
        }

        private IEnumerable<string> PrepareWizardParams(bool doUpgradeMode)
        {
            var args = new List<string>();
            var currentLanguage = Thread.CurrentThread.CurrentUICulture.Name;

            // An empty culture name, as for the invariant culture, leaves out the language
            // argument.
            if (!String.IsNullOrWhiteSpace(currentLanguage))
            {
                args.Add(String.Format(_languageParam, currentLanguage));
            }

            var mainWindowInterop = new WindowInteropHelper(Application.Current.MainWindow);
            args.Add(String.Format(_parentHwndParam, mainWindowInterop.Handle.ToInt32()));

            // Exactly one of the upgrade and maintenance flags is always passed.
            if (doUpgradeMode)
            {
                args.Add(_doUpgradeParam);
            }
            else
            {
                args.Add(_enableMaintenanceParam);
            }

            return args;
        }

        /// <summary>
        /// Exited is raised on a thread-pool thread, so EndWizard handlers must marshal to the UI
        /// thread themselves.
        /// </summary>
        private void OnWizardProcessExited(object sender, EventArgs e)
        {
            _wizardProcess.Exited -= OnWizardProcessExited;
            // Close releases the process resources, and the field keeps the closed object until
            // the next launch.
            _wizardProcess.Close();

            OnEndWizard();
        }

        private void OnBeginWizard()
        {
            if (BeginWizard != null)
            {
                BeginWizard(this, new EventArgs());
            }
        }

        private void OnEndWizard()
        {
            if (EndWizard != null)
            {
                EndWizard(this, new EventArgs());
            }
        }
    }
}
