/*
 * Extends BindingList<T> so that ListChanged events are raised through the SynchronizationContext
 * captured at construction, or through Caliburn.Micro's Execute.OnUIThread when there was none.
 * When EnableBufferedUpdate is on, OnListChanged sends each change into a counter that emits one
 * Reset event per hundred changes. Otherwise it forwards each change to that dispatch. Dispose
 * only drops the captured context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Messaging.Models
{
    public class UINotifyBindingCollection<T> : BindingList<T>, IDisposable
    {
        private const int MaxChangesCount = 100;
        private volatile int _changesCount;
        private SynchronizationContext _context;

        public UINotifyBindingCollection()
        {
            // Events are later posted to the context of whichever thread created the collection.
            _context = SynchronizationContext.Current;
        }

        public UINotifyBindingCollection(IList<T> list)
            : base(list)
        {
            _context = SynchronizationContext.Current;
        }

        public bool EnableBufferedUpdate { get; set; }

        protected SynchronizationContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        protected int ChangesCount
        {
            get { return _changesCount; }
            set
            {
                _changesCount = value;
                // Example: with buffering on, 250 additions raise Reset twice, at the 100th and
                // 200th changes. The last 50 stay unannounced, with the counter at 50, until more
                // changes arrive.
                if (_changesCount == MaxChangesCount)
                {
                    _changesCount = 0;
                    var reset = new ListChangedEventArgs(ListChangedType.Reset, -1);
                    if (Context != null)
                    {
                        PostListChanged(reset);
                    }
                    else
                    {
                        Execute.OnUIThread(() => RaiseListChanged(reset));
                    }
                }
            }
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // Buffered changes are never raised one by one. Listeners learn of them only through
            // the periodic Reset.
            if (EnableBufferedUpdate)
            {
                ChangesCount++;
                return;
            }

            if (Context != null)
            {
                PostListChanged(e);
            }
            else
            {
                Execute.OnUIThread(() => base.OnListChanged(e));
            }
        }

        protected virtual void PostListChanged(ListChangedEventArgs e)
        {
            // Post is asynchronous, so handlers run after the list has already changed, and it may
            // have changed again by then.
            Context.Post(RaiseListChanged, e);
        }

        protected void RaiseListChanged(object state)
        {
            var e = state as ListChangedEventArgs;
            base.OnListChanged(e);
        }

        public void Dispose()
        {
            // After Dispose, later changes fall back to Execute.OnUIThread; they are still raised.
            _context = null;
        }
    }
}
