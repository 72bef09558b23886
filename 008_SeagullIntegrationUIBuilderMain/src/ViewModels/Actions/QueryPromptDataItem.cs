using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Properties;
using BarTender.Services.Integrations.Actions;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.XtraEditors.DXErrorProvider;
using Seagull.Framework.Undo;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
	/// <summary>
	/// Represents QueryPromptData item to be viewed in a grid
	/// </summary>
	public class QueryPromptDataItem : PropertyChangedBase, IDXDataErrorInfo, IHasBindingListParentData
	{
		/// <summary>
		/// Set by both constructors so a new or loaded row shows no errors; the first write through
		/// any setter clears it and turns on name checks from then on.
		/// </summary>
		private bool _suppressValidation;
		private QueryPromptData _queryPromptData;
		/// <summary>
		/// Name held before the latest assignment, used to re-check lower rows that may have
		/// stopped being duplicates.
		/// </summary>
		private string _oldName;

		#region IHasBindingListParentData Members

		/// <summary>
		///		Gets or sets the parent
		/// </summary>
		public object Parent { get; set; }

		/// <summary>
		///		Gets or sets the index of the item within the container
		/// </summary>
		public int Index { get; set; }

		#endregion

		private UndoRedoOperation UndoRedoOperation
		{
			// Resolved from the container on each access rather than kept in a field.
			get { return IoC.Get<UndoRedoOperation>(); }
		}

		/// <summary>
		///		Creates an instance of this class
		/// </summary>
		public QueryPromptDataItem()
		{
			_suppressValidation = true;
			_queryPromptData = new QueryPromptData();
 		}

		/// <summary>
		///		Creates an instance of this class
		/// </summary>
		/// <param name="queryPromptData">Query Prompt Data</param>
		public QueryPromptDataItem(QueryPromptData queryPromptData)
		{
			_suppressValidation = true;
			_queryPromptData = queryPromptData;
		}

		#region properties

		/// <summary>
		///		Gets or sets the query name
		/// </summary>
		public string Name
		{
			get { return _queryPromptData.Name; }
			set
			{
				if (_suppressValidation)
				{
					_suppressValidation = false;
				}
	
	            UndoRedoOperation.SubmitAndExecute(Name, value, settingValue =>
	                                              	{
														// Captured inside the action so undo and redo also
														// record the name being replaced.
														_oldName= _queryPromptData.Name;
														_queryPromptData.Name = settingValue;
														NotifyOfPropertyChange(() => Name);
	                                              	}, true, false);
			}
		}

		/// <summary>
		///		Gets or sets the value of this query prompt data item
		/// </summary>
		public string Value
		{
			get { return _queryPromptData.Value; }
			set
			{
				if (_suppressValidation)
				{
					_suppressValidation = false;
				}
	
	            UndoRedoOperation.SubmitAndExecute(Value, value, settingValue =>
	                                              	{
	                                              		_queryPromptData.Value = settingValue;
														NotifyOfPropertyChange(() => Value);
	                                              	}, true, false);
			}
		}

		/// <summary>
		///		Gets or sets the user prompt
		/// </summary>
		public string UserPrompt
		{
			get { return _queryPromptData.UserPrompt; }
			set
			{
				if (_suppressValidation)
				{
					_suppressValidation = false;
				}
	
	            UndoRedoOperation.SubmitAndExecute(UserPrompt, value, settingValue =>
	                                              	{
														_queryPromptData.UserPrompt = settingValue;
														NotifyOfPropertyChange(() => UserPrompt);
	                                              	}, true, false);
			}
		}

		/// <summary>
		///		Gets or sets the default reply
		/// </summary>
		public string DefaultReply
		{
			get { return _queryPromptData.DefaultReply; }
			set
			{
				if (_suppressValidation)
				{
					_suppressValidation = false;
				}
	
	            UndoRedoOperation.SubmitAndExecute(DefaultReply, value, settingValue =>
	                                              	{
														_queryPromptData.DefaultReply = settingValue;
														NotifyOfPropertyChange(() => DefaultReply);
	                                              	}, true, false);
			}
		}
		
      
        /// <summary>
        ///		Notifies of property error
        /// </summary>
        public void NotifyNameFieldPropertyError()
        {
            NotifyOfPropertyChange(() => Name);
        }


        #endregion

        #region error provider

        private void GetNamePropertyError(ErrorInfo info)
		{
			if (_suppressValidation)
			{
				return;
			}

			// Null and empty names are both rejected; a name of only spaces passes this check.
			if (string.IsNullOrEmpty(Name))
			{
				info.ErrorText = Resources.PrintAction_QueryPromptsOptions_NameIsEmpty;
				info.ErrorType = ErrorType.Critical;
				return;
			}

			var parent = Parent as GridControlBindingList<QueryPromptDataItem>;
			if (parent != null)
			{
				// Look up and check if there is any names duplicated
				for (var i = 0; i < Index; i++)
				{
					if (parent[i].Name == Name)
					{
						info.ErrorText = Resources.PrintAction_QueryPromptsOptions_DuplicateName;
						info.ErrorType = ErrorType.Critical;
						break;
					}
				}

				// Look down for duplicates
				for (var i = Index + 1; i < parent.Count; i++)
				{
					if (Name == parent[i].Name)
					{
						parent[i].NotifyNameFieldPropertyError();
					}

					if (_oldName == parent[i].Name)
					{
						parent[i].NotifyNameFieldPropertyError();
					}
				}
			}
		}

		void IDXDataErrorInfo.GetError(ErrorInfo info)
		{
			GetNamePropertyError(info);
		}

		void IDXDataErrorInfo.GetPropertyError(string propertyName, ErrorInfo info)
		{
			// Only the Name column is ever validated.
			if (propertyName == "Name")
			{
				GetNamePropertyError(info);
			}
		}

        #endregion
    }
}
