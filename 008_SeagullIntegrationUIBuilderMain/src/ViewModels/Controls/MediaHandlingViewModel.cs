/*
 * Wraps a media handling model for an editor whose choices depend on the selected printer. Every
 * property edit is routed through an undo/redo operation that writes the new value into the model
 * and raises change notifications. Construction first records the loaded action, then builds the
 * list of actions the named printer offers. If the stored action is not offered, it is replaced
 * with a simpler fallback. The action field keeps the action as loaded or last set through the
 * property, and the fallback logic works from that value.
 */
using Caliburn.Micro;
using Seagull.Framework;
using Seagull.Framework.Undo;
using Seagull.Framework.Utility;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using System.Collections.Generic;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    /// <summary>
    /// A view model wrapper for <see cref="T:Seagull.Integrations.Actions.MediaHandling"/>.
    /// </summary>
    public class MediaHandlingViewModel : PropertyChangedBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaHandlingViewModel"/> class.
        /// </summary>
        /// <param name="mediaHandlingData">The media handling data.</param>
        /// <param name="printerName">Name of the printer.</param>
        /// <param name="undoRedo">The undo redo operation.</param>
        public MediaHandlingViewModel(MediaHandling mediaHandlingData, string printerName, UndoRedoOperation undoRedo = null)
        {
            // Every setter writes straight into this model. _action records the loaded action
            // before the printer check below, so MakeLegalAction can test it against what the
            // printer supports.
            this._mediaHandling = mediaHandlingData;
            this._action = _mediaHandling.Action;

            // Without a supplied operation a private one is created, so setters still run through
            // SubmitAndExecute but their history is not shared. IsSupportUndo tells callers which
            // case applies.
            IsSupportUndo = undoRedo != null;
            UndoRedoOperation = IsSupportUndo ? undoRedo : new UndoRedoOperation();

            // Because of the short-circuit &&, the driver query runs only for an installed
            // printer. An unknown or uninstalled printer is treated as a non-Seagull driver and
            // limited to DriverSettings and PageBreak.
            SetMediaHandlingActionCollection(printerName, Printer.IsInstalled(printerName) && PrinterUtility.IsSeagullDriver(printerName));
        }

        #endregion
        #region Properties

        /// <summary>
        /// The external variable list provider.
        /// </summary>
        /// <value>
        /// The variable list provider.
        /// </value>
        public VariableListProvider VariableListProvider { get; set; }

        /// <summary>
        /// Gets or sets the media handling action.
        /// </summary>
        public MediaHandlingAction MediaHandlingAction
        {
            // Reads from the model, not from _action, so a fallback written by
            // SetMediaHandlingActionCollection is what the editor shows.
            get { return _mediaHandling.Action; }
            set
            {
                // The current action is passed as the old value alongside the new one. The lambda
                // updates _action as well as the model, so a later MakeLegalAction call starts
                // from this choice. CanUseMediaHandling is re-announced because it depends on the
                // action.
                UndoRedoOperation.SubmitAndExecute(
                    MediaHandlingAction, value,
                    settingValue =>
                    {
                        _action = settingValue;

                        _mediaHandling.Action = _action;
                        NotifyOfPropertyChange(() => MediaHandlingAction);
                        NotifyOfPropertyChange(() => CanUseMediaHandling);
                    }, updateCurrentValues: true);
            }
        }

        /// <summary>
        /// Gets or sets the media handling action collection.
        /// </summary>
        public Dictionary<MediaHandlingAction, string> MediaHandlingActionCollection
        {
            get { return _mediaHandlingActionCollection; }
            set
            {
                // Replacing the list is submitted as an undoable change. The lambda only swaps the
                // dictionary and notifies, so unlike the printer-based overload it does not
                // re-check the current action against the new list.
                UndoRedoOperation.SubmitAndExecute(MediaHandlingActionCollection, value,
                    (settingValue) =>
                    {
                        SetMediaHandlingActionCollection(settingValue);
                    }, updateCurrentValues: true);
            }
        }

        /// <summary>
        /// Gets whether can use mediaHandling.
        /// </summary>
        public bool CanUseMediaHandling
        {
            // False only for DriverSettings; every other action, PageBreak included, enables the
            // remaining options. Both places that change the action re-raise this property.
            get { return MediaHandlingAction != MediaHandlingAction.DriverSettings; }
        }

        /// <summary>
        /// Gets or sets the media handling occurrence.
        /// </summary>
        public MediaHandlingOccurrence MediaHandlingOccurrence
        {
            get { return _mediaHandling.Occurrence; }
            set
            {
                // Occurrence, item type, item name and ignore-case each touch only their model
                // member and their own notification. None of them affects the action list or
                // CanUseMediaHandling.
                UndoRedoOperation.SubmitAndExecute(
                    MediaHandlingOccurrence, value,
                    settingValue =>
                    {
                        _mediaHandling.Occurrence = settingValue;
                        NotifyOfPropertyChange(() => MediaHandlingOccurrence);
                    }, updateCurrentValues: true);
            }
        }

        /// <summary>
        /// Gets or sets the media handling item type.
        /// </summary>
        public MediaHandlingItemType MediaHandlingItemType
        {
            get { return _mediaHandling.DataItemType; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    MediaHandlingItemType, value,
                    settingValue =>
                    {
                        _mediaHandling.DataItemType = settingValue;
                        NotifyOfPropertyChange(() => MediaHandlingItemType);
                    }, updateCurrentValues: true
                );
            }
        }

        /// <summary>
        /// Gets or sets the name of the media handling item.
        /// </summary>
        public string MediaHandlingItemName
        {
            get { return _mediaHandling.DataItemName; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    MediaHandlingItemName, value,
                    settingValue =>
                    {
                        _mediaHandling.DataItemName = settingValue;
                        NotifyOfPropertyChange(() => MediaHandlingItemName);
                    }, updateCurrentValues: true
                );
            }
        }

        /// <summary>
        /// Gets or sets whether can ignore case when the item is a dictionary.
        /// </summary>
        public bool CanIgnoreCase
        {
            get { return _mediaHandling.IgnoreCase; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    CanIgnoreCase, value,
                    settingValue =>
                    {
                        _mediaHandling.IgnoreCase = settingValue;
                        NotifyOfPropertyChange(() => CanIgnoreCase);
                    }, updateCurrentValues: true
                );
            }
        }

        /// <summary>
        /// Gets or sets the media handling printedItem.
        /// </summary>
        public int MediaHandlingPrintedItems
        {
            // Backed by the model's NumberLables member. The value is passed through without a
            // range check here, so zero or a negative count reaches the model as given.
            get { return _mediaHandling.NumberLables; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    MediaHandlingPrintedItems, value,
                    settingValue =>
                    {
                        _mediaHandling.NumberLables = settingValue;
                        NotifyOfPropertyChange(() => MediaHandlingPrintedItems);
                    }, updateCurrentValues: true
                );
            }
        }

        /// <summary>
        /// Gets whether undo is supported.
        /// </summary>
        public bool IsSupportUndo { get; private set; }

        #endregion
        #region Methods

        /// <summary>
        /// Refreshes the specified media handling data.
        /// </summary>
        /// <param name="mediaHandlingData">The media handling data.</param>
        public void Refresh(MediaHandling mediaHandlingData)
        {
            // Each line goes through its public setter, so a refresh is six separate undo
            // submissions in this order rather than one. The action list is not rebuilt, so a
            // refreshed action the printer does not offer is kept as given.
            MediaHandlingAction = mediaHandlingData.Action;
            MediaHandlingOccurrence = mediaHandlingData.Occurrence;
            MediaHandlingItemType = mediaHandlingData.DataItemType;
            MediaHandlingItemName = mediaHandlingData.DataItemName;
            MediaHandlingPrintedItems = mediaHandlingData.NumberLables;
            CanIgnoreCase = mediaHandlingData.IgnoreCase;
        }

        /// <summary>
        /// initialize editor option by printer driver name
        /// </summary>
        /// <param name="printerName">printer name</param>
        /// <param name="bIsSeagullDriver">whether the printer uses a Seagull driver</param>
        public void SetMediaHandlingActionCollection(string printerName, bool bIsSeagullDriver)
        {
            // For a Seagull driver the supports come from the printer query. Otherwise an
            // all-false supports object is built rather than null, so MakeLegalAction still
            // demotes unsupported actions instead of keeping them.
            MediaHandlingActionPrinterSupports printerSupportItems = null;
            Dictionary<MediaHandlingAction, string> collection = new Dictionary<MediaHandlingAction, string>();

            if (bIsSeagullDriver)
            {
                //if the driver of the selected printer is seagull driver, then check it will support LabelTakenSensor/PartialCutAndPause/PartialCut/CutAndPause/Cut
                printerSupportItems = PrinterUtility.PrinterSupportsMediaHandlingAction(printerName);
            }
            else
            {
                //else it will not support any of above settings except DriverSettings/PageBreak
                printerSupportItems = new MediaHandlingActionPrinterSupports()
                {
                    m_bPrnSupportsPause = false,
                    m_bPrnSupportsPartialCutAndPause = false,
                    m_bPrnSupportsPartialCut = false,
                    m_bPrnSupportsLabelTakenSensor = false,
                    m_bPrnSupportsCutAndPause = false,
                    m_bPrnSupportsCut = false,
                };
            }

            //The DriverSettings/PageBreak items are supported anyway 
            collection.Add(MediaHandlingAction.DriverSettings, Resources.MediaHandling_DriverSettings);
            collection.Add(MediaHandlingAction.PageBreak, Resources.MediaHandling_PageBreak);

            // A null result from the printer query leaves only the two fixed entries. It also
            // makes MakeLegalAction keep the stored action unchanged, even when that action is not
            // listed.
            if (printerSupportItems != null)
            {
                // Each flag adds its own distinct key, so these Add calls cannot collide with each
                // other or with the two fixed entries. A false flag simply leaves that action out
                // of the list.
                if (printerSupportItems.m_bPrnSupportsPause)
                {
                    collection.Add(MediaHandlingAction.Pause, Resources.MediaHandling_Pause);
                }

                if (printerSupportItems.m_bPrnSupportsLabelTakenSensor)
                {
                    collection.Add(MediaHandlingAction.WaitForLabelTakenSensor, Resources.MediaHandling_WaitForLabelTakenSensor);
                }

                if (printerSupportItems.m_bPrnSupportsCut)
                {
                    collection.Add(MediaHandlingAction.Cut, Resources.MediaHandling_Cut);
                }

                if (printerSupportItems.m_bPrnSupportsPartialCut)
                {
                    collection.Add(MediaHandlingAction.PartialCut, Resources.MediaHandling_PartialCut);
                }

                if (printerSupportItems.m_bPrnSupportsCutAndPause)
                {
                    collection.Add(MediaHandlingAction.CutAndPause, Resources.MediaHandling_CutAndPause);
                }

                if (printerSupportItems.m_bPrnSupportsPartialCutAndPause)
                {
                    collection.Add(MediaHandlingAction.PartialCutAndPause, Resources.MediaHandling_PartialCutAndPause);
                }
            }

            // The list is replaced without going through the undo operation, so switching printers
            // is not itself an undoable step. The new list is announced before the action is
            // corrected.
            SetMediaHandlingActionCollection(collection);
            // The corrected action is written straight to the model, bypassing undo. Example: on a
            // non-Seagull printer every flag is false, so a stored Cut becomes PageBreak and a
            // stored PartialCut becomes DriverSettings.
            _mediaHandling.Action = MakeLegalAction(printerSupportItems);

            // Raised by hand because the model was changed directly rather than through the
            // MediaHandlingAction setter.
            NotifyOfPropertyChange(() => MediaHandlingAction);
            NotifyOfPropertyChange(() => CanUseMediaHandling);
        }

        #endregion
        #region Private Members

        private MediaHandling _mediaHandling;
        /// <summary>
        /// Action as loaded or last set through the property. MakeLegalAction decides from this
        /// value, not from the model.
        /// </summary>
        private MediaHandlingAction _action;
        /// <summary>
        /// Action-to-label map offered to the editor; this class replaces it whole and never edits
        /// it in place.
        /// </summary>
        private Dictionary<MediaHandlingAction, string> _mediaHandlingActionCollection;

        /// <summary>
        /// Gets or sets the undo redo operation.
        /// </summary>
        private UndoRedoOperation UndoRedoOperation { get; set; }

        /// <summary>
        /// Shared by the public setter's undo lambda and the printer-based overload. It does no
        /// validation of the current action against the new list.
        /// </summary>
        private void SetMediaHandlingActionCollection(Dictionary<MediaHandlingAction, string> collection)
        {
            _mediaHandlingActionCollection = collection;
            NotifyOfPropertyChange(() => MediaHandlingActionCollection);
        }

        /// <summary>
        /// Maps the loaded action to one the printer supports, falling back toward simpler actions.
        /// A null supports object means nothing is known about the printer, so the action is
        /// returned as is.
        /// </summary>
        private MediaHandlingAction MakeLegalAction(MediaHandlingActionPrinterSupports mediaHandlingActionPrinterSupports)
        {
            if (mediaHandlingActionPrinterSupports == null)
            {
                return _action;
            }

            // Fallbacks: CutAndPause goes to Cut, then Pause, then PageBreak.
            // WaitForLabelTakenSensor goes to Pause, then PageBreak. Cut and Pause go to
            // PageBreak, and both partial cut actions go to DriverSettings. A supported action
            // breaks out unchanged.
            switch (_action)
            {
                case MediaHandlingAction.DriverSettings:
                case MediaHandlingAction.PageBreak:
                // default shares this arm, so any action not named below is kept, together with
                // the two always-offered ones.
                default:
                    {
                        return _action;
                    }
                case MediaHandlingAction.CutAndPause:
                    {
                        // Example: with CutAndPause false and Cut true, CutAndPause becomes Cut.
                        // With Cut false and Pause true it becomes Pause. With both false it
                        // becomes PageBreak.
                        if (!mediaHandlingActionPrinterSupports.m_bPrnSupportsCutAndPause)
                        {
                            if (mediaHandlingActionPrinterSupports.m_bPrnSupportsCut)
                            {
                                return MediaHandlingAction.Cut;
                            }
                            else
                            {
                                if (!mediaHandlingActionPrinterSupports.m_bPrnSupportsPause)
                                {
                                    return MediaHandlingAction.PageBreak;
                                }
                                else
                                {
                                    return MediaHandlingAction.Pause;
                                }
                            }
                        }
                        break;
                    }
                case MediaHandlingAction.WaitForLabelTakenSensor:
                    {
                        if (!mediaHandlingActionPrinterSupports.m_bPrnSupportsLabelTakenSensor)
                        {
                            if (!mediaHandlingActionPrinterSupports.m_bPrnSupportsPause)
                            {
                                return MediaHandlingAction.PageBreak;
                            }
                            else
                            {
                                return MediaHandlingAction.Pause;
                            }
                        }
                        break;
                    }
                case MediaHandlingAction.Cut:
                    {
                        if (!mediaHandlingActionPrinterSupports.m_bPrnSupportsCut)
                        {
                            return MediaHandlingAction.PageBreak;
                        }
                        break;
                    }
                case MediaHandlingAction.Pause:
                    {
                        if (!mediaHandlingActionPrinterSupports.m_bPrnSupportsPause)
                        {
                            return MediaHandlingAction.PageBreak;
                        }
                        break;
                    }
                // The partial cut actions fall back to DriverSettings rather than PageBreak, which
                // also turns CanUseMediaHandling false.
                case MediaHandlingAction.PartialCut:
                    {
                        if (!mediaHandlingActionPrinterSupports.m_bPrnSupportsPartialCut)
                        {
                            return MediaHandlingAction.DriverSettings;
                        }
                        break;
                    }
                case MediaHandlingAction.PartialCutAndPause:
                    {
                        if (!mediaHandlingActionPrinterSupports.m_bPrnSupportsPartialCutAndPause)
                        {
                            return MediaHandlingAction.DriverSettings;
                        }
                        break;
                    }
            }
            // Reached only after a break, that is when the printer supports the loaded action.
            return _action;
        }

        #endregion
    }
}
