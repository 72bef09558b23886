/*
 * Holds the retry policy for a deployment, with each value written as an XML element. The
 * parameterless constructor turns retries on, including when the service starts, with three
 * retries and thirty as the time between them. The other constructor takes all four values. Clone
 * gives a deployment copy its own settings object.
 */
using System;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations
{
    [Serializable()]
    [XmlRoot("DeploymentRetrySettings")]
    public class DeploymentRetrySettings
    {
        public DeploymentRetrySettings()
        {
            this.RetryDeployment = true;
            this.RetryWhenServiceStarts = true;
            this.DeploymentRetries = 3;
            // The unit of this value is not set by this class; thirty is only the starting value.
            this.TimeBetweenRetries = 30;
        }
        public DeploymentRetrySettings(bool retryDeployment, bool retryWhenServiceStarts, int deploymentRetries, int timeBetweenRetries)
        {
            this.RetryDeployment = retryDeployment;
            this.RetryWhenServiceStarts = retryWhenServiceStarts;
            this.DeploymentRetries = deploymentRetries;
            this.TimeBetweenRetries = timeBetweenRetries;
        }

        [XmlElement]
        public bool RetryDeployment
        {
            get;
            set;
        }

        [XmlElement]
        public bool RetryWhenServiceStarts
        {
            get;
            set;
        }

        [XmlElement]
        public int DeploymentRetries
        {
            get;
            set;
        }

        [XmlElement]
        public int TimeBetweenRetries
        {
            get;
            set;
        }

        /// <summary>
        /// All four properties are value types, so copying them gives a copy that shares nothing
        /// with the source.
        /// </summary>
        public DeploymentRetrySettings Clone()
        {
            DeploymentRetrySettings clone = new DeploymentRetrySettings
            {
                RetryDeployment = this.RetryDeployment,
                RetryWhenServiceStarts = this.RetryWhenServiceStarts,
                DeploymentRetries = this.DeploymentRetries,
                TimeBetweenRetries = this.TimeBetweenRetries
            };

            return clone;
        }
    }
}
