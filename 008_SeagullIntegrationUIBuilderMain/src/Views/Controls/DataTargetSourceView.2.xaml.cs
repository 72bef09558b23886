/*
 * Code-behind for a source/value editor control. It declares three dependency properties: the
 * source options, and two labels with the defaults "Script" and "Value". When the control loads
 * with a non-empty string header, it takes on the options-section styles.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.LayoutControl;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    public partial class DataTargetSourceView
    {
        #region Public Dependency Properties

        /// <summary>
        /// Registered with no metadata, so the default value is null. The property is typed object,
        /// so any collection or value can be bound to it.
        /// </summary>
        public static readonly DependencyProperty SourceTypesProperty = DependencyProperty.Register(
                "SourceTypes",
                typeof(object),
                typeof(DataTargetSourceView),
                null);

        public object SourceTypes
        {
            get { return (object)GetValue(SourceTypesProperty); }
            set { SetValue(SourceTypesProperty, value); }
        }

        public static readonly DependencyProperty SourceLabelProperty = DependencyProperty.Register(
                "SourceLabel",
                typeof(String),
                typeof(DataTargetSourceView),
                new PropertyMetadata("Script"));

        public string SourceLabel
        {
            get { return (string)GetValue(SourceLabelProperty); }
            set { SetValue(SourceLabelProperty, value); }
        }

        public static readonly DependencyProperty ValueLabelProperty = DependencyProperty.Register(
                "ValueLabel",
                typeof(string),
                typeof(DataTargetSourceView),
                new PropertyMetadata("Value"));

        public string ValueLabel
        {
            get { return (string)GetValue(ValueLabelProperty); }
            set { SetValue(ValueLabelProperty, value); }
        }

        #endregion

        public DataTargetSourceView()
        {
            InitializeComponent();
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();
            // The styles change only when Header is a non-empty string. A null header, an empty
            // one or a non-string header keeps the current styles.
            if (!string.IsNullOrEmpty(Header as string))
            {
                // TryFindResource returns null when the key is missing, and the "as" cast then
                // sets the style to null instead of throwing.
                ContentLayoutGroup.Style = TryFindResource("OptionsSectionContentStyle") as Style;
                this.Style = TryFindResource("OptionsSectionStyle") as Style;
            }
        }
    }
}
