using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Caliburn.Micro;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.InsertVariableDialog;
using Seagull.Text.Symbols;
using Seagull.Wpf;
using Seagull.Wpf.Interactivity.Behaviors;
using Seagull.Wpf.Mvvm;
using Seagull.Wpf.ValueConverters;
using Control = System.Windows.Controls.Control;
using TextBox = System.Windows.Controls.TextBox;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
	/// <summary>
	/// Interaction logic for InsertVariableControl.xaml
	/// </summary>
	public partial class InsertVariableControl : LayoutGroup
	{
		/// <summary>Identified the VariableListProvider dependency property</summary>
		public static readonly DependencyProperty VariableListProviderProperty =
			DependencyProperty.RegisterAttached(
				"VariableListProvider",
				typeof(VariableListProvider),
				typeof(InsertVariableControl),
				new FrameworkPropertyMetadata(null,
					FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>Identified the IsTargetWithinKeyBoardFocus dependency property</summary>
		public static readonly DependencyProperty IsTargetWithinKeyBoardFocusProperty =
			DependencyProperty.Register("IsTargetWithinKeyBoardFocus", typeof(bool), typeof(InsertVariableControl),
				new FrameworkPropertyMetadata(true, OnIsTargetWithinKeyBoardFocusChanged));

		/// <summary>Indicating whether select variable button was clicked.</summary>
		private bool IsSetOrSelectedVariableButtonClicked = false;

		/// <summary>
		/// Gets or sets a value indicating whether the target control has the keyboard focus.
		/// </summary>
		public bool IsTargetWithinKeyBoardFocus
		{
			get { return (bool)GetValue(IsTargetWithinKeyBoardFocusProperty); }
			set { SetValue(IsTargetWithinKeyBoardFocusProperty, value); }
		}

		/// <summary>
		/// The control stays visible while the target has focus or while a variable button action
		/// is running. Otherwise it collapses.
		/// </summary>
		private static void OnIsTargetWithinKeyBoardFocusChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			InsertVariableControl currentControl = o as InsertVariableControl;
			if (currentControl != null)
			{
				if ((bool)e.NewValue || currentControl.IsSetOrSelectedVariableButtonClicked)
				{
					currentControl.Visibility = Visibility.Visible;
				}
				else
				{
					// Hide the control while clicked other unrelated buttons on the Dialog
					currentControl.Visibility = Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// Gets or sets the VariableListProvider for the current control.
		/// </summary>
		public VariableListProvider VariableListProvider
		{
			get { return (VariableListProvider)GetValue(VariableListProviderProperty); }
			set { SetValue(VariableListProviderProperty, value); }
		}

		/// <summary>Set the VariableListProvider attached property of a control.</summary>
		/// <param name="element">The UI element of the control.</param>
		/// <param name="value">The VariableListProvider value to set.</param>
		public static void SetVariableListProvider(UIElement element, VariableListProvider value)
		{
			element.SetValue(VariableListProviderProperty, value);
		}

		/// <summary>Gets the VariableListProvider attached property of a control.</summary>
		/// <param name="element">The UI element of the control.</param>
		/// <returns>Returns the VariableListProvider of a control's.</returns>
		public static VariableListProvider GetVariableListProvider(UIElement element)
		{
			return (VariableListProvider)element.GetValue(VariableListProviderProperty);
		}

		/// <summary>
		/// Identified the Target dependency property
		/// </summary>
		public static readonly DependencyProperty TargetProperty =
			DependencyProperty.Register("Target", typeof(Control), typeof(InsertVariableControl),
				new FrameworkPropertyMetadata(null, OnTargetPropertyChanged));

		/// <summary>
		/// Gets or sets the Target for the current control.
		/// </summary>
		public System.Windows.Controls.Control Target
		{
			get { return (System.Windows.Controls.Control)GetValue(TargetProperty); }
			set { SetValue(TargetProperty, value); }
		}

		/// <summary>
		/// AllowSpecialCharacter and ExcludeCRLFHT are read only when Target is assigned, so they
		/// must be set before it. The lost-focus hook closes the symbol form.
		/// </summary>
		private static void OnTargetPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			FrameworkElement targetElement = (FrameworkElement)args.NewValue;
			InsertVariableControl currentControl = sender as InsertVariableControl;
			bool excludeCRLFHT = currentControl != null ? currentControl.ExcludeCRLFHT : true;
			if (currentControl.AllowSpecialCharacter)
			{
				if (targetElement == null)
				{
					return;
				}

				if (targetElement is TextBox)
				{
					AddSpecialCharacterConverter(targetElement, TextBox.TextProperty, excludeCRLFHT);
				}
				else if (targetElement is TextEdit)
				{
					AddSpecialCharacterConverter(targetElement, TextEdit.TextProperty, excludeCRLFHT);
					(targetElement as TextEdit).SelectAllOnGotFocus = false;
				}
				else if (targetElement is ComboBoxEdit)
				{
					AddSpecialCharacterConverter(targetElement, ComboBoxEdit.EditValueProperty, excludeCRLFHT);
				}

				var behaviorCollection = System.Windows.Interactivity.Interaction.GetBehaviors(targetElement);
				if (behaviorCollection != null)
				{
					behaviorCollection.Add(new ControlCharEditorBehavior());
				}
			}

			if (currentControl != null && targetElement != null)
			{
				targetElement.LostKeyboardFocus += currentControl.TargetElement_LostKeyboardFocus;
			}
		}

		/// <summary>
		/// These characters are passed as the converter parameter, so CR, LF and HT are left
		/// unescaped.
		/// </summary>
		private static char[] _skipControlChars = new char[] { '\r', '\n', '\t' }; //Skip CR LF HT in escaping.

		/// <summary>
		/// Swaps the existing binding for a clone that carries SpecialCharactersConverter. A
		/// property without a binding is left alone. A binding that already has a converter throws,
		/// because only one converter fits.
		/// </summary>
		private static void AddSpecialCharacterConverter(FrameworkElement element, DependencyProperty property, bool excludeCRLFHT)
		{
			if (element == null || property == null)
			{
				throw new ArgumentNullException();
			}

			System.Windows.Data.Binding oldBinding = System.Windows.Data.BindingOperations.GetBinding(element, property);
			if (oldBinding == null)
			{
				return;
			}

			System.Windows.Data.Binding newBinding = oldBinding.Clone() as System.Windows.Data.Binding;
			if (newBinding.Converter == null)
			{
				newBinding.Converter = new SpecialCharactersConverter();
				newBinding.ConverterParameter = excludeCRLFHT ? _skipControlChars : null;
				element.SetBinding(property, newBinding);
			}
			else
			{
				throw new NotSupportedException("Converter should be null");
			}
		}

		/// <summary>Gets and sets a value indicating whether the target text should be replaced by new text.</summary>
		public bool ReplaceTargetText { get; set; }

		/// <summary>Gets or sets a value indicating whether allows special character.</summary>
		public bool AllowSpecialCharacter { get; set; }

		/// <summary>Gets or sets a value indicating whether allows readonly variable to select.</summary>
		public bool AllowReadonlyVariables { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether CR LF HT control characters would be 
		/// excluded (not escaped) in data conversion.
		/// </summary>
		public bool ExcludeCRLFHT { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether inserting variable name should
		/// be surrounded by '%' signs.
		/// </summary>
		public bool AddPercentSignsToVariableName { get; set; }

		private SymbolForm _symbolForm = null;
		private bool _keepSymbolFormAlive = false;

		/// <summary>Construct InsertVariableControl instance.</summary>
		public InsertVariableControl()
		{
			this.InitializeComponent();

			// properties initialization
			this.ReplaceTargetText = false;
			this.AllowSpecialCharacter = true;
			this.AllowReadonlyVariables = true;
			this.ExcludeCRLFHT = true;
			this.AddPercentSignsToVariableName = true;
		}

		/// <summary>Occurs while clicking on SelectVariableButton.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">Event data for the event.</param>
		private void SelectVariableButton_Click(object sender, RoutedEventArgs e)
		{
			IsSetOrSelectedVariableButtonClicked = true;
			Button changeVariableButton = sender as Button;
			ImageSource image = this.FindResource("VariableImage") as ImageSource;

			var variablePopupMenu = changeVariableButton.FindResource("VariablePopupMenu") as PopupMenu;
			if (variablePopupMenu != null)
			{
				// refresh popup menu
				while (Equals(variablePopupMenu.ItemLinks[0].Tag, "MRU"))
				{
					variablePopupMenu.ItemLinks.RemoveAt(0);
				}

				bool withExistingSelection = false;
				// At most 10 recent variables are listed, filtered by the provider and the
				// read-only setting.
				var mruVariables = IoC.Get<DocumentModel>().GetMostRecentlyUsedVariableList(this.VariableListProvider, this.AllowReadonlyVariables, 10);
				for (int i = 0; i < mruVariables.Count; i++)
				{
					var barButtonItem = new BarButtonItem
					{
						Content = mruVariables[i],
						Glyph = image
					};
					barButtonItem.ItemClick += VariableBarButtonItem_ItemClick;

					// Recent items go to the top in list order. The tag lets the next opening
					// remove them.
					variablePopupMenu.ItemLinks.Insert(i, barButtonItem);
					variablePopupMenu.ItemLinks[i].Tag = "MRU";
					withExistingSelection = true;
				}

				// When recent items exist, the separator and the "more" link are shown. Otherwise
				// only the plain variables link is shown.
				var barItemLink = variablePopupMenu.ItemLinks["mruVariableListSeparator"];
				if (barItemLink != null)
				{
					barItemLink.IsVisible = withExistingSelection;
				}

				barItemLink = variablePopupMenu.ItemLinks["variablesBarButtonItemLink"];
				if (barItemLink != null)
				{
					barItemLink.IsVisible = !withExistingSelection;
				}

				barItemLink = variablePopupMenu.ItemLinks["moreVariablesBarButtonItemLink"];
				if (barItemLink != null)
				{
					barItemLink.IsVisible = withExistingSelection;
				}

				var barButtonItemLink = variablePopupMenu.ItemLinks["specialCharacterBarButtonItemLink"] as BarButtonItemLink;
				if (barButtonItemLink != null)
				{
					barButtonItemLink.IsVisible = this.AllowSpecialCharacter;
				}

				variablePopupMenu.IsOpen = true;
				IsSetOrSelectedVariableButtonClicked = false;
			}
		}

		/// <summary>
		/// Occurs while clicking on the popup menu item.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">Event data for the event.</param>
		private void VariableBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			BarButtonItem clickedMenuItem = sender as BarButtonItem;
			if (clickedMenuItem != null)
			{
				var variableName = clickedMenuItem.Content as string;

				// The chosen variable is recorded as most recently used before it is inserted.
				IoC.Get<DocumentModel>().AddMostRecentlyUsedVariable(variableName);
				this.SetVariableNameToTargetControl(variableName);
			}
		}

		private void SetVariableNameToTargetControl(string variableName)
		{
			string newText = variableName;
			if (this.AddPercentSignsToVariableName)
			{
				// For example, "Name" becomes "%Name%".
				newText = string.Format("%{0}%", newText);
			}

			this.SetTextToTargetControl(newText);
		}

		private void SetTextToTargetControl(string newText)
		{
			if (this.Target == null)
			{
				return;
			}

			// Focus is restored first, so the selection used below is the target's current one.
			this.SetTargetElementFocus();

			TextBox targetTextBox = (this.Target) as TextBox;
			if (targetTextBox != null)
			{
				if (this.ReplaceTargetText)
				{
					targetTextBox.Text = newText;
				}
				else
				{
					if (targetTextBox.Text == null)
					{
						targetTextBox.Text = newText;
						targetTextBox.SelectionStart = targetTextBox.Text.Length;
					}
					else
					{
						// Replaces the selection and puts the caret after the insert. For example,
						// "abcdef" with start 2, length 2 and insert "%X%" gives "ab%X%ef" with
						// the caret at 5.
						int newSelectionStart = targetTextBox.SelectionStart + newText.Length;
						targetTextBox.Text = string.Format("{0}{1}{2}",
							targetTextBox.Text.Substring(0, targetTextBox.SelectionStart),
							newText,
							targetTextBox.Text.Substring((targetTextBox.SelectionStart + targetTextBox.SelectionLength)));
						targetTextBox.SelectionStart = newSelectionStart;
					}
				}

				// Pushes the new text to the source now instead of waiting for the binding's own
				// update trigger.
				var bindingExpression = targetTextBox.GetBindingExpression(TextBox.TextProperty);
				if (bindingExpression != null)
				{
					bindingExpression.UpdateSource();
				}
			}
			else
			{
				TextEdit targetTextEdit = (this.Target) as TextEdit;
				if (targetTextEdit != null)
				{
					if (this.ReplaceTargetText)
					{
						targetTextEdit.Text = newText;
					}
					else
					{
						if (targetTextEdit.Text == null)
						{
							targetTextEdit.Text = newText;
							targetTextEdit.SelectionStart = targetTextEdit.Text.Length;
						}
						else
						{
							// The selection lives in the inner TextBox, so the edit is made there.
							var textBoxControl = targetTextEdit.EditCore as TextBox;
							int newSelectionStart = textBoxControl.SelectionStart + newText.Length;
							textBoxControl.Text = string.Format("{0}{1}{2}",
								textBoxControl.Text.Substring(0, textBoxControl.SelectionStart),
								newText,
								textBoxControl.Text.Substring((textBoxControl.SelectionStart + textBoxControl.SelectionLength)));
							textBoxControl.SelectionStart = newSelectionStart;
						}
					}

					// The Text binding is tried first, then EditValue, so either kind of binding
					// on the editor is updated.
					var bindingExp = targetTextEdit.GetBindingExpression(TextEdit.TextProperty) ??
									 targetTextEdit.GetBindingExpression(BaseEdit.EditValueProperty);
					if (bindingExp != null)
					{
						bindingExp.UpdateSource();
					}
				}
			}
		}

		private void SpecialCharacterBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			BusyCursor.Wait();

			// The symbol form is created once, using the target's font, and reused until the
			// target loses focus.
			if (this._symbolForm == null)
			{
				this._symbolForm = new SymbolForm();
				this._symbolForm.CharacterInsertedEventHandler += this.SymbolForm_CharacterInsertedEventHandler;
				if (this.Target != null && this.Target.FontFamily != null)
				{
					this._symbolForm.InitialFontName = this.Target.FontFamily.Source;
				}

				// Settings
				this._symbolForm.AllowedControlCharacters = SymbolForm.AllowedControlCharactersEnum.ALL;
			}

			// TopMost keeps the Windows Forms symbol window above the WPF window.
			this._symbolForm.TopMost = true;
			this._symbolForm.Show();

			this.SetTargetElementFocus();
		}

		private void SymbolForm_CharacterInsertedEventHandler(object from, RecentCharacter character)
		{
			string newText = char.ConvertFromUtf32(character.Character);

			// Some special character are excluded in data convertion if ExcludeCRLFHT value is true, 
			// while activating the special character we have to manually escape it.
			if ((character.Character >= 0 && character.Character <= 31) || character.Character == 127)
			{
				newText = Framework.Utility.CharacterAssistantConverter.EscapeControlChars(newText, this.ExcludeCRLFHT ? _skipControlChars : null, autoAdjustPrefix: false);
			}

			this.SetTextToTargetControl(newText);
		}

		private void OpenSelectVariableDialog(object sender, RoutedEventArgs e)
		{
			BusyCursor.Wait();
			this.IsSetOrSelectedVariableButtonClicked = true;

			InsertVariableDialogViewModel insertVariableDialogViewModel =
				new InsertVariableDialogViewModel(this.VariableListProvider, this.AllowReadonlyVariables);
			// Only a true dialog result inserts a variable. False or null leaves the target
			// unchanged.
			bool? dialogResult = IoC.Get<IWindowManager>().ShowDialog(insertVariableDialogViewModel);
			if (dialogResult.Equals(true))
			{
				IoC.Get<DocumentModel>().AddMostRecentlyUsedVariable(insertVariableDialogViewModel.SelectedVariable.VariableName);
				SetVariableNameToTargetControl(insertVariableDialogViewModel.SelectedVariable.VariableName);
			}

			// The main window will be focused
			Application.Current.MainWindow.Focus();
			this.IsSetOrSelectedVariableButtonClicked = false;
		}

		private void TargetElement_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// The form is closed and disposed only when it is not the active form and no refocus
			// is running, so clicking into the form keeps it open.
			if (this._symbolForm != null
				&& System.Windows.Forms.Form.ActiveForm != this._symbolForm
				&& !this._keepSymbolFormAlive)
			{
				this._symbolForm.Close();
				this._symbolForm.Dispose();
				this._symbolForm = null;
			}
		}

		private void SetTargetElementFocus()
		{
			if (this.Target != null)
			{
				// While this stays true, a LostKeyboardFocus raised during the focus move cannot
				// close the symbol form.
				this._keepSymbolFormAlive = true;

				// Special char insertion 
				TextEdit targetTextEdit = this.Target as TextEdit;

				// Recover select area for masked textedit
				if (targetTextEdit != null && !string.IsNullOrWhiteSpace(targetTextEdit.Mask))
				{
					var textBoxControl = targetTextEdit.EditCore as TextBox;

					int selectionStart = textBoxControl.SelectionStart;
					int selectionLength = textBoxControl.SelectionLength;

					targetTextEdit.Focus();
					textBoxControl.Select(selectionStart, selectionLength);
				}
				else
				{
					this.Target.Focus();
				}

				this._keepSymbolFormAlive = false;
			}
		}
	}
}
