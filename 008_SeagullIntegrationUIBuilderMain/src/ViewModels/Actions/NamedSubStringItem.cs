/*
 * Holds one name/value row of a grid-edited collection of named substrings and reports errors on
 * its name through the DevExpress IDXDataErrorInfo interface. Edits to Name and Value go through
 * the UndoRedoOperation resolved from IoC on each access. Name checks rely on Parent being the
 * owning GridControlBindingList and Index being the row's position in it.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.Remoting.Messaging;
using Caliburn.Micro;
using DevExpress.XtraEditors.DXErrorProvider;
using Seagull.Framework;
using Seagull.Framework.Serialization;
using Seagull.Framework.Undo;
using Seagull.Framework.Utility;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using PropertyChangedBase = Caliburn.Micro.PropertyChangedBase;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
	public class NamedSubStringItem : PropertyChangedBase, IDXDataErrorInfo, IHasBindingListParentData
	{
		#region Privat Fields
		/// <summary>
		/// Set by both constructors and cleared by the first assignment to Name or Value; while it
		/// is set, name validation reports nothing. The pair constructor assigns Name, so only
		/// items from the parameterless constructor stay unvalidated until first edited.
		/// </summary>
		private bool _suppressValidation;
		/// <summary>
		/// The name before the latest change, kept so validation can also refresh later rows that
		/// clashed with it.
		/// </summary>
		private string _oldName;
		private string _name;
		private string _value;
		#endregion

		public object Parent { get; set; }
		public int Index { get; set; }

		public NamedSubStringItem()
		{
			_suppressValidation = true;
		}

		public NamedSubStringItem(KeyValuePair<string, SerializableString> itemPair)
		{
			_suppressValidation = true;
			Name = itemPair.Key;
			Value = (string)itemPair.Value;
		}

		public string Name
		{
			get { return _name; }
			set
			{
				if (_suppressValidation)
					_suppressValidation = false;

				UndoRedoOperation.SubmitAndExecute(Name, value,
					settingValue =>
					{
						_oldName = _name;
						_name = settingValue;
						NotifyOfPropertyChange(() => Name);
					});
			}
		}

		/// <summary>
		/// The field holds control characters as real characters. The getter escapes them for
		/// display, the setter unescapes input before storing, and RealValue returns the stored
		/// form.
		/// </summary>
		public string Value
		{
			get { return CharacterAssistantConverter.EscapeControlChars(_value, null, true); }
			set
			{
				if (_suppressValidation)
					_suppressValidation = false;

				UndoRedoOperation.SubmitAndExecute(Value, value,
					settingValue =>
					{
						_value = CharacterAssistantConverter.UnescapseControlChars(settingValue, true);
						NotifyOfPropertyChange(() => Value);
					});
			}
		}

		public string RealValue {  get { return _value; } }

		public void NotifyNameFieldPropertyError()
		{
			NotifyOfPropertyChange(() => Name);
		}

		private void GetNamePropertyError(ErrorInfo info)
		{
			if (_suppressValidation) return;

			if (string.IsNullOrEmpty(Name))
			{
				info.ErrorText = Resources.PrintAction_NameSubStringOptions_NameIsEmpty;
				info.ErrorType = ErrorType.Critical;
			}
			else
			{
				var parent = Parent as GridControlBindingList<NamedSubStringItem>;
				if (parent != null)
				{
					// Only earlier rows mark this one, so of rows named A, B, A only the third
					// gets the duplicate error.
					for (int i = 0; i < Index; i++)
					{
						if (parent[i].Name == Name)
						{
							info.ErrorText = Resources.PrintAction_NameSubStringOptions_DuplicateName;
							info.ErrorType = ErrorType.Critical;
							break;
						}
					}

					// Later rows sharing the new or the old name are told to re-raise their Name
					// change, so their own check runs again and the error moves or clears.
					for (int i = Index + 1; i < parent.Count; i++)
					{
						if (Name == parent[i].Name)
							parent[i].NotifyNameFieldPropertyError();

						if (_oldName == parent[i].Name)
							parent[i].NotifyNameFieldPropertyError();
					}
				}
			}
		}

		void IDXDataErrorInfo.GetError(ErrorInfo info)
		{
			GetNamePropertyError(info);
		}
		private UndoRedoOperation UndoRedoOperation
		{
			get { return IoC.Get<UndoRedoOperation>(); }
		}
		void IDXDataErrorInfo.GetPropertyError(string propertyName, ErrorInfo info)
		{
			if(propertyName == "Name")
				GetNamePropertyError(info);
		}
	}
}
