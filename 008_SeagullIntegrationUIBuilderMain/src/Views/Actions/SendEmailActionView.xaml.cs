using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
  /// <summary>
  /// Interaction logic for SendEmailActionView.xaml
  /// </summary>
  public partial class SendEmailActionView : UserControl
  {
    public SendEmailActionView()
    {
      // Required to initialize variables
      InitializeComponent();
    }

    /// <summary>
    /// Subscribes only if ItemsSource is already a MailAttachmentSourceObservableCollection when
    /// the grid loads. Any other source leaves new rows without automatic editing.
    /// </summary>
    private void attachmentsGridControl_Loaded(object sender, RoutedEventArgs e)
    {
      if (!(sender is GridControl))
        return;

      var gridControl = sender as GridControl;
      var collection = gridControl.ItemsSource as MailAttachmentSourceObservableCollection;
      if (collection == null)
        return;

      collection.NewItemInserted +=
        new EventHandler<MailAttachmentSourceInsertedEventArgs>(MailAttachmentSource_NewItemInserted);
    }

    private void MailAttachmentSource_NewItemInserted(object sender, MailAttachmentSourceInsertedEventArgs e)
    {
      // Only file attachments open the editor straight away.
      if (e.NewItem.AttachmentSourceType != MailAttachmentSourceType.ExternalFile)
        return;

      // The column is looked up by property name, so it must match the ContentValue FieldName
      // declared in the XAML.
      attachmentsGridControl.CurrentColumn =
        attachmentsGridControl.Columns[Utility.GetPropertyName(() => e.NewItem.ContentValue)];

      // Use a Render priority to ensure the initial binding has already taken effect, to ensure our view (with data) is actually the editable view
      Dispatcher.BeginInvoke(
            (Action)(() => {
                attachmentsGridControl.View.ShowEditor();
            }),
            DispatcherPriority.Render, null);
    }
  }
}
