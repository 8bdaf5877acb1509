/*
 * Adapts the shared RPC client from the statically imported Game to the GameConnectionProvider
 * contract, exposing its connection flag and its open and close events.
 */
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using static Flibustiers.Client.Assets.System.Core.Game;

namespace Map.Providers
{
    public class GarvoBexConnectionProvider : GameConnectionProvider
    {
        public GarvoBexConnectionProvider()
        {
        }

        public override bool Connected => ConnectionManager.RpcClient.Connected;

        public override void SubscribeOnClose(Lifetime lifetime, System.Action listener)
        {
            // The lambda drops the event argument so listeners take no parameters, and the given
            // lifetime bounds the subscription.
            ConnectionManager.RpcClient.OnClosed.Subscribe(lifetime, b => listener.Invoke());
        }

        public override void SubscribeOnConnect(Lifetime lifetime, System.Action listener)
        {
            ConnectionManager.RpcClient.OnConnected.Subscribe(lifetime, b => listener.Invoke());
        }
    }
}
