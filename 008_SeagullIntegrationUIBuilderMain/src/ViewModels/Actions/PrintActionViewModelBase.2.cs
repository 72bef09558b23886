/*
 * View-model layer over a PrintActionBase that exposes its return flags (print data, print
 * summary, label data, checksum) as bindable properties. Each setter hands the current value, the
 * new value and an apply lambda to UndoRedoOperation.SubmitAndExecute. The lambda writes the flag
 * into the wrapped action and raises NotifyOfPropertyChange so bound controls refresh.
 * ReturnPrintData is the only setter that touches other flags.
 */
using System.Windows;
using System.Windows.Interactivity;
using System.Linq.Expressions;

using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;

using Seagull.Framework.Undo;

using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;

using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Flyouts;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Forms;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Messages;
using Seagull.IntegrationUI.Builder.Main.Views.Controls;
using Seagull.IntegrationUI.Builder.Main.Utilities;


namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public abstract class PrintActionViewModelBase : ActionViewModelBase
    {
        /// <summary>
        /// Same object the base constructor receives, kept with its PrintActionBase type so the
        /// typed return flags can be read and written without casting.
        /// </summary>
        private PrintActionBase _printActionBase;

        public PrintActionViewModelBase(PrintActionBase printActionBase,
            ActionGroupViewModel parentActionGroupViewModel,
            IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(printActionBase, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _printActionBase = printActionBase;
        }

        public bool ReturnPrintData
        {
            get
            {
                return _printActionBase.ReturnPrintData;
            }
            set
            {
                // Both dependent flags are captured once, before the change is submitted, so the
                // lambda can put back exactly what was set at that moment.
                bool previousPrintSummary = this.ReturnPrintSummary;
                bool previousLabelData = this.ReturnLabelData;
                // The lambda tells the two directions apart by comparing settingValue with value.
                // Example: print data true, summary true, label data false; setting false applies
                // false and clears both. A later run with true takes the else branch and restores
                // summary true and label data false. Turning print data on changes neither
                // dependent flag.
                UndoRedoOperation.SubmitAndExecute(this.ReturnPrintData, value, (settingValue) =>
                {
                    _printActionBase.ReturnPrintData = settingValue;
                    this.NotifyOfPropertyChange(() => this.ReturnPrintData);

                    // The summary and label data are only returned alongside print data, so
                    // clearing print data also clears both. Both are restored when this change is
                    // undone; the checksum setting stays independent.
                    if (settingValue == value)
                    {
                        if (!settingValue)
                        {
                            _printActionBase.ReturnPrintSummary = false;
                            _printActionBase.ReturnLabelData = false;
                        }
                    }
                    else
                    {
                        _printActionBase.ReturnPrintSummary = previousPrintSummary;
                        _printActionBase.ReturnLabelData = previousLabelData;
                    }
                    // Both notifications fire on every run of the lambda, because either branch
                    // may have changed the values these getters read.
                    this.NotifyOfPropertyChange(() => this.ReturnPrintSummary);
                    this.NotifyOfPropertyChange(() => this.ReturnLabelData);
                });
            }
        }

        public bool ReturnPrintSummary
        {
            get
            {
                return _printActionBase.ReturnPrintSummary;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ReturnPrintSummary, value, (settingValue) =>
                {
                    _printActionBase.ReturnPrintSummary = settingValue;
                    this.NotifyOfPropertyChange(() => this.ReturnPrintSummary);
                });
            }
        }

        public bool ReturnLabelData
        {
            get
            {
                return _printActionBase.ReturnLabelData;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ReturnLabelData, value, (settingValue) =>
                {
                    _printActionBase.ReturnLabelData = settingValue;
                    this.NotifyOfPropertyChange(() => this.ReturnLabelData);
                });
            }
        }

        public bool ReturnChecksum
        {
            get
            {
                return _printActionBase.ReturnChecksum;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ReturnChecksum, value, (settingValue) =>
                {
                    _printActionBase.ReturnChecksum = settingValue;
                    this.NotifyOfPropertyChange(() => this.ReturnChecksum);
                });
            }
        }

        /// <summary>
        /// Left abstract so each concrete print action view model decides where this value is
        /// stored.
        /// </summary>
        public abstract string ResponseVariable { get; set; }
    }
}
