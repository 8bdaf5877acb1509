/*
 * Holds the client's copy of private mail and raises signals when it changes. Initialize fills the
 * conversations, favourites and blacklist from three separate requests. Afterwards
 * PrivateMessageChanged, RemoveUserMessages and the reply callbacks of the player's own requests
 * edit the same lists. Subscribers register through the Listen methods and re-read the lists when
 * a signal fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityTools.Threading;
using Utils;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace Flibustiers.Client.Assets.System.Core
{
    /// <summary>
    /// The player's private mail: one conversation per other user, the favourite users and the
    /// blacklist. Filled from the server when the schedule initializer runs it, kept current by the
    /// PrivateMailReceived notification and by the player's own actions.
    /// </summary>
    public class MailContactsManager : AClientManager
    {
        /// <summary>
        /// One entry per other user, matched by SecondUserId.Id; FindChat returns the first match,
        /// and lookups and removals compare numeric ids rather than UserId objects.
        /// </summary>
        private readonly List<PrivateMailList> _chats = new List<PrivateMailList>();
        /// <summary>
        /// Only the numeric ids of favourite users are kept, so IsFavorite and GetFavorites compare
        /// by Id.
        /// </summary>
        private readonly HashSet<long> _favorites = new HashSet<long>();
        /// <summary>
        /// Not readonly: each reload of the blacklist replaces the whole list with the one the
        /// server sent.
        /// </summary>
        private List<BannedUser> _bannedUsers = new List<BannedUser>();

        /// <summary>
        /// Fired once per message, with the other user of the conversation and the new entry.
        /// </summary>
        private readonly Signal<UserId, PrivateMailEntry> _privateMessageChanged;
        /// <summary>
        /// Carries the conversation that changed, or null when the whole list was replaced or
        /// several conversations were removed at once.
        /// </summary>
        private readonly Signal<PrivateMailList> _privateChatChanged;
        private readonly Signal _favoritesChanged;
        private readonly Signal _bannedUsersChanged;

        public MailContactsManager(Lifetime lifetime)
        {
            // Kept so each subscription can be bound to this lifetime as well as the subscriber's
            // own.
            Lifetime = lifetime;
            _privateMessageChanged = new Signal<UserId, PrivateMailEntry>(lifetime);
            _privateChatChanged = new Signal<PrivateMailList>(lifetime);
            _favoritesChanged = new Signal(lifetime);
            _bannedUsersChanged = new Signal(lifetime);
        }

        public IEnumerable<PrivateMailList> GetPrivateChats => _chats;

        /// <summary>
        /// Only conversations already in the list are returned, so a favourite user with no
        /// conversation does not appear here.
        /// </summary>
        public IEnumerable<PrivateMailList> GetFavorites => _chats.Where(chat => _favorites.Contains(chat.SecondUserId.Id));

        public IEnumerable<PrivateMailList> GetConversations => _chats;

        public IEnumerable<BannedUser> BannedUsers => _bannedUsers;

        /// <summary>
        /// Sums the unread counters of all conversations, e.g. 2 and 3 unread give 5.
        /// </summary>
        public uint UnreadPrivateMessagesCount => (uint)_chats.Sum(chat => chat.UnreadMessages);

        /// <summary>
        /// Asks for the mailbox, the favourites and the blacklist and yields at once; each list is
        /// replaced when its reply arrives.
        /// </summary>
        public override IEnumerator Initialize()
        {
            Game.Rpc.GetPrivateMailbox(Void.Instance).Then(mailbox =>
            {
                // Cleared before adding, so running Initialize again does not duplicate
                // conversations; null tells listeners the whole list changed.
                _chats.Clear();
                _chats.AddRange(mailbox.MailLists);
                _privateChatChanged.Fire(null);
            });
            Game.Rpc.GetFavoriteUsers(Void.Instance).Then(list =>
            {
                // The favourites set is rebuilt from the server's list, not merged with it.
                _favorites.Clear();
                foreach (var user in list.Users)
                {
                    _favorites.Add(user.UserId.Id);
                }
                _favoritesChanged.Fire();
            });
            Game.Rpc.GetBannedUsers(Void.Instance).Then(list =>
            {
                _bannedUsers = list.Users;
                _bannedUsersChanged.Fire();
            });
            yield return null;
        }

        public void ListenPrivateMessageChanged(Lifetime lifetime, Action<UserId, PrivateMailEntry> action)
        {
            // The intersection ends when either the manager's lifetime or the caller's ends, so a
            // listener stops hearing the signal at whichever comes first; the other Listen methods
            // work the same way.
            _privateMessageChanged.Subscribe(Lifetimes.CreateIntersection(Lifetime, lifetime).Lifetime, action);
        }

        public void ListenPrivateChatCahnged(Lifetime lifetime, Action<PrivateMailList> action)
        {
            _privateChatChanged.Subscribe(Lifetimes.CreateIntersection(Lifetime, lifetime).Lifetime, action);
        }

        public void ListenFavoritesUsersListCahnged(Lifetime lifetime, Action action)
        {
            _favoritesChanged.Subscribe(Lifetimes.CreateIntersection(Lifetime, lifetime).Lifetime, action);
        }

        public void ListenBannedUsersListChanged(Lifetime lifetime, Action action)
        {
            _bannedUsersChanged.Subscribe(Lifetimes.CreateIntersection(Lifetime, lifetime).Lifetime, action);
        }

        /// <summary>
        /// The conversation with this user; an empty one when there is none yet.
        /// </summary>
        public PrivateMailList GetPrivateMessages(UserId userId)
        {
            // The empty conversation is not stored, so it disappears unless a later message or
            // load adds a real one.
            return FindChat(userId) ?? new PrivateMailList { SecondUserId = userId };
        }

        public void LoadPrivateMessages(UserId userId, Action<PrivateMailList> callback)
        {
            Game.Rpc.GetPrivateMailList(userId).Then(list =>
            {
                // Replaces any stored conversation with the fresh one from the server; when none
                // is stored, Remove finds nothing and the list just gains it. No change signal
                // fires here, only the callback.
                _chats.Remove(FindChat(userId));
                _chats.Add(list);
                callback(list);
            });
        }

        public IUnityTask<BoolAck> PostPrivateChatMessage(UserId userId, string message)
        {
            // Only sends the request; nothing in the local lists changes here.
            return Game.Rpc.PostPrivateMail(new PrivateMailRequest { ToUserId = userId, Text = message });
        }

        public void MarkPrivateChatAsRead(UserId userId)
        {
            Game.Rpc.MarkPrivateMailListAsRead(userId).Then(ack =>
            {
                var chat = FindChat(userId);
                // The counter is reset only when the server acknowledged and the conversation is
                // still in the list.
                if (ack.Result && chat != null)
                {
                    chat.UnreadMessages = 0;
                    _privateChatChanged.Fire(chat);
                }
            });
        }

        public IUnityTask<BoolAck> MarkPrivateChatsAsRead(List<UserId> userIds)
        {
            // Unlike MarkPrivateChatAsRead, this leaves the local unread counters as they are and
            // fires no signal; the caller gets the task to react to the reply.
            return Game.Rpc.MarkPrivateMailListsAsRead(ToUserIds(userIds));
        }

        public IUnityTask<BoolAck> RemovePrivateChats(List<UserId> userIds)
        {
            return Game.Rpc.RemovePrivateMailLists(ToUserIds(userIds)).Then(ack =>
            {
                if (ack.Result)
                {
                    // Removes every conversation whose other user is in the request, comparing
                    // numeric ids; null is fired because several may have gone.
                    _chats.RemoveAll(chat => userIds.Any(id => id.Id == chat.SecondUserId.Id));
                    _privateChatChanged.Fire(null);
                }
            });
        }

        /// <summary>
        /// A message sent or received: it joins the conversation with the other user, counts as
        /// unread when it came from that user, and the listeners hear of it.
        /// </summary>
        public void PrivateMessageChanged(PrivateMailNotification notification)
        {
            // The player's own messages come here too: then the conversation is the one with the
            // recipient, otherwise with the sender. E.g. the player writes to user 9: responder is
            // 9 and the unread counter stays as it was.
            var fromPlayer = Game.State.IsPlayer(notification.FromUserId);
            var responder = fromPlayer ? notification.ToUserId : notification.FromUserId;
            var entry = new PrivateMailEntry
            {
                SenderUserId = notification.FromUserId,
                Text = notification.Text,
                TimeUtcTicks = notification.TimeUtcTicks,
            };

            var chat = FindChat(responder);
            if (chat == null)
            {
                chat = new PrivateMailList { SecondUserId = responder };
                _chats.Add(chat);
            }
            chat.Messages.Add(entry);
            if (!fromPlayer)
            {
                chat.UnreadMessages++;
            }

            // The per-message signal fires first, then the conversation signal with the updated
            // chat.
            _privateMessageChanged.Fire(responder, entry);
            _privateChatChanged.Fire(chat);
        }

        /// <summary>
        /// Drops the conversation with a user whose messages the moderators removed.
        /// </summary>
        public void RemoveUserMessages(UserId userId)
        {
            var chat = FindChat(userId);
            if (chat != null)
            {
                _chats.Remove(chat);
                // Fires with the removed conversation, which is no longer in the list.
                _privateChatChanged.Fire(chat);
            }
        }

        public bool IsFavorite(UserId userId)
        {
            // A null id is never a favourite.
            return userId != null && _favorites.Contains(userId.Id);
        }

        public void SetFavorite(UserId userId, bool favorite)
        {
            // The set changes only after a successful reply, so IsFavorite keeps its old answer
            // while the request is pending.
            var request = favorite ? Game.Rpc.AddUserToFavorites(userId) : Game.Rpc.RemoveUserFromFavorites(userId);
            request.Then(ack =>
            {
                if (!ack.Result)
                {
                    return;
                }
                if (favorite)
                {
                    _favorites.Add(userId.Id);
                }
                else
                {
                    _favorites.Remove(userId.Id);
                }
                _favoritesChanged.Fire();
            });
        }

        public bool IsUserBanned(UserId userId)
        {
            // Matches by numeric id through each entry's User.UserId.
            return _bannedUsers.Any(user => user.User.UserId.Id == userId.Id);
        }

        public IUnityTask<BoolAck> BanUser(UserId userId, string comment)
        {
            return Game.Rpc.BanUser(new BanUserRequest { UserId = userId, Comment = comment }).Then(ack =>
            {
                if (ack.Result)
                {
                    // After a ban the whole blacklist is fetched again, so the new entry comes
                    // from the server's reply rather than being built here.
                    ReloadBannedUsers();
                }
            });
        }

        public IUnityTask<BoolAck> UnbanUser(UserId userId)
        {
            return Game.Rpc.UnBanUser(userId).Then(ack =>
            {
                if (ack.Result)
                {
                    // Unbanning edits the local list directly and removes every entry with that
                    // id.
                    _bannedUsers.RemoveAll(user => user.User.UserId.Id == userId.Id);
                    _bannedUsersChanged.Fire();
                }
            });
        }

        private void ReloadBannedUsers()
        {
            Game.Rpc.GetBannedUsers(Void.Instance).Then(list =>
            {
                _bannedUsers = list.Users;
                _bannedUsersChanged.Fire();
            });
        }

        private PrivateMailList FindChat(UserId userId)
        {
            // A null id gives null without searching.
            return userId == null ? null : _chats.FirstOrDefault(chat => chat.SecondUserId.Id == userId.Id);
        }

        private static UserIds ToUserIds(List<UserId> userIds)
        {
            // Sends only the numeric ids, in the caller's order.
            return new UserIds { Ids = userIds.Select(id => id.Id).ToArray() };
        }
    }
}
