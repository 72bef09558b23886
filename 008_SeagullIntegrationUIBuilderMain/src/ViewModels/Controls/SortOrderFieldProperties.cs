using Caliburn.Micro;

using BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
   /// <summary>
   /// Sort order field properties.
   /// </summary>
   public class SortOrderFieldProperties : PropertyChangedBase
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="field">The sort order field.</param>
      /// <param name="fieldName">The sort order field name.</param>
      /// <param name="enableItem">Flag indicating enabling the sort order field item.</param>
      public SortOrderFieldProperties(SortOrderField field, string fieldName, bool enableItem)
      {
         // Fields are set directly, so the initial values raise no change notifications.
         _field = field;
         _fieldName = fieldName;
         _enableItem = enableItem;
      }

      #region bindable properties

      SortOrderField _field;

      /// <summary>
      /// Gets or sets the sort order field.
      /// </summary>
      public SortOrderField Field
      {
         get { return _field; }
         set
         {
            if (_field == value)
               return;

            _field = value;
            this.NotifyOfPropertyChange(() => this.Field);
         }
      }

      string _fieldName;

      /// <summary>
      /// Gets or sets the sort order field name.
      /// </summary>
      public string FieldName
      {
         get { return _fieldName; }
         set
         {
            // String == compares by value, so assigning an equal string raises no notification.
            if (_fieldName == value)
               return;

            _fieldName = value;
            this.NotifyOfPropertyChange(() => this.FieldName);
         }
      }

      bool _enableItem;

      /// <summary>
      /// Gets or sets flag indicating enabling the sort order field.
      /// </summary>
      public bool EnableItem
      {
         get { return _enableItem; }
         set
         {
            // Re-setting the current value is ignored, which keeps bindings from seeing a change
            // that did not happen.
            if (_enableItem == value)
               return;

            _enableItem = value;
            this.NotifyOfPropertyChange(() => this.EnableItem);
         }
      }

      #endregion

   }
}
