using BelneVo.Flibustiers.Common.Api;
using Utils;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.RPC
{
    /// <summary>
    /// A frame channel to the game server: each frame goes over the wire as a 4-byte length
    /// (protobuf Fixed32) and the protobuf RpcFrame. Signals fire on the dispatcher's thread.
    /// OnConnected fires once, with true, when the channel is up; a failure to connect, send or
    /// receive fires OnError.
    /// </summary>
    public interface IAsyncTcpTransport
    {
        ISignal<string> OnError { get; }
        ISignal<RpcFrame> OnFrameReceived { get; }
        ISignal<bool> OnConnected { get; }

        void Connect();

        /// <summary>
        /// Queues the frame; frames queued before the connection is up are sent once it is.
        /// </summary>
        void Send(RpcFrame rpcFrame);
    }
}
