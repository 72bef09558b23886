/*
 * A BindingList that does not raise ListChanged directly. Instead it posts each notification to
 * the SynchronizationContext captured when the list was constructed, so handlers run on that
 * context. With EnableBufferedUpdate on, single changes are not forwarded. Each 100th change posts
 * one Reset instead. Dispose drops the context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Seagull.IntegrationUI.Management.Models
{
    public class UINotifyBindingCollection<T> : BindingList<T>, IDisposable
    {
        private const Int32 MaxChangesCount = 100;
        private volatile Int32 _changesCount;
        private SynchronizationContext _context;

        public UINotifyBindingCollection()
        {
            // Captures the constructing thread's context, which is null when that thread has none.
            _context = SynchronizationContext.Current;
        }
        public UINotifyBindingCollection(IList<T> list)
            : base(list)
        {
            _context = SynchronizationContext.Current;
        }

        public Boolean EnableBufferedUpdate
        {
            get;
            set;
        }

        protected SynchronizationContext Context
        {
            get
            {
                return _context;
            }
            set
            {
                _context = value;
            }
        }
        protected Int32 ChangesCount
        {
            get
            {
                return _changesCount;
            }
            set
            {
                _changesCount = value;
                // Uses an equality test, so 99 buffered changes post nothing. After 250 changes,
                // two Resets have been posted and 50 changes remain unreported.
                if (_changesCount == MaxChangesCount)
                {
                    _changesCount = 0;
                    PostListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
                }
            }
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (EnableBufferedUpdate)
            {
                ChangesCount++;
            }
            else
            {
                PostListChanged(e);
            }
        }
        protected virtual void PostListChanged(ListChangedEventArgs e)
        {
            // Throws NullReferenceException if no context was captured or after Dispose has run.
            Context.Post(RaiseListChanged, e);
        }
        protected void RaiseListChanged(Object state)
        {
            var e = state as ListChangedEventArgs;
            // Calls the base method directly, so the override above is not entered again.
            base.OnListChanged(e);
        }
        public void Dispose()
        {
            this._context = null;
        }
    }
}
