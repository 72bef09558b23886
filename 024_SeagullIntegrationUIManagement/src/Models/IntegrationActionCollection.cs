/*
 * Keeps a bindable list of integration actions and tracks which one is active, falling back to the
 * first item whenever no valid choice has been made. It also carries the service client and the
 * two GUIDs for the integration and its file, and can build an IntegrationMessage stamped with the
 * current Windows user, the machine name and the local time.
 */
using System;
using System.Security.Principal;
using Caliburn.Micro;
using Seagull.Framework.Utility;
using Seagull.Framework.Logging;
using Seagull.IntegrationUI.Management.Models.Interfaces;
using Seagull.IntegrationUI.Messaging;
using System.Windows;

namespace Seagull.IntegrationUI.Management.Models
{
    public class IntegrationActionCollection : BindableCollection<IntegrationAction>, IModelCollection
    {
        private IntegrationAction _activeItem;
        static Log _log = new Log();

        public IntegrationActionCollection()
        {
        }

        /// <summary>
        /// Returns null for an empty collection, otherwise the chosen item or item 0. For example,
        /// with three actions and nothing chosen, the getter yields the first action.
        /// </summary>
        public IntegrationAction ActiveItem
        {
            get
            {
                if (Count == 0)
                {
                    return null;
                }

                if (_activeItem == null)
                {
                    return this[0];
                }

                return _activeItem;
            }

            set
            {
                // A value not in the collection, including null, clears the choice, so the getter
                // falls back to the first item instead of keeping a stale reference.
                _activeItem = Contains(value) ? value : null;
                NotifyOfPropertyChange(PropertyUtility.GetPropertyName(() => ActiveItem));
            }
        }

        public IntegrationServiceClient ServiceClient
        {
            get;
            set;
        }

        public Guid IntegrationGUID
        {
            get;
            set;
        }

        public Guid IntegrationFileGUID
        {
            get;
            set;
        }

        #region "Log Writer"

        /// <summary>
        /// Build a WCF Message Contract Message to log to the service
        /// </summary>
        /// <param name="level"></param>
        /// <param name="messageText"></param>
        /// <param name="GUID"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        IntegrationMessage CreateIntegrationMessage(IntegrationMessageSeverityLevel level, string messageText, Guid GUID, string name)
        {
            var message = new IntegrationMessage();
            message.SeverityLevel = level;
            message.ActionGUID = GUID;
            message.ActionName = name;
            message.Source = "Integration Service UI";
            message.Message = messageText;
            // User is the Windows account of the running process, and the timestamp is taken from
            // local time (DateTime.Now), not UTC.
            message.User = WindowsIdentity.GetCurrent().Name;
            message.MachineName = Environment.MachineName;
            message.MessageTimestampTicks = DateTime.Now.Ticks;
            message.Message = messageText;
            return message;
        }

        #endregion
    }
}
