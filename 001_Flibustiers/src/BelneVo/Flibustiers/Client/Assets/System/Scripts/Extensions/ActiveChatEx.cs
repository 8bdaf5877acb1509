using Flibustiers.Client.System.Scripts;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions
{
    public static class ActiveChatEx
    {
        /// <summary>
        /// The chat tab's picture, named after the chat like the other icons: "chat_kingdomchat".
        /// </summary>
        public static AsyncSprite LoadIcon(this ClientChatManager.ActiveChat chat)
        {
            return IconPreloader.LoadExternalSprite(("chat_" + chat).ToLowerInvariant());
        }
    }
}
