/*
 * Wraps an MqttClient so that topics are strings and payloads are UTF-8 text. fastConnect installs
 * a dispatcher that looks each received topic up in rxTopics and passes the decoded text to its
 * action. AddNewRxTopic registers an action and subscribes, and a failed connect returns null
 * rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using MQTTnet.Client;
using MQTTnet.Client.Connecting;
using MQTTnet.Protocol;

namespace tons.IoT.EzMQTT
{
    public class Client
    {
        private readonly Dictionary<string, Action<string>> rxTopics = new Dictionary<string, Action<string>>();

        public MqttClient Entity { get; } = new MqttClient();

        public async Task<MqttClientAuthenticateResult> fastConnect(string server, int port, string clientId, string user, string password)
        {
            Entity.ApplicationMessageReceived = (topic, payload) =>
            {
                // The lookup uses the exact topic string, so messages that arrive through a
                // wildcard subscription find no action.
                if (rxTopics.TryGetValue(topic, out Action<string> action))
                    action(Encoding.UTF8.GetString(payload));
            };
            try
            {
                return await Entity.ConnectAsync(server, port, clientId, user, password);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public Task AddNewRxTopic(string topic, Action<string> action)
        {
            // Registering a topic a second time replaces its action and sends another subscribe.
            rxTopics[topic] = action;
            return Entity.SubscribeAsync(topic);
        }

        public async Task PublishMessage(string topic, string text, MqttQualityOfServiceLevel qos, bool retain)
        {
            await Entity.PublishAsync(topic, Encoding.UTF8.GetBytes(text), qos, retain);
        }

        public void Close()
        {
            Entity.Disconnect();
        }
    }
}
