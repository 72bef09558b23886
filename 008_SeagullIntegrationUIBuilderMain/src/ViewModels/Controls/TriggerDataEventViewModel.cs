/*
 * Lets a view choose which kind of stream data event to use (a character sequence, a character
 * count, idle time or, optionally, a disconnect) and edit the settings of the chosen one with undo
 * and redo. The item list holds one entry per kind, in a fixed order; the event passed to the
 * constructor fills its own kind's slot, and the other kinds get new default events. Selecting an
 * item makes its event the current _triggerDataEvent. The typed properties read and write the
 * current event only when it has the matching type, and otherwise return an empty string, 0 or
 * false. User edits go through the UndoRedoOperation, whose callback applies the value and raises
 * change notifications. ShowDisconnectEventData adds or removes the disconnect entry and moves the
 * selection, while _triggerDataEventSelected remembers the user's last real choice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using Seagull.Framework.Caliburn.Actions;
using Seagull.Framework.Undo;
using Seagull.Framework.Serialization;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.Properties;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class TriggerDataEventViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Keeps the disconnect event after its item is removed from the list, so
        /// GetTriggerEventItemList can put the same instance back later; null until one is seen.
        /// </summary>
        private DisconnectedStreamDataEvent _disconnectTriggerDataEvent;
        private bool _showDisconnectEventData;
        /// <summary>
        /// Built lazily: the getter rebuilds the list whenever this field is null.
        /// </summary>
        private ObservableCollection<TriggerDataEventItem> _triggerDataEventItems;
        /// <summary>
        /// Cached selected item; null until the SelectedTriggerDataEventItem getter looks it up.
        /// </summary>
        private TriggerDataEventItem _triggerDataEventItem;
        /// <summary>
        /// The event being edited now; it changes on every selection, including selections made by
        /// ShowDisconnectEventData.
        /// </summary>
        private StreamDataEvent _triggerDataEvent;
        /// <summary>
        /// The event the user last chose. ShowDisconnectEventData does not overwrite it, so hiding
        /// and then showing the disconnect item can restore a disconnect choice.
        /// </summary>
        private StreamDataEvent _triggerDataEventSelected;

        public TriggerDataEventViewModel(StreamDataEvent triggerDataEvent,
                                         bool showDisconnectEventData)
        {
            _triggerDataEvent = triggerDataEvent;
            _triggerDataEventSelected = _triggerDataEvent;
            _disconnectTriggerDataEvent = triggerDataEvent as DisconnectedStreamDataEvent;
            _showDisconnectEventData = showDisconnectEventData;
            // The list is built after the fields above are set, because CreateTriggerEventItemList
            // reads _triggerDataEvent to decide which slot reuses it.
            _triggerDataEventItems = CreateTriggerEventItemList(_showDisconnectEventData);
        }

        public ObservableCollection<TriggerDataEventItem> TriggerDataEventItems
        {
            get
            {
                if (_triggerDataEventItems == null)
                {
                    _triggerDataEventItems = CreateTriggerEventItemList(_showDisconnectEventData);
                }
                return _triggerDataEventItems;
            }
            set
            {
                _triggerDataEventItems = value;
                NotifyOfPropertyChange(() => this.TriggerDataEventItems);
            }
        }

        public TriggerDataEventItem SelectedTriggerDataEventItem
        {
            get
            {
                if (_triggerDataEventItem == null)
                {
                    // Finds the item whose event is the remembered selection; this stays null if
                    // no item matches, and the lookup is retried on the next get.
                    _triggerDataEventItem = FindSelectedTriggerDataEventItem();
                }
                return _triggerDataEventItem;
            }
            set
            {
                // A null selection is ignored, so the current item is kept.
                if (value == null)
                {
                    return;
                }

                // The getter supplies the old item, so undo calls SetSelectedTriggerDataEventItem
                // with it and saves it as the user's choice again.
                UndoRedoOperation.SubmitAndExecute(SelectedTriggerDataEventItem, value, (settingValue) =>
                {
                    this.SetSelectedTriggerDataEventItem(settingValue);
                });
            }
        }

        public Type StreamDataEvent
        {
            // Returns the runtime type of the current event; SetSelectedTriggerDataEventItem
            // raises a change for it whenever the selection moves.
            get { return _triggerDataEvent.GetType(); }
        }

        public string CharacterSequence
        {
            get
            {
                CharacterSequenceStreamDataEvent characterSequenceStreamDataEvent = _triggerDataEvent as CharacterSequenceStreamDataEvent;
                if (characterSequenceStreamDataEvent != null)
                {
                    return characterSequenceStreamDataEvent.CharacterSequence;
                }
                return String.Empty;
            }
            set
            {
                CharacterSequenceStreamDataEvent characterSequenceStreamDataEvent = _triggerDataEvent as CharacterSequenceStreamDataEvent;
                if (characterSequenceStreamDataEvent == null)
                {
                    return;
                }

                // The string is converted to SerializableString before submission so that the old
                // and new values have the same type. The callback captures this event object, so
                // undo writes back to it even after the selection has moved to another kind.
                UndoRedoOperation.SubmitAndExecute(characterSequenceStreamDataEvent.CharacterSequence, (SerializableString)value, (settingValue) =>
                {
                    characterSequenceStreamDataEvent.CharacterSequence = settingValue;
                    this.NotifyOfPropertyChange(() => this.CharacterSequence);
                });
            }
        }

        public bool IncludeSequenceInEventData
        {
            get
            {
                CharacterSequenceStreamDataEvent characterSequenceStreamDataEvent = _triggerDataEvent as CharacterSequenceStreamDataEvent;
                // Returns false when the current event is not a sequence event.
                return characterSequenceStreamDataEvent != null && characterSequenceStreamDataEvent.IncludeInStreamData;
            }
            set
            {
                CharacterSequenceStreamDataEvent characterSequenceStreamDataEvent = _triggerDataEvent as CharacterSequenceStreamDataEvent;
                if (characterSequenceStreamDataEvent == null)
                {
                    return;
                }

                UndoRedoOperation.SubmitAndExecute(characterSequenceStreamDataEvent.IncludeInStreamData, value, (settingValue) =>
                {
                    characterSequenceStreamDataEvent.IncludeInStreamData = settingValue;
                    this.NotifyOfPropertyChange(() => this.IncludeSequenceInEventData);
                });
            }
        }

        public int CharacterNumber
        {
            get
            {
                CharacterNumberStreamDataEvent characterNumberStreamDataEvent = _triggerDataEvent as CharacterNumberStreamDataEvent;
                if (characterNumberStreamDataEvent != null)
                {
                    return characterNumberStreamDataEvent.CharacterCount;
                }
                return 0;
            }
            set
            {

                CharacterNumberStreamDataEvent characterNumberStreamDataEvent = _triggerDataEvent as CharacterNumberStreamDataEvent;
                if (characterNumberStreamDataEvent == null)
                {
                    return;
                }

                // The getter gives the old value; it equals
                // characterNumberStreamDataEvent.CharacterCount because the type was checked just
                // above.
                UndoRedoOperation.SubmitAndExecute(CharacterNumber, value, (settingValue) =>
                {
                    characterNumberStreamDataEvent.CharacterCount = settingValue;
                    this.NotifyOfPropertyChange(() => this.CharacterNumber);
                });
            }
        }

        public int IdleMilliSeconds
        {
            get
            {
                IdleStreamDataEvent idleStreamDataEvent = _triggerDataEvent as IdleStreamDataEvent;
                if (idleStreamDataEvent != null)
                {
                    return idleStreamDataEvent.IdleUntilMilliSeconds;
                }
                return 0;
            }
            set
            {
                IdleStreamDataEvent idleStreamDataEvent = _triggerDataEvent as IdleStreamDataEvent;
                if (idleStreamDataEvent == null)
                {
                    return;
                }

                // As with the other setters, the closure is bound to this idle event instance, not
                // to whatever event is current when undo runs.
                UndoRedoOperation.SubmitAndExecute(idleStreamDataEvent.IdleUntilMilliSeconds, value, (settingValue) =>
                {
                    idleStreamDataEvent.IdleUntilMilliSeconds = settingValue;
                    this.NotifyOfPropertyChange(() => this.IdleMilliSeconds);
                });
            }
        }

        public void ShowDisconnectEventData(bool showDisconnectEventData)
        {
            // This guard is needed because the add and remove steps below are not idempotent:
            // showing twice in a row would otherwise add a second disconnect item.
            if (showDisconnectEventData == _showDisconnectEventData)
            {
                return;
            }
            
            _showDisconnectEventData = showDisconnectEventData;
            // Assigned through the property so the view is notified, even though the same
            // collection is usually modified in place.
            this.TriggerDataEventItems = GetTriggerEventItemList();

            // When the disconnect item is hidden while the user had chosen it, the last remaining
            // item (the idle item) is selected. false keeps _triggerDataEventSelected on the
            // disconnect event, and this change skips undo.
            if (!_showDisconnectEventData && _triggerDataEventSelected is DisconnectedStreamDataEvent)
            {
                this.SetSelectedTriggerDataEventItem(_triggerDataEventItems.ElementAt(_triggerDataEventItems.Count - 1), false);
            }
            else
            {
                // Otherwise the remembered choice is selected again; after showing, the re-added
                // item holds the same stashed instance, so it matches. If nothing matches, the
                // call receives null and the selection stays as it is.
                this.SetSelectedTriggerDataEventItem(FindSelectedTriggerDataEventItem(), false);
            }
        }

        /// <summary>
        /// Edits the existing collection in place instead of rebuilding it, so the other items, and
        /// any edits made to their default events, survive a toggle.
        /// </summary>
        private ObservableCollection<TriggerDataEventItem> GetTriggerEventItemList()
        {
            if (_triggerDataEventItems != null)
            {
                if (!_showDisconnectEventData)
                {
                    foreach (TriggerDataEventItem triggerDataEventItem in _triggerDataEventItems)
                    {
                        if (triggerDataEventItem.DataEvent is DisconnectedStreamDataEvent)
                        {
                            _disconnectTriggerDataEvent = triggerDataEventItem.DataEvent as DisconnectedStreamDataEvent;
                            // The break right after Remove is required: continuing the foreach
                            // over a modified collection would throw. Only the first disconnect
                            // item is removed.
                            _triggerDataEventItems.Remove(triggerDataEventItem);
                            break;
                        }
                    }
                }
                else
                {
                    if (_disconnectTriggerDataEvent != null)
                    {
                        // The stashed instance is re-added at the end, where
                        // CreateTriggerEventItemList would also have placed it.
                        _triggerDataEventItems.Add(new TriggerDataEventItem(_disconnectTriggerDataEvent, Resources.DisconnectedStreamDataEvent_DisplayName_ForSocket));
                    }
                    else
                    {
                        _triggerDataEventItems.Add(new TriggerDataEventItem(new DisconnectedStreamDataEvent(), Resources.DisconnectedStreamDataEvent_DisplayName_ForSocket));
                    }
                }
            }
            else
            {
                _triggerDataEventItems = CreateTriggerEventItemList(_showDisconnectEventData);
            }

            return _triggerDataEventItems;
        }

        /// <summary>
        /// The order is always sequence, count, idle, then disconnect when requested. For example,
        /// an IdleStreamDataEvent with showDisconnectEventData false gives a new sequence event, a
        /// new count event built with 100, and the passed idle event.
        /// </summary>
        private ObservableCollection<TriggerDataEventItem> CreateTriggerEventItemList(bool showDisconnectEventData)
        {
            ObservableCollection<TriggerDataEventItem> triggerDataEventItems =
                new ObservableCollection<TriggerDataEventItem>();

            if (_triggerDataEvent is CharacterSequenceStreamDataEvent)
            {
                triggerDataEventItems.Add(new TriggerDataEventItem(_triggerDataEvent, Resources.ChracterSequenceStreamDataEvent_DisplayName));
            }
            else
            {
                triggerDataEventItems.Add(new TriggerDataEventItem(new CharacterSequenceStreamDataEvent(), Resources.ChracterSequenceStreamDataEvent_DisplayName));
            }

            if (_triggerDataEvent is CharacterNumberStreamDataEvent)
            {
                triggerDataEventItems.Add(new TriggerDataEventItem(_triggerDataEvent, Resources.ChracterNumberStreamDataEvent_DisplayName));
            }
            else
            {
                triggerDataEventItems.Add(new TriggerDataEventItem(new CharacterNumberStreamDataEvent(100), Resources.ChracterNumberStreamDataEvent_DisplayName));
            }

            if (_triggerDataEvent is IdleStreamDataEvent)
            {
                triggerDataEventItems.Add(new TriggerDataEventItem(_triggerDataEvent, Resources.IdleStreamDataEvent_DisplayName));
            }
            else
            {
                triggerDataEventItems.Add(new TriggerDataEventItem(new IdleStreamDataEvent(1000), Resources.IdleStreamDataEvent_DisplayName));
            }

            // Only the disconnect slot depends on the flag; the first three items are always
            // present.
            if (showDisconnectEventData)
            {
                if (_triggerDataEvent is DisconnectedStreamDataEvent)
                {
                    triggerDataEventItems.Add(new TriggerDataEventItem(_triggerDataEvent, Resources.DisconnectedStreamDataEvent_DisplayName_ForSocket));
                }
                else
                {
                    triggerDataEventItems.Add(new TriggerDataEventItem(new DisconnectedStreamDataEvent(), Resources.DisconnectedStreamDataEvent_DisplayName_ForSocket));
                }
            }

            return triggerDataEventItems;
        }

        /// <summary>
        /// saveTriggerDataEvent false moves the current event without changing the remembered user
        /// choice.
        /// </summary>
        private void SetSelectedTriggerDataEventItem(TriggerDataEventItem newDataEventItem, bool saveTriggerDataEvent = true)
        {
            if (newDataEventItem == null)
            {
                return;
            }
            // The item is stored even if its DataEvent is null, but in that case the current event
            // and the notifications are left as they were.
            _triggerDataEventItem = newDataEventItem;
            if (_triggerDataEventItem.DataEvent != null)
            {
                _triggerDataEvent = _triggerDataEventItem.DataEvent;
                if (saveTriggerDataEvent)
                {
                    _triggerDataEventSelected = _triggerDataEvent;
                }
                // Every dependent property is raised because each one reads _triggerDataEvent,
                // which has just changed.
                NotifyOfPropertyChange(() => this.SelectedTriggerDataEventItem);
                NotifyOfPropertyChange(() => this.StreamDataEvent);
                NotifyOfPropertyChange(() => this.CharacterSequence);
                NotifyOfPropertyChange(() => this.IncludeSequenceInEventData);
                NotifyOfPropertyChange(() => this.CharacterNumber);
                NotifyOfPropertyChange(() => this.IdleMilliSeconds);
            }
        }

        private TriggerDataEventItem FindSelectedTriggerDataEventItem()
        {
            // Reads the property rather than the field so that the list is created if it is null.
            // Items are matched with == against the remembered event.
            foreach (TriggerDataEventItem triggerDataEventItem in this.TriggerDataEventItems)
            {
                if (triggerDataEventItem.DataEvent == _triggerDataEventSelected)
                {
                    return triggerDataEventItem;
                }
            }
            return null;
        }

        private UndoRedoOperation UndoRedoOperation
        {
            // Resolved from IoC on each access; it is not cached.
            get { return IoC.Get<UndoRedoOperation>(); }
        }
    }
}
