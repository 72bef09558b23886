using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Seagull.Framework.Extensions;
using Seagull.Services.PrintScheduler.Contracts;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// Base for print actions. Every flag defaults to false and, through DefaultValue(false), is
    /// written only when true.
    /// </summary>
    [System.Serializable]
    public class PrintActionBase : IntegrationAction
    {
        public PrintActionBase()
        {
            ReturnPrintData = false;
            ReturnPrintSummary = false;
            ReturnLabelData = false;
            ReturnChecksum = false;
            Asynchronous = false;
        }

        [DefaultValue(false)]
        [XmlAttribute]
        public bool ReturnPrintData { get; set; }

        [DefaultValue(false)]
        [XmlAttribute]
        public bool ReturnPrintSummary { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool ReturnLabelData{get;set;}

        [XmlAttribute]
        [DefaultValue(false)]
        public bool ReturnChecksum { get; set; }

        [DefaultValue(false)]
        [XmlAttribute]
        public bool Asynchronous { get; set; }

        /// <summary>
        /// Gets or sets whether the action waits until the print is done: the opposite of
        /// <see cref="Asynchronous"/>, which is what the XML holds.
        /// </summary>
        [XmlIgnore]
        public bool WaitForCompletion
        {
            get { return !Asynchronous; }
            set { Asynchronous = !value; }
        }

        #region Run

        /// <summary>
        /// Hands the job to the print scheduler of this service's instance and adds the engine's messages
        /// to the run. It waits for the job unless asynchronous, and sets the response variable (when
        /// named) to how the job ended: Success, Failure (which fails the action with the scheduler's
        /// reason), or Submitted when it is not waited for.
        /// </summary>
        /// <param name="timeout">How long to wait for the job, in milliseconds; 0 or less for the client's default.</param>
        internal void RunOnPrintScheduler(ActionContext context, string responseVariable, int timeout, Func<IPrintSchedulerService, string[]> job)
        {
            if (Asynchronous)
            {
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        Submit(timeout, job);
                    }
                    catch (Exception ex)
                    {
                        AddMessage(ActionMessageLevel.Error, ex.FlattenMessage());
                    }
                });
                SetResponse(context, responseVariable, PrintActionResult.Submitted);
                return;
            }

            try
            {
                Submit(timeout, job);
            }
            catch
            {
                SetResponse(context, responseVariable, PrintActionResult.Failure);
                throw;
            }

            SetResponse(context, responseVariable, PrintActionResult.Success);
        }

        private void Submit(int timeout, Func<IPrintSchedulerService, string[]> job)
        {
            using (PrintSchedulerServiceClient client = PrintSchedulerServiceClient.CreateClient())
            {
                if (timeout > 0)
                {
                    client.InnerChannel.OperationTimeout = TimeSpan.FromMilliseconds(timeout);
                }

                foreach (string message in job(client.Service))
                {
                    AddMessage(ActionMessageLevel.Info, message);
                }
            }
        }

        private static void SetResponse(ActionContext context, string responseVariable, PrintActionResult result)
        {
            if (!string.IsNullOrEmpty(responseVariable))
            {
                context.Variables[responseVariable] = result.ToString();
            }
        }

        /// <summary>
        /// The job is printed by the print scheduler of this service, not by another print server.
        /// </summary>
        internal void ValidatePrintServer(string printServer)
        {
            if (!string.IsNullOrEmpty(printServer))
            {
                throw NotSupported("PrintServer");
            }
        }

        #endregion
    }
}
