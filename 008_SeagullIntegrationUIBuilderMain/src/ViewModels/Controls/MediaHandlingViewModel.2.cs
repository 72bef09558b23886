/*
 * Exposes one MediaHandling model to a bound view as undoable properties, and limits the offered
 * actions to what the target printer reports it can do. Every public setter passes the current
 * value, the new value and a private Set method to the undo operation, and only those Set methods
 * write the model and raise change notifications. The constructor and
 * SetMediaHandlingActionCollection build the action list from the printer's capabilities. They
 * then force the model's action to one that printer supports, while _action keeps the last action
 * chosen by the user so it can come back if a more capable printer is picked later.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    using Caliburn.Micro;
    using Seagull.Framework.Undo;
    using Seagull.Framework.Utility;
    using global::BarTender.Services.Integrations;
    using global::BarTender.Services.Integrations.Actions;
    using Seagull.IntegrationUI.Builder.Main.Models.Core;
    using Seagull.IntegrationUI.Builder.Main.Properties;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This class creates a view model for the media handling action.
    /// </summary>
    public class MediaHandlingViewModel : PropertyChangedBase
    {
        #region Fields

        /// <summary>
        /// The model being edited. All property getters read straight from it, so the view model
        /// keeps no copy of these values.
        /// </summary>
        private MediaHandling _mediaHandling;
        /// <summary>
        /// Holds the action found on the model at construction or the last one set through the
        /// setter. MakeLegalAction works from this value rather than from the model, so a downgrade
        /// forced by one printer does not lose the original choice.
        /// </summary>
        private MediaHandlingAction _action;
        /// <summary>
        /// Maps each offered action to its display text. Print and PageBreak are always present;
        /// the others appear only when the printer reports support for them.
        /// </summary>
        private Dictionary<MediaHandlingAction, string> _mediaHandlingActionCollection;
        
        #endregion Fields

        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaHandlingViewModel" /> class.
        /// </summary>
        /// <param name="mediaHandlingData">The media handling data.</param>
        /// <param name="printerName">Name of the printer.</param>
        /// <param name="undoRedo">The undo redo.</param>
        public MediaHandlingViewModel(MediaHandling mediaHandlingData, string printerName, UndoRedoOperation undoRedo = null)
        {
            _mediaHandling = mediaHandlingData;
            _action = _mediaHandling.Action;
            // Undo support is reported only when a caller supplies an operation. Otherwise a
            // private one is created so the setters still work the same way, but its history is
            // not shared with anyone.
            this.IsSupportUndo = undoRedo != null;
            this.UndoRedoOperation = this.IsSupportUndo ? undoRedo : new UndoRedoOperation();
            // A printer that is not installed, or for which PrinterUtility.IsSeagullDriver is
            // false, is treated as supporting no optional actions. That leaves only Print and
            // PageBreak and may downgrade the model's action at once.
            SetMediaHandlingActionCollection(printerName, Utilities.Printer.IsInstalled(printerName) && PrinterUtility.IsSeagullDriver(printerName));
        }

        #endregion Constructor(s)

        #region Properties

        /// <summary>
        /// Gets or sets the variable list provider.
        /// </summary>
        public VariableListProvider VariableListProvider { get; set; }

        /// <summary>
        /// Gets or sets the media handling action.
        /// </summary>
        public MediaHandlingAction MediaHandlingAction
        {
            get
            {
                return _mediaHandling.Action;
            }
            set
            {
                // The model changes only inside SetMediaHandlingAction, run through the undo
                // operation. This setter does not call MakeLegalAction, so a value set here is not
                // checked against the printer's list.
                this.UndoRedoOperation.SubmitAndExecute(
                    this.MediaHandlingAction, value,
                    settingValue =>
                    {
                        SetMediaHandlingAction(settingValue);
                    }, true, false);
            }
        }

        /// <summary>
        /// Gets or sets the media handling action collection.
        /// </summary>
        public Dictionary<MediaHandlingAction, string> MediaHandlingActionCollection
        {
            get
            {
                return _mediaHandlingActionCollection;
            }
            set
            {
                // Routes a replacement list through the undo operation. Unlike the printer-based
                // overload, this path leaves the model's action untouched even if the action is
                // not in the new list.
                this.UndoRedoOperation.SubmitAndExecute(
                   this.MediaHandlingActionCollection, value,
                    settingValue =>
                    {
                        SetMediaHandlingActionCollection(settingValue);
                    }, true, false);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can use media handling.
        /// </summary>
        public bool CanUseMediaHandling
        {
            get
            {
                // True for every action except Print, the driver-settings entry, so PageBreak also
                // counts as usable.
                return this.MediaHandlingAction != global::BarTender.Services.Integrations.Actions.MediaHandlingAction.Print;
            }
        }

        /// <summary>
        /// Gets or sets the media handling occurrence.
        /// </summary>
        public MediaHandlingOccurrence MediaHandlingOccurrence
        {
            get
            {
                return _mediaHandling.Occurrence;
            }
            set
            {
                // Same undo pattern as MediaHandlingAction: the callback is the only place that
                // writes Occurrence to the model.
                this.UndoRedoOperation.SubmitAndExecute(
                    this.MediaHandlingOccurrence, value,
                    settingValue =>
                    {
                        SetMediaHandlingOccurrence(settingValue);
                    }, true, false);
            }
        }

        /// <summary>
        /// Gets or sets the media handling item type.
        /// </summary>
        public MediaHandlingItemType MediaHandlingItemType
        {
            get
            {
                return _mediaHandling.DataItemType;
            }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute(
                    this.MediaHandlingItemType, value,
                    settingValue =>
                    {
                        SetMediaHandlingItemType(settingValue);
                    }, true, false);
            }
        }

        /// <summary>
        /// Gets or sets the media handling item name.
        /// </summary>
        public string MediaHandlingItemName
        {
            get
            {
                return _mediaHandling.DataItemName;
            }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute(
                    this.MediaHandlingItemName, value,
                    settingValue =>
                    {
                        SetMediaHandlingItemName(settingValue);
                    }, true, false);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether case is ignored.
        /// </summary>
        public bool CanIgnoreCase
        {
            get
            {
                return _mediaHandling.IgnoreCase;
            }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute(
                    this.CanIgnoreCase, value,
                    settingValue =>
                    {
                        SetCanIgnoreCase(settingValue);
                    }, true, false);
            }
        }

        /// <summary>
        /// Gets or sets the media handling printed items. When the MediaHandling Action is 'Pause', 'Wait for
        /// the label taken', 'Cut' or 'Cut and pause', this determines the number of labels Integration must
        /// print before invoking the action. <i>printed_items</i> is an integer greater than 0.
        /// </summary>
        public int MediaHandlingPrintedItems
        {
            get
            {
                return _mediaHandling.NumberLables;
            }
            set
            {
                // No range check is applied on this path; the number reaches the model's
                // NumberLables as given.
                this.UndoRedoOperation.SubmitAndExecute(
                    this.MediaHandlingPrintedItems, value,
                    settingValue =>
                    {
                        SetMediaHandlingPrintedItems(settingValue);
                    }, true, false);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is support undo.
        /// </summary>
        public bool IsSupportUndo { get; private set; }
        #endregion Properties

        /// <summary>
        /// Either the caller's operation or the private one created in the constructor, so it is
        /// never null after construction.
        /// </summary>
        private UndoRedoOperation UndoRedoOperation { get; set; }

        #region Methods

        /// <summary>
        /// Refreshes the specified media handling data.
        /// </summary>
        /// <param name="mediaHandlingData">The media handling data.</param>
        public void Refresh(MediaHandling mediaHandlingData)
        {
            // Each assignment goes through a public setter, so copying one model produces six
            // separate undo submissions, with the action applied first. The incoming action is not
            // reconciled with the printer here.
            this.MediaHandlingAction = mediaHandlingData.Action;
            this.MediaHandlingOccurrence = mediaHandlingData.Occurrence;
            this.MediaHandlingItemType = mediaHandlingData.DataItemType;
            this.MediaHandlingItemName = mediaHandlingData.DataItemName;
            this.MediaHandlingPrintedItems = mediaHandlingData.NumberLables;
            this.CanIgnoreCase = mediaHandlingData.IgnoreCase;
        }

        /// <summary>
        /// Set media handling action types based on the supported capability of printer
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <param name="bIsSeagullDriver">Whether the printer uses a Seagull driver.</param>
        public void SetMediaHandlingActionCollection(string printerName, bool bIsSeagullDriver)
        {
             // Stays null only if PrinterSupportsMediaHandlingAction returns null. In that case
             // only Print and PageBreak are offered, and MakeLegalAction returns _action
             // unchanged.
             MediaHandlingActionPrinterSupports mediaHandlingActionSupports = null;

            Dictionary<MediaHandlingAction, string> boundActionCollection = new Dictionary<MediaHandlingAction, string>();

             if (bIsSeagullDriver)
             {
                 mediaHandlingActionSupports = PrinterUtility.PrinterSupportsMediaHandlingAction(printerName);
             }
             else
             {
                 // A printer that does not qualify gets an all-false capability record rather than
                 // null, so MakeLegalAction still downgrades unsupported actions. For example, a
                 // stored Cut becomes PageBreak and a stored PartialCut becomes Print.
                 mediaHandlingActionSupports = new MediaHandlingActionPrinterSupports()
                 {
                     m_bPrnSupportsPause = false,
                     m_bPrnSupportsPartialCutAndPause = false,
                     m_bPrnSupportsPartialCut = false,
                     m_bPrnSupportsLabelTakenSensor = false,
                     m_bPrnSupportsCutAndPause = false,
                     m_bPrnSupportsCut = false
                 };
             }

            // Print and PageBreak need no printer support, so they are always offered and are the
            // fallbacks MakeLegalAction can return.
            boundActionCollection.Add(MediaHandlingAction.Print, Resources.MediaHandling_DriverSettings);
            boundActionCollection.Add(MediaHandlingAction.PageBreak, Resources.MediaHandling_PageBreak);
            if (null != mediaHandlingActionSupports)
            {
                if (mediaHandlingActionSupports.m_bPrnSupportsPause)
                {
                    boundActionCollection.Add(MediaHandlingAction.Pause, Resources.MediaHandling_Pause);
                }

                if (mediaHandlingActionSupports.m_bPrnSupportsLabelTakenSensor)
                {
                    boundActionCollection.Add(MediaHandlingAction.WaitForLabelTakenSensor, Resources.MediaHandling_WaitForLabelTakenSensor);
                }

                if (mediaHandlingActionSupports.m_bPrnSupportsCut)
                {
                    boundActionCollection.Add(MediaHandlingAction.Cut, Resources.MediaHandling_Cut);
                }

                if (mediaHandlingActionSupports.m_bPrnSupportsPartialCut)
                 {
                    boundActionCollection.Add(MediaHandlingAction.PartialCut, Resources.MediaHandling_PartialCut);
                 }

                if (mediaHandlingActionSupports.m_bPrnSupportsCutAndPause)
                {
                    boundActionCollection.Add(MediaHandlingAction.CutAndPause, Resources.MediaHandling_CutAndPause);
                }

                if (mediaHandlingActionSupports.m_bPrnSupportsPartialCutAndPause)
                {
                    boundActionCollection.Add(MediaHandlingAction.PartialCutAndPause, Resources.MediaHandling_PartialCutAndPause);
                }
            }

            // Publishes the list first and the adjusted action after it, so a bound selector
            // receives the new items before the selected value that must be among them.
            SetMediaHandlingActionCollection(boundActionCollection);
            // Writes the model directly, outside the undo history, and leaves _action as it was. A
            // Cut chosen earlier shows as PageBreak on a printer without a cutter, but returns to
            // Cut if a printer with one is selected again.
            _mediaHandling.Action = MakeLegalAction(mediaHandlingActionSupports);
            this.NotifyOfPropertyChange(() => this.MediaHandlingAction);
            // CanUseMediaHandling is derived from the action, so it must be raised whenever the
            // action may have changed.
            this.NotifyOfPropertyChange(() => this.CanUseMediaHandling);
        }

        private void SetMediaHandlingActionCollection(Dictionary<MediaHandlingAction, string> collection)
        {
            _mediaHandlingActionCollection = collection;
            this.NotifyOfPropertyChange(() => this.MediaHandlingActionCollection);
        }

        /// <summary>
        /// Maps _action to the closest action the printer supports, falling back first to a related
        /// action and then to PageBreak or Print. Supported actions, Print and PageBreak come back
        /// unchanged.
        /// </summary>
        private MediaHandlingAction MakeLegalAction(MediaHandlingActionPrinterSupports mediaHandlingActionPrinterSupports)
        {
            if (mediaHandlingActionPrinterSupports == null)
            {
                return _action;
            }

            switch (_action)
            {
                case MediaHandlingAction.Print:
                case MediaHandlingAction.PageBreak:
                    break;

                // CutAndPause degrades to Cut if cutting is supported, otherwise to Pause, and to
                // PageBreak when neither is supported. For example, cut false and pause true gives
                // Pause.
                case MediaHandlingAction.CutAndPause:
                    if (mediaHandlingActionPrinterSupports.m_bPrnSupportsCutAndPause == false)
                    {
                        if (mediaHandlingActionPrinterSupports.m_bPrnSupportsCut)
                        {
                            return MediaHandlingAction.Cut;
                        }
                        else if (mediaHandlingActionPrinterSupports.m_bPrnSupportsPause == false)
                        {
                            return MediaHandlingAction.PageBreak;
                        }
                        else
                        {
                            return MediaHandlingAction.Pause;
                        }
                    }
                    break;

                // Without the label-taken sensor, the wait becomes a Pause when the printer can
                // pause, otherwise a PageBreak.
                case MediaHandlingAction.WaitForLabelTakenSensor:
                    if (mediaHandlingActionPrinterSupports.m_bPrnSupportsLabelTakenSensor == false)
                    {
                        if (mediaHandlingActionPrinterSupports.m_bPrnSupportsPause == false)
                        {
                            return MediaHandlingAction.PageBreak;
                        }
                        else
                        {
                            return MediaHandlingAction.Pause;
                        }
                    }
                    break;

                case MediaHandlingAction.Cut:
                    if (mediaHandlingActionPrinterSupports.m_bPrnSupportsCut == false)
                    {
                        return MediaHandlingAction.PageBreak;
                    }
                    break;

                case MediaHandlingAction.Pause:
                    if (mediaHandlingActionPrinterSupports.m_bPrnSupportsPause == false)
                    {
                        return MediaHandlingAction.PageBreak;
                    }
                    break;

                // The partial-cut variants fall back to Print rather than PageBreak, so media
                // handling is switched off instead of being replaced by a break.
                case MediaHandlingAction.PartialCut:
                    if (mediaHandlingActionPrinterSupports.m_bPrnSupportsPartialCut == false)
                    {
                        return MediaHandlingAction.Print;
                    }
                    break;

                case MediaHandlingAction.PartialCutAndPause:
                    if (mediaHandlingActionPrinterSupports.m_bPrnSupportsPartialCutAndPause == false)
                    {
                        return MediaHandlingAction.Print;
                    }
                    break;
            }

            return _action;
        }

        private void SetMediaHandlingAction(MediaHandlingAction settingValue)
        {
            // Updating _action here makes a user's choice the value that later printer changes are
            // measured against, unlike the forced change in SetMediaHandlingActionCollection.
            _action = settingValue;
            _mediaHandling.Action = _action;
            this.NotifyOfPropertyChange(() => this.MediaHandlingAction);
            this.NotifyOfPropertyChange(() => this.CanUseMediaHandling);
        }

        private void SetMediaHandlingOccurrence(MediaHandlingOccurrence settingValue)
        {
            _mediaHandling.Occurrence = settingValue;
            this.NotifyOfPropertyChange(() => this.MediaHandlingOccurrence);
        }

        private void SetMediaHandlingItemType(MediaHandlingItemType settingValue)
        {
            _mediaHandling.DataItemType = settingValue;
            this.NotifyOfPropertyChange(() => this.MediaHandlingItemType);
        }

        private void SetMediaHandlingItemName(string settingValue)
        {
            _mediaHandling.DataItemName = settingValue;
            this.NotifyOfPropertyChange(() => this.MediaHandlingItemName);
        }

        private void SetCanIgnoreCase(bool settingValue)
        {
            _mediaHandling.IgnoreCase = settingValue;
            this.NotifyOfPropertyChange(() => this.CanIgnoreCase);
        }

        private void SetMediaHandlingPrintedItems(int settingValue)
        {
            _mediaHandling.NumberLables = settingValue;
            this.NotifyOfPropertyChange(() => this.MediaHandlingPrintedItems);
        }
        #endregion Methods
    }
}
