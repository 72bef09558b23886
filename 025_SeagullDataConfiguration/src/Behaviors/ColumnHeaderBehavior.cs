namespace Seagull.Data.Configuration.Behaviors
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    using Seagull.Data.Configuration.Utility;
    using Seagull.Wpf.Interactivity.Behaviors;

    /// <summary>   A behavior for giving datagrid column headers a tool tip and modifies font based on the field name. </summary>
    /// <seealso cref="BehaviorBase{DataGrid}"/> 
    internal class ColumnHeaderBehavior : BehaviorBase<DataGrid>
    {
        /// <summary>   Name of the key field. </summary>
        public static readonly DependencyProperty KeyFieldNameProperty = DependencyProperty.Register(
            "KeyFieldName",
            typeof(string),
            typeof(ColumnHeaderBehavior),
            new PropertyMetadata(null));

        /// <summary>   The property name for getting a resource used on column headers that have the keyfield name property. </summary>
        private const string KeyFieldTemplate = "KeyFieldTemplate";

        /// <summary>   Gets or sets the name of the key field. </summary>
        public string KeyFieldName
        {
            get
            {
                return (string)GetValue(KeyFieldNameProperty);
            }

            set
            {
                SetValue(KeyFieldNameProperty, value);
            }
        }

        /// <summary>   Called when attached. </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // Removing the handler before adding it keeps a single subscription if OnAttached runs
            // more than once.
            AssociatedObject.AutoGeneratingColumn -= this.OnAutoGeneratingColumn;
            AssociatedObject.AutoGeneratingColumn += this.OnAutoGeneratingColumn;
        }

        /// <summary>   Handler, called when the disconnect. </summary>
        public override void OnDisconnectHandlers()
        {
            AssociatedObject.AutoGeneratingColumn -= this.OnAutoGeneratingColumn;
        }

        /// <summary>   Called when auto generating column. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Data grid auto generating column event information. </param>
        protected void OnAutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            var pd = e.PropertyDescriptor as System.ComponentModel.PropertyDescriptor;
            if (pd == null)
            {
                // A column with no property descriptor gets neither the header style nor key
                // marking.
                return;
            }

            // Show data type in tool tip
            var style = new Style(typeof(DataGridColumnHeader));
            style.Setters.Add(new Setter(Control.FontWeightProperty, FontWeights.DemiBold));
            var trigger = new Trigger { Property = UIElement.IsMouseOverProperty, Value = true };
            // The tool tip shows the short type name, for example "Int32" rather than
            // "System.Int32".
            var setter = new Setter { Property = ToolTipService.ToolTipProperty, Value = pd.PropertyType.Name };
            trigger.Setters.Add(setter);
            style.Triggers.Add(trigger);
            // An existing header style is merged with the new one rather than replaced, so its own
            // setters are kept.
            if (e.Column.HeaderStyle == null)
            {
                e.Column.HeaderStyle = style;
            }
            else
            {
                MultipleStyleExtension.Merge(e.Column.HeaderStyle, style);
            }

            // The key column matches on either the property name or the display name.
            if (pd.Name != KeyFieldName && pd.DisplayName != KeyFieldName)
            {
                return;
            }

            System.Windows.DataTemplate template;
            try
            {
                // FindResource throws when the key is missing. The catch lets a grid without the
                // template keep only the style.
                template = AssociatedObject.FindResource(KeyFieldTemplate) as DataTemplate;
                if (template != null)
                {
                    // Show the special formatting for key columns.
                    e.Column.HeaderTemplate = template;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
