using System.Collections.Generic;
using BarTender.Services.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Turns a legacy task list file (.tl) into an integration file. The layout of task list files
    /// is described nowhere in this code base, so no content can be read: every conversion fails
    /// with a message naming the file, and the caller reports it as a file that cannot be opened.
    /// </summary>
    public class TaskListToIntegrationFileConverter
    {
        private readonly List<string> _messages = new List<string>();

        /// <summary>
        /// The messages of the last conversion, one per problem.
        /// </summary>
        public IEnumerable<string> Messages
        {
            get { return _messages; }
        }

        /// <summary>
        /// The integration file made by the last successful conversion; null otherwise.
        /// </summary>
        public IntegrationFile IntegrationFile { get; private set; }

        /// <summary>
        /// Converts the content of the task list file <paramref name="fileName"/>; false when it
        /// cannot be converted (see <see cref="Messages"/>).
        /// </summary>
        public bool Convert(byte[] content, string fileName)
        {
            _messages.Clear();
            IntegrationFile = null;
            _messages.Add(string.Format("The task list file '{0}' cannot be converted: the task list format is not supported.", fileName));
            return false;
        }
    }
}
