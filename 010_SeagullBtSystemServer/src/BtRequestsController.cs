using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;


namespace Seagull.BtSystem.Server
{
  /// <summary>
  /// Represents dictionary where all requests are placed and idle timer to control them
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class BtRequestsController<T> where T : class
  {
    // Generic dictionary where all requests are stored
    private Dictionary<Guid, T> m_requests = new Dictionary<Guid, T>();
    // timer, which is responsible for idle time of Service
    private Timer m_idleTimer;

    private double m_timeout = 60000;
    private bool m_useTimeout = true;


    /// <summary>
    /// Occurs when there is no requests in dictionary during predetermined time
    /// </summary>
    public event EventHandler IdleTimeout;


    // <summary> consrtuctor </summary>
    // <param name = "idleTimeout"> idle time for the Service </param>
    public BtRequestsController(double idleTimeout)
    {
      m_timeout = idleTimeout;
      // A zero or negative timeout turns idle tracking off and leaves m_idleTimer null.
      m_useTimeout = m_timeout > 0;
      if (m_useTimeout)
      {
        // A System.Timers.Timer starts disabled. IdleTimeout cannot fire until a Remove empties
        // the dictionary or ResetTimer runs.
        m_idleTimer = new Timer(m_timeout);
        m_idleTimer.Elapsed += new ElapsedEventHandler(m_idleTimer_Elapsed);
      };
    }


    // <summary> adds a new item in dictionary </summary>
    // <param name = "requestGuid"> item key </param>
    // <param name = "value"> item value </param>
    public void Add(Guid requestGuid, T value)
    {
      lock (m_requests)
      {
        try
        {
          // The count is checked before Add, so the timer stops only when the dictionary goes from
          // empty to one request.
          if (m_useTimeout && m_requests.Keys.Count == 0)
          {
            m_idleTimer.Stop();
          }
          // A duplicate key throws; the exception is swallowed and the existing value is kept.
          m_requests.Add(requestGuid, value);
        }
        catch (Exception)
        {
          // error
        };
      };
    }


    // <summary> removes item from dictionary </summary>
    // <param name = "requestGuid"> key to search for </param>
    public void Remove(Guid requestGuid)
    {
      lock (m_requests)
      {
        try
        {
          if (m_requests.ContainsKey(requestGuid))
          {
            m_requests.Remove(requestGuid);

            // The timer restarts only when the dictionary becomes empty, so the idle period is
            // counted from the last removal.
            if (m_useTimeout && m_requests.Keys.Count == 0)
            {
              m_idleTimer.Start();
            }
          }
        }
        catch (Exception)
        {
          // error
        };
      };
    }


    // <summary> clears dirctionary </summary>
    public void Clear()
    {
      lock (m_requests)
      {
        try
        {
          m_requests.Clear();
          if (m_useTimeout)
          {
            // Clear stops the timer rather than starting it, so clearing does not begin an idle
            // period.
            m_idleTimer.Stop();
          }
        }
        catch (Exception)
        {
          // error
        };
      };
    }


    // <summary> gets value by key </summary>
    // <param name = "requestGuid"> item key </param>
    // <returns> item value </returns>
    public T Get(Guid requestGuid)
    {
      T val = null;
      lock (m_requests)
      {
        try
        {
          m_requests.TryGetValue(requestGuid, out val);
        }
        catch (Exception)
        {
          // error
        };
      };

      return val;
    }


    // <summary> determines whether an item exists in the dictionary </summary>
    // <param name = "requestGuid"> key to search for </param>
    // <returns> true if item exists </returns>
    public bool Contains(Guid requestGuid)
    {
      bool bRetVal = false;
      lock (m_requests)
      {
        try
        {
          bRetVal = m_requests.ContainsKey(requestGuid);
        }
        catch (Exception)
        {
          // error
        };
      };

      return bRetVal;
    }


    /// <summary>
    /// resets timer
    /// </summary>
    public void ResetTimer()
    {
      lock (m_requests)
      {
        try
        {
          // Stop followed by Start restarts the full interval. Nothing happens while requests are
          // open.
          if (m_requests.Keys.Count == 0)
          {
            m_idleTimer.Stop();
            m_idleTimer.Start();
          }
        }
        catch (Exception)
        {
          // error
        };
      };
    }


    // <summary> event handler occured when timeout of dictionary is over </summary>
    private void m_idleTimer_Elapsed(Object sender, ElapsedEventArgs e)
    {
      lock (m_requests)
      {
        try
        {
          // Elapsed runs on a thread-pool thread, so emptiness is re-checked under the lock in
          // case a request arrived after the timer fired. Stopping the timer before raising the
          // event makes it fire once per idle period.
          if (m_requests.Keys.Count == 0)
          {
            m_idleTimer.Stop();
            IdleTimeout(this, null);
          }
        }
        catch (Exception)
        {
          // error
        };
      };
    }
  }
}
