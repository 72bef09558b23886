// Stand-in for DevExpress WPF: DevExpress.Xpf.Editors.Filtering, the filter editor (a tree of And/Or groups and column clauses).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Editors.Filtering
{
    /// <summary>A column the filter editor offers: its field name, caption and value type.</summary>
    public class FilterColumn
    {
        public string FieldName { get; set; }

        public Type ColumnType { get; set; }

        public BaseEditSettings EditSettings { get; set; }

        /// <summary>Whether <paramref name="clause"/> fits the column's type: text-only clauses for strings, ordering for comparable types.</summary>
        public virtual bool IsValidClause(ClauseType clause)
        {
            Type type = Nullable.GetUnderlyingType(ColumnType ?? typeof(object)) ?? ColumnType ?? typeof(object);
            switch (clause)
            {
                case ClauseType.Contains:
                case ClauseType.DoesNotContain:
                case ClauseType.BeginsWith:
                case ClauseType.EndsWith:
                case ClauseType.Like:
                case ClauseType.NotLike:
                case ClauseType.IsNullOrEmpty:
                case ClauseType.IsNotNullOrEmpty:
                    return type == typeof(string);
                case ClauseType.Greater:
                case ClauseType.GreaterOrEqual:
                case ClauseType.Less:
                case ClauseType.LessOrEqual:
                case ClauseType.Between:
                case ClauseType.NotBetween:
                    return typeof(IComparable).IsAssignableFrom(type) && type != typeof(bool);
                default:
                    return true;
            }
        }
    }

    /// <summary>What a filter editor filters: it supplies the columns and takes the criteria.</summary>
    public interface IFilteredComponent
    {
        IEnumerable<FilterColumn> CreateFilterColumnCollection();

        CriteriaOperator RowCriteria { get; set; }
    }

    public abstract class NodeBase : INode
    {
        /// <summary>The element showing this node in the filter editor.</summary>
        public object VisualNode { get; internal set; }
    }

    /// <summary>And/Or (or their negations) over the sub-nodes.</summary>
    public class GroupNode : NodeBase, IGroupNode
    {
        private readonly ObservableCollection<INode> _subNodes = new ObservableCollection<INode>();

        public GroupType NodeType { get; set; }

        public IList<INode> SubNodes
        {
            get { return _subNodes; }
        }
    }

    /// <summary>One condition on a column: its operation and the values after the column.</summary>
    public class ClauseNode : NodeBase, IClauseNode
    {
        private readonly List<CriteriaOperator> _additionalOperands = new List<CriteriaOperator>();

        public ClauseType Operation { get; set; }

        public OperandProperty FirstOperand { get; set; }

        public IList<CriteriaOperator> AdditionalOperands
        {
            get { return _additionalOperands; }
        }
    }

    public class ShowValueEditorEventArgs : EventArgs
    {
        public ShowValueEditorEventArgs(ClauseNode currentNode)
        {
            CurrentNode = currentNode;
        }

        public ClauseNode CurrentNode { get; private set; }

        /// <summary>Settings for the value editor; when left null the column's own settings are used.</summary>
        public BaseEditSettings CustomEditSettings { get; set; }
    }

    public delegate void ShowValueEditorEventHandler(object sender, ShowValueEditorEventArgs e);

    /// <summary>
    /// Edits <see cref="FilterCriteria"/> as a tree of nodes (<see cref="RootNode"/>, always a group) over the
    /// columns of <see cref="SourceControl"/>; <see cref="ApplyFilter"/> hands the criteria to the source.
    /// </summary>
    public class FilterControl : ContentControl
    {
        public static readonly DependencyProperty FilterCriteriaProperty = Dp.Register<FilterControl, CriteriaOperator>("FilterCriteria", null,
            (d, e) => ((FilterControl)d).BuildNodes(), true);

        public static readonly DependencyProperty SourceControlProperty = Dp.Register<FilterControl, object>("SourceControl", null,
            (d, e) => ((FilterControl)d).OnSourceControlChanged());

        public static readonly DependencyProperty ShowToolTipsProperty = Dp.Register<FilterControl, bool>("ShowToolTips", true);

        public static readonly DependencyProperty DefaultColumnProperty = Dp.Register<FilterControl, FilterColumn>("DefaultColumn");

        private List<FilterColumn> _filterColumns = new List<FilterColumn>();

        public FilterControl()
        {
            BuildNodes();
        }

        public CriteriaOperator FilterCriteria
        {
            get { return (CriteriaOperator)GetValue(FilterCriteriaProperty); }
            set { SetValue(FilterCriteriaProperty, value); }
        }

        /// <summary>An <see cref="IFilteredComponent"/> giving the columns and receiving the applied criteria.</summary>
        public object SourceControl
        {
            get { return GetValue(SourceControlProperty); }
            set { SetValue(SourceControlProperty, value); }
        }

        public bool ShowToolTips
        {
            get { return (bool)GetValue(ShowToolTipsProperty); }
            set { SetValue(ShowToolTipsProperty, value); }
        }

        /// <summary>The column a newly added clause starts on.</summary>
        public FilterColumn DefaultColumn
        {
            get { return (FilterColumn)GetValue(DefaultColumnProperty); }
            set { SetValue(DefaultColumnProperty, value); }
        }

        public GroupNode RootNode { get; private set; }

        /// <summary>Raised before a clause's value editor shows, to let handlers supply its settings.</summary>
        public event ShowValueEditorEventHandler BeforeShowValueEditor;

        /// <summary>Writes the criteria of the node tree to <see cref="FilterCriteria"/> and to the source's RowCriteria.</summary>
        public void ApplyFilter()
        {
            var criteria = new NodeToCriteriaProcessor().Process(RootNode);
            SetCurrentValue(FilterCriteriaProperty, criteria);
            var source = SourceControl as IFilteredComponent;
            if (source != null)
                source.RowCriteria = criteria;
        }

        /// <summary>The operation a new clause on <paramref name="fieldName"/> starts with.</summary>
        protected virtual ClauseType GetDefaultOperation(string fieldName)
        {
            var column = _filterColumns.FirstOrDefault(c => c.FieldName == fieldName);
            return column != null && column.ColumnType == typeof(string) ? ClauseType.BeginsWith : ClauseType.Equals;
        }

        /// <summary>The value editor of <paramref name="node"/>, from the settings BeforeShowValueEditor handlers give or else the column's.</summary>
        private BaseEdit CreateValueEditor(ClauseNode node)
        {
            var args = new ShowValueEditorEventArgs(node);
            if (BeforeShowValueEditor != null)
                BeforeShowValueEditor(this, args);
            var column = _filterColumns.FirstOrDefault(c => node.FirstOperand != null && c.FieldName == node.FirstOperand.PropertyName);
            var comboSettings = (args.CustomEditSettings ?? (column == null ? null : column.EditSettings)) as ComboBoxEditSettings;
            BaseEdit editor = comboSettings == null ? new TextEdit() : (BaseEdit)new ComboBoxEdit { ItemsSource = comboSettings.ItemsSource };
            var value = node.AdditionalOperands.FirstOrDefault() as OperandValue;
            editor.EditValue = ReferenceEquals(value, null) ? null : value.Value;
            editor.EditMode = EditMode.InplaceActive;
            return editor;
        }

        private void OnSourceControlChanged()
        {
            var source = SourceControl as IFilteredComponent;
            _filterColumns = source == null ? new List<FilterColumn>() : source.CreateFilterColumnCollection().ToList();
            BuildVisuals();
        }

        private void BuildNodes()
        {
            var root = BuildNode(FilterCriteria) as GroupNode;
            if (root == null)
            {
                root = new GroupNode { NodeType = GroupType.And };
                var single = BuildNode(FilterCriteria);
                if (single != null)
                    root.SubNodes.Add(single);
            }
            RootNode = root;
            BuildVisuals();
        }

        private static NodeBase BuildNode(CriteriaOperator criteria)
        {
            if (ReferenceEquals(criteria, null))
                return null;
            var not = criteria as UnaryOperator;
            bool negated = !ReferenceEquals(not, null) && not.OperatorType == UnaryOperatorType.Not && not.Operand is GroupOperator;
            var group = (negated ? not.Operand : criteria) as GroupOperator;
            if (!ReferenceEquals(group, null))
            {
                bool isAnd = group.OperatorType == GroupOperatorType.And;
                var node = new GroupNode { NodeType = negated ? (isAnd ? GroupType.NotAnd : GroupType.NotOr) : (isAnd ? GroupType.And : GroupType.Or) };
                foreach (var operand in group.Operands)
                {
                    var subNode = BuildNode(operand);
                    if (subNode != null)
                        node.SubNodes.Add(subNode);
                }
                return node;
            }
            ClauseType clauseType;
            OperandProperty property;
            List<CriteriaOperator> operands;
            if (!NodeToCriteriaProcessor.TryGetClause(criteria, out clauseType, out property, out operands))
                return null;
            var clause = new ClauseNode { Operation = clauseType, FirstOperand = property };
            foreach (var operand in operands)
                clause.AdditionalOperands.Add(operand);
            return clause;
        }

        private void BuildVisuals()
        {
            Content = RootNode == null ? null : CreateVisual(RootNode);
        }

        private FrameworkElement CreateVisual(NodeBase node)
        {
            var group = node as GroupNode;
            FrameworkElement visual;
            if (group != null)
            {
                var panel = new StackPanel();
                foreach (NodeBase subNode in group.SubNodes)
                    panel.Children.Add(CreateVisual(subNode));
                visual = new FilterControlGroupNode { Content = panel };
            }
            else
                visual = new FilterControlClauseNode { Content = new InplaceFilterEditor { Content = CreateValueEditor((ClauseNode)node) } };
            visual.DataContext = node;
            node.VisualNode = visual;
            return visual;
        }
    }

    /// <summary>Shows a group node of the filter editor.</summary>
    public class FilterControlGroupNode : ContentControl
    {
    }

    /// <summary>Shows a clause node of the filter editor.</summary>
    public class FilterControlClauseNode : ContentControl
    {
    }

    /// <summary>Hosts the value editor of a clause; <see cref="CommitEditor"/> writes the editor's value into the clause.</summary>
    public class InplaceFilterEditor : ContentControl
    {
        /// <summary>Copies the hosted editor's value into the clause's first value operand; with <paramref name="force"/> even when unchanged.</summary>
        public bool CommitEditor(bool force)
        {
            var editor = Content as BaseEdit;
            var clause = DataContext as ClauseNode;
            if (editor == null || clause == null)
                return false;
            if (clause.AdditionalOperands.Count == 0)
                clause.AdditionalOperands.Add(new OperandValue());
            var operand = clause.AdditionalOperands[0] as OperandValue;
            if (ReferenceEquals(operand, null) || (!force && Equals(operand.Value, editor.EditValue)))
                return false;
            operand.Value = editor.EditValue;
            return true;
        }
    }
}
