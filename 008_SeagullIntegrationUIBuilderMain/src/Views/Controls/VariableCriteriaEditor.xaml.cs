/*
 * A DevExpress FilterControl subclass that edits a VariableCriteria, which pairs a criteria
 * operator with a serialized string of variable data types, as a visual tree of group and clause
 * nodes. Data comes in through the VariableCriteria dependency property: coercion wraps the
 * operator in a root group, and the change handler loads it into FilterCriteria, merges the type
 * string into a per-variable type dictionary and registers each referenced variable as a filter
 * column. Edits go back out through UpdateCriteria, which rebuilds the operator from RootNode and
 * assigns a new VariableCriteria when the operator or the types differ. UpdateCriteria runs on
 * focus loss, on handled mouse-ups and on operand edits. The type dictionary is shared by column
 * registration, the clause panels' Tag and operand value conversion.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Filtering;
using DevExpress.Xpf.Editors.Helpers;
using Seagull.Framework.Utility;
using BarTender.Services.Integrations;
using VariableDataType = global::BarTender.Services.Integrations.VariableDataType;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    public partial class VariableCriteriaEditor : FilterControl
    {
        /// <summary>
        /// Binds two-way by default. Coercion runs before the change callback, so the handler only
        /// sees a value whose operator is a group or a negated group.
        /// </summary>
        public static readonly DependencyProperty VariableCriteriaProperty = DependencyProperty.Register(
            "VariableCriteria", typeof(VariableCriteria), typeof(VariableCriteriaEditor),
            new FrameworkPropertyMetadata(null, (d, e) => ((VariableCriteriaEditor)d).OnVariableCriteriaChanged(),
                (d, o) => ((VariableCriteriaEditor)d).OnVariableCriteriaCoerceValue(o)) {BindsTwoWayByDefault = true});

        /// <summary>
        /// Coercion replaces a null or whitespace name with "IntegrationName", the same name the
        /// columns provider starts with.
        /// </summary>
        public static readonly DependencyProperty DefaultVariableNameProperty = DependencyProperty.Register(
            "DefaultVariableName", typeof(string), typeof(VariableCriteriaEditor),
            new UIPropertyMetadata("IntegrationName",
            (d, e) => ((VariableCriteriaEditor)d).OnDefaultVariableNameChanged(),
                (d, o) => ((VariableCriteriaEditor)d).OnDefaultVariableNameCoerceValue(o)));

        /// <summary>
        /// Supplies the filter columns. It is set as SourceControl, and set again after new columns
        /// are added so that the control reloads its column list.
        /// </summary>
        private VariablesFilterColumnsProvider _variableColumnsProvider
            = new VariablesFilterColumnsProvider("IntegrationName", typeof(string));

        /// <summary>
        /// Keys are variable names with enclosing '%' removed. The ObservableObject instances are
        /// also put on clause panels' Tag, so updates made in place reach both places.
        /// </summary>
        private Dictionary<string, ObservableObject<VariableDataType>> _variableDataTypeDictionary 
            = new Dictionary<string, ObservableObject<VariableDataType>>();

        public VariableCriteriaEditor()
        {
            InitializeComponent();
            

            ShowToolTips = false;
            SourceControl = _variableColumnsProvider;
            // Single-line mode hides visual parts that exist only after layout, so it is reapplied
            // on every size change.
            SizeChanged += (s, e) => EnforceSingleLine();
            SubscribeEventsForUndoRedoOperation();
        }

        /// <summary>
        /// A plain CLR property, not a dependency property. It is read by the Delete key handler
        /// and by EnforceSingleLine.
        /// </summary>
        public bool IsSingleLine { get; set; }

        public VariableCriteria VariableCriteria
        {
            get { return (VariableCriteria)GetValue(VariableCriteriaProperty); }
            set { SetValue(VariableCriteriaProperty, value); }
        }

        public string DefaultVariableName
        {
            get { return (string)GetValue(DefaultVariableNameProperty); }
            set { SetValue(DefaultVariableNameProperty, value); }
        }

        /// <summary>
        /// Normalizes the value so the root is a group. A null value, or one with a null operator,
        /// becomes an empty And group with an empty type string. A group, or Not applied to a
        /// group, is kept as is. Any other operator, such as a single comparison, is wrapped in an
        /// And group and keeps its type string.
        /// </summary>
        private object OnVariableCriteriaCoerceValue(object o)
        {
            VariableCriteria variableCriteria = o as VariableCriteria;
            if (variableCriteria == null)
            {
                return new VariableCriteria(new GroupOperator(GroupOperatorType.And), string.Empty);
            }

            CriteriaOperator oldCriteriaOperator = variableCriteria.CriteriaOperator;
            if (ReferenceEquals(oldCriteriaOperator, null))
            {
                return new VariableCriteria(new GroupOperator(GroupOperatorType.And), string.Empty);
            }

            if (oldCriteriaOperator is GroupOperator)
            {
                return variableCriteria;
            }

            UnaryOperator unaryOperator = oldCriteriaOperator as UnaryOperator;
            if (!ReferenceEquals(unaryOperator, null) 
                && unaryOperator.OperatorType == UnaryOperatorType.Not
                && unaryOperator.Operand is GroupOperator)
            {
                return variableCriteria;
            }

            return new VariableCriteria(new GroupOperator(GroupOperatorType.And, oldCriteriaOperator), variableCriteria.VariableDataTypeString);
        }

        /// <summary>
        /// Skips reloading the filter when the control already shows an equal operator, which is
        /// the case when the change came from UpdateCriteria. Loading a clone keeps the control's
        /// node edits from changing the bound instance's operator.
        /// </summary>
        private void OnVariableCriteriaChanged()
        {
            if (VariableCriteria == null)
            {
                FilterCriteria = null;
                return;
            }

            CriteriaOperator criteriaOperatorView = new NodeToCriteriaProcessorNoGroupCombine().Process(RootNode);
            if (!object.Equals(criteriaOperatorView, VariableCriteria.CriteriaOperator))
            {
                FilterCriteria = CriteriaOperator.Clone(VariableCriteria.CriteriaOperator);
                ApplyFilter();
            }

            // The dictionary is merged before columns are registered, so
            // SetVariableToColumnsProvider finds the stored types instead of falling back to a
            // lookup or to string.
            if (!ReferenceEquals(VariableCriteria.CriteriaOperator, null))
            {
                UpdateVariableDataTypeDictionary(VariableCriteria.VariableDataTypeString);
                bool isChanged = false;
                foreach (string variableName in VariableCriteria.CollectOperandPropertyVariables(VariableCriteria.CriteriaOperator))
                {
                    if (SetVariableToColumnsProvider(variableName))
                    {
                        isChanged = true;
                    }
                }

                if (isChanged)
                {
                    // Reassigning the same provider is what makes the control pick up the newly
                    // added columns.
                    SourceControl = _variableColumnsProvider; //Refreash
                }
            }
        }

        /// <summary>
        /// Example: null, "" or "  " coerce to "IntegrationName"; any other string passes through
        /// unchanged.
        /// </summary>
        private object OnDefaultVariableNameCoerceValue(object o)
        {
            string defaultVariableName = o as string;
            if (string.IsNullOrWhiteSpace(defaultVariableName))
            {
                defaultVariableName = "IntegrationName";
            }

            return defaultVariableName;
        }

        /// <summary>
        /// Registers the column first, so the loop can find it by the tagged form of the name
        /// produced by VariableNameHelper.AddTags. The loop then makes that column the default. If
        /// no column matches, DefaultColumn keeps its previous value.
        /// </summary>
        private void OnDefaultVariableNameChanged()
        {
            SetVariableToColumnsProvider(DefaultVariableName);

            string defaultVariableNameWithTag = VariableNameHelper.AddTags(DefaultVariableName);

            foreach (FilterColumn filterColumn in this._variableColumnsProvider.CreateFilterColumnCollection())
            {
                if (filterColumn.FieldName == defaultVariableNameWithTag)
                {
                    base.DefaultColumn = filterColumn;
                    break;
                }
            }
        }

        /// <summary>
        /// A new clause starts with the clause type the provider gives for the variable's type that
        /// needs no second operand.
        /// </summary>
        protected override ClauseType GetDefaultOperation(string fieldName)
        {
            return _variableColumnsProvider.GetDefaultNoSecondOperandClauseType(_variableColumnsProvider.GetVariableType(fieldName));
        }

        /// <summary>
        /// In single-line mode the Delete key is swallowed, so the one visible clause cannot be
        /// removed from the keyboard.
        /// </summary>
        private void VariableCriteriaEditor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (IsSingleLine && e.Key == Key.Delete)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Marking the request handled keeps scrolling ancestors from moving when elements inside
        /// the editor get focus.
        /// </summary>
        private void VariableCriteriaEditor_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Commits the chosen variable. It registers the variable's column, refreshing only if the
        /// column changed, puts its type on the clause panel, and converts the clause's operand
        /// values to that type. UpdateCriteria runs even when no variable is selected.
        /// </summary>
        private void FirstOperandButton_LostFocus(object sender, RoutedEventArgs e)
        {
            VariableComboBox variableComboBox = sender as VariableComboBox;
            if (variableComboBox == null)
            {
                return;
            }

            string variableName = variableComboBox.SelectedVariable;

            if (!string.IsNullOrWhiteSpace(variableName))
            {
                if (SetVariableToColumnsProvider(variableName))
                {
                    this.SourceControl = _variableColumnsProvider; //Refreash
                }
                SetVariableDataTypeToFilterControlClauseNodePanel(variableComboBox);

                FixOperatorOperandDataType(variableComboBox.DataContext as ClauseNode);
            }

            UpdateCriteria();
        }

        private void FirstOperandButton_KeyDown(object sender, KeyEventArgs e)
        {
            // Moving focus to the editor makes the button lose focus, which runs
            // FirstOperandButton_LostFocus and commits the choice.
            if (e.Key == Key.Return)
            {
                Focus();
            }

            if (IsShowMenuKey(e))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handled mouse-ups still reach the handledEventsToo handler added in
        /// SubscribeEventsForUndoRedoOperation, which commits only handled events.
        /// </summary>
        private void FirstOperandButton_MouseUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// True for Space without Alt, for the Apps key with no modifiers, and for Return with no
        /// modifiers or only Shift. The caller marks these keys handled.
        /// </summary>
        private static bool IsShowMenuKey(KeyEventArgs e)
        {
            var modifierKeys = ModifierKeysHelper.GetKeyboardModifiers(e);

            return (e.Key == Key.Space && !ModifierKeysHelper.IsAltPressed(modifierKeys)) ||
                (e.Key == Key.Apps && modifierKeys == ModifierKeys.None) ||
                (e.Key == Key.Return && (modifierKeys == ModifierKeys.None || modifierKeys == ModifierKeys.Shift));
        }

        /// <summary>
        /// Commits pending second-operand edits once keyboard focus leaves that control.
        /// </summary>
        private void SecondOperandsControl_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!((bool)e.NewValue))
            {
                UpdateCriteria();
            }
        }

        private void VariableDataTypeComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // No removed items means this is the initial selection, not a user change, so nothing
            // is rewritten.
            if (e.RemovedItems.Count == 0)
            {
                return;
            }

            FrameworkElement variableDataTypeComboBox = sender as FrameworkElement;
            if (variableDataTypeComboBox == null)
            {
                return;
            }

            ClauseNode clauseNode = variableDataTypeComboBox.DataContext as ClauseNode;
            if (clauseNode == null || ReferenceEquals(clauseNode.FirstOperand, null) || string.IsNullOrWhiteSpace(clauseNode.FirstOperand.PropertyName))
            {
                return;
            }

            if (this._variableDataTypeDictionary != null)
            {
                string variableName = clauseNode.FirstOperand.PropertyName;

                // Uses the indexer, so an entry must already exist for the key with '%' removed.
                // The column is re-registered with the new CLR type, and every clause in the tree
                // that uses this variable then has its operands converted.
                this._variableColumnsProvider.SetVariableFilterColumn(variableName,
                    this._variableDataTypeDictionary[StringUtility.RemoveEnclosingChars(variableName, '%')].Value.ToClrType());

                FixOperatorOperandDataType(base.RootNode, clauseNode.FirstOperand.PropertyName);
            }
        }

        /// <summary>
        /// Tags each clause panel with its variable's type object as soon as the panel is created.
        /// </summary>
        private void FilterControlClauseNodePanel_Loaded(object sender, RoutedEventArgs e)
        {
            SetVariableDataTypeToFilterControlClauseNodePanel(sender as FrameworkElement);
        }

        /// <summary>
        /// Requires VariableCriteria to be non-null, which coercion ensures. The type string covers
        /// only variables that appear in the rebuilt operator. A new VariableCriteria is assigned
        /// only on a real difference, so its change callback finds the view equal and does not
        /// reload the filter.
        /// </summary>
        private void UpdateCriteria()
        {
            var criteriaOperatorView = new NodeToCriteriaProcessorNoGroupCombine().Process(RootNode);
            string variableDataTypeString = ActionConditionExpression.ToVariableDataTypeString(GetVariableDataTypeString(criteriaOperatorView));
            if (!object.Equals(VariableCriteria.CriteriaOperator, criteriaOperatorView) || VariableCriteria.VariableDataTypeString != variableDataTypeString)
            {
                VariableCriteria = new VariableCriteria(CriteriaOperator.Clone(criteriaOperatorView), variableDataTypeString);
            }
        }

        /// <summary>
        /// Hides the group node and the first clause's PART_Delete button, then zeroes the left
        /// margin of each element from the clause up to, but not including, the editor. The clause
        /// then sits flush left on one line.
        /// </summary>
        private void EnforceSingleLine()
        {
            if (IsSingleLine)
            {
                var group = this.FindChild<FilterControlGroupNode>();
                if (group != null)
                {
                    group.Visibility = Visibility.Hidden;
                }

                var clause = this.FindChild<FilterControlClauseNode>();
                if (clause != null)
                {
                    var deleteButton = clause.FindChild<System.Windows.Controls.ContentControl>("PART_Delete");
                    if (deleteButton != null)
                    {
                        deleteButton.Visibility = Visibility.Hidden;
                    }

                    for (FrameworkElement el = clause;
                        el != null && el != this;
                        el = VisualTreeHelper.GetParent(el) as FrameworkElement)
                    {
                        el.Margin = new System.Windows.Thickness(0, el.Margin.Top, el.Margin.Right, el.Margin.Bottom);
                    }
                }
            }
        }

        private void SubscribeEventsForUndoRedoOperation()
        {
            // Passing true registers the handler for mouse-ups already marked handled. Only those
            // events trigger a commit.
            bool handled = true;
            AddHandler(MouseUpEvent, new MouseButtonEventHandler((s, e) =>
                {
                    if (e.Handled)
                    {
                        UpdateCriteria();
                    }
                }), handled);

            IsKeyboardFocusWithinChanged += (s, e) => UpdateCriteria();

            PreviewMouseDown += VariableCriteriaEditor_PreviewMouseDown;
        }

        /// <summary>
        /// When a VariableComboBox has focus and the press lands outside it, focus moves to the
        /// editor first. The combo box's LostFocus then commits its variable before the click acts
        /// on another part.
        /// </summary>
        private void VariableCriteriaEditor_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (base.IsKeyboardFocusWithin)
            {
                VariableComboBox pressedComboBox = GetContainerVariableComboBox(e.OriginalSource as FrameworkElement);
                VariableComboBox focusedComboBox = GetContainerVariableComboBox(Keyboard.FocusedElement as FrameworkElement);
                if (focusedComboBox != null && focusedComboBox != pressedComboBox)
                {
                    Focus();
                }
            }
        }

        /// <summary>
        /// Walks up visual parents and stops at the editor, so only combo boxes inside this control
        /// are found. Returns null when there is none.
        /// </summary>
        private VariableComboBox GetContainerVariableComboBox(FrameworkElement fe)
        {
            for (FrameworkElement el = fe;
                        el != null;
                        el = VisualTreeHelper.GetParent(el) as FrameworkElement)
            {
                if (el == this)
                {
                    break;
                }

                if (el is VariableComboBox)
                {
                    return el as VariableComboBox;
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves the type in this order: the dictionary entry, the variable list provider, then
        /// string. A newly resolved type is cached in the dictionary, so later calls reuse it.
        /// Callers treat a true result from SetVariableFilterColumn as a sign that the column set
        /// changed and a refresh is needed.
        /// </summary>
        private bool SetVariableToColumnsProvider(string variableName)
        {
            string key = StringUtility.RemoveEnclosingChars(variableName, '%');
            
            Type variableType = null;
            if (this._variableDataTypeDictionary != null)
            {
                ObservableObject<VariableDataType> vd = null;
                this._variableDataTypeDictionary.TryGetValue(key, out vd);
                if (vd != null)
                {
                    variableType = vd.Value.ToClrType();
                }
            }

            if (variableType == null)
            {
                var variableListProvider = InsertVariableControl.GetVariableListProvider(this);
                if (variableListProvider != null)
                {
                    variableType = variableListProvider.GetVariableType(key);
                }

                variableType = variableType ?? typeof(string);

                if (this._variableDataTypeDictionary != null)
                {
                    this._variableDataTypeDictionary.Add(key, new ObservableObject<VariableDataType>(variableType.ToVariableDataType()));
                }
            }
            return this._variableColumnsProvider.SetVariableFilterColumn(variableName, variableType);
        }

        /// <summary>
        /// Updates existing ObservableObject instances in place instead of replacing them, so
        /// clause panels that hold them on Tag see the new value. Entries absent from the string
        /// are left untouched.
        /// </summary>
        private void UpdateVariableDataTypeDictionary(string variableDataTypeString)
        {
            if (this._variableDataTypeDictionary == null)
            {
                this._variableDataTypeDictionary = new Dictionary<string, ObservableObject<VariableDataType>>();
            }

            ObservableObject<VariableDataType> variableDataType;
            foreach (var pair in ActionConditionExpression.ToVariableDataTypeEnumerable(variableDataTypeString))
            {
                variableDataType = null;
                this._variableDataTypeDictionary.TryGetValue(pair.Key, out variableDataType);
                if (variableDataType == null)
                {
                    variableDataType = new ObservableObject<VariableDataType>(pair.Value);
                    this._variableDataTypeDictionary.Add(pair.Key, variableDataType);
                }
                else
                {
                    variableDataType.Value = pair.Value;
                }
            }
        }

        /// <summary>
        /// Yields lazily, in dictionary key order. It yields pairs only for keys that appear in the
        /// operator, so stale entries stay in the dictionary but are left out of the serialized
        /// string. An empty dictionary yields nothing.
        /// </summary>
        private IEnumerable<KeyValuePair<string, VariableDataType>> GetVariableDataTypeString(CriteriaOperator criteriaOperator)
        {
            if (this._variableDataTypeDictionary != null && this._variableDataTypeDictionary.Count > 0)
            {
                HashSet<string> variableNames = VariableCriteria.CollectOperandPropertyVariables(criteriaOperator);
                foreach (var key in this._variableDataTypeDictionary.Keys)
                {
                    if (variableNames.Contains(key))
                    {
                        yield return new KeyValuePair<string,VariableDataType>(key, this._variableDataTypeDictionary[key].Value);
                    }
                }
            }
        }

        /// <summary>
        /// Accepts the panel itself or any descendant, and finds the panel by its element name.
        /// Nothing is set when no panel is found, the clause has no variable, or the variable has
        /// no dictionary entry.
        /// </summary>
        private void SetVariableDataTypeToFilterControlClauseNodePanel(FrameworkElement child)
        {
            FrameworkElement filterControlClauseNodePanel = null;
            if (child != null)
            {
                filterControlClauseNodePanel = child.Name == "FilterControlClauseNodePanel"? child : VisualTreeHelperEx.FindParent<FrameworkElement>(child, "FilterControlClauseNodePanel");
            }

            if (filterControlClauseNodePanel == null)
            {
                return;
            }
   
            ClauseNode clauseNode = filterControlClauseNodePanel.DataContext as ClauseNode;
            if (clauseNode == null || ReferenceEquals(clauseNode.FirstOperand, null) || string.IsNullOrWhiteSpace(clauseNode.FirstOperand.PropertyName))
            {
                return;
            }

            if (this._variableDataTypeDictionary != null)
            {
                ObservableObject<VariableDataType> variableDataType = null;
                this._variableDataTypeDictionary.TryGetValue(StringUtility.RemoveEnclosingChars(clauseNode.FirstOperand.PropertyName, '%'), out variableDataType);
                if (variableDataType != null)
                {
                    filterControlClauseNodePanel.SetValue(FrameworkElement.TagProperty, variableDataType);
                }
            }
        }

        /// <summary>
        /// Recurses through nested groups and fixes only clauses whose first operand names this
        /// exact variable.
        /// </summary>
        private void FixOperatorOperandDataType(GroupNode groupNode, string variableName)
        {
            foreach (var node in groupNode.SubNodes)
            {
                GroupNode subGroupNode = node as GroupNode;
                if (subGroupNode != null)
                {
                    FixOperatorOperandDataType(subGroupNode, variableName);
                }
                else
                {
                    ClauseNode clauseNode = node as ClauseNode;
                    if (clauseNode != null && clauseNode.FirstOperand.PropertyName == variableName)
                    {
                        FixOperatorOperandDataType(clauseNode);
                    }
                }
            }
        }

        /// <summary>
        /// If the current operation is valid for the variable, each non-null operand value of a
        /// different type is converted with Convert.ChangeType. Example: "12" becomes 12 for an int
        /// variable. If "abc" is converted to int, the exception is swallowed, isFixed stays false,
        /// and the operation is reset to the default clause type, which needs no second operand. An
        /// invalid operation is reset the same way.
        /// </summary>
        private void FixOperatorOperandDataType(ClauseNode clauseNode)
        {
            if (clauseNode != null)
            {
                string variableName = clauseNode.FirstOperand.PropertyName;
                bool isFixed = false;

                Type dataType = this._variableColumnsProvider.GetVariableType(variableName) ?? typeof(string);
                if (this._variableColumnsProvider.IsValidClauseType(variableName, clauseNode.Operation))
                {
                    try
                    {
                        OperandValue operandValue;
                        foreach (CriteriaOperator co in clauseNode.AdditionalOperands)
                        {
                            operandValue = co as OperandValue;
                            if (operandValue.Value != null && operandValue.Value.GetType() != dataType)
                            {
                                operandValue.Value = Convert.ChangeType(operandValue.Value, dataType);
                            }
                        }

                        isFixed = true;
                    }
                    catch { }
                }

                if (!isFixed)
                {
                    clauseNode.Operation = this._variableColumnsProvider.GetDefaultNoSecondOperandClauseType(dataType);
                }
            }
        }
    }
}
