/*
 * Connects .NET events to a COM connection point. The connection point is looked up lazily through
 * the container passed to the constructor. Adding a handler to any event creates a dedicated
 * DAccEvents_SinkHelper, advises it on that one connection point, and stores the returned cookie
 * and the handler in it. Removing a handler scans the shared list for the first sink whose field
 * for that event equals the handler, unadvises it, and releases the connection point once the list
 * becomes empty, so the next add begins again with Init. Every accessor locks the instance,
 * because all events share the connection point and the list. Dispose invokes the type's Finalize
 * by reflection and then suppresses finalization.
 */
namespace AccCoreLib
{
	using System;

	/// <summary>
	/// Wrapper class for handling events originating from COM interfaces.
	/// </summary>
	internal sealed partial class DAccEvents_EventProvider : DAccEvents_Event, System.IDisposable
	{ 
		/// <summary>
		/// Set once by the constructor and only read by Init, which queries it again each time a
		/// connection point is needed after the previous one was released.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink per subscribed handler for all events together, in subscription order;
		/// both this list and m_ConnectionPoint are null before the first add and after the last
		/// remove, and the remove accessors rely on that null to return early.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// The one connection point that every sink is advised on and unadvised from; a null value
		/// is what tells the add accessors to call Init first.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Looks up the connection point and starts an empty sink list. Only the add accessors call
		/// it, under the lock and only while m_ConnectionPoint is null, so a lookup happens on the
		/// first subscription and again after the last sink was removed.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint pTmpConnectionPoint = null;
			// Interface identifier for FindConnectionPoint, built from its sixteen-byte form;
			// under the COM connection point rules a sink passed to Advise must support this same
			// interface.
			System.Guid guid = new System.Guid( new byte[] { 0xfc, 0x6e, 0x47, 0x0d, 0xdb, 0x40, 0x5f, 0x4d, 0xaf, 0x29, 0xc7, 0xd0, 0x8f, 0xb5, 0x6b, 0x8c } );
			// A failing result from the container surfaces as an exception, so the assignments
			// below are skipped and the add that called Init fails before any Advise.
			m_ConnectionPointContainer.FindConnectionPoint( ref guid, out pTmpConnectionPoint );
			// Assigned only after the lookup returns; this non-null value keeps later adds from
			// calling Init again.
			m_ConnectionPoint = pTmpConnectionPoint;
			// Replaces the list only when no connection point is held, which after a release is
			// also when the old list was already set to null, so sinks from an earlier connection
			// never carry over.
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}





		/// <summary>
		/// Each subscription gets its own sink and its own Advise call rather than a shared sink,
		/// so the source holds one connection per handler across all events of this class.
		/// </summary>
		public event DAccEvents_OnStateChangeEventHandler OnStateChange
		{ 
			add
			{
				// Locking the instance serializes this accessor with the add and remove of every
				// other event, since all of them read and replace the same connection point and
				// sink list.
				lock( this )
				{
					// Null before the first subscription and after the last sink was removed; Init
					// then fetches a connection point and starts an empty list.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Advise runs before anything is recorded: if it throws, the sink never
					// reaches the list and nothing needs undoing. On success the out value is the
					// cookie the source issued for this connection.
					m_ConnectionPoint.Advise( oSink, out cookie );
					// The cookie is the only handle Unadvise accepts, so it is kept on the sink
					// for the remove accessor.
					oSink.m_dwCookie = cookie;
					oSink.m_OnStateChangeDelegate = value;
					// Appended last, so list order is subscription order and the remove loop meets
					// the earliest matching sink first.
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					// A null list means no connection is held, because nothing was added yet or
					// the last sink was already removed, so the remove returns without touching
					// the connection point.
					if (m_aEventSinkHelpers == null)
						return;
					// Count is read once; the loop leaves through break right after RemoveAt, so
					// it never indexes past the shortened list.
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// The null check skips sinks that hold no handler for this event; Equals
						// compares delegates by value, so a new delegate for the same method and
						// target matches the one added.
						if (( oSink.m_OnStateChangeDelegate != null ) && ( oSink.m_OnStateChangeDelegate.Equals( value ) ))
						{
							// Example: sinks [S0, S1, S2] with S1 matching give i = 1; RemoveAt(1)
							// leaves [S0, S2] and Unadvise ends only the connection with S1's
							// cookie.
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// nCount is the size before RemoveAt, so 1 means the list is now
							// empty.
							if ( nCount == 1 )
							{
								// Drops this wrapper's reference on the connection point; the
								// fields are cleared next so the following add calls Init instead
								// of using the released object.
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							// Only the first match is removed: a handler added twice has two sinks
							// and needs two removes.
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnSessionChangeEventHandler OnSessionChange
		{ 
			add
			{
				lock( this )
				{
					// Same lazy start as every add: the connection point is looked up again
					// whenever none is held, including after all earlier handlers were removed.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// A fresh sink per call means two handlers on this event produce two Advise
					// calls and two cookies, and each sink is a separate connection on the source.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnSessionChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						if (( oSink.m_OnSessionChangeDelegate != null ) && ( oSink.m_OnSessionChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// With two sinks listed, removing one gives nCount = 2 and the
							// connection stays open; removing the other then sees nCount = 1 and
							// releases it.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnIdleStateChangeEventHandler OnIdleStateChange
		{ 
			add
			{
				lock( this )
				{
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					// Set after Advise succeeds; this field is what the remove accessor of this
					// event later compares against.
					oSink.m_OnIdleStateChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					// Removing a handler that was never added, or after everything was removed, is
					// a silent no-op rather than an error.
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// A delegate subscribed here is never removed through another event,
						// because each remove accessor compares only its own field on each sink.
						if (( oSink.m_OnIdleStateChangeDelegate != null ) && ( oSink.m_OnIdleStateChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnInstanceChangeEventHandler OnInstanceChange
		{ 
			add
			{
				// Held across Init, Advise and Add, so a remove on another thread can't release
				// the connection point between the null check and the Advise call.
				lock( this )
				{
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnInstanceChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						// Cast back from the untyped list; every element is a sink helper because
						// only the add accessors insert into it.
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						if (( oSink.m_OnInstanceChangeDelegate != null ) && ( oSink.m_OnInstanceChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								// Clearing both fields together restores the state before the
								// first add, which is the condition each add checks.
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnLookupUsersResultEventHandler OnLookupUsersResult
		{ 
			add
			{
				lock( this )
				{
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					m_ConnectionPoint.Advise( oSink, out cookie );
					// The connection point issues a distinct cookie per Advise, so every sink in
					// the list carries its own value.
					oSink.m_dwCookie = cookie;
					oSink.m_OnLookupUsersResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// For a multicast delegate Equals compares the whole invocation list, so
						// removing only part of a combined delegate finds no match here.
						if (( oSink.m_OnLookupUsersResultDelegate != null ) && ( oSink.m_OnLookupUsersResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Any other count leaves the connection point and list in place for
							// the remaining sinks, whichever events they serve.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnSearchDirectoryResultEventHandler OnSearchDirectoryResult
		{ 
			add
			{
				lock( this )
				{
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// An exception from Advise leaves the accessor through the lock statement,
					// which releases the lock; if Init ran first, its connection point and empty
					// list stay in place.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnSearchDirectoryResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						// Index i walks sinks of all events, not just this one, because every
						// event shares one list.
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						if (( oSink.m_OnSearchDirectoryResultDelegate != null ) && ( oSink.m_OnSearchDirectoryResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: one handler here and one on another event give two sinks;
							// removing this one sees nCount = 2, so the connection point stays for
							// the other event's sink.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnSendInviteMailResultEventHandler OnSendInviteMailResult
		{ 
			add
			{
				lock( this )
				{
					// When Init runs after a release it builds a new list, so no sink from the
					// earlier connection point is mixed with the new one.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					// Only this event's delegate field is assigned on the new sink; the other
					// fields keep whatever the sink helper's construction left in them.
					oSink.m_OnSendInviteMailResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// A null value never matches: the sink's field must be non-null for Equals
						// to be called, and a delegate compared with null is not equal.
						if (( oSink.m_OnSendInviteMailResultDelegate != null ) && ( oSink.m_OnSendInviteMailResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnRequestServiceResultEventHandler OnRequestServiceResult
		{ 
			add
			{
				lock( this )
				{
					// The null test and Init both run inside the lock, so two first subscriptions
					// on different threads can't each look up a connection point.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnRequestServiceResultDelegate = value;
					// The list keeps a managed reference to the sink for as long as it is advised;
					// the remove accessor drops that reference in the same step that unadvises it.
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						if (( oSink.m_OnRequestServiceResultDelegate != null ) && ( oSink.m_OnRequestServiceResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								// Setting the list to null is what makes a later remove on any
								// event return at once.
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnConfirmAccountResultEventHandler OnConfirmAccountResult
		{ 
			add
			{
				lock( this )
				{
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Advise is called on the shared connection point even when other sinks
					// already exist; earlier connections are not touched.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnConfirmAccountResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					// With nCount = 0, as after an add whose Advise threw right after Init, the
					// loop body never runs and nothing changes.
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						if (( oSink.m_OnConfirmAccountResultDelegate != null ) && ( oSink.m_OnConfirmAccountResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Release and reset happen only on the removal that empties the list,
							// never when a remove finds no match.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnReportUserResultEventHandler OnReportUserResult
		{ 
			add
			{
				lock( this )
				{
					// Init may throw from the container lookup; the add then fails with no sink
					// created and both fields unchanged.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					// The handler is stored as given, including null; a sink stored with a null
					// handler is skipped by the remove loop's null check.
					oSink.m_OnReportUserResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Matching stops at the first equal delegate, so with three equal
						// subscriptions only the one at the lowest index goes away on each call.
						if (( oSink.m_OnReportUserResultDelegate != null ) && ( oSink.m_OnReportUserResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							if ( nCount == 1 )
							{
								// Released while the lock is still held, so no add on another
								// thread can Advise on this object during or after the release.
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnAlertReceivedEventHandler OnAlertReceived
		{ 
			add
			{
				lock( this )
				{
					// Every add path goes through this check, so the first handler of any event,
					// not only this one, creates the connection.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					// Cookie and delegate are both written before the sink enters the list, so any
					// sink the remove loop sees has its cookie set.
					oSink.m_OnAlertReceivedDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						if (( oSink.m_OnAlertReceivedDelegate != null ) && ( oSink.m_OnAlertReceivedDelegate.Equals( value ) ))
						{
							// Example: add handler h twice, then remove h once: the sink at index
							// 0 is removed and unadvised, nCount was 2, so the second sink stays
							// connected and h stays subscribed.
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnPreferenceResultEventHandler OnPreferenceResult
		{ 
			add
			{
				lock( this )
				{
					// Reuses the connection point created by whichever event subscribed first; the
					// lookup is not repeated per event.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnPreferenceResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Sinks added through other events fail the null check when this field is
						// unset and are passed over without comparison.
						if (( oSink.m_OnPreferenceResultDelegate != null ) && ( oSink.m_OnPreferenceResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnPreferenceChangeEventHandler OnPreferenceChange
		{ 
			add
			{
				// Lock on the instance itself; the same object also guards every other event
				// accessor of this class.
				lock( this )
				{
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// One Advise per add means subscribing n handlers to this event leaves n live
					// connections until each is removed.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnPreferenceChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Delegate equality, not reference identity, is what finds the sink, so a
						// delegate built again from the same method and target works for removal.
						if (( oSink.m_OnPreferenceChangeDelegate != null ) && ( oSink.m_OnPreferenceChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// The count was saved before removal: from [S0] removing S0 gives
							// nCount = 1, so the connection point is released and both fields
							// become null.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnPreferenceInvalidEventHandler OnPreferenceInvalid
		{ 
			add
			{
				lock( this )
				{
					// A null connection point always comes with a null or freshly reset list, so
					// Init creating a new list doesn't discard live sinks.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// The sink object itself is what the source calls back through; the list
					// reference ensures it stays alive while advised.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnPreferenceInvalidDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					// The loop scans sinks of all events; with many subscriptions elsewhere,
					// removal cost grows with the total list length, not with this event's share.
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						if (( oSink.m_OnPreferenceInvalidDelegate != null ) && ( oSink.m_OnPreferenceInvalidDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Only the removal that empties the list releases; removing the last
							// handler of this event while other events still hold sinks keeps the
							// connection point.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnPluginChangeEventHandler OnPluginChange
		{ 
			add
			{
				lock( this )
				{
					// A second add to this event doesn't reuse the first sink; it runs this check,
					// finds the connection point set, and advises another sink.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					m_ConnectionPoint.Advise( oSink, out cookie );
					// The cookie must come from this same connection point, because Unadvise is
					// later called on m_ConnectionPoint with it.
					oSink.m_dwCookie = cookie;
					oSink.m_OnPluginChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Only the delegate stored by this event's add is compared; equality of
						// targets across different events is never checked.
						if (( oSink.m_OnPluginChangeDelegate != null ) && ( oSink.m_OnPluginChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: sinks [A, B] where B matches: RemoveAt(1) leaves [A],
							// nCount was 2, so A keeps the connection point alive.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnBartItemRequestPropertyResultEventHandler OnBartItemRequestPropertyResult
		{ 
			add
			{
				lock( this )
				{
					// Without this check, Advise would be called on a null field after a release,
					// since the fields are cleared when the last sink goes.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// If Advise throws here, the partially built sink is dropped with no cookie
					// recorded and the list stays as it was.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnBartItemRequestPropertyResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					// Testing the list rather than the connection point works because both are set
					// by Init and cleared together.
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// A delegate equal to value matches even if it was created separately, as
						// long as its invocation list is the same.
						if (( oSink.m_OnBartItemRequestPropertyResultDelegate != null ) && ( oSink.m_OnBartItemRequestPropertyResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Remove on an event whose sink is the only one left in the list
							// triggers the release, regardless of which event added it.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnUserRequestPropertyResultEventHandler OnUserRequestPropertyResult
		{ 
			add
			{
				lock( this )
				{
					// Init is reached here only while no connection exists; after it returns, both
					// fields are non-null for the Advise below.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					// The handler lives only on this sink; removing the sink from the list and
					// unadvising it is the whole unsubscription.
					oSink.m_OnUserRequestPropertyResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						// Elements are read by index because RemoveAt needs the position of the
						// match in the shared list.
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						if (( oSink.m_OnUserRequestPropertyResultDelegate != null ) && ( oSink.m_OnUserRequestPropertyResultDelegate.Equals( value ) ))
						{
							// Unadvise must run on the same connection point the sink was advised
							// on, which holds because the connection point only changes after the
							// list is emptied.
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnGroupAddedEventHandler OnGroupAdded
		{ 
			add
			{
				lock( this )
				{
					// Subscriptions to this event and to any other event share the connection
					// point, so the first of them to run pays for the lookup.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// The source may call the sink as soon as Advise returns, before the lines
					// below store the cookie and handler; the sink helper governs what that call
					// does.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnGroupAddedDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Two sinks holding equal delegates for this event are both matches; the
						// lower index wins and the other remains subscribed.
						if (( oSink.m_OnGroupAddedDelegate != null ) && ( oSink.m_OnGroupAddedDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								// After this, the next remove on any event returns early until an
								// add has run Init again.
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnGroupRemovedEventHandler OnGroupRemoved
		{ 
			add
			{
				lock( this )
				{
					// The lazy lookup means constructing the provider alone never contacts the
					// connection point container.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnGroupRemovedDelegate = value;
					// List membership is what remove relies on; a sink advised but not in the list
					// could not be unadvised through these accessors.
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					// nCount is a snapshot under the lock, and nothing else can change the list
					// while the lock is held.
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						if (( oSink.m_OnGroupRemovedDelegate != null ) && ( oSink.m_OnGroupRemovedDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: one sink for this event plus none elsewhere gives nCount =
							// 1 on its removal, so the connection point is released and the fields
							// reset.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnGroupMovedEventHandler OnGroupMoved
		{ 
			add
			{
				lock( this )
				{
					// An add after a full release re-runs Init, which calls FindConnectionPoint
					// again on the same container from the constructor.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Advise's out parameter overwrites the zero the cookie starts with.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnGroupMovedDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// If value is not subscribed here, every iteration fails this test and the
						// loop ends at nCount with no state changed.
						if (( oSink.m_OnGroupMovedDelegate != null ) && ( oSink.m_OnGroupMovedDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// nCount greater than 1 leaves the connection point and list in place
							// for the sinks still listed.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnBuddyAddedEventHandler OnBuddyAdded
		{ 
			add
			{
				lock( this )
				{
					// Checked under the lock, so the connection point can't be nulled by a
					// concurrent remove between this test and Advise.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnBuddyAddedDelegate = value;
					// Adding after the handler is stored keeps each listed sink complete with
					// cookie and handler.
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// The null test also guards the Equals call: without it, a sink lacking
						// this event's handler would throw a NullReferenceException on Equals.
						if (( oSink.m_OnBuddyAddedDelegate != null ) && ( oSink.m_OnBuddyAddedDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: three handlers added here, removed in order: nCount is 3,
							// then 2, then 1, and only the third removal releases the connection
							// point.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnBuddyRemovedEventHandler OnBuddyRemoved
		{ 
			add
			{
				lock( this )
				{
					// A new connection point after Init is unrelated to any previously released
					// one; old cookies are never used with it because their sinks already left the
					// list.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Each Advise registers the new sink with the source in addition to any sinks
					// already advised, for this or other events.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnBuddyRemovedDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Comparison runs only on sinks holding a handler for this event, so list
						// entries for other events are stepped over.
						if (( oSink.m_OnBuddyRemovedDelegate != null ) && ( oSink.m_OnBuddyRemovedDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								// Clearing the list together with the connection point keeps the
								// two in step for the next Init.
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnBuddyMovedEventHandler OnBuddyMoved
		{ 
			add
			{
				lock( this )
				{
					// Same lazy initialization as the other events; the first successful add
					// leaves the connection point set for all later ones.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// A failure here leaves the list without this sink, so a later remove of the
					// same handler finds nothing and returns quietly.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnBuddyMovedDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Equality is by delegate value, so removing an equal delegate that was
						// subscribed twice removes just one of the two sinks.
						if (( oSink.m_OnBuddyMovedDelegate != null ) && ( oSink.m_OnBuddyMovedDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Only the emptying removal releases; the count includes sinks from
							// every event, not only this one.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnBuddyListChangeEventHandler OnBuddyListChange
		{ 
			add
			{
				lock( this )
				{
					// Init runs at most once per connected period: from the first add until the
					// list is emptied again.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// The sink goes to the source directly; the source never sees the .NET
					// delegate, only the sink helper.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnBuddyListChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// A handler subscribed to several events is found only through the event
						// it is removed from, since each check reads its own field.
						if (( oSink.m_OnBuddyListChangeDelegate != null ) && ( oSink.m_OnBuddyListChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: list [S0] where S0 matches: RemoveAt(0) empties the list,
							// Unadvise ends the connection, nCount = 1 triggers the release.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnGroupChangeEventHandler OnGroupChange
		{ 
			add
			{
				lock( this )
				{
					// The lock is taken before this check, so only one thread can find the field
					// null and run Init.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					// The handler field is set after Advise, so the source can reach the sink
					// before it holds this handler.
					oSink.m_OnGroupChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// The loop may pass over many sinks of other events before reaching one
						// for this event; their fields for this event are tested and skipped.
						if (( oSink.m_OnGroupChangeDelegate != null ) && ( oSink.m_OnGroupChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								// Until another add runs Init, the provider holds no connection
								// point and no sinks.
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnUserChangeEventHandler OnUserChange
		{ 
			add
			{
				lock( this )
				{
					// An add on this event after every handler was removed starts a new connection
					// just as the very first add did.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// One connection per handler: subscribing the same handler twice creates two
					// sinks, each with its own cookie.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnUserChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// The first matching sink is removed even if a later sink holds an equal
						// handler.
						if (( oSink.m_OnUserChangeDelegate != null ) && ( oSink.m_OnUserChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// The count checked here counts sinks of all events, so removing the
							// last handler of this event alone doesn't release while other sinks
							// exist.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnChangesBeginEventHandler OnChangesBegin
		{ 
			add
			{
				lock( this )
				{
					// All add accessors share this pattern, so whichever event subscribes first
					// triggers the lookup.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Advise takes the sink as an object; the interop layer hands the source a COM
					// interface for it.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnChangesBeginDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// A handler removed from this event must be equal to the one added, or
						// nothing is removed.
						if (( oSink.m_OnChangesBeginDelegate != null ) && ( oSink.m_OnChangesBeginDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: list [A, B, C], C matches: RemoveAt(2) leaves [A, B],
							// nCount was 3, so nothing is released.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnChangesEndEventHandler OnChangesEnd
		{ 
			add
			{
				lock( this )
				{
					// No connection point is held while this is null, so adding to this event is
					// the step that recreates it.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// The cookie issued for this sink is what ties the Unadvise call in remove to
					// this connection.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnChangesEndDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Only sinks with a handler for this event are compared; others stay
						// untouched in the list.
						if (( oSink.m_OnChangesEndDelegate != null ) && ( oSink.m_OnChangesEndDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								// After the release the next add on any event runs Init again and
								// advises on the newly found connection point.
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnNewSecondarySessionEventHandler OnNewSecondarySession
		{ 
			add
			{
				lock( this )
				{
					// This null check is the only path to Init, so the constructor's container is
					// queried here at the earliest.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Advising while other sinks are connected adds another connection; existing
					// cookies stay valid.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnNewSecondarySessionDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Value equality: a delegate passed to remove need not be the same object
						// that was added.
						if (( oSink.m_OnNewSecondarySessionDelegate != null ) && ( oSink.m_OnNewSecondarySessionDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// If nCount is larger, other sinks remain and still need the
							// connection point, so it is kept.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnSecondarySessionStateChangeEventHandler OnSecondarySessionStateChange
		{ 
			add
			{
				lock( this )
				{
					// Under the lock, Init and Advise can't interleave with a remove that would
					// release the connection point.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// If Advise throws, the exception leaves the accessor and the sink is
					// discarded without being listed.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnSecondarySessionStateChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Each remove compares against this event's field alone, so equal handlers
						// on other events are left subscribed.
						if (( oSink.m_OnSecondarySessionStateChangeDelegate != null ) && ( oSink.m_OnSecondarySessionStateChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: handlers on this event and on OnStateChange give two sinks;
							// removing this one sees nCount = 2 and keeps the connection point.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnSecondarySessionChangeEventHandler OnSecondarySessionChange
		{ 
			add
			{
				lock( this )
				{
					// Lazy start: the first add on any event connects, and this check skips Init
					// when a connection point is already held.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Each add advises a new sink, even for a handler already subscribed, so
					// duplicates are possible.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnSecondarySessionChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// A null value passed to remove matches nothing: the Equals call on a
						// stored delegate with null returns false.
						if (( oSink.m_OnSecondarySessionChangeDelegate != null ) && ( oSink.m_OnSecondarySessionChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Release only on the removal that empties the list; other removals
							// just drop one sink and its connection.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnParticipantJoinedEventHandler OnParticipantJoined
		{ 
			add
			{
				lock( this )
				{
					// A null field here can also follow a full release, so this add may start a
					// second connection after an earlier one was torn down.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// The returned cookie differs for each advised sink, which lets remove end
					// exactly one connection.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnParticipantJoinedDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// The null check keeps sinks from other events out of the comparison.
						if (( oSink.m_OnParticipantJoinedDelegate != null ) && ( oSink.m_OnParticipantJoinedDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: after two adds here and one add elsewhere, removing both
							// handlers here gives nCount 3 then 2, so the release waits for the
							// third sink.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnParticipantChangeEventHandler OnParticipantChange
		{ 
			add
			{
				lock( this )
				{
					// Init runs under the same lock as Advise, so the connection point it sets is
					// the one used just below.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// The sink is advised before it is listed; a failing Advise leaves the list
					// unchanged.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnParticipantChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Only the first equal delegate in list order is removed, matching the
						// earliest add of that handler.
						if (( oSink.m_OnParticipantChangeDelegate != null ) && ( oSink.m_OnParticipantChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Emptying the list releases the connection point; it is fetched again
							// on the next add.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnParticipantLeftEventHandler OnParticipantLeft
		{ 
			add
			{
				lock( this )
				{
					// Any earlier release left the list null as well, so Init's new list doesn't
					// discard live sinks.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// One sink per handler means the source's connection count equals the number
					// of listed sinks.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnParticipantLeftDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Skips sinks without a handler for this event, then compares by delegate
						// equality.
						if (( oSink.m_OnParticipantLeftDelegate != null ) && ( oSink.m_OnParticipantLeftDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: list [S0, S1], S0 matches: RemoveAt(0) shifts S1 to index
							// 0, and break ends the loop before that shift matters.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnInviteResultEventHandler OnInviteResult
		{ 
			add
			{
				lock( this )
				{
					// Adding after all handlers were removed repeats the lookup through the
					// container given to the constructor.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// The connection point used here is the one remove will Unadvise on, since it
					// isn't replaced while sinks are listed.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnInviteResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// A multicast value matches only a stored delegate with the same
						// invocation list.
						if (( oSink.m_OnInviteResultDelegate != null ) && ( oSink.m_OnInviteResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// The emptying removal releases and resets, so the next remove on any
							// event returns early.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnEjectResultEventHandler OnEjectResult
		{ 
			add
			{
				lock( this )
				{
					// The check is repeated in every add accessor; any event can be the first
					// subscriber.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// If Advise fails after Init, the provider keeps the new connection point with
					// an empty list.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnEjectResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Equal handlers stored for other events are never compared, since only
						// this field is read.
						if (( oSink.m_OnEjectResultDelegate != null ) && ( oSink.m_OnEjectResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// With nCount above 1, the other sinks keep using the connection point
							// and nothing is released.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_BeforeImSendEventHandler BeforeImSend
		{ 
			add
			{
				lock( this )
				{
					// Same pattern: connect lazily, then advise a new sink for this handler.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Advise runs inside the lock, so a remove on another thread waits until the
					// sink is listed.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_BeforeImSendDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// A sink without a handler for this event fails the null test and is not
						// compared.
						if (( oSink.m_BeforeImSendDelegate != null ) && ( oSink.m_BeforeImSendDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: removing the only sink gives nCount = 1, so the connection
							// point is released and both fields become null.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnImSentEventHandler OnImSent
		{ 
			add
			{
				lock( this )
				{
					// Init is not called when a connection point already exists, so later adds
					// reuse it.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Each handler gets its own sink and cookie; duplicates of the same handler
					// are separate connections.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnImSentDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// The loop stops after the first match, so further equal delegates stay
						// subscribed.
						if (( oSink.m_OnImSentDelegate != null ) && ( oSink.m_OnImSentDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Release happens only when this removal empties the whole shared
							// list.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnImSendResultEventHandler OnImSendResult
		{ 
			add
			{
				lock( this )
				{
					// The null check and Init are under the lock shared with all other event
					// accessors.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// A sink that fails to advise never enters the list, so remove never sees it.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnImSendResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Delegate equality lets a freshly created delegate for the same method
						// and target remove the stored one.
						if (( oSink.m_OnImSendResultDelegate != null ) && ( oSink.m_OnImSendResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: three sinks, remove one here: nCount = 3, nothing released;
							// two sinks stay advised.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_BeforeImReceivedEventHandler BeforeImReceived
		{ 
			add
			{
				lock( this )
				{
					// After a full release, this add starts a new connection through Init.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// The cookie comes from the shared connection point and is stored with the
					// sink for later Unadvise.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_BeforeImReceivedDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Only this event's field is checked, so a handler added to a different
						// event is not removed here.
						if (( oSink.m_BeforeImReceivedDelegate != null ) && ( oSink.m_BeforeImReceivedDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// nCount counts sinks for all events before removal; a value of 1
							// means this was the last one.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnImReceivedEventHandler OnImReceived
		{ 
			add
			{
				lock( this )
				{
					// A connection point held from earlier adds is reused; Init only runs when
					// none is held.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Advise may throw, in which case nothing below runs and the list is
					// unchanged.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnImReceivedDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// A null value never matches, so removing null changes nothing.
						if (( oSink.m_OnImReceivedDelegate != null ) && ( oSink.m_OnImReceivedDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Release and nulling make the provider look as it did before the
							// first add.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnLocalImReceivedEventHandler OnLocalImReceived
		{ 
			add
			{
				lock( this )
				{
					// Shared lazy start with all other events; whichever subscribes first triggers
					// the lookup.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// A second subscription of the same handler advises a second sink instead of
					// reusing the first.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnLocalImReceivedDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// The earliest equal sink is removed; later ones stay advised.
						if (( oSink.m_OnLocalImReceivedDelegate != null ) && ( oSink.m_OnLocalImReceivedDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: list [S0] only: removing it gives nCount = 1 and releases
							// the connection point.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnInputStateChangeEventHandler OnInputStateChange
		{ 
			add
			{
				lock( this )
				{
					// Under the lock, so Init and Advise can't interleave with a release from
					// another thread.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// The sink is advised before being listed, so the list holds only sinks that
					// advised successfully.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnInputStateChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Sinks for other events are skipped by the null test before any Equals
						// call.
						if (( oSink.m_OnInputStateChangeDelegate != null ) && ( oSink.m_OnInputStateChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// With other sinks still listed, nCount is larger and the connection
							// point is kept.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnEmbedDownloadProgressEventHandler OnEmbedDownloadProgress
		{ 
			add
			{
				lock( this )
				{
					// A null connection point means none is held; Init fetches one and starts the
					// list.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// The cookie identifies this sink's connection and is the only value Unadvise
					// can use to end it.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnEmbedDownloadProgressDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// A delegate for the same method and target compares equal, so it removes
						// the stored one.
						if (( oSink.m_OnEmbedDownloadProgressDelegate != null ) && ( oSink.m_OnEmbedDownloadProgressDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Only the removal that empties the list releases; others end a single
							// connection.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnEmbedDownloadCompleteEventHandler OnEmbedDownloadComplete
		{ 
			add
			{
				lock( this )
				{
					// Same lazy start as every add accessor in this class.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Each Advise adds a connection; the sink keeps the cookie so just that
					// connection can be ended.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnEmbedDownloadCompleteDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Only this event's field is compared, so equal handlers on other events
						// are not touched.
						if (( oSink.m_OnEmbedDownloadCompleteDelegate != null ) && ( oSink.m_OnEmbedDownloadCompleteDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: after adds here and on OnEmbedDownloadProgress, removing
							// this one sees nCount = 2 and keeps the connection point.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnEmbedUploadProgressEventHandler OnEmbedUploadProgress
		{ 
			add
			{
				lock( this )
				{
					// If a release cleared the fields, this add re-runs Init before advising.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// A throwing Advise leaves the list unchanged, so a later remove of this
					// handler is a no-op.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnEmbedUploadProgressDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// The first match in subscription order is removed; duplicates need
						// further removes.
						if (( oSink.m_OnEmbedUploadProgressDelegate != null ) && ( oSink.m_OnEmbedUploadProgressDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Release comes only when nCount was 1, that is, when the list is now
							// empty.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnEmbedUploadCompleteEventHandler OnEmbedUploadComplete
		{ 
			add
			{
				lock( this )
				{
					// The lock covers the check, Init, Advise and the list insertion as one step.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Another sink and cookie per add, even when the same handler is already
					// subscribed.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnEmbedUploadCompleteDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// A null handler on a sink is skipped by the null check, so it is never
						// compared.
						if (( oSink.m_OnEmbedUploadCompleteDelegate != null ) && ( oSink.m_OnEmbedUploadCompleteDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Clearing both fields makes the next add start again from Init.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnRateLimitStateChangeEventHandler OnRateLimitStateChange
		{ 
			add
			{
				lock( this )
				{
					// A connection point from any earlier add is reused; Init runs only while none
					// is held.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Advise must come before storing the cookie, because the cookie is its
					// output.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnRateLimitStateChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// A combined delegate must equal the stored one as a whole to match.
						if (( oSink.m_OnRateLimitStateChangeDelegate != null ) && ( oSink.m_OnRateLimitStateChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: sinks [A, B], remove A: nCount = 2, so B keeps the
							// connection point.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnNewFileXferEventHandler OnNewFileXfer
		{ 
			add
			{
				lock( this )
				{
					// The first add of any event connects; later adds, this one included, reuse
					// that connection.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// If Advise fails, the exception propagates and nothing is listed.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnNewFileXferDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Sinks lacking this event's handler are passed over by the null test.
						if (( oSink.m_OnNewFileXferDelegate != null ) && ( oSink.m_OnNewFileXferDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Only the removal that empties the list releases the connection
							// point.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnFileXferProgressEventHandler OnFileXferProgress
		{ 
			add
			{
				lock( this )
				{
					// A null field triggers Init, whether from a fresh provider or after a full
					// release.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// The cookie from this Advise belongs to this sink alone; remove passes it
					// back to Unadvise.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnFileXferProgressDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// The earliest equal delegate wins; later equal sinks remain subscribed.
						if (( oSink.m_OnFileXferProgressDelegate != null ) && ( oSink.m_OnFileXferProgressDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// nCount > 1 means other sinks remain, so the connection point stays
							// held.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnFileXferCollisionEventHandler OnFileXferCollision
		{ 
			add
			{
				lock( this )
				{
					// Locked like every other accessor, since all share the list and connection
					// point.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// A new sink per add, so each handler has its own connection on the source.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnFileXferCollisionDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Only this event's field is tested, so handlers stored for other events
						// are never removed here.
						if (( oSink.m_OnFileXferCollisionDelegate != null ) && ( oSink.m_OnFileXferCollisionDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: one sink left in the list: removing it gives nCount = 1 and
							// both fields are reset.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnFileXferCompleteEventHandler OnFileXferComplete
		{ 
			add
			{
				lock( this )
				{
					// After a release, the next add of any event, including this one, reconnects
					// through Init.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Advise precedes listing, so only successfully advised sinks are in the list.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnFileXferCompleteDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Delegate value equality lets an equal, separately created delegate
						// remove the stored one.
						if (( oSink.m_OnFileXferCompleteDelegate != null ) && ( oSink.m_OnFileXferCompleteDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// With other sinks in the list, this removal ends only its own
							// connection.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnFileXferSessionCompleteEventHandler OnFileXferSessionComplete
		{ 
			add
			{
				lock( this )
				{
					// Init is skipped when a connection point exists, so this add reuses the
					// shared one.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Each call advises a separate sink; adding the same handler twice leaves two
					// connections.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnFileXferSessionCompleteDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// The null test skips sinks without a handler for this event before Equals
						// is called.
						if (( oSink.m_OnFileXferSessionCompleteDelegate != null ) && ( oSink.m_OnFileXferSessionCompleteDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Release only when nCount was 1, emptying the list.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnFileSharingRequestListingResultEventHandler OnFileSharingRequestListingResult
		{ 
			add
			{
				lock( this )
				{
					// Lazy connection as in the other add accessors.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// A failing Advise leaves no sink listed and no cookie to undo.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnFileSharingRequestListingResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Removes only the first equal handler; duplicates need one remove each.
						if (( oSink.m_OnFileSharingRequestListingResultDelegate != null ) && ( oSink.m_OnFileSharingRequestListingResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: [S0, S1, S2], remove S2: nCount = 3, nothing released.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnFileSharingRequestXferResultEventHandler OnFileSharingRequestXferResult
		{ 
			add
			{
				lock( this )
				{
					// Null means no connection is held, either before any add or after the last
					// remove.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// The cookie ties this sink to its connection; remove hands it back to
					// Unadvise.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnFileSharingRequestXferResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Only sinks holding a handler for this event are compared.
						if (( oSink.m_OnFileSharingRequestXferResultDelegate != null ) && ( oSink.m_OnFileSharingRequestXferResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// The emptying removal releases and clears both fields for the next
							// Init.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnAvStreamStateChangeEventHandler OnAvStreamStateChange
		{ 
			add
			{
				lock( this )
				{
					// Same lazy connection step shared by every add accessor.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Another Advise on the shared connection point; existing connections are
					// unaffected.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnAvStreamStateChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// A multicast delegate matches only a stored delegate with the same
						// invocation list.
						if (( oSink.m_OnAvStreamStateChangeDelegate != null ) && ( oSink.m_OnAvStreamStateChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Other sinks still listed keep the connection point held.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnAvManagerChangeEventHandler OnAvManagerChange
		{ 
			add
			{
				lock( this )
				{
					// Init runs only while no connection point is held, so this add may reuse one
					// from another event.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// The sink is advised first; it is listed only if Advise succeeds.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnAvManagerChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// The first equal delegate in subscription order is the one removed.
						if (( oSink.m_OnAvManagerChangeDelegate != null ) && ( oSink.m_OnAvManagerChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: two sinks, remove one: nCount = 2, connection kept;
							// removing the other then releases.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnAudioLevelChangeEventHandler OnAudioLevelChange
		{ 
			add
			{
				lock( this )
				{
					// Under the lock, so no concurrent release can happen between this check and
					// Advise.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// One sink and cookie per handler added to this event.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnAudioLevelChangeDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Sinks for other events fail the null test and stay in place.
						if (( oSink.m_OnAudioLevelChangeDelegate != null ) && ( oSink.m_OnAudioLevelChangeDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Release comes only on the removal that empties the list.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnSoundEffectReceivedEventHandler OnSoundEffectReceived
		{ 
			add
			{
				lock( this )
				{
					// The first add of any event connects; this check avoids a second lookup.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// If Advise throws, the sink is dropped and the list is not changed.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnSoundEffectReceivedDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// A null value matches nothing, so removing null leaves every sink in
						// place.
						if (( oSink.m_OnSoundEffectReceivedDelegate != null ) && ( oSink.m_OnSoundEffectReceivedDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Clearing both fields lets the next add start again from Init.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnCustomSendResultEventHandler OnCustomSendResult
		{ 
			add
			{
				lock( this )
				{
					// Same lazy connection step; a previously released connection point is fetched
					// again here.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Each add advises its own sink; the source sees one connection per handler.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnCustomSendResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Value equality: an equal delegate removes the first stored one it
						// matches.
						if (( oSink.m_OnCustomSendResultDelegate != null ) && ( oSink.m_OnCustomSendResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: list [S0] where S0 matches: nCount = 1, release and reset.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnCustomDataReceivedEventHandler OnCustomDataReceived
		{ 
			add
			{
				lock( this )
				{
					// The check runs under the instance lock shared with all other event
					// accessors.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// The cookie returned here is the value this sink later hands back to
					// Unadvise.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnCustomDataReceivedDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Only this event's field is compared, so handlers on other events are
						// untouched.
						if (( oSink.m_OnCustomDataReceivedDelegate != null ) && ( oSink.m_OnCustomDataReceivedDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// With other sinks still listed, the connection point stays in use.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnRequestSummariesResultEventHandler OnRequestSummariesResult
		{ 
			add
			{
				lock( this )
				{
					// Init runs here only if no connection point is held.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// Advise before listing keeps failed sinks out of the list.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnRequestSummariesResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// The earliest matching sink is removed; later duplicates remain.
						if (( oSink.m_OnRequestSummariesResultDelegate != null ) && ( oSink.m_OnRequestSummariesResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Only the emptying removal releases the connection point.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnDeliverStoredImsResultEventHandler OnDeliverStoredImsResult
		{ 
			add
			{
				lock( this )
				{
					// Same lazy start; the connection point may already exist from another event's
					// add.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// A new sink per add means each handler has its own cookie and connection.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnDeliverStoredImsResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// A sink holding no handler for this event is skipped by the null test.
						if (( oSink.m_OnDeliverStoredImsResultDelegate != null ) && ( oSink.m_OnDeliverStoredImsResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Example: sinks [A, B], remove B: nCount = 2, A keeps the connection
							// point.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		public event DAccEvents_OnDeleteStoredImsResultEventHandler OnDeleteStoredImsResult
		{ 
			add
			{
				lock( this )
				{
					// A null field, at start or after a full release, triggers Init before Advise.
					if (m_ConnectionPoint == null)
						Init();

					int cookie = 0;
					DAccEvents_SinkHelper oSink = new DAccEvents_SinkHelper();

					// If Advise throws, nothing is recorded and the list stays as it was.
					m_ConnectionPoint.Advise( oSink, out cookie );
					oSink.m_dwCookie = cookie;
					oSink.m_OnDeleteStoredImsResultDelegate = value;
					m_aEventSinkHelpers.Add( oSink );
				}
			} 

			remove
			{
				lock( this )
				{
					if (m_aEventSinkHelpers == null)
						return;
					int nCount = m_aEventSinkHelpers.Count;
					for(int i = 0; i < nCount; ++i)
					{
						DAccEvents_SinkHelper oSink = (DAccEvents_SinkHelper) m_aEventSinkHelpers[i];

						// Equal delegates match by value; only the first in list order is removed.
						if (( oSink.m_OnDeleteStoredImsResultDelegate != null ) && ( oSink.m_OnDeleteStoredImsResultDelegate.Equals( value ) ))
						{
							m_aEventSinkHelpers.RemoveAt( i );
							m_ConnectionPoint.Unadvise( oSink.m_dwCookie );
							// Release happens when this removal leaves the shared list empty,
							// after which both fields are reset for the next add.
							if ( nCount == 1 )
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject( m_ConnectionPoint );
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break; // We're done
						}
					}
				}
			} 
		} 



		/// <summary>
		/// Only stores the container; no COM call happens until the first add. The cast queries the
		/// object for the container interface and throws InvalidCastException if it isn't
		/// supported, so a bad argument fails here rather than at the first subscription.
		/// </summary>
		public DAccEvents_EventProvider( object ConnectionPointContainer )
		{
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) ConnectionPointContainer;
		} 


		/// <summary>
		/// Runs the Finalize method found on the runtime type, then suppresses finalization so the
		/// garbage collector doesn't call it a second time. If the invoked method throws,
		/// reflection wraps the exception in a TargetInvocationException and the suppression below
		/// is skipped.
		/// </summary>
		public void Dispose()
		{
			// Finalize is protected, so the lookup needs NonPublic together with Instance; Invoke
			// passes no arguments.
			GetType().GetMethod( "Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic ).Invoke( this, null );
			// Comes after the explicit call, so the collector won't repeat the same cleanup later.
			System.GC.SuppressFinalize(this);
		}
	} 
}        
