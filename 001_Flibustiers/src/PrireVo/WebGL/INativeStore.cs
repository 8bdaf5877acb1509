using System;

namespace PrireVo.WebGL
{
    /// <summary>
    /// The web page's side of a WebGL store: it reports once it is ready, and shows the social
    /// network's order box for a JSON payload, answering with the order id or with the failure's
    /// kind, message and numeric code.
    /// </summary>
    public interface INativeStore
    {
        void Initialize(Action onInitialized);

        void ShowOrderBox(string payload, Action<string> onSuccess, Action<OrderFailType, string, int> onFail);
    }
}
