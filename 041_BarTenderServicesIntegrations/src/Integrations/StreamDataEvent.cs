using System;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Integrations;


namespace BarTender.Services.Integrations.Integrations
{
    /// <summary>
    /// Abstract base class for classes handling data over stream connections.
    /// </summary>
    [Serializable()]
    public abstract class StreamDataEvent: ICloneable
    {
        #region ... Constructors ...
        /// <summary>
        ///   Initializes a new instance of the <see cref="StreamDataEvent" />
        ///   class.
        /// </summary>
        public StreamDataEvent()
        {
            // StringBuffer holds decoded input that no ProcessData call has consumed yet.
            // StringRead holds what ProcessData has accepted. StringBuffer also serves as its own
            // lock object.
            StringRead = new StringBuilder();
            StringBuffer = new StringBuilder();
            DataArrivedEvent = new AutoResetEvent(false);
        }
        #endregion

        #region ... Properties ...

        /// <summary>
        /// Gets or sets the string read from the port.
        /// </summary>
        [XmlIgnore]
        protected internal StringBuilder StringRead { get; protected set; }

        /// <summary>
        /// Gets or sets the string buffer.
        /// </summary>
        [XmlIgnore]
        protected internal StringBuilder StringBuffer { get; protected set; }

        /// <summary>
        /// Gets or sets a value indicating whether condition met.
        /// </summary>
        [XmlIgnore]
        protected internal bool ConditionMet { get; protected set; }

        /// <summary>
        /// Gets or sets the count of data bytes processed.
        /// </summary>
        /// <value>
        /// The ready bytes.
        /// </value>
        [XmlIgnore]
        protected internal int ReceivedDataBytes { get; set; }

        /// <summary>
        /// Gets or sets the data arrived event.
        /// </summary>
        [XmlIgnore]
        public AutoResetEvent DataArrivedEvent { get; protected internal set; }

        /// <summary>
        /// Gets or sets decoder for converting low level byte data into 16 bit strings.
        /// </summary>
        /// <value>The decoder.</value>
        [XmlIgnore]
        protected internal Decoder Decoder { get; set; }

        #endregion

        #region ... Methods ...

        /// <summary>
        /// Determines whether the string buffer has more data.
        /// </summary>
        internal bool HasMoreData()
        {
            lock (StringBuffer)
            {
                return StringBuffer.Length > 0;
            }
        }

        #endregion

		#region ICloneable Members

		public virtual object Clone()
		{
			// MemberwiseClone copies references, so the builders and the event are replaced to
			// keep the clone's buffers and signal apart. Decoder stays shared with the source.
			var clone = (StreamDataEvent)MemberwiseClone();
			clone.StringBuffer = new StringBuilder(StringBuffer.ToString());
			clone.StringRead = new StringBuilder(StringRead.ToString());
			clone.DataArrivedEvent = new AutoResetEvent(false);
			return clone;
		}

		#endregion

		internal abstract bool ProcessData(bool bIsConnected);

        internal virtual void Initialize()
        {
            // Decoder may be null here; only the byte overload of AppendBuffer needs it.
            if (this.Decoder != null)
            {
                this.Decoder.Reset();
            }
            // Unlike Reset, Initialize also drops unread buffered data and any partial byte
            // sequence held by the decoder.
            lock (StringBuffer)
            {
                StringBuffer.Clear();
            }
            StringRead.Clear();
            Reset();
        }

        /// <summary>
        /// StringBuffer is kept, so data that arrived after the last match is processed on the next
        /// call.
        /// </summary>
        internal virtual void Reset()
        {
            DataArrivedEvent.Reset();
            StringRead.Clear();
            ReceivedDataBytes = 0;
            ConditionMet = false;
        }

        internal virtual void AppendBuffer(string stringIn)
        {
            AppendBuffer(stringIn.ToCharArray(), stringIn.Length);
        }

        internal virtual void AppendBuffer(char[] arrayIn, int numberOfChars)
        {
            lock (StringBuffer)
            {
                this.StringBuffer.Append(arrayIn, 0, numberOfChars);
            }
            // The event is signalled after the lock is released. An AutoResetEvent wakes a single
            // waiter and then clears itself.
            DataArrivedEvent.Set();
        }

        internal virtual void AppendBuffer(byte[] bufferIn, int bufferLength, bool bFlush, out int bytesUsed)
        {
            if (bufferLength == 0)
            {
                bytesUsed = 0;
                return;
            }

            // Decoder must be set before this call. Convert can stop when charArray fills;
            // bytesUsed is then less than bufferLength and the caller keeps the rest. Example in
            // UTF-8: bytes C3 A9 C3 give one char with bytesUsed 3, and the decoder holds the last
            // byte until the next call or a flush.
            char[] charArray = new char[bufferLength];
            int charsWritten = 0;
            bool completed;
            Decoder.Convert(bufferIn, 0, bufferLength,
                charArray,
                0, charArray.Length,
                bFlush,
                out bytesUsed,
                out charsWritten,
                out completed);
            if (charsWritten > 0)
            {
                AppendBuffer(charArray, charsWritten);
            }
            // This counts bytes consumed, not characters produced.
            ReceivedDataBytes += bytesUsed;
        }
    }
}
