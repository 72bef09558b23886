/*
 * Editable combo box for choosing a variable name, keeping its edit value in sync with the two-way
 * SelectedVariable property. Each time the popup opens, the item list is rebuilt in this order:
 * EventData if the built-in list has it, action variables, then most-recently-used names. The list
 * holds at most ten names, uses null-named separator rows, and ends with an entry that opens the
 * insert-variable dialog. Both sync handlers compare bracket-stripped names and write only on a
 * real difference, so they don't echo each other. Any name that is chosen is recorded as recently
 * used.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;

    using Caliburn.Micro;

    using DevExpress.Xpf.Editors;

    using Seagull.IntegrationUI.Builder.Main.Models.Core;
    using Seagull.IntegrationUI.Builder.Main.Properties;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.InsertVariableDialog;
    using Seagull.IntegrationUI.Builder.Main.Utilities;

    /// <summary>
    /// Interaction logic for VariableComboBox.xaml.
    /// </summary>
    public partial class VariableComboBox
    {
        /// <summary>
        /// Drop-down item. A null Name marks a separator row, and IsToOpenVariableDialog marks the
        /// final entry that opens the dialog.
        /// </summary>
        public class VariableEntry
        {
            public string Name { get; set; }

            public bool IsToOpenVariableDialog { get; set; }

            public bool IsSeparatorLine
            {
                get
                {
                    return Name == null;
                }
            }
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Selected variable
        /// </summary>
        public static readonly DependencyProperty SelectedVariableProperty =
            DependencyProperty.Register("SelectedVariable", typeof(string), typeof(VariableComboBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SelectedVariableChanged) { DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.LostFocus });

        /// <summary>
        /// Masks read from resources. The plain one applies while the control has focus, and the
        /// bracketed one applies otherwise, including at construction. MaskUseAsDisplayFormat makes
        /// the mask govern display as well as input.
        /// </summary>
        private string _variableNameRegEx;
        private string _variableNameWithBracketsRegEx;

        public string SelectedVariable
        {
            get { return (string)GetValue(SelectedVariableProperty); }
            set { SetValue(SelectedVariableProperty, value); }
        }

        /// <summary>
        /// When true, EditValueChanged writes SelectedVariable wrapped in percent signs; for
        /// example, name Foo becomes %Foo%.
        /// </summary>
        public bool WithPercentSign { get; set; }

        public VariableComboBox()
        {
            this.InitializeComponent();

            this.AllowSpinOnMouseWheel = false;

            this.Style = this.FindResource("VariableComboBoxStyle") as Style;
            _variableNameRegEx = this.FindResource("VariableNameRegEx") as string;
            _variableNameWithBracketsRegEx = this.FindResource("VariableNameWithBracketsRegEx") as string;
            MaskType = MaskType.RegEx;
            Mask = _variableNameWithBracketsRegEx;
            MaskUseAsDisplayFormat = true;

            // Rebuilding on every opening keeps the list in step with the current provider and
            // recently-used list.
            this.PopupOpening += (s, e) =>
                {
                    UpdateItemsSource();
                };

            this.GotFocus += VariableComboBox_GotFocus;
            this.LostFocus += VariableComboBox_LostFocus;
            this.EditValueChanged += VariableComboBox_EditValueChanged;
        }

        /// <summary>
        /// An existing BindingList in ItemsSource is reused and cleared; anything else is replaced
        /// by a new BindingList before refilling.
        /// </summary>
        private void UpdateItemsSource()
        {
            if (!(this.ItemsSource is BindingList<VariableEntry>))
            {
                this.ItemsSource = new BindingList<VariableEntry>();
            }

            var itemsSource = this.ItemsSource as BindingList<VariableEntry>;
            itemsSource.Clear();

            // Counts only variable names added, not separators or the dialog entry. Both lists
            // stop once the count reaches 10.
            int totalVariables = 0;

            if (VariableListProvider != null)
            {
                List<VariableInfoExt> builtInVariableList = VariableListProvider.IntegrationBuiltInVariableList;

                if (builtInVariableList != null)
                {
                    // EventData is the only name taken from the built-in list, and only when it is
                    // present there.
                    var eventData = builtInVariableList.FirstOrDefault(v => v.VariableName == "EventData");
                    if (eventData != null)
                    {
                        itemsSource.Add(
                            new VariableEntry
                            {
                                Name = "EventData",
                            });
                        totalVariables++;
                    }
                }

                List<VariableInfoExt> actionVariableList = VariableListProvider.ActionVariableList;
                if (actionVariableList != null)
                {
                    foreach (VariableInfoExt vie in actionVariableList)
                    {
                        itemsSource.Add(
                            new VariableEntry
                            {
                                Name = vie.VariableName,
                            });

                        totalVariables++;
                        // Example: with EventData present and 15 action variables, EventData plus
                        // 9 action variables are added. The count then hits 10, so the
                        // recently-used section is skipped.
                        if (totalVariables >= 10)
                        {
                            break;
                        }
                    }
                }

                // A separator follows the provider section only if that section added something.
                // With no provider, nothing is added here.
                if (itemsSource.Count > 0)
                {
                    itemsSource.Add(
                        new VariableEntry
                        {
                            Name = null,
                        });
                }
            }

            DocumentModel documentModel = IoC.Get<DocumentModel>();
            // Recently-used names fill the remaining slots. A name already in the list is skipped
            // and does not count toward the limit.
            if (totalVariables < 10)
            {
                List<string> mruList = documentModel.GetMostRecentlyUsedVariableList(VariableListProvider, true, int.MaxValue);
                foreach (string mru in mruList)
                {
                    if (itemsSource.FirstOrDefault(v => v.Name == mru) == null)
                    {
                        itemsSource.Add(
                            new VariableEntry
                            {
                                Name = mru,
                            });

                        totalVariables++;
                        if (totalVariables >= 10)
                        {
                            break;
                        }
                    }
                }

                // No separator is added if the last entry already is one, which avoids two in a
                // row when the recently-used loop added nothing.
                if (itemsSource.Count > 0 && itemsSource.Last().IsSeparatorLine == false)
                {
                    itemsSource.Add(
                        new VariableEntry
                        {
                            Name = null,
                        });
                }
            }

            // The dialog entry gets one resource text when nothing precedes it and another when
            // entries are listed above it.
            var lastEntry = new VariableEntry
            {
                Name = itemsSource.Count == 0 ? Resources.InsertVariableControl_BarSubItem_Variables : Resources.InsertVariableControl_BarSubItem_MoreVariables,
                IsToOpenVariableDialog = true,
            };
            itemsSource.Add(lastEntry);
        }

        /// <summary>
        /// Maps edits back to SelectedVariable. The new value may be typed text or a picked
        /// VariableEntry, and any other type is treated as blank.
        /// </summary>
        private void VariableComboBox_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (sender is VariableComboBox)
            {
                var combobox = sender as VariableComboBox;
                string variableName = null;
                if (e.NewValue is string)
                {
                    variableName = e.NewValue as string;
                }
                else if (e.NewValue is VariableEntry)
                {
                    variableName = (e.NewValue as VariableEntry).Name;
                }

                // A blank result, including a picked separator whose name is null, clears
                // SelectedVariable. It only does so when SelectedVariable is not already blank, so
                // no redundant change is raised.
                if (string.IsNullOrWhiteSpace(variableName))
                {
                    if (!string.IsNullOrWhiteSpace(combobox.SelectedVariable))
                    {
                        combobox.SelectedVariable = null;
                    }
                }
                else
                {
                    // Bracketed and plain forms of the same name compare equal here, so only a
                    // real change of name writes SelectedVariable.
                    var value = variableName.StripBrackets();
                    if (value != combobox.SelectedVariable.StripBrackets())
                    {
                        combobox.SelectedVariable = combobox.WithPercentSign ? string.Format("%{0}%", value) : value;
                    }
                }
            }
        }

        private void VariableComboBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is VariableComboBox)
            {
                var combobox = sender as VariableComboBox;
                // Focus has left, so the bracketed mask is applied again for display.
                combobox.Mask = _variableNameWithBracketsRegEx;
            }
        }

        private void VariableComboBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is VariableComboBox)
            {
                var combobox = sender as VariableComboBox;
                // The plain mask applies while the user types.
                combobox.Mask = _variableNameRegEx;
            }
        }

        /// <summary>
        /// Reverse direction: pushes a new SelectedVariable into EditValue. The current text is
        /// read from either a VariableEntry or a string.
        /// </summary>
        private static void SelectedVariableChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            if (depObj is VariableComboBox)
            {
                var combobox = depObj as VariableComboBox;
                var value = e.NewValue as string;
                var text = combobox.EditValue is VariableEntry ? (combobox.EditValue as VariableEntry).Name : combobox.EditValue as string;

                if (string.IsNullOrWhiteSpace(value))
                {
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        // EditValue is set to empty text. EditValueChanged then sees a blank name
                        // and, because SelectedVariable is already blank, writes nothing back.
                        combobox.EditValue = string.Empty;
                    }
                }
                else
                {
                    var formattedVariable = value.StripBrackets();
                    if (formattedVariable != text.StripBrackets())
                    {
                        // The stripped name becomes EditValue. The EditValueChanged that follows
                        // compares stripped forms again, so matching names are not written back.
                        combobox.EditValue = formattedVariable;
                    }
                }
            }
        }

        /// <summary>
        /// Clicking the dialog entry opens the insert-variable dialog. If it is accepted, its
        /// chosen variable is applied; otherwise the popup is closed with Cancel.
        /// </summary>
        private void ComboBoxEditItem_PreviewMouseUp(object sender, RoutedEventArgs e)
        {
            if (sender is ComboBoxEditItem)
            {
                var item = (sender as ComboBoxEditItem).DataContext as VariableEntry;
                if (item != null && item.IsToOpenVariableDialog)
                {
                    var viewModel = new InsertVariableDialogViewModel(VariableListProvider, true);

                    var windowManager = IoC.Get<IWindowManager>();
                    var result = windowManager.ShowDialog(viewModel);

                    // Equals(true) is false both for false and for no result, so only an explicit
                    // acceptance applies a variable.
                    if (result.Equals(true))
                    {
                        ChangeSelectedVariable(viewModel.SelectedVariable.VariableName);
                    }
                    else
                    {
                        ClosePopup(PopupCloseMode.Cancel);
                    }
                }
            }
        }

        /// <summary>
        /// Selecting the dialog entry leaves value null, and ChangeSelectedVariable ignores blank
        /// names, so that entry takes effect only through the mouse-up handler.
        /// </summary>
        protected override void OnSelectedItemChanged(object oldValue, object newValue)
        {
            base.OnSelectedItemChanged(oldValue, newValue);
            string value = null;

            if (newValue is VariableEntry)
            {
                if (!(newValue as VariableEntry).IsToOpenVariableDialog)
                {
                    value = (newValue as VariableEntry).Name;
                }
            }
            else if (newValue is string)
            {
                value = newValue as string;
            }

            ChangeSelectedVariable(value);
        }

        /// <summary>
        /// Read through InsertVariableControl for this control. It may be null, and
        /// UpdateItemsSource checks for that case.
        /// </summary>
        private VariableListProvider VariableListProvider
        {
            get
            {
                return InsertVariableControl.GetVariableListProvider(this);
            }
        }

        /// <summary>
        /// Blank names are ignored. Otherwise the name is recorded as recently used and its
        /// validated form becomes EditValue, which then updates SelectedVariable through
        /// EditValueChanged.
        /// </summary>
        private void ChangeSelectedVariable(string newSelectedVariable)
        {
            if (!string.IsNullOrWhiteSpace(newSelectedVariable))
            {
                DocumentModel documentModel = IoC.Get<DocumentModel>();
                documentModel.AddMostRecentlyUsedVariable(newSelectedVariable);
                this.EditValue = newSelectedVariable.ValidateVariableFormat();

                // Focusing and selecting all leaves the chosen name highlighted, ready to be typed
                // over.
                this.Focus();
                this.SelectAll();
            }
        }
    }
}
