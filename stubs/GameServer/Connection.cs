// Stand-in for the game server: one client's connection. Frames go out as a 4-byte length and
// the protobuf RpcFrame, numbered with MessageId from 0 as the client expects.
using System;
using System.IO;
using System.Net.Sockets;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using ProtoBuf;

namespace GameServer
{
    public class Connection
    {
        private const int MaxFrameSize = 2097152;

        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly object _writeLock = new object();
        private int _messageId;

        public Connection(TcpClient client)
        {
            _client = client;
            _stream = client.GetStream();
        }

        /// <summary>The next frame from the client, or null when the connection has ended.</summary>
        public RpcFrame Read()
        {
            var size = new byte[4];
            if (!ReadExactly(size))
            {
                return null;
            }
            var length = size[0] | size[1] << 8 | size[2] << 16 | size[3] << 24;
            if (length < 0 || length > MaxFrameSize)
            {
                throw new InvalidDataException("Invalid incoming packetSize: " + length);
            }
            var body = new byte[length];
            if (!ReadExactly(body))
            {
                return null;
            }
            return OurSerializer.Deserialize<RpcFrame>(new MemoryStream(body));
        }

        public void Send(RpcMessageType type, string methodName, int callId, object message)
        {
            byte[] data;
            using (var stream = new MemoryStream())
            {
                OurSerializer.Serialize(stream, message);
                data = stream.ToArray();
            }
            lock (_writeLock)
            {
                var frame = new RpcFrame
                {
                    MessageType = type,
                    MethodName = methodName,
                    CallId = callId,
                    MessageId = _messageId++,
                    Data = data,
                };
                var buffer = new MemoryStream();
                OurSerializer.SerializeWithLengthPrefix(buffer, frame, PrefixStyle.Fixed32);
                _stream.Write(buffer.GetBuffer(), 0, (int)buffer.Length);
                _stream.Flush();
            }
        }

        public void Close()
        {
            _client.Close();
        }

        private bool ReadExactly(byte[] buffer)
        {
            var read = 0;
            while (read < buffer.Length)
            {
                var n = _stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }
    }
}
