using System;

namespace PrireVo.WebGL
{
    /// <summary>
    /// The native side of a WebGL store when no web page hosts the game: it is ready at once, and
    /// no order can be paid, so every order box ends as cancelled.
    /// </summary>
    public class FakeNativeStore : INativeStore
    {
        public void Initialize(Action onInitialized)
        {
            onInitialized();
        }

        public void ShowOrderBox(string payload, Action<string> onSuccess, Action<OrderFailType, string, int> onFail)
        {
            onFail(OrderFailType.Cancel, "No order box outside the web page", 0);
        }
    }
}
