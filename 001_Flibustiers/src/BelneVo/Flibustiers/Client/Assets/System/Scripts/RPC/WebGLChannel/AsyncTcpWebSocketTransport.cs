/*
 * Carries RPC frames over a WebSocket by running coroutines on a hidden GameObject that survives
 * scene loads. The constructor turns the host into a ws or wss URI and registers teardown on the
 * lifetime. Connect starts a coroutine that opens the socket, fires OnConnected and then launches
 * a send loop and a receive loop. Send only queues frames, and the send loop drains that queue
 * once per frame with a fixed 32-bit length prefix on each frame. The receive loop gathers
 * incoming chunks in a growable buffer and alternates between reading a 4-byte size and reading
 * that many bytes, firing one deserialized frame per message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityTools.Threading;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.RPC.WebGLChannel
{
    public class AsyncTcpWebSocketTransport : IAsyncTcpTransport
    {
        public AsyncTcpWebSocketTransport(
            Lifetime lifetime, 
            IDispatcher dispatcher, 
            string host, 
            int port)
        {
            _onConnected = new Signal<bool>(lifetime);
            _onFrameReceived = new Signal<RpcFrame>(lifetime);
            _onError = new Signal<string>(lifetime);
            _sendQueue = new Queue<RpcFrame>();

            if (host.StartsWith("http://"))
            {
                host = host.Replace("http://", "ws://");
            }

            if (host.StartsWith("https://"))
            {
                host = host.Replace("https://", "wss://");
            }

            if (!host.StartsWith("ws://") && !host.StartsWith("wss://"))
            {
                if (port == 443)
                {
                    host = "wss://" + host;
                }
                else
                {
                    host = "ws://" + host;
                }
            }

            // The port is always appended, so the host string must not carry a port of its own.
            _socket = new WebSocket(new Uri($"{host}:{port}"));
            // Coroutines need a MonoBehaviour to run on, and DontDestroyOnLoad keeps the loops
            // alive when scenes change.
            _behaviour = new GameObject("WebSocket").AddComponent<WebSocketMonoBehaviour>();
            GameObject.DontDestroyOnLoad(_behaviour.gameObject);

            // When the lifetime ends, a failing Close is reported through OnError instead of being
            // thrown, and then the pending frames, the coroutines and the host object are
            // discarded.
            lifetime.AddAction(() =>
            {
                try
                {
                    _socket.Close();
                } catch (Exception e)
                {
                    _onError.Fire(e.Message + ", " + e.StackTrace);
                }

                _sendQueue.Clear();
                _behaviour.StopAllCoroutines();
                GameObject.Destroy(_behaviour.gameObject);
            });
        }

        #region IAsyncTcpTransport

        public ISignal<string> OnError { get { return _onError; } }
        public ISignal<RpcFrame> OnFrameReceived { get { return _onFrameReceived; } }
        public ISignal<bool> OnConnected { get { return _onConnected; } }

        public void Connect()
        {
            _behaviour.StartCoroutine(ConnectInternal());
        }

        public void Send(RpcFrame rpcFrame)
        {
            // Frames queued before Connect stay in the queue and go out once SendData starts after
            // a successful connection.
            _sendQueue.Enqueue(rpcFrame);
        }

        #endregion

        #region Private members

        private IEnumerator ConnectInternal()
        {
            // Waiting one frame means Connect returns before any socket work begins.
            yield return null;
            yield return _behaviour.StartCoroutine(_socket.Connect());
            // On a connect error OnConnected never fires and neither loop is started.
            if (_socket.error != null)
            {
                FireError(_socket.error);
                yield break;
            }

            _onConnected.Fire(true);

            _behaviour.StartCoroutine(SendData());
            _behaviour.StartCoroutine(ReceiveData());
        }

        private void FireError(string message)
        {
            _onError.Fire(message);
        }

        private IEnumerator ReceiveData()
        {
            var buffer = new BufferQueue();
            var requiredBytes = 4;
            var isReadingSize = true;

            while (true)
            {
                // The loop polls once per frame and runs at most one step, either a size or a
                // body. A chunk holding several messages therefore drains over several frames.
                yield return null;
                var data = _socket.Recv();
                if (_socket.error != null)
                {
                    FireError(_socket.error);
                    yield break;
                }

                if (data != null)
                {
                    buffer.Enqueue(data);
                }

                if (isReadingSize)
                {
                    if (buffer.Length >= requiredBytes)
                    {
                        // Callers check for 4 buffered bytes first. BitConverter reads in host
                        // byte order.
                        requiredBytes = buffer.DequeueInt32();
                        // Any size below zero or above 2 MiB (2097152 bytes) ends the receive loop
                        // for good.
                        if (requiredBytes < 0 || requiredBytes > 2097152)
                        {
                            var message = "Invalid incoming packetSize: " + requiredBytes;
                            FireError(message);
                            yield break;
                        }

                        isReadingSize = false;
                    }
                }
                else
                {
                    if (buffer.Length >= requiredBytes)
                    {
                        var bytes = buffer.DequeueBytes(requiredBytes);

                        var frame = OurSerializer.Deserialize<RpcFrame>(new MemoryStream(bytes));
                        _onFrameReceived.Fire(frame);
                        isReadingSize = true;
                        requiredBytes = 4;
                    }
                }
            }
        }

        private IEnumerator SendData()
        {
            // One stream is reused for every frame. The written size comes from Position, not
            // Length, because Length can still count bytes left over from a longer earlier frame.
            var buffer = new MemoryStream();
            while (true)
            {
                yield return null;

                while (_sendQueue.Count != 0)
                {
                    var rpcFrame = _sendQueue.Dequeue();

                    buffer.Position = 0;
                    OurSerializer.SerializeWithLengthPrefix(buffer, rpcFrame, ProtoBuf.PrefixStyle.Fixed32);

                    var size = (int)buffer.Position;
                    var data = new byte[size];
                    buffer.Position = 0;
                    buffer.Read(data, 0, size);
                    _socket.Send(data);
                    
                    // A send error is reported, but the loop keeps draining and polling.
                    if (_socket.error != null)
                    {
                        FireError(_socket.error);
                    }
                }
            }
        }

        #endregion

        #region Private classes

        /// <summary>
        /// A FIFO byte store that keeps unread data at index 0 by shifting the remainder forward
        /// after each dequeue.
        /// </summary>
        private class BufferQueue
        {
            public BufferQueue()
            {
            }

            public void Enqueue(byte[] bytes)
            {
                // delta is how far the incoming bytes exceed the free space. With capacity 1024,
                // 1000 bytes used and 100 incoming, delta is 76, and the buffer grows to the
                // larger of 1100 and 2048, which is 2048.
                var delta = bytes.Length - (_buffer.Length - _length);
                if (delta > 0)
                {
                    var newLength = _buffer.Length + delta;

                    var doubled = _buffer.Length * 2;
                    if (doubled > newLength)
                    {
                        newLength = doubled;
                    }

                    Array.Resize(ref _buffer, newLength);
                }

                Buffer.BlockCopy(bytes, 0, _buffer, _length, bytes.Length);

                _length += bytes.Length;
            }

            public int Length { get { return _length; } }

            public int DequeueInt32()
            {
                var size = sizeof (int);
                // There is no bounds check here, so the caller must ensure Length is at least 4,
                // as it must also ensure count for DequeueBytes.
                var result = BitConverter.ToInt32(_buffer, 0);
                Buffer.BlockCopy(_buffer, size, _buffer, 0, _length - size);
                _length -= size;
                return result;
            }

            public byte[] DequeueBytes(int count)
            {
                var result = new byte[count];
                Buffer.BlockCopy(_buffer, 0, result, 0, count);
                Buffer.BlockCopy(_buffer, count, _buffer, 0, _length - count);
                _length -= count;
                return result;
            }

            private int _length;
            private byte[] _buffer = new byte[1024];
        }

        #endregion

        private Signal<string> _onError;
        private Signal<RpcFrame> _onFrameReceived;
        private Signal<bool> _onConnected;

        private WebSocket _socket;
        private WebSocketMonoBehaviour _behaviour;
        private Queue<RpcFrame> _sendQueue;
    }

    /// <summary>
    /// An empty component whose only job is to host this transport's coroutines.
    /// </summary>
    public class WebSocketMonoBehaviour: MonoBehaviour
    {
        
    }
}
