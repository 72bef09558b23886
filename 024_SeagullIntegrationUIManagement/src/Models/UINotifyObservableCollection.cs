/*
 * An ObservableCollection whose CollectionChanged and PropertyChanged notifications are not raised
 * on the thread that changes the collection. Instead they are posted to the SynchronizationContext
 * captured when the collection was built. Both overrides pass their event args as the Post state,
 * and the Raise methods cast the args back and call the base implementation on the context's
 * thread. Dispose only drops the captured context.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Threading;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Seagull.IntegrationUI.Management.Models
{
    public class UINotifyObservableCollection<T> : ObservableCollection<T>, IDisposable
    {
        #region Private Members        
        private SynchronizationContext _context;
        #endregion

        public UINotifyObservableCollection()
        {
            // Captures the context of whichever thread runs the constructor, so building the
            // collection on the UI thread makes every later notification arrive there.
            _context = SynchronizationContext.Current;
        }
        public UINotifyObservableCollection(IEnumerable<T> collection)
            : base(collection)
        {
            _context = SynchronizationContext.Current;
        }
        public UINotifyObservableCollection(List<T> list)
            : base(list)
        {
            _context = SynchronizationContext.Current;
        }


        protected SynchronizationContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            this.PostCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            this.PostPropertyChanged(e);
        }

        protected void PostCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Post queues the callback rather than running it, so handlers see the event after the
            // changing call has returned, possibly after further changes.
            Context.Post(new SendOrPostCallback(RaiseCollectionChanged), e);
        }

        protected void PostPropertyChanged(PropertyChangedEventArgs e)
        {
            Context.Post(new SendOrPostCallback(this.RaisePropertyChanged), e);
        }

        protected void RaiseCollectionChanged(object state)
        {
            // The state object is always the args passed to Post above, so the cast gets back the
            // same instance.
            NotifyCollectionChangedEventArgs e = state as NotifyCollectionChangedEventArgs;
            base.OnCollectionChanged(e);
        }

        protected void RaisePropertyChanged(object state)
        {
            PropertyChangedEventArgs e = state as PropertyChangedEventArgs;
            base.OnPropertyChanged(e);
        }

        public void Dispose()
        {
            _context = null;
        }
    }
}
