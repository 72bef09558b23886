// Stand-in for the label print engine SDK: the messages an engine operation reports.
using System.Collections.ObjectModel;

namespace Seagull.BarTender.Print
{
    public enum MessageSeverity
    {
        Error
    }

    public class Message
    {
        public Message(string text, int id, MessageSeverity severity, string category)
        {
            Text = text;
            ID = id;
            Severity = severity;
            Category = category;
        }

        public string Text { get; private set; }

        public int ID { get; private set; }

        public MessageSeverity Severity { get; private set; }

        public string Category { get; private set; }
    }

    public class Messages : Collection<Message>
    {
    }
}
