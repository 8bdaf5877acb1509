/*
 * Keeps the client's view of chat moderation: the player's own chat role, the list of banned
 * users, and the moderation requests sent to the server. Role changes arrive through
 * OnChatStatusChanged, which stores the status and fires _chatStatusChanged; ban notices for other
 * users arrive through OnSomeUserBannedInChat, which updates _bannedUserList and fires
 * _chatUserBanned. Both signals are created with the constructor's lifetime, and callers subscribe
 * with their own lifetimes through the Listen methods. Ban, report and message-removal requests go
 * out through Game.Rpc, and a failed acknowledgement is shown with Game.UI.Manager.ShowError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using Utils;
using Object = UnityEngine.Object;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Core.Managers
{
    public class ClientChatModerationManager : AClientManager
    {
        /// <summary>
        /// Every role property and UnbanTime read this status; SetChatStatusState replaces it
        /// silently, while OnChatStatusChanged also notifies listeners.
        /// </summary>
        private ChatStatus _state;

        private Signal _chatStatusChanged;
        private Signal<UserWithName> _chatUserBanned;
        private List<UserWithName> _bannedUserList;

        public ClientChatModerationManager(Lifetime lifetime)
        {
            Lifetime = lifetime;
            _bannedUserList = new List<UserWithName>();
            _chatStatusChanged = new Signal(lifetime);
            _chatUserBanned = new Signal<UserWithName>(lifetime);
        }

        public bool IsModerator => _state.Role == ChatRoleKind.Moderator;

        public bool IsBanned => _state.Role == ChatRoleKind.Banned;

        public bool IsWarned => _state.Role == ChatRoleKind.Warned;

        public ChatRoleKind CurrentChatRole => _state.Role;

        public string UnbanTime => _state.UnbanTime.ToDateTimeString();

        /// <summary>
        /// Built again on every read from the localization manager's current language, so requests
        /// sent after a language switch carry the new two-letter code.
        /// </summary>
        public Culture MyCulture => new Culture() {TwoLetterCode = I2.Loc.LocalizationManager.CurrentLanguageCode};

        public List<UserWithName> BannedUserList => _bannedUserList;

        public override IEnumerator Initialize()
        {
            // The server list replaces the field once the reply arrives; the yield does not wait
            // for it, so BannedUserList can still be empty right after Initialize.
            Game.Rpc.GetBannedChatUsers(Void.Instance).Then((list)=>
            {
                _bannedUserList.Clear();
                // From here on, BannedUserList returns the list object taken from the server
                // reply.
                _bannedUserList = list.NamedUsers;
            });
            yield return null;
        }

        /// <summary>
        /// Use for setting the initial status; unlike OnChatStatusChanged it fires no signal.
        /// </summary>
        public void SetChatStatusState(ChatStatus state)
        {
            _state = state;
        }

        public void OnChatStatusChanged(ChatStatus notif)
        {
            _state = notif;
            _chatStatusChanged.Fire();
        }

        public void ListenOnChatStatusChanged(Lifetime lifetime, Action action)
        {
            _chatStatusChanged.Subscribe(lifetime, action);
        }

        public void OnSomeUserBannedInChat(ChatStatusChangedInfo info)
        {
            // Only ban events change the list or notify listeners; warnings and other role changes
            // are dropped here.
            if (info.Status.Role != ChatRoleKind.Banned)
                return;

            // Contains guards against duplicate entries, but the ban signal still fires for a user
            // who is already listed.
            if (!_bannedUserList.Contains(info.User))
                _bannedUserList.Add(info.User);

            _chatUserBanned.Fire(info.User);
        }

        public void ListenOnChatUserBanned(Lifetime lifetime, Action<UserWithName> action)
        {
            _chatUserBanned.Subscribe(lifetime, action);
        }

        public UnityTools.Threading.IUnityTask BanUser(UserId userId, int hours)
        {
            // The duration travels as TimeSpan ticks, for example 24 hours becomes 24 × 3600 ×
            // 10,000,000 = 864,000,000,000 ticks.
            var info = new BanInfo()
            {
                UserId = userId,
                TimeSpan = TimeSpan.FromHours(hours).Ticks,
            };
            // The returned task lets callers chain on completion; a negative ack is shown as an
            // error here and is not passed back as a failure.
            return Game.Rpc.InstantChatBan(info).Then((ack) =>
            {
                if (!ack.Result)
                {
                    Game.UI.Manager.ShowError(ack.ErrorMessageId);
                }
            });
        }

        public UnityTools.Threading.IUnityTask GetUserForBan()
        {
            ModeratorChat moderatorChat = new ModeratorChat()
            {
                Chat = ChatKind.Global,
                Culture = MyCulture,
            };
            return Game.Rpc.GetUserForBan(moderatorChat).Then((res) => {});
        }

        public void WarnUser()
        {
        }

        public void BlameMessageForModerator(ChatMessageEntry message, ChatKind chatKind, string comment)
        {
            // The reporter is taken from Game.State.StartUserInfo, and the chat kind plus the
            // player's culture go in ModeratorChat.
            var blame = new ChatMessageInfo()
            {
                Message = message,
                Comment = comment,
                FromUser = Game.State.StartUserInfo.UserId.Id,
                Info = new ModeratorChat()
                {
                    Culture = MyCulture,
                    Chat = chatKind,
                },
            };
            Game.Rpc.BlameMessageForModerator(blame).Then((ack) =>
            {
                if (!ack.Result)
                    Game.UI.Manager.ShowError(ack.ErrorMessageId);
            });
        }

        public void BlameMessageForSupport(ChatMessageEntry message)
        {
            // Unlike the moderator report, this one sets no Comment and no chat kind, only the
            // culture.
            var blame = new ChatMessageInfo()
            {
                Message = message,
                FromUser = Game.State.StartUserInfo.UserId.Id,
                Info = new ModeratorChat()
                {
                    Culture = MyCulture,
                },
            };
            Game.Rpc.BlameMessageForSupport(blame).Then((ack) =>
            {
                if (!ack.Result)
                    Game.UI.Manager.ShowError(ack.ErrorMessageId);
            });
        }

        public void RemoveUserMessages(ChatStatusChangedInfo notif)
        {
            // The chat manager takes the raw id value, while the mail contacts manager takes the
            // UserId object.
            Game.State.ChatManager.RemoveUserMessages(notif.User.UserId.Id);
            Game.State.MailContactsManager.RemoveUserMessages(notif.User.UserId);
        }
    }
}
