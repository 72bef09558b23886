using System;
using System.Threading;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Integrations
{
    /// <summary>
    /// The condition is met once no data has been appended for IdleUntil. Each append restarts the
    /// countdown.
    /// </summary>
    [Serializable, XmlRoot("IdleStreamDataEvent")]
    public class IdleStreamDataEvent : StreamDataEvent
    {
        #region Fields

        /// <summary>
        /// Created on the first append and reused afterwards; stopping it does not dispose it.
        /// </summary>
        private Timer _timer;
        
        #endregion

        /// <summary>
        /// The length of time to wait before declaring the idle condition met.
        /// </summary>
        [XmlIgnore]
        public TimeSpan IdleUntil { get; set; }

        /// <summary>
        /// Gets or sets the milli seconds to idle until for the <see cref="IdleStreamDataEvent"/>.
        /// </summary>
        /// <remarks>
        /// While this is externally just an int, this backs to a TimeSpan that 
        /// represents the same thing.
        /// </remarks>
        [XmlAttribute]
        public int IdleUntilMilliSeconds
        {
            get
            {
                // Fractions are truncated; for example, 200.7 ms reads back as 200.
                return (int)IdleUntil.TotalMilliseconds;
            }
            set
            {
                IdleUntil = TimeSpan.FromMilliseconds(value);
            }
        }

        // Must have parameterless constructor for serialization.
        public IdleStreamDataEvent()
        {
            // This value stands only until IdleUntilMilliSeconds is set, for example when loading
            // from XML.
            IdleUntil = TimeSpan.FromMilliseconds(Timeout.Infinite);
        }

        public IdleStreamDataEvent(TimeSpan ts)
        {
            IdleUntil = ts;
        }

        public IdleStreamDataEvent(int milliSeconds)
        {
            IdleUntil = TimeSpan.FromMilliseconds(milliSeconds);
        }

        internal override void Initialize()
        {
            if (_timer != null)
            {
                // Disables the timer without disposing it, so the next append can restart it.
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }

            base.Initialize();
        }

        internal override void Reset()
        {
            if (_timer != null)
            {
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }

            base.Reset();
        }

        /// <summary>
        /// Appends data to the buffer.
        /// </summary>
        internal override void AppendBuffer(char[] arrayIn, int numberOfChars)
        {
            if (_timer == null)
            {
                // The period is infinite, so the callback fires once per countdown on a
                // thread-pool thread.
                _timer = new Timer(
                    _ =>
                    {
                        DataArrivedEvent.Set();
                        ConditionMet = true;
                    },
                    null,
                    IdleUntil,
                    TimeSpan.FromMilliseconds(Timeout.Infinite));
            }
            else
            {
                // Each append pushes the deadline back. With 200 ms, characters at 0 ms and 150 ms
                // make it fire at 350 ms.
                _timer.Change(IdleUntil, TimeSpan.FromMilliseconds(Timeout.Infinite));
            }

            bool locked = false;

            try
            {
                // StringBuffer is locked because appends and ProcessData can run on different
                // threads. The ref flag ensures Exit runs only if the lock was taken.
                System.Threading.Monitor.Enter(StringBuffer, ref locked);

                StringBuffer.Append(arrayIn, 0, numberOfChars);
            }
            finally
            {
                // Ensure that the lock is released.
                if (locked)
                {
                    System.Threading.Monitor.Exit(StringBuffer);
                }
            }
        }

        /// <summary>
        /// Processes the data.
        /// </summary>
        /// <param name="bIsConnected">If set to <c>true</c> b is connected.</param>
        internal override bool ProcessData(bool bIsConnected)
        {
            bool locked = false;

            try
            {
                System.Threading.Monitor.Enter(StringBuffer, ref locked);

                // Buffered data moves to StringRead on every call, whether or not the condition is
                // met.
                if (StringBuffer.Length != 0)
                {
                    // Move buffered string from StringBuffer into StringRead.
                    StringRead.Append(StringBuffer);
                    StringBuffer.Clear();
                }
            } 
            finally
            {
                // Ensure that the lock is released.
                if (locked)
                {
                    System.Threading.Monitor.Exit(StringBuffer);
                }
            }

            // True only after the idle timeout has fired and while still connected.
            return ConditionMet ? bIsConnected : false;
        }
    }
}
