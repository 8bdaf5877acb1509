/*
 * Turns Unity log calls into GelfMessage objects and sends each one as a single UTF-8 UDP
 * datagram. The constructor starts the DNS lookup, its continuation stores the endpoint, and
 * Publish reads that endpoint. Until the endpoint is set, Publish returns without sending.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Gelf
{
    /// <summary>
    /// Sends the client's log to a Graylog server as GELF datagrams over UDP. The host name is
    /// resolved once, in the background; messages before that, or when it cannot be resolved, are
    /// dropped, so logging never waits on the network.
    /// </summary>
    public class RemoteLogger : IGelfPublisher
    {
        private readonly UdpClient _client = new UdpClient();
        /// <summary>
        /// Set from the DNS continuation, which can run on another thread. It is null until the
        /// lookup succeeds and stays null if the lookup fails or returns no address.
        /// </summary>
        private IPEndPoint _endPoint;

        public string RemoteHostname { get; }
        public int RemoteHostPort { get; }

        public RemoteLogger(string hostname, int port)
        {
            RemoteHostname = hostname;
            RemoteHostPort = port;
            Dns.GetHostAddressesAsync(hostname).ContinueWith(task =>
            {
                if (task.Status == global::System.Threading.Tasks.TaskStatus.RanToCompletion && task.Result.Length > 0)
                {
                    // Only the first address returned is used.
                    _endPoint = new IPEndPoint(task.Result[0], port);
                }
            });
        }

        public void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args)
        {
            // Formatting only when arguments are given means a plain message that contains braces
            // is sent as written and never passes through string.Format.
            var text = args == null || args.Length == 0 ? format : string.Format(format, args);
            Publish(new GelfMessage
            {
                Host = Environment.MachineName,
                ShortMessage = text,
                Level = GetLevel(logType),
                Facility = SettingsHelper.LogFacility,
            });
        }

        public void LogException(Exception exception, UnityEngine.Object context)
        {
            Publish(new GelfMessage
            {
                Host = Environment.MachineName,
                ShortMessage = exception.Message,
                FullMessage = exception.ToString(),
                Level = GetLevel(LogType.Exception),
                Facility = SettingsHelper.LogFacility,
            });
        }

        public void Publish(GelfMessage message)
        {
            // Read once into a local, so the null check and the send use the same value even if
            // the lookup finishes in between.
            var endPoint = _endPoint;
            if (endPoint == null)
            {
                return;
            }
            var bytes = Encoding.UTF8.GetBytes(message.ToJson());
            try
            {
                // UDP sends are not acknowledged, and a socket failure is swallowed so a logging
                // call does not throw.
                _client.Send(bytes, bytes.Length, endPoint);
            }
            catch (SocketException)
            {
            }
        }

        /// <summary>Syslog levels: 3 error, 4 warning, 6 informational.</summary>
        private static int GetLevel(LogType logType)
        {
            switch (logType)
            {
                case LogType.Error:
                case LogType.Assert:
                case LogType.Exception:
                    return 3;
                case LogType.Warning:
                    return 4;
                default:
                    // Every other LogType, such as Log, maps to informational.
                    return 6;
            }
        }
    }
}
