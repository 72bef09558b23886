/*
 * Wraps a print action model as a view model whose print-setting flags can be undone. Each public
 * setter submits the current model value, the new value and a private setter to the undo
 * operation, which runs that setter now and again on undo or redo. The private setters write the
 * model and raise change notifications. Turning print data off also clears two dependent flags,
 * and undo restores them.
 */
using System;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
	public abstract class PrintActionViewModelBase : ActionViewModelBase
	{
		/// <summary>
		/// Getters and private setters go straight to this model, so the view model keeps no copy
		/// of any flag.
		/// </summary>
		private PrintActionBase _printActionBase;

		public abstract string ResponseVariable
		{
			get;
			set;
		}

		public PrintActionViewModelBase(PrintActionBase printActionBase, IntegrationViewModelBase integrationViewModel)
			: base(printActionBase, integrationViewModel)
		{
			this._printActionBase = printActionBase;
		}

		#region Properties (Integration Settings)

		public bool ReturnPrintData
		{
			get { return this._printActionBase.ReturnPrintData; }
			set
			{
				UndoRedoOperation undoOperation = this.UndoRedoOperation;
				// The current value is read before the change so it can be submitted as the old
				// value. Undo and redo replay through the same private setter; undo also puts back
				// the summary and label data that clearing print data cleared.
				bool returnPrintSummary = this.ReturnPrintSummary;
				bool returnLabelData = this.ReturnLabelData;
				// The old value comes first and the new value second, and the lambda runs once now
				// and again on each undo or redo with whichever value applies.
				undoOperation.SubmitAndExecute<bool>(this.ReturnPrintData, value, settingValue =>
				{
					this.ReturnPrintData_set(settingValue);
					// Only an undo passes a value other than the one being set. For example,
					// setting false while summary is true clears summary; undo then passes true
					// and restores the captured true. A redo passes false again, so both flags are
					// cleared once more.
					if (settingValue != value)
					{
						this.ReturnPrintSummary_set(returnPrintSummary);
						this.ReturnLabelData_set(returnLabelData);
					}
				}, true, false);
			}
		}

		public bool ReturnPrintSummary
		{
			get { return this._printActionBase.ReturnPrintSummary; }
			set
			{
				UndoRedoOperation undoOperation = this.UndoRedoOperation;
				// These simple flags follow the same pattern, and their setters touch nothing
				// else.
				undoOperation.SubmitAndExecute<bool>(this.ReturnPrintSummary, value, new Action<bool>(this.ReturnPrintSummary_set), true, false);
			}
		}

		public bool ReturnLabelData
		{
			get { return this._printActionBase.ReturnLabelData; }
			set
			{
				UndoRedoOperation undoOperation = this.UndoRedoOperation;
				undoOperation.SubmitAndExecute<bool>(this.ReturnLabelData, value, new Action<bool>(this.ReturnLabelData_set), true, false);
			}
		}

		public bool ReturnChecksum
		{
			get { return this._printActionBase.ReturnChecksum; }
			set
			{
				UndoRedoOperation undoOperation = this.UndoRedoOperation;
				undoOperation.SubmitAndExecute<bool>(this.ReturnChecksum, value, new Action<bool>(this.ReturnChecksum_set), true, false);
			}
		}

		public bool WaitForCompletion
		{
			get { return this._printActionBase.WaitForCompletion; }
			set
			{
				UndoRedoOperation undoOperation = this.UndoRedoOperation;
				undoOperation.SubmitAndExecute<bool>(this.WaitForCompletion, value, new Action<bool>(this.WaitForCompletion_set), true, false);
			}
		}

		#endregion

		#region Setters

		/// <summary>
		/// Every write to these flags goes through these methods, so execute, undo and redo all
		/// update the model and notify in the same way.
		/// </summary>
		private void ReturnPrintData_set(bool settingValue)
		{
			this._printActionBase.ReturnPrintData = settingValue;
			base.NotifyOfPropertyChange(() => this.ReturnPrintData);

			// Turning print data off also clears summary and label data, within the same undo
			// step. Turning it back on leaves both off.
			if (!settingValue)
			{
				this.ReturnPrintSummary_set(false);
				this.ReturnLabelData_set(false);
			}
		}

		private void ReturnPrintSummary_set(bool settingValue)
		{
			this._printActionBase.ReturnPrintSummary = settingValue;
			base.NotifyOfPropertyChange(() => this.ReturnPrintSummary);
		}

		private void ReturnLabelData_set(bool settingValue)
		{
			this._printActionBase.ReturnLabelData = settingValue;
			base.NotifyOfPropertyChange(() => this.ReturnLabelData);
		}

		private void ReturnChecksum_set(bool settingValue)
		{
			this._printActionBase.ReturnChecksum = settingValue;
			base.NotifyOfPropertyChange(() => this.ReturnChecksum);
		}

		private void WaitForCompletion_set(bool settingValue)
		{
			this._printActionBase.WaitForCompletion = settingValue;
			base.NotifyOfPropertyChange(() => this.WaitForCompletion);
			// Bindings on the abstract ResponseVariable are also told to re-read it whenever this
			// flag changes.
			base.NotifyOfPropertyChange(() => this.ResponseVariable);
		}

		#endregion
	}
}
