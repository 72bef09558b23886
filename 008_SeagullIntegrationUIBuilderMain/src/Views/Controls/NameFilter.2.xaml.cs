namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Media.Effects;
  using Seagull.Wpf.Mvvm;

  /// <summary>
  /// Interaction logic for NameFilter.xaml
  /// </summary>
  public partial class NameFilter : DevExpress.Xpf.LayoutControl.LayoutGroup
  {
    /// <summary>
    /// Filter text and the regex flag bind two-way by default, so typing in the control updates the
    /// owner's source.
    /// </summary>
    public static readonly DependencyProperty FilterProperty =
      DependencyProperty.Register("Filter", typeof(string), typeof(NameFilter),
        new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });

    public static readonly DependencyProperty FilterUseRegularExpressionProperty =
      DependencyProperty.Register("FilterUseRegularExpression", typeof(bool), typeof(NameFilter),
        new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });
    
    /// <summary>
    /// Initializes a new instance of the <see cref="NameFilter" /> class.
    /// </summary>
    public NameFilter()
    {
      this.InitializeComponent();

      // Set the name filter controls' data context to the class instance
      foreach (var control in LogicalTreeHelper.GetChildren(this))
      {
        if (control is FrameworkElement)
        {
          (control as FrameworkElement).DataContext = this;
        }
      }
    }

    /// <summary>
    /// Gets or sets the text of the filter.
    /// </summary>
    /// <value>The filter text.</value>
    public string Filter
    {
      get { return (string)this.GetValue(FilterProperty); }
      set { this.SetValue(FilterProperty, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the filter uses a regular expression text
    /// </summary>
    /// <value><c>true</c> if [filter use regular expression]; otherwise, <c>false</c>.</value>
    public bool FilterUseRegularExpression
    {
      get { return (bool)this.GetValue(FilterUseRegularExpressionProperty); }
      set { this.SetValue(FilterUseRegularExpressionProperty, value); }
    }

    /// <summary>
    /// Gets or sets the filter description label.
    /// </summary>
    /// <remarks>The filter controls' label text</remarks>
    /// <value>The filter description label.</value>
    public string FilterDescriptionLabelText
    {
      get
      {
        // Returns an empty string only when the layout item is absent. A label that is not a
        // string yields null.
        if (this.NameFilterLayoutItem != null)
        {
          return this.NameFilterLayoutItem.Label as string;
        }
        
        return string.Empty;
      }

      set
      {
        // A value set while the layout item is absent is dropped.
        if (this.NameFilterLayoutItem != null)
        {
          this.NameFilterLayoutItem.Label = value;
        }
      }
    }
  }
}
