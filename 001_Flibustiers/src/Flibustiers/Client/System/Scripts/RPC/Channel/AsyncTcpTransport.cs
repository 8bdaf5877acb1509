/*
 * Carries length-prefixed RpcFrame messages over TCP, optionally inside SSL. Connect starts a
 * background thread that connects, reports OnConnected, and then starts a second thread that
 * drains the send queue. After that, the first thread reads frames until the stream ends or fails.
 * Send only adds to the queue, so frames go out in the order they were queued. Every signal fires
 * through the dispatcher, and once the lifetime ends the _closed flag suppresses all further
 * reports, including errors caused by closing the socket.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.RPC;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using Utils;
using ProtoBuf;
using UnityTools.Threading;

namespace Flibustiers.Client.System.Scripts.RPC.Channel
{
    /// <summary>
    /// The TCP channel: one thread connects and then reads frames, another writes the queued
    /// frames in order. Everything it reports is fired through the dispatcher. Ending the lifetime
    /// closes the socket and stops both threads without an error.
    /// </summary>
    public class AsyncTcpTransport : IAsyncTcpTransport
    {
        /// <summary>
        /// 2 MiB (2 × 1024 × 1024), the largest frame body the receive loop accepts.
        /// </summary>
        private const int MaxFrameSize = 2097152;

        private readonly IDispatcher _dispatcher;
        private readonly string _host;
        private readonly int _port;
        private readonly bool _useSsl;
        private readonly Signal<string> _onError;
        private readonly Signal<RpcFrame> _onFrameReceived;
        private readonly Signal<bool> _onConnected;
        private readonly BlockingCollection<RpcFrame> _sendQueue = new BlockingCollection<RpcFrame>();
        private readonly TcpClient _client = new TcpClient();
        /// <summary>
        /// Volatile because the lifetime action sets it while both worker threads and the
        /// dispatched callbacks read it.
        /// </summary>
        private volatile bool _closed;

        public AsyncTcpTransport(Lifetime lifetime, IDispatcher dispatcher, string host, int port, bool useSsl)
        {
            _dispatcher = dispatcher;
            _host = host;
            _port = port;
            _useSsl = useSsl;
            _onError = new Signal<string>(lifetime);
            _onFrameReceived = new Signal<RpcFrame>(lifetime);
            _onConnected = new Signal<bool>(lifetime);

            // Completing the queue ends SendLoop's enumeration, and closing the client makes a
            // pending Connect or Read throw. _closed is set first so the errors these cause are
            // not reported.
            lifetime.AddAction(() =>
            {
                _closed = true;
                _sendQueue.CompleteAdding();
                _client.Close();
            });
        }

        public ISignal<string> OnError { get { return _onError; } }
        public ISignal<RpcFrame> OnFrameReceived { get { return _onFrameReceived; } }
        public ISignal<bool> OnConnected { get { return _onConnected; } }

        public void Connect()
        {
            new Thread(ConnectAndReceive) { IsBackground = true, Name = "AsyncTcpTransport" }.Start();
        }

        /// <summary>
        /// Frames queued before the connection is up wait in the queue until SendLoop starts.
        /// </summary>
        public void Send(RpcFrame rpcFrame)
        {
            if (!_closed)
            {
                _sendQueue.Add(rpcFrame);
            }
        }

        private void ConnectAndReceive()
        {
            try
            {
                _client.NoDelay = true;
                _client.Connect(_host, _port);
                Stream stream = _client.GetStream();
                if (_useSsl)
                {
                    var ssl = new SslStream(stream);
                    ssl.AuthenticateAsClient(_host);
                    stream = ssl;
                }
                // The send thread starts only after this, so any queued frame is written after
                // OnConnected has been dispatched.
                Fire(() => _onConnected.Fire(true));
                new Thread(() => SendLoop(stream)) { IsBackground = true, Name = "AsyncTcpTransport.Send" }.Start();
                ReceiveLoop(stream);
            }
            catch (Exception ex)
            {
                FireError(ex.Message);
            }
        }

        private void ReceiveLoop(Stream stream)
        {
            var sizeBytes = new byte[4];
            while (true)
            {
                if (!ReadExactly(stream, sizeBytes, 4))
                {
                    FireError("Connection closed by the server");
                    return;
                }
                // Little-endian 32-bit length: bytes 10 00 00 00 give 16. A set top bit in the
                // last byte makes the int negative, which the next check rejects.
                var size = sizeBytes[0] | sizeBytes[1] << 8 | sizeBytes[2] << 16 | sizeBytes[3] << 24;
                // As in the WebGL channel: a size outside 0..2 MiB can't be re-synchronised.
                if (size < 0 || size > MaxFrameSize)
                {
                    FireError("Invalid incoming packetSize: " + size);
                    return;
                }
                var body = new byte[size];
                // A size of 0 reads nothing and deserializes an empty body.
                if (!ReadExactly(stream, body, size))
                {
                    FireError("Connection closed by the server");
                    return;
                }
                var frame = OurSerializer.Deserialize<RpcFrame>(new MemoryStream(body));
                Fire(() => _onFrameReceived.Fire(frame));
            }
        }

        /// <summary>
        /// Loops because Read may return fewer bytes than asked. A return of 0 means the peer
        /// closed the stream, which is reported as false.
        /// </summary>
        private static bool ReadExactly(Stream stream, byte[] buffer, int count)
        {
            var read = 0;
            while (read < count)
            {
                var chunkLength = stream.Read(buffer, read, count - read);
                if (chunkLength <= 0)
                {
                    return false;
                }
                read += chunkLength;
            }
            return true;
        }

        private void SendLoop(Stream stream)
        {
            try
            {
                var buffer = new MemoryStream();
                foreach (var frame in _sendQueue.GetConsumingEnumerable())
                {
                    buffer.SetLength(0);
                    // The Fixed32 prefix is the same 4-byte little-endian length that ReceiveLoop
                    // parses.
                    OurSerializer.SerializeWithLengthPrefix(buffer, frame, PrefixStyle.Fixed32);
                    // GetBuffer exposes the whole backing array, which may be longer than the
                    // data, so only Length bytes are written. The buffer is reused for every
                    // frame.
                    stream.Write(buffer.GetBuffer(), 0, (int)buffer.Length);
                    stream.Flush();
                }
            }
            catch (Exception ex)
            {
                FireError(ex.Message);
            }
        }

        private void FireError(string message)
        {
            Fire(() => _onError.Fire(message));
        }

        /// <summary>
        /// Nothing is reported once the lifetime has ended.
        /// </summary>
        private void Fire(Action action)
        {
            if (_closed)
            {
                return;
            }
            // _closed is checked again inside the callback because the lifetime may end between
            // queuing the action and the dispatcher running it.
            _dispatcher.Dispatch(() =>
            {
                if (!_closed)
                {
                    action();
                }
            });
        }
    }
}
