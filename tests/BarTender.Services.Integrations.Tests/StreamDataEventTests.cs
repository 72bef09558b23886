/*
 * Feeds text and bytes into stream data triggers with AppendBuffer, then calls ProcessData and
 * reads the finished record from StringRead. A character sequence trigger ends a record at its
 * sequence, a count trigger after a number of characters, and a disconnect trigger only when
 * ProcessData is passed false. Data past a record stays behind for the next one, and HasMoreData
 * reports it.
 */
using System.Text;
using BarTender.Services.Integrations.Integrations;
using Xunit;

namespace BarTender.Services.Integrations.Tests
{
	public class StreamDataEventTests
	{
		[Fact]
		public void SequenceSplitAcrossReadsEndsTheRecordAndTheRestWaits()
		{
			var trigger = new CharacterSequenceStreamDataEvent("<EOR>", false);
			trigger.Initialize();

			// The buffer ends with part of the sequence, so no record ends yet and the partial
			// match is held back.
			trigger.AppendBuffer("one<EO");
			Assert.False(trigger.ProcessData(true));
			trigger.AppendBuffer("R>two");
			Assert.True(trigger.ProcessData(true));
			Assert.Equal("one", trigger.StringRead.ToString());
			// "two" follows the sequence, so it stays in the buffer for the next record.
			Assert.True(trigger.HasMoreData());

			// Reset clears the finished record but keeps "two", which becomes the next record once
			// the sequence arrives.
			trigger.Reset();
			trigger.AppendBuffer("<EOR>");
			Assert.True(trigger.ProcessData(true));
			Assert.Equal("two", trigger.StringRead.ToString());
			Assert.False(trigger.HasMoreData());
		}

		/// <summary>
		/// In "xaaab" the sequence "aab" starts at the second "a". The earlier "a" that began a
		/// failed match is passed into the record, giving "xa", or the whole text when the sequence
		/// is included. An empty sequence makes the whole buffer the record.
		/// </summary>
		[Theory]
		[InlineData("aab", false, "xaaab", "xa")]
		[InlineData("aab", true, "xaaab", "xaaab")]
		[InlineData("abac", false, "ababac", "ab")]
		[InlineData("", false, "abc", "abc")]
		public void PartialMatchesThatFailArePassedOn(string sequence, bool include, string input, string expectedRead)
		{
			var trigger = new CharacterSequenceStreamDataEvent(sequence, include);
			trigger.Initialize();
			trigger.AppendBuffer(input);

			Assert.True(trigger.ProcessData(true));
			Assert.Equal(expectedRead, trigger.StringRead.ToString());
		}

		[Fact]
		public void CountAndDisconnectTriggersTakeWhatTheyNeed()
		{
			// The count is 5 characters. The é takes two bytes in UTF-8, and the first append
			// holds only its first byte, so the decoder keeps that byte back and no record ends.
			var count = new CharacterNumberStreamDataEvent(5) { Decoder = Encoding.UTF8.GetDecoder() };
			count.Initialize();
			int used;
			byte[] bytes = Encoding.UTF8.GetBytes("ab\u00e9");
			count.AppendBuffer(bytes, 3, false, out used);
			Assert.False(count.ProcessData(true));
			// The fourth byte completes the é. With "cdef" the buffer holds 7 characters, the
			// first 5 make the record and "ef" is left over.
			count.AppendBuffer(new[] { bytes[3] }, 1, false, out used);
			count.AppendBuffer("cdef");
			Assert.True(count.ProcessData(true));
			Assert.Equal("ab\u00e9cd", count.StringRead.ToString());
			// Only the 4 bytes appended as bytes are counted, not the text appended as a string.
			Assert.Equal(4, count.ReceivedDataBytes);
			Assert.True(count.HasMoreData());

			var disconnect = new DisconnectedStreamDataEvent();
			disconnect.AppendBuffer("all");
			Assert.False(disconnect.ProcessData(true));
			// The disconnect trigger ends a record only when ProcessData is passed false, and it
			// then takes everything buffered.
			Assert.True(disconnect.ProcessData(false));
			Assert.Equal("all", disconnect.StringRead.ToString());
		}
	}
}
