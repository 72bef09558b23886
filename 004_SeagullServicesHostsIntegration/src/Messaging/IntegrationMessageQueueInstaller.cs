/*
 * An installer that prepares the two private, transactional message queues of one service
 * instance. Install creates each missing queue and purges each existing one; Uninstall deletes
 * those that exist. Both act on the same pair of paths, worked out once in the constructor from
 * the instance name.
 */
namespace Seagull.Services.Hosts.Integration.Messaging
{
    using System;
    using System.Collections;
    using System.Configuration.Install;
    using System.Messaging;
    using Seagull.Framework.Extensions;
    using Seagull.Framework.Logging;
    using Seagull.Services.Hosts.Integration.Properties;

    /// <summary>
    /// Creates the private, transactional message queues of the integration messaging services of a
    /// service instance (messages for the subscribed clients, messages for the log), or empties them
    /// when they exist; uninstalling deletes them.
    /// </summary>
    public class IntegrationMessageQueueInstaller : Installer
    {
        private static Log _log = new Log();

        private readonly string[] _queuePaths;

        public IntegrationMessageQueueInstaller(string instanceName)
        {
            // For example, instance "Prod" gives ".\private$\integration.messaging.prod"; a null
            // or empty name gives the paths without a suffix.
            string suffix = string.IsNullOrEmpty(instanceName) ? string.Empty : "." + instanceName.ToLowerInvariant();
            _queuePaths = new[]
            {
                @".\private$\integration.messaging" + suffix,
                @".\private$\integration.logging" + suffix
            };
        }

        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);

            foreach (string queuePath in _queuePaths)
            {
                if (!MessageQueue.Exists(queuePath))
                {
                    _log.Info("Creating message queue {0}...", queuePath);
                    // The second argument makes the queue transactional. Dispose frees only the
                    // returned handle; the queue itself remains.
                    MessageQueue.Create(queuePath, true).Dispose();
                    continue;
                }

                // An existing queue is emptied so messages left from an earlier install are not
                // processed. A purge failure is logged, and the remaining queues are still
                // handled.
                try
                {
                    using (var queue = new MessageQueue(queuePath))
                    {
                        queue.Purge();
                    }
                }
                catch (Exception ex)
                {
                    _log.Error(Resources.IDS_MessageQueuePurgeFailed, ex.FlattenMessage());
                }
            }
        }

        public override void Uninstall(IDictionary savedState)
        {
            // Queues that no longer exist are skipped, so uninstalling twice does not fail.
            base.Uninstall(savedState);

            foreach (string queuePath in _queuePaths)
            {
                if (MessageQueue.Exists(queuePath))
                {
                    MessageQueue.Delete(queuePath);
                }
            }
        }
    }
}
