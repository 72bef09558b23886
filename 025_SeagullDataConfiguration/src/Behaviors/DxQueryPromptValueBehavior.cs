namespace Seagull.Data.Configuration.Behaviors
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.Filtering;

    using Seagull.Data.Configuration.Interfaces;
    using Seagull.Data.Configuration.Utility;
    using Seagull.Wpf.Interactivity.Behaviors;

    /// <summary>
    /// A DevExpress filter control behavior.  Handles BeforeShowValueEditor events and sets
    /// the editsettings on the custom editor event.
    /// </summary>
    /// <seealso cref="BehaviorBase{FilterControl}"/>
    internal class DxQueryPromptValueBehavior : BehaviorBase<FilterControl>
    {
        /// <summary>   The column helpers. </summary>
        public static readonly DependencyProperty ColumnHelpersProperty = DependencyProperty.Register(
            "ColumnHelpers",
            typeof(Dictionary<ClauseNode, DxFilterColumnHelper>),
            typeof(DxQueryPromptValueBehavior),
            new PropertyMetadata(null));

        /// <summary>   The column provider. </summary>
        public static readonly DependencyProperty ColumnProviderProperty = DependencyProperty.Register(
            "ColumnProvider",
            typeof(IDxFilterControlPromptProvider),
            typeof(DxQueryPromptValueBehavior),
            new PropertyMetadata(null));

        /// <summary>   Gets or sets the column helpers. </summary>
        public Dictionary<ClauseNode, DxFilterColumnHelper> ColumnHelpers
        {
            get
            {
                return (Dictionary<ClauseNode, DxFilterColumnHelper>)GetValue(ColumnHelpersProperty);
            }

            set
            {
                SetValue(ColumnHelpersProperty, value);
            }
        }

        /// <summary>   Gets or sets the provider that supports prompts. </summary>
        public IDxFilterControlPromptProvider ColumnProvider
        {
            get { return (IDxFilterControlPromptProvider)GetValue(ColumnProviderProperty); }
            set { SetValue(ColumnProviderProperty, value); }
        }

        /// <summary>   Called when attached. </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            // This subscription is paired with the removal in OnDetaching.
            AssociatedObject.BeforeShowValueEditor += this.OnBeforeShowValueEditor;
        }

        /// <summary>   Called when detaching. </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.BeforeShowValueEditor -= this.OnBeforeShowValueEditor;
        }

        /// <summary>   A BeforeShowValueEditor event handler. </summary>
        /// <param name="sender">   The event sender. </param>
        /// <param name="e">        Show Value Editor Event Information. </param>
        private void OnBeforeShowValueEditor(object sender, ShowValueEditorEventArgs e)
        {
            if (ColumnProvider == null)
            {
                return;
            }

            // Without a provider or prompt support, no custom settings are given and the filter
            // control's own editor is used.
            if (!ColumnProvider.SupportsPrompts)
            {
                return;
            }

            // Any failure, including an unset ColumnHelpers, leaves CustomEditSettings unassigned,
            // so the default editor is shown.
            try
            {
                // The provider is told which clause it serves before the lookup, and the same node
                // is the dictionary key.
                ColumnProvider.CurrentClause = e.CurrentNode;
                DxFilterColumnHelper helper = null;
                if (ColumnHelpers.Keys.Contains(ColumnProvider.CurrentClause))
                {
                    helper = ColumnHelpers[ColumnProvider.CurrentClause];
                    // Helpers are keyed by node instance, so a mismatched column name means the
                    // node now serves another column and its helper must be rebuilt.
                    if (helper.ColumnName != e.CurrentNode.FirstOperand.PropertyName)
                    {
                        // DevExpress sometimes reuses the instance of the clause node.
                        ColumnHelpers.Remove(ColumnProvider.CurrentClause);
                        helper = null;
                    }
                }

                if (helper == null)
                {
                    helper = new DxFilterColumnHelper(e.CurrentNode, ColumnProvider);
                    // Column values are fetched only when a helper is first made and are not
                    // refreshed on later openings.
                    helper.CreateEditors();
                    ColumnHelpers.Add(ColumnProvider.CurrentClause, helper);
                }

                e.CustomEditSettings = helper.EditSettings;
            }
            catch
            {
            }
        }
    }
}
