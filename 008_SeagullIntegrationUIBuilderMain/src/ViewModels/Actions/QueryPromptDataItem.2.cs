/*
 * Wraps a QueryPromptData record as an editable grid row whose four string properties write
 * through to that record. Each setter sends its change through the UndoRedoOperation fetched from
 * IoC, passing the current and new value and a lambda that stores the value and raises change
 * notification. Validation through DevExpress IDXDataErrorInfo checks only Name: it must be
 * non-empty and must not match an earlier row in the parent binding list. Validation stays off
 * until the first setter call, so newly built rows show no errors. When a name is checked, later
 * rows that share the new or previous name are re-notified so their own duplicate state is
 * recomputed.
 */
using System.Linq.Expressions;
using Caliburn.Micro;
using DevExpress.XtraEditors.DXErrorProvider;
using Seagull.Framework.Undo;
using Seagull.IntegrationUI.Builder.Main.Properties;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
	public class QueryPromptDataItem : PropertyChangedBase, IDXDataErrorInfo, IHasBindingListParentData
	{
		/// <summary>
		/// True from construction until any property setter runs; while true, GetNamePropertyError
		/// reports nothing.
		/// </summary>
		private bool _suppressValidation;
		private QueryPromptData _queryPromptData;
		/// <summary>
		/// Name held before the latest Name change, so later rows that matched the old name can be
		/// re-notified and drop a stale duplicate error.
		/// </summary>
		private string _oldName;

		/// <summary>
		/// The duplicate check needs Parent to be a GridControlBindingList of these items and Index
		/// to be this row's position in it.
		/// </summary>
		public object Parent { get; set; }
		public int Index { get; set; }
		
		public QueryPromptDataItem()
		{
			_suppressValidation = true;
			_queryPromptData = new QueryPromptData();
		}

		public QueryPromptDataItem( QueryPromptData queryPromptData )
		{
			_suppressValidation = true;
			_queryPromptData = queryPromptData;
		}

		public string Name
		{
			get { return _queryPromptData.Name; }
			set
			{
				if( _suppressValidation )
				{
					_suppressValidation = false;
				}
				UndoRedoOperation.SubmitAndExecute( Name, value, ( settingValue ) =>
				{
					// Captured inside the lambda, before the overwrite, so it records the name as
					// it was when this change was applied.
					_oldName = _queryPromptData.Name;
					_queryPromptData.Name = settingValue;
					NotifyOfPropertyChange( () => Name );
				}, true );
			}
		}

		public string Value
		{
			get { return _queryPromptData.Value; }
			set
			{
				if( _suppressValidation )
				{
					_suppressValidation = false;
				}
				UndoRedoOperation.SubmitAndExecute( Value, value, ( settingValue ) =>
				{
					_queryPromptData.Value = settingValue;
					NotifyOfPropertyChange( () => Value );
				}, true );
			}
		}

		public string UserPrompt
		{
			get { return _queryPromptData.UserPrompt; }
			set
			{
				if( _suppressValidation )
				{
					_suppressValidation = false;
				}
				UndoRedoOperation.SubmitAndExecute( UserPrompt, value, ( settingValue ) =>
				{
					_queryPromptData.UserPrompt = settingValue;
					NotifyOfPropertyChange( () => UserPrompt );
				}, true );
			}
		}

		public string DefaultReply
		{
			get { return _queryPromptData.DefaultReply; }
			set
			{
				if( _suppressValidation )
				{
					_suppressValidation = false;
				}
				UndoRedoOperation.SubmitAndExecute( DefaultReply, value, ( settingValue ) =>
				{
					_queryPromptData.DefaultReply = settingValue;
					NotifyOfPropertyChange( () => DefaultReply );
				}, true );
			}
		}

		/// <summary>
		/// Called by an earlier row to raise a Name change here, so the grid asks this row for its
		/// error again.
		/// </summary>
		public void NotifyNameFieldPropertyError()
		{
			NotifyOfPropertyChange( () => Name ); 
		}

		private void GetNamePropertyError( ErrorInfo info )
		{
			if( _suppressValidation )
			{
				return;
			}

			if( string.IsNullOrEmpty( Name ) )
			{
				info.ErrorText = Resources.PrintAction_QueryPromptsOptions_NameIsEmpty;
				info.ErrorType = ErrorType.Critical;
				return;
			}

			// When Parent is any other type or null, only the empty-name rule applies.
			var queryPromptDataItems = Parent as GridControlBindingList<QueryPromptDataItem>;
			if( queryPromptDataItems != null )
			{
				// Only earlier rows count: with names A, B, A at indexes 0, 1, 2, row 2 is marked
				// as a duplicate and row 0 is not.
				for( var i = 0; i < Index; i++ )
				{
					if( queryPromptDataItems[i].Name == Name )
					{
						info.ErrorText = Resources.PrintAction_QueryPromptsOptions_DuplicateName;
						info.ErrorType = ErrorType.Critical;
						break;
					}
				}

				// Later rows are not judged here but re-notified instead; renaming row 0 from A to
				// C notifies row 2, which still holds the old name A, so its duplicate error can
				// clear.
				for( var i = Index + 1; i < queryPromptDataItems.Count; i++ )
				{
					if( Name == queryPromptDataItems[i].Name )
					{
						queryPromptDataItems[i].NotifyNameFieldPropertyError();
					}

					if( _oldName == queryPromptDataItems[i].Name )
					{
						queryPromptDataItems[i].NotifyNameFieldPropertyError();
					}
				}
			}
		}

		/// <summary>
		/// Whole-row errors and field errors both come only from the Name rule.
		/// </summary>
		void IDXDataErrorInfo.GetError( ErrorInfo info ) //Whole row
		{
			GetNamePropertyError( info );
		}

		void IDXDataErrorInfo.GetPropertyError( string propertyName, ErrorInfo info ) //When fields changed individually
		{
			if( propertyName == "Name" )
			{
				GetNamePropertyError( info );
			}
		}

		/// <summary>
		/// Resolved from IoC on each access.
		/// </summary>
		private UndoRedoOperation UndoRedoOperation
		{
			get { return IoC.Get<UndoRedoOperation>(); }
		}
	}
}
