using System.Linq.Expressions;

using Caliburn.Micro;

using BarTender.Services.Integrations.Actions;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.Properties;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
   /// <summary>
   /// Dialog state for the printer's performance options. The support flags and the print action's
   /// options are copied once here, and nothing in this class writes them back to the print action.
   /// </summary>
   public class AdvancedPrinterOptionsDialogViewModel : Screen
   {

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="printAction">The associated print action. The print action must not be null.</param>
      /// <param name="prnSupportPerformance">The detected printer performance support. This value can be null.</param>
      public AdvancedPrinterOptionsDialogViewModel(PrintAction printAction, PerformancePrinterSupport prnSupportPerformance)
      {
         this.DisplayName = Resources.PrintAction_AdvancedPrinterOptionsDialogTitle;

         // Each support flag is read once and has no setter, so it stays fixed for the life of the
         // dialog. Each flag is paired below with the option it gates.
         _prnSupportStaticGraphics = prnSupportPerformance != null && prnSupportPerformance.m_prnSupportsStaticGraphic;
         _allowStaticGraphics = printAction.AllowStaticGraphics;

         _prnSupportStaticObjects = prnSupportPerformance != null && prnSupportPerformance.m_prnSupportsStaticLabel;
         _allowStaticObjects = printAction.AllowStaticObjects;

         _prnSupportSerialization = prnSupportPerformance != null && prnSupportPerformance.m_prnSupportsSerialization;
         _allowSerialization = printAction.AllowSerialization;

         // Label format support gates variable data optimization, not an option of its own name.
         _prnSupportLabelFormat = prnSupportPerformance != null && prnSupportPerformance.m_prnSupportsLabelFormat;
         _allowVariableDataOptimization = printAction.AllowVariableDataOptimization;

         _prnSupportGraphicsCaching = prnSupportPerformance != null && prnSupportPerformance.m_prnSupportsGraphicCache;
         _allowGraphicsCaching = printAction.AllowGraphicsCaching;

         _prnSupportFormatCaching = prnSupportPerformance != null && prnSupportPerformance.m_prnSupportsFormatCache;
         _allowFormatCaching = printAction.AllowFormatCaching;
         // The TrueType font warning has no support flag, so it is always editable and is returned
         // exactly as stored.
         _warnWhenUsingTrueTypeFonts = printAction.WarnWhenUsingTrueTypeFonts;


      }

      #region bindable proeprties

      bool _prnSupportFormatCaching;

      /// <summary>
      /// Gets whether the target printer supports format caching.
      /// </summary>
      public bool SupportFormatCaching
      {
         get { return _prnSupportFormatCaching; }
      }

      bool _allowFormatCaching;

      /// <summary>
      /// Gets or sets whether the print action allows format caching.
      /// </summary>
      public bool AllowFormatCaching
      {
         get
         {
            // The stored choice is kept when the printer lacks support. The getter only masks it
            // as false, so a binding reads false whatever was set.
            if (!this.SupportFormatCaching)
               return false;

            return this._allowFormatCaching;
         }
         set
         {
            // The setter compares against the raw field, not the masked getter. On an unsupported
            // printer, setting true still stores it and raises a notification, but the getter goes
            // on returning false.
            if (_allowFormatCaching == value)
               return;

            _allowFormatCaching = value;
            this.NotifyOfPropertyChange(() => this.AllowFormatCaching);
         }
      }

      bool _prnSupportGraphicsCaching;
      
      /// <summary>
      /// Gets whether the target printer supports graphics caching.
      /// </summary>
      public bool SupportGraphicsCaching
      {
         get { return _prnSupportGraphicsCaching; }
      }

      bool _allowGraphicsCaching;

      /// <summary>
      /// Gets or sets whether the print action allows graphics caching.
      /// </summary>
      public bool AllowGraphicsCaching
      {
         get
         {
            if (!this.SupportGraphicsCaching)
               return false;

            return this._allowGraphicsCaching;
         }
         set
         {
            if (_allowGraphicsCaching == value)
               return;

            _allowGraphicsCaching = value;
            this.NotifyOfPropertyChange(() => this.AllowGraphicsCaching);
         }
      }

      bool _prnSupportSerialization;

      /// <summary>
      /// Gets whether the target printer supports serialization.
      /// </summary>
      public bool SupportSerialization
      {
         get { return _prnSupportSerialization; }
      }

      bool _allowSerialization;

      /// <summary>
      /// Gets or sets whether the print action allows serialization.
      /// </summary>
      public bool AllowSerialization
      {
         get
         {
            if (!this.SupportSerialization)
               return false;

            return this._allowSerialization;
         }
         set
         {
            if (_allowSerialization == value)
               return;

            _allowSerialization = value;
            this.NotifyOfPropertyChange(() => this.AllowSerialization);
         }
      }

      bool _prnSupportStaticGraphics;

      /// <summary>
      /// Gets whether the target printer supports static graphics.
      /// </summary>
      public bool SupportStaticGraphics
      {
         get { return _prnSupportStaticGraphics; }
      }

      bool _allowStaticGraphics;

      /// <summary>
      /// Gets or sets whether the print action allows static graphics.
      /// </summary>
      public bool AllowStaticGraphics
      {
         get
         {
            if (!this.SupportStaticGraphics)
               return false;

            return this._allowStaticGraphics;
         }
         set
         {
            if (_allowStaticGraphics == value)
               return;

            _allowStaticGraphics = value;
            this.NotifyOfPropertyChange(() => this.AllowStaticGraphics);
         }
      }

      bool _prnSupportStaticObjects;
      
      /// <summary>
      /// Gets whether the target printer supports static objects.
      /// </summary>
      public bool SupportStaticObjects
      {
         get { return _prnSupportStaticObjects; }
      }

      bool _allowStaticObjects;

      /// <summary>
      /// Gets or sets whether the print action allows static objects.
      /// </summary>
      public bool AllowStaticObjects
      {
         get
         {
            if (!this.SupportStaticObjects)
               return false;

            return this._allowStaticObjects;
         }
         set
         {
            if (_allowStaticObjects == value)
               return;

            _allowStaticObjects = value;
            this.NotifyOfPropertyChange(() => this.AllowStaticObjects);
         }
      }

      bool _prnSupportLabelFormat;
      
      /// <summary>
      /// Gets whether the target printer supports label format.
      /// </summary>
      public bool SupportLabelFormat
      {
         get { return _prnSupportLabelFormat; }
      }

      bool _allowVariableDataOptimization;

      /// <summary>
      /// Gets or sets whether the print action allows variable data optimization.
      /// </summary>
      public bool AllowVariableDataOptimization
      {
         get
         {
            // This checks SupportLabelFormat, the same pairing made in the constructor.
            if (!this.SupportLabelFormat)
               return false;

            return this._allowVariableDataOptimization;
         }
         set
         {
            if (_allowVariableDataOptimization == value)
               return;

            _allowVariableDataOptimization = value;
            this.NotifyOfPropertyChange(() => this.AllowVariableDataOptimization);
         }
      }

      bool _warnWhenUsingTrueTypeFonts;

      /// <summary>
      /// Gets or sets whether warning when using true type fonts.
      /// </summary>
      public bool WarnWhenUsingTrueTypeFonts
      {
         get { return _warnWhenUsingTrueTypeFonts; }
         set
         {
            if (_warnWhenUsingTrueTypeFonts == value)
               return;

            _warnWhenUsingTrueTypeFonts = value;
            this.NotifyOfPropertyChange(() => this.WarnWhenUsingTrueTypeFonts);
         }
      }

      #endregion

      #region bindable actions

      public void OKClicked()
      {
         // Passing true sets the dialog result to true through Caliburn.Micro, marking the dialog
         // as accepted.
         this.TryClose(true);
      }

      #endregion


   }
}
