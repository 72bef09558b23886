/*
 * Keeps a registry of subscribed client endpoints and pushes queue messages and refresh requests
 * to them. Clients enter the registry through Subscribe, keep their entry current through Ping and
 * leave through Unsubscribe; all three go through the lock-guarded dictionary helpers. The queue
 * services handed to the constructor drive delivery by calling the handlers wired there, which
 * send each message to every client whose watch list accepts it. Delivery works on a snapshot of
 * the registry, and any client whose send or refresh fails is removed afterwards.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Services.Integration.Client.Messaging;
using Seagull.Services.Integration.Contracts;
using Seagull.Services.Integration.Contracts.Messaging;
using Seagull.Services.Integration.Server.Logging;
using Seagull.Services.Integration.Server.Logging.Data;
using Seagull.Services.Integration.Server.Properties;
using Seagull.Services.Integration.Server;
using Seagull.Services.Integration.Client;
#endregion

namespace Seagull.Services.Integration.Server.Messaging
{
    /// <summary>
    /// A single instance serves all calls on concurrent threads, which is why every registry access
    /// takes _clientInfoDictionaryLock.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class MessagingService : IMessagingService
    {
        #region Class: Localized Class

        /// <summary>
        /// Address is where MessagingClient sends to. ServiceSourcesToWatch comes straight from the
        /// request and may be null, in which case that client receives every message.
        /// </summary>
        private class ClientInfo
        {
            public string Address = string.Empty;
            public List<string> ServiceSourcesToWatch = new List<string>();
        }

        #endregion //Class: Localized Class

        #region Class: Localized Vars

        private static Log _log = new Log();
        private Dictionary<Guid, ClientInfo> _clientInfoDictionary = new Dictionary<Guid, ClientInfo>();
        private LoggingQueueService _logQueueService;
        private bool _logOverflowMessages = true;
        private object _clientInfoDictionaryLock = new object();

        #endregion //Class: Localized Vars


        public MessagingService(MessagingQueueService queueService, MessagingQueueDeadLetterService deadLetterQueueService)
        {
            // Overflow logging follows app setting MessageQueue.LogDeadLetterMessages, which is on
            // when absent; forwarding happens either way.
            _logOverflowMessages = AppConfigExtensions.Get<bool>("MessageQueue.LogDeadLetterMessages", true);

            if (queueService != null)
            {
                // Each queued message fans out to subscribers, and a queue refresh becomes a
                // refresh request to every subscriber.
                queueService.MessageReceived = message =>
                {
                    //Consume the MessageQueue
                    SendMessageToClients(message);
                };

                queueService.Refreshed = () =>
                {
                    RefreshMessagesOnClient();
                };
            }

            if (deadLetterQueueService != null)
            {

                deadLetterQueueService.DeadMessageReceived = message =>
                {
                    // Delivery-failure details come from the MSMQ property of the current WCF
                    // operation, so this handler depends on being invoked within the dead-letter
                    // service call. A message without that property is dropped, neither logged nor
                    // forwarded.
                    var overflowMessageProperties = OperationContext.Current.IncomingMessageProperties[
                        MsmqMessageProperty.Name] as MsmqMessageProperty;
                    if (overflowMessageProperties == null) return;

                    if (_logOverflowMessages)
                    {
                        _log.Warning("Overflow message: {0}: {1}: {2}",
                            overflowMessageProperties.DeliveryFailure.ToString(),
                            message.Message.SeverityLevel, message.Message.Message);
                    }
                    // A dead-lettered message still reaches subscribers and is then resubmitted
                    // through LoggingQueueService; a failed resubmission is logged, not rethrown.
                    SendMessageToClients(message);

                    // Created on the first dead letter and reused for later ones.
                    if (_logQueueService == null)
                    {
                        _logQueueService = new LoggingQueueService();
                    }
                    try
                    {
                        _logQueueService.SubmitMessage(message);
                    }
                    catch (Exception ex)
                    {
                        _log.Error(
                            "Unable to forward overflow message to the application client and database store. Details: {0}",
                            ex.FlattenMessage());
                    }
                    
                };
            }
        }



        #region Methods: Public

        /// <summary>
        /// A fresh GUID is proposed, but if an entry already has the same Address, that entry's ID
        /// is returned and the entry is kept as it is, including its old watch list. Failures are
        /// logged with the client name and rethrown to the caller.
        /// </summary>
        public SubscribeResponse Subscribe(SubscribeRequest request)
        {
            var response = new SubscribeResponse();

            try
            {
                ClientInfo clientInfo = new ClientInfo();
                clientInfo.Address = request.Address;
                clientInfo.ServiceSourcesToWatch = request.ServiceSourcesToWatch;
                response.SubscriptionID = UpdateClientAddressList(Guid.NewGuid(), clientInfo);
            }
            catch (Exception ex)
            {
                _log.Error(MessagingResources.Msg_UnableToSubscribe, request.ClientName, ex.FlattenMessage());
                response.SubscriptionID = Guid.Empty;
                throw;
            }

            return response;
        }

        /// <summary>
        /// An unknown ID is only traced; the caller always gets an empty response.
        /// </summary>
        public UnsubscribeResponse Unsubscribe(UnsubscribeRequest request)
        {
            if (!RemoveClientAddressFromList(request.SubscriptionID))
            {
                _log.Trace(MessagingResources.Msg_UnableToUnsubscribe, request.ClientName);
            }

            return new UnsubscribeResponse();
        }

        /// <summary>
        /// Ping re-registers the client. A known ID has its address and watch list replaced, and an
        /// ID dropped after a failed send is added back unless another entry already holds that
        /// address. The ID that UpdateClientAddressList returns is discarded and errors are only
        /// traced, so the caller never learns which ID it is registered under.
        /// </summary>
        public PingResponse Ping(PingRequest request)
        {
            var response = new PingResponse();

            try
            {
                ClientInfo clientInfo = new ClientInfo();
                clientInfo.Address = request.Address;
                clientInfo.ServiceSourcesToWatch = request.ServiceSourcesToWatch;
                UpdateClientAddressList(request.SubscriptionID, clientInfo);
            }
            catch (Exception ex)
            {
                _log.Trace(MessagingResources.Msg_ServicePingFailed, request.ClientName,
                    ex.FlattenMessage());
            }

            return response;
        }
        #endregion //Methods: Public

        #region Methods: Private

        /// <summary>
        /// Sends the message to the client.
        /// </summary>
        private void SendMessageToClients(AutomationMessageHeaderContract message)
        {
            List<Guid> removeClientList = new List<Guid>();


            //Baja la información de los cientes que han realizado un Subscribe o un Ping
            Dictionary<Guid, ClientInfo> subscriptions = new Dictionary<Guid, ClientInfo>();
            // The entries are copied under the lock and the sends run outside it. A slow client
            // therefore doesn't hold up Subscribe, Ping or other deliveries, and registry changes
            // during sending can't disturb the loop.
            lock (_clientInfoDictionaryLock)
            {
                subscriptions.AddRange(_clientInfoDictionary);
            }

            foreach (var clientinfoDictionaryKVP in subscriptions)
            {
                //Primítivo de filtro
                try
                {
                    // A new MessagingClient is made per recipient. Any exception, from the filter
                    // or the send, marks that subscription for removal, so the client gets nothing
                    // more until it subscribes or pings again.
                    if (FilterMessage(clientinfoDictionaryKVP.Value.ServiceSourcesToWatch,
                            message.Message.ServiceSource, message.Message.ServiceInstanceName))
                    {
                        MessagingClient messagingClient = new MessagingClient();
                        messagingClient.Send(message, clientinfoDictionaryKVP.Value.Address);
                    }
                }
                catch (Exception ex)
                {
                    removeClientList.Add(clientinfoDictionaryKVP.Key);
                    _log.Error(MessagingResources.Msg_UnableToSendMessageToClient, clientinfoDictionaryKVP.Key,
                        clientinfoDictionaryKVP.Value, ex.FlattenMessage());
                }
            }

            // Removal happens once after all sends, under the lock, and skips IDs already gone.
            RemoveClientAddressesFromList(removeClientList);
        }

        

        /// <summary>
        /// Asks every subscribed client to refresh its messages.
        /// </summary>
        private void RefreshMessagesOnClient()
        {
            // Unlike message delivery, refresh ignores watch lists and goes to every subscriber; a
            // failing client is dropped the same way.
            List<Guid> removeClientList = new List<Guid>();

            //Baja la información de los cientes que han realizado un Subscribe o un Ping
            Dictionary<Guid, ClientInfo> subscriptions = new Dictionary<Guid, ClientInfo>();
            lock (_clientInfoDictionaryLock)
            {
                subscriptions.AddRange(_clientInfoDictionary);
            }

            foreach (var clientinfoDictionaryKVP in subscriptions)
            {
                try
                {
                    MessagingClient messagingClient = new MessagingClient();
                    messagingClient.RefreshMessages(clientinfoDictionaryKVP.Value.Address);
                }
                catch (Exception ex)
                {
                    removeClientList.Add(clientinfoDictionaryKVP.Key);
                    _log.Error(MessagingResources.Msg_UnableToRefreshMessagesOnClient, clientinfoDictionaryKVP.Key,
                        clientinfoDictionaryKVP.Value, ex.FlattenMessage());
                }
            }

            RemoveClientAddressesFromList(removeClientList);
        }
        #endregion //Methods: Private

        private Guid UpdateClientAddressList(Guid subscriptionID, ClientInfo clientInfo)
        {
            //allow repeated subscribe from the same client address
            //if the client is subscribing then generate a subscriptionID.
            //
            //If the client is updating the subscription, then use
            //the subscriptionID passed in the request object.
            lock (_clientInfoDictionaryLock)
            {
                // Example: with entry A at addr1, Subscribe from addr1 under new ID B returns A
                // and stores nothing. Ping with ID A and addr2 replaces A's ClientInfo, and Ping
                // with unknown ID C from addr3 adds C.
                if (!_clientInfoDictionary.ContainsKey(subscriptionID))
                {
                    foreach (var dictionaryItem in _clientInfoDictionary)
                    {
                        //is there someone at this IP that has already tried to subscribe?
                        //if so, update the subscriptionID being sent back so the key is
                        //the same as what's already on the server.
                        if (clientInfo.Address == dictionaryItem.Value.Address)
                        {
                            return dictionaryItem.Key;
                        }
                    }

                    //if this person has not subscribed yet, then associated the subscription ID
                    //with this client
                    _clientInfoDictionary.Add(subscriptionID, clientInfo);
                }
                else
                {
                    // A known ID is overwritten without the address check, so two IDs can end up
                    // sharing one address.
                    _clientInfoDictionary[subscriptionID] = clientInfo;
                }

                return subscriptionID;
            }
        }

        /// <summary>
        /// Removes the client addresses from list.
        /// </summary>
        /// <param name="removeClientList">The remove client list.</param>
        private void RemoveClientAddressesFromList(List<Guid> removeClientList)
        {
            // Nothing failed, so the lock is not taken.
            if (removeClientList.Count == 0) return;

            lock (_clientInfoDictionaryLock)
            {

                foreach (Guid i in removeClientList)
                {
                    if (_clientInfoDictionary.ContainsKey(i))
                    {
                        _clientInfoDictionary.Remove(i);
                    }
                }
            }

        }

        /// <summary>
        /// Removes the client address from list.
        /// </summary>
        /// <param name="subscriptionID">The subscription ID.</param>
        /// <returns></returns>
        private bool RemoveClientAddressFromList(Guid subscriptionID)
        {
            lock (_clientInfoDictionaryLock)
            {
                if (!_clientInfoDictionary.ContainsKey(subscriptionID))
                {
                    return false; //could not find it in the list
                }
                
                _clientInfoDictionary.Remove(subscriptionID);
            }

            return true;
        }



        /// <summary>
        /// Applies the same rule as in LoggingService: a null list accepts everything, an empty
        /// list accepts nothing, and otherwise an entry must equal, ignoring case, the source or
        /// "source:instance". A message with a null ServiceSource throws here, and
        /// SendMessageToClients then removes every subscriber that has a watch list.
        /// </summary>
        private bool FilterMessage(
            List<string> messageServiceSourcesToWatch,
            string messageServiceSource, string messageServiceInstanceName)
        {
            //Primítivo de filtro
            if (messageServiceSourcesToWatch == null)
            {
                return true; //without filter
            }

            var sourceAndInstance = new StringBuilder(messageServiceSource.ToLowerInvariant());
            if (!string.IsNullOrEmpty(messageServiceInstanceName))
            {
                sourceAndInstance.Append(":");
                sourceAndInstance.Append(messageServiceInstanceName.ToLowerInvariant());
            }

            var filteredMessageServicesSourcesToWatch =
                messageServiceSourcesToWatch.Where(
                    s =>
                    s.ToLowerInvariant() == sourceAndInstance.ToString() ||
                    s.ToLowerInvariant() == messageServiceSource.ToLowerInvariant()).ToList();

            if (filteredMessageServicesSourcesToWatch != null &&
                filteredMessageServicesSourcesToWatch.Count >= 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
