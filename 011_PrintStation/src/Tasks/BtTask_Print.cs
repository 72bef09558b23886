using Seagull.BarTender.PrintServer;
using Seagull.BarTender.Print;
using System.Windows;
using PrintStation.Support;
using Seagull.BarTender.PrintServer.Tasks;

namespace PrintStation.Tasks
{
    /// <summary>
    /// A BarTender print server task to print a label format document
    /// </summary>
    public class BtTask_Print : PrintLabelFormatTask
    {
        /// <summary>
        /// Constructor for the BtTask_Print task.
        /// </summary>
        /// <param name="documentName">The document to print</param>
        public BtTask_Print(string documentName) : base(documentName)
        {
            // Zero means keeping the document's own counts. OnRun opens the document only when
            // either count is nonzero.
            this.IdenticalCopies = 0;
            this.SerializedCopies = 0;
        }

        /// <summary>
        /// Gets or sets the identical copies.
        /// </summary>
        /// <value>The identical copies.</value>
        public int IdenticalCopies
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the serialized copies.
        /// </summary>
        /// <value>The serialized copies.</value>
        public int SerializedCopies
        {
            get;
            set;
        }

        /// <summary>
        /// The actual work is done here when the task is executed
        /// </summary>
        /// <returns><c>true</c> if everything executed</returns>
        protected override bool OnRun()
        {
            {
                try
                {
                    if (this.IdenticalCopies != 0 || this.SerializedCopies != 0)
                    {
                        // Messages from opening the document go into the base task's messages
                        // field.
                        Seagull.BarTender.Print.LabelFormatDocument labelDocument = this.Engine.Documents.Open(this.LabelFormat, out this.messages);
                        if (labelDocument != null)
                        {
                            bool modified = false;

                            // Only positive values override. For example, IdenticalCopies 3 on a
                            // document set to 1 becomes 3, while SerializedCopies 0 or less leaves
                            // the document's value.
                            if (this.IdenticalCopies > 0 && this.IdenticalCopies != labelDocument.PrintSetup.IdenticalCopiesOfLabel)
                            {
                                labelDocument.PrintSetup.IdenticalCopiesOfLabel = this.IdenticalCopies;
                                modified = true;
                            }

                            if (this.SerializedCopies > 0 && this.SerializedCopies != labelDocument.PrintSetup.NumberOfSerializedLabels)
                            {
                                labelDocument.PrintSetup.NumberOfSerializedLabels = this.SerializedCopies;
                                modified = true;
                            }

                            // If a count was changed and the file can't be saved, IsModified is
                            // cleared so the document isn't treated as modified.
                            if (modified && labelDocument.IsModified && !SystemSupport.CanSave(labelDocument.FileName))
                            {
                                labelDocument.IsModified = false;
                            }
                        }
                    }
                }
                catch
                {
                    throw;
                }
            }

            // Printing happens in the base task after the counts are applied. It runs whether or
            // not the document opened.
            return base.OnRun();
        }
    }
}
