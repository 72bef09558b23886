/*
 * A view model that lets the user choose which kind of stream data event ends a trigger's data,
 * and edit the settings of that kind. It builds one selectable item per event kind. The event
 * passed in is reused for its own kind, and new instances fill in the other kinds; the disconnect
 * item is listed only when the caller asks for it. Choosing an item swaps the current event and
 * raises change notices for every dependent property. Selections and edits run through the
 * undo/redo service resolved from the IoC container. ShowDisconnectEventData can later add or
 * remove the disconnect item while keeping a matching selection.
 */
using Caliburn.Micro;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Seagull.IntegrationUI.Builder.Main.Properties;
using BarTender.Services.Integrations.Integrations;
using Seagull.Framework.Serialization;
using Seagull.Framework.Undo;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class TriggerDataEventViewModel :
        PropertyChangedBase
    {
        #region private data

        /// <summary>
        /// Holds the disconnect event while its item is out of the list, so showing it again
        /// restores the same instance and its settings. The constructor's as-cast leaves it null
        /// when the starting event is another kind.
        /// </summary>
        private DisconnectedStreamDataEvent _disconnectTriggerDataEvent;
        private bool _showDisconnectEventData;
        private ObservableCollection<TriggerDataEventItem> _triggerDataEventItems;
        /// <summary>
        /// Cached selected item, filled lazily by the getter below.
        /// </summary>
        private TriggerDataEventItem _triggerDataEventItem;
        /// <summary>
        /// The event currently shown and edited; every per-kind property reads through it.
        /// </summary>
        private StreamDataEvent _triggerDataEvent;
        /// <summary>
        /// The event last chosen by the user, or the starting one. Programmatic selection changes
        /// leave it alone, so FindSelectedTriggerDataEventItem can return to it later.
        /// </summary>
        private StreamDataEvent _triggerDataEventSelected;
        #endregion private data

        #region Constructor

        public TriggerDataEventViewModel( StreamDataEvent triggerDataEvent, bool showDisconnectEventData )
        {
            _triggerDataEvent = triggerDataEvent;
            _triggerDataEventSelected = _triggerDataEvent;

            _showDisconnectEventData = showDisconnectEventData;
            _disconnectTriggerDataEvent = triggerDataEvent as DisconnectedStreamDataEvent;
            _triggerDataEventItems = CreateTriggerEventItemList( _showDisconnectEventData );
        }
        #endregion Constructor

        #region Public properties

        public ObservableCollection<TriggerDataEventItem> TriggerDataEventItems {
            get
            {
                if( _triggerDataEventItems == null )
                {
                    _triggerDataEventItems = CreateTriggerEventItemList( _showDisconnectEventData );
                }
                return _triggerDataEventItems;
            }
            set
            {
                _triggerDataEventItems = value;
                NotifyOfPropertyChange( () => TriggerDataEventItems );
            }
        }

        public TriggerDataEventItem SelectedTriggerDataEventItem
        {
            get
            {
                // On first read, it looks up the item whose event is the same reference as
                // _triggerDataEventSelected. If none matches, it stays null and the lookup runs
                // again on the next read.
                if( _triggerDataEventItem == null )
                {
                    _triggerDataEventItem = FindSelectedTriggerDataEventItem();
                }
                return _triggerDataEventItem;
            }
            set
            {
                // Null is ignored, so clearing the bound selection never clears the current event.
                if( value == null ) return;

                // Old and new items go to the undo service. The action runs now and again on undo
                // or redo, and it passes true so each run also records the choice in
                // _triggerDataEventSelected.
                UndoRedoOperation.SubmitAndExecute( SelectedTriggerDataEventItem, value, ( settingValue ) => { SetSelectedTriggerDataEventItem( settingValue, true ); } );
            }
        }

        public Type StreamDataEvent
        {
            get
            {
                // Bindings can tell which kind is current from this; it is re-notified on every
                // selection change.
                return _triggerDataEvent.GetType();
            }
        }

        public string CharacterSequence
        {
            get
            {
                // Each per-kind property casts the current event. When it is another kind, the
                // getter returns a neutral value (empty string, false or 0) and the setter does
                // nothing.
                var characterSequenceStreamDataEvent = _triggerDataEvent as CharacterSequenceStreamDataEvent;
                if( characterSequenceStreamDataEvent != null )
                {
                    return characterSequenceStreamDataEvent.CharacterSequence;
                }
                return string.Empty;
            }
            set
            {
                var characterSequenceStreamDataEvent = _triggerDataEvent as CharacterSequenceStreamDataEvent;

                if( characterSequenceStreamDataEvent == null ) return;

                // The action writes to the instance captured here, not to whatever event is
                // current later. Undoing after switching kinds therefore still changes this event.
                UndoRedoOperation.SubmitAndExecute( characterSequenceStreamDataEvent.CharacterSequence, value, ( settingValue ) =>
                {
                    characterSequenceStreamDataEvent.CharacterSequence = settingValue;
                    NotifyOfPropertyChange( () => CharacterSequence );
                } );
            }
        }

        public bool IncludeSequenceInEventData
        {
            get
            {
                var characterSequenceStreamDataEvent = _triggerDataEvent as CharacterSequenceStreamDataEvent;
                return characterSequenceStreamDataEvent != null && characterSequenceStreamDataEvent.IncludeInStreamData;
            }
            set
            {
                var characterSequenceStreamDataEvent = _triggerDataEvent as CharacterSequenceStreamDataEvent;

                if( characterSequenceStreamDataEvent == null ) return;

                UndoRedoOperation.SubmitAndExecute( characterSequenceStreamDataEvent.IncludeInStreamData, value, ( settingValue ) =>
                {
                    characterSequenceStreamDataEvent.IncludeInStreamData = settingValue;
                    NotifyOfPropertyChange( () => IncludeSequenceInEventData );
                } );
            }
        }

        public int CharacterNumber
        {
            get
            {
                var characterNumberStreamDataEvent = _triggerDataEvent as CharacterNumberStreamDataEvent;
                if( characterNumberStreamDataEvent != null )
                {
                    return characterNumberStreamDataEvent.CharacterCount;
                }
                return 0;
            }
            set
            {
                var characterNumberStreamDataEvent = _triggerDataEvent as CharacterNumberStreamDataEvent;

                if( characterNumberStreamDataEvent == null ) return;

                // The old value is read through CharacterNumber, which equals CharacterCount
                // because the cast above succeeded.
                UndoRedoOperation.SubmitAndExecute( CharacterNumber, value, ( settingValue ) =>
                {
                    characterNumberStreamDataEvent.CharacterCount = settingValue;
                    NotifyOfPropertyChange( () => CharacterNumber );
                } );
            }
        }

        public int IdleMilliSeconds
        {
            get
            {
                var idleStreamDataEvent = _triggerDataEvent as IdleStreamDataEvent;
                if( idleStreamDataEvent != null )
                {
                    return idleStreamDataEvent.IdleUntilMilliSeconds;
                }
                return 0;
            }
            set
            {
                var idleStreamDataEvent = _triggerDataEvent as IdleStreamDataEvent;

                if( idleStreamDataEvent == null ) return;

                // Undo and redo pass the captured old or new value back into the same idle event.
                UndoRedoOperation.SubmitAndExecute( idleStreamDataEvent.IdleUntilMilliSeconds, value, ( settingValue ) =>
                {
                    idleStreamDataEvent.IdleUntilMilliSeconds = settingValue;
                    NotifyOfPropertyChange( () => IdleMilliSeconds );
                } );
            }
        }
        #endregion Public properties

        #region Public methods

        public void ShowDisconnectEventData( bool showDisconnectEventData )
        {
            // Returns early when the flag is unchanged. Without this, the in-place update in
            // GetTriggerEventItemList would add a second disconnect item.
            if( showDisconnectEventData == _showDisconnectEventData ) return;

            _showDisconnectEventData = showDisconnectEventData;
            // The list is changed in place and then reassigned, so the setter raises its notice.
            TriggerDataEventItems = GetTriggerEventItemList();

            // When hiding while the saved choice is the disconnect event, selection falls to the
            // last item, which is the idle item given the build order. Passing false keeps
            // _triggerDataEventSelected on the disconnect event. Example: select disconnect, then
            // hide, and idle is shown; show again, and the kept instance is re-added and
            // re-selected below.
            if( !_showDisconnectEventData && _triggerDataEventSelected is DisconnectedStreamDataEvent )
            {
                SetSelectedTriggerDataEventItem( _triggerDataEventItems.ElementAt( _triggerDataEventItems.Count - 1 ), false );
            }
            else
            {
                // Re-selects the saved choice. If no item holds it, the lookup returns null and
                // SetSelectedTriggerDataEventItem leaves the selection as it was.
                SetSelectedTriggerDataEventItem( FindSelectedTriggerDataEventItem(), false );
            }
        }
        #endregion Public methods

        #region Private methods

        private ObservableCollection<TriggerDataEventItem> GetTriggerEventItemList()
        {
            if( _triggerDataEventItems != null )
            {
                if( !_showDisconnectEventData )
                {
                    // The disconnect item is removed and its event kept. The break stops the loop
                    // at once, since continuing to enumerate a collection changed in the loop
                    // would throw.
                    foreach( var item in _triggerDataEventItems )
                    {
                        if( item.DataEvent is DisconnectedStreamDataEvent )
                        {
                            _disconnectTriggerDataEvent = item.DataEvent as DisconnectedStreamDataEvent;
                            _triggerDataEventItems.Remove( item );
                            break;
                        }
                    }
                }
                else if( _disconnectTriggerDataEvent != null )
                {
                    // Re-adds the kept instance at the end, so the disconnect item is last again
                    // with its earlier settings.
                    _triggerDataEventItems.Add( new TriggerDataEventItem( _disconnectTriggerDataEvent, Resources.DisconnectedStreamDataEvent_DisplayName_ForSocket ) );
                }
                else
                {
                    // With no kept instance, a new disconnect event is listed instead.
                    _triggerDataEventItems.Add( new TriggerDataEventItem( new DisconnectedStreamDataEvent(), Resources.DisconnectedStreamDataEvent_DisplayName_ForSocket ) );
                }
            }
            else
            {
                _triggerDataEventItems = CreateTriggerEventItemList( _showDisconnectEventData );
            }

            return _triggerDataEventItems;
        }

        private ObservableCollection<TriggerDataEventItem> CreateTriggerEventItemList( bool showDisconnectEventData )
        {
            // The order is fixed: sequence, number, idle, then the optional disconnect item.
            // ShowDisconnectEventData relies on idle being last when disconnect is absent.
            ObservableCollection<TriggerDataEventItem> triggerDataEventItems = new ObservableCollection<TriggerDataEventItem>();

            // The starting event takes its own kind's slot, so edits reach it and reference
            // matching finds it. If it is none of these kinds, every item is new and no item
            // matches the saved choice.
            if( _triggerDataEvent is CharacterSequenceStreamDataEvent )
            {
                triggerDataEventItems.Add( new TriggerDataEventItem( _triggerDataEvent, Resources.ChracterSequenceStreamDataEvent_DisplayName ) );
            }
            else
            {
                triggerDataEventItems.Add( new TriggerDataEventItem( new CharacterSequenceStreamDataEvent(), Resources.ChracterSequenceStreamDataEvent_DisplayName ) );
            }

            if( _triggerDataEvent is CharacterNumberStreamDataEvent )
            {
                triggerDataEventItems.Add( new TriggerDataEventItem( _triggerDataEvent, Resources.ChracterNumberStreamDataEvent_DisplayName ) );
            }
            else
            {
                // The other kinds get new instances built with the constructor arguments shown.
                triggerDataEventItems.Add( new TriggerDataEventItem( new CharacterNumberStreamDataEvent( 100 ), Resources.ChracterNumberStreamDataEvent_DisplayName ) );
            }

            if( _triggerDataEvent is IdleStreamDataEvent )
            {
                triggerDataEventItems.Add( new TriggerDataEventItem( _triggerDataEvent, Resources.IdleStreamDataEvent_DisplayName ) );
            }
            else
            {
                triggerDataEventItems.Add( new TriggerDataEventItem( new IdleStreamDataEvent( 1000 ), Resources.IdleStreamDataEvent_DisplayName ) );
            }

            // The disconnect item is included only when the flag is set; otherwise the list holds
            // three items.
            if( showDisconnectEventData )
            {
                if( _triggerDataEvent is DisconnectedStreamDataEvent )
                {
                    triggerDataEventItems.Add( new TriggerDataEventItem( _triggerDataEvent, Resources.DisconnectedStreamDataEvent_DisplayName_ForSocket ) );
                }
                else
                {
                    triggerDataEventItems.Add( new TriggerDataEventItem( new DisconnectedStreamDataEvent(), Resources.DisconnectedStreamDataEvent_DisplayName_ForSocket ) );
                }
            }

            return triggerDataEventItems;
        }

        private void SetSelectedTriggerDataEventItem( TriggerDataEventItem newDataEventItem, bool saveTriggerDataEvent = true )
        {
            // Null is ignored, which covers a failed FindSelectedTriggerDataEventItem lookup.
            if( newDataEventItem == null ) return;
            _triggerDataEventItem = newDataEventItem;
            // An item with a null event still becomes the selected item, but the current event
            // stays the same and no notices are raised.
            if( _triggerDataEventItem.DataEvent != null )
            {
                _triggerDataEvent = _triggerDataEventItem.DataEvent;
                // The user's choice is recorded only for user selections, not for moves made by
                // ShowDisconnectEventData.
                if( saveTriggerDataEvent )
                {
                    _triggerDataEventSelected = _triggerDataEvent;
                }

                // Every dependent property is notified, because each one reads through
                // _triggerDataEvent and may change value or fall back to its default.
                NotifyOfPropertyChange( () => SelectedTriggerDataEventItem );
                NotifyOfPropertyChange( () => StreamDataEvent );
                NotifyOfPropertyChange( () => CharacterSequence );
                NotifyOfPropertyChange( () => IncludeSequenceInEventData );
                NotifyOfPropertyChange( () => CharacterNumber );
                NotifyOfPropertyChange( () => IdleMilliSeconds );
            }
        }

        private TriggerDataEventItem FindSelectedTriggerDataEventItem()
        {
            // Goes through the property so the list is built if still null. Items are matched by
            // reference, not by value.
            foreach( var item in TriggerDataEventItems )
            {
                if( item.DataEvent == _triggerDataEventSelected ) return item;
            }
            return null;
        }
        #endregion Private methods

        #region Private properties
        private UndoRedoOperation UndoRedoOperation
        {
            get
            {
                // Resolved from the container on every access, so all undo submissions use
                // whatever instance the container returns.
                return IoC.Get<UndoRedoOperation>();
            }
        }
        #endregion Private properties
    }
}
