/*
 * Keeps client-side message lists for three chats (kingdom, language and alliance), loads them
 * over RPC, merges live and older messages into them and tells subscribers about changes. On
 * initialization each list is fetched and replaced wholesale, and reloads are tied to alliance
 * joins and language changes. Live messages are appended and paging requests prepend older ones;
 * both pass through a moderation check against the banned-user list. The chosen active chat is
 * persisted in PlayerPrefs and decides which list ActiveChatMessages returns and whether the
 * parameterless active-chat signal fires.
 */
using System.Collections;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;
using System.Linq;
using System;
using UnityTools.Threading;
using Void = BelneVo.Flibustiers.Common.Api.Void;

public class ClientChatManager : AClientManager
{
    /// <summary>
    /// Parameterless signal; fires only when a change touches the chat that is currently active, or
    /// through the explicit calls in SwitchActiveChat and RemoveUserMessages.
    /// </summary>
    private Signal _activeChatListeners;
    /// <summary>
    /// Per-chat signals fire once per single appended message, with that message as the argument.
    /// </summary>
    private Signal<ClientChatMessageEntry> _languageChatListeners;
    private Signal<ClientChatMessageEntry> _kingdomChatListeners;
    private Signal<ClientChatMessageEntry> _allianceChatListeners;
    /// <summary>
    /// History signals fire with only the batch of older messages just prepended, not the whole
    /// list.
    /// </summary>
    private Signal<List<ClientChatMessageEntry>> _languageChatHistoryListeners;
    private Signal<List<ClientChatMessageEntry>> _kingdomChatHistoryListeners;
    private Signal<List<ClientChatMessageEntry>> _allianceChatHistoryListeners;
    public static string ACIVE_CHAT_KEY = "ACIVE_CHAT_KEY";
    private readonly List<ClientChatMessageEntry> _kingdomChatMessages = new List<ClientChatMessageEntry>();

    private readonly List<ClientChatMessageEntry> _languageChatMessages = new List<ClientChatMessageEntry>();
    
    private readonly List<ClientChatMessageEntry> _allianceChatMessages = new List<ClientChatMessageEntry>();

    public enum ActiveChat
    {
        LanguageChat,
        KingdomChat,
        AllianceChat
        
    }

    /// <summary>
    /// Overwritten in the constructor by the value stored under ACIVE_CHAT_KEY.
    /// </summary>
    private ActiveChat _activeChat = ActiveChat.KingdomChat;

    /// <summary>
    /// Per-chat flag that a consumer reads through NeedClearCache and resets through
    /// CacheIsCleared; all three start true and RemoveUserMessages sets them true again.
    /// </summary>
    private Dictionary<ActiveChat, bool> _needClearCache;
    
    public ClientChatManager(Lifetime lifetime)
    {
        // Stored lifetime is intersected with every subscriber's lifetime in the Listen methods.
        cya = lifetime;
        _activeChatListeners = new Signal(lifetime);
        _languageChatListeners = new Signal<ClientChatMessageEntry>(lifetime);
        _kingdomChatListeners = new Signal<ClientChatMessageEntry>(lifetime);
        _allianceChatListeners = new Signal<ClientChatMessageEntry>(lifetime);
        _languageChatHistoryListeners = new Signal<List<ClientChatMessageEntry>>(lifetime);
        _kingdomChatHistoryListeners = new Signal<List<ClientChatMessageEntry>>(lifetime);
        _allianceChatHistoryListeners = new Signal<List<ClientChatMessageEntry>>(lifetime);
        // Stored int is cast without a range check; with no stored key the default is KingdomChat.
        _activeChat = (ActiveChat) PlayerPrefs.GetInt(ACIVE_CHAT_KEY, (int) ActiveChat.KingdomChat);
        _needClearCache = new Dictionary<ActiveChat, bool>()
        {
            { ActiveChat.KingdomChat, true },
            { ActiveChat.LanguageChat, true },
            { ActiveChat.AllianceChat, true }
        };        
    }
    
    public LanguageKind Language => Game.Settings.Language;

    public bool CanShowRulesPopup => !PlayerPrefs.HasKey("ChatRulesIsAccepted");

    public ActiveChat CurrentActiveChat
    {
        get => _activeChat;
 
        set
        {
            // Setting the same value does nothing, so nothing is written and no signal fires.
            if (_activeChat == value)
                return;
 
            _activeChat = value;
            PlayerPrefs.SetInt(ACIVE_CHAT_KEY, (int) _activeChat);
            NotifyActiveChatChanged(_activeChat);
        }
    }

    /// <summary>
    /// Language chat maps to ChatKind.KingdomChat as well, matching how language messages are
    /// posted through the kingdom RPC with a language set.
    /// </summary>
    public ChatKind ActiveChatKind => CurrentActiveChat == ActiveChat.AllianceChat ? ChatKind.AllianceChat : ChatKind.KingdomChat;

    public bool NeedClearCache(ActiveChat chat)
    {
        // A chat missing from the dictionary reports false rather than throwing.
        if (!_needClearCache.ContainsKey(chat))
            return false;
        
        return _needClearCache[chat];
    }

    public void CacheIsCleared(ActiveChat chat)
    {
        if (!_needClearCache.ContainsKey(chat))
            return;

        _needClearCache[chat] = false;
    }
    
    /// <summary>
    /// Returns the live list itself, so callers see later Clear, Add and InsertRange calls.
    /// </summary>
    public List<ClientChatMessageEntry> GetKingdomChatMessages()
    {
        return _kingdomChatMessages;
    }
    
    public List<ClientChatMessageEntry> GetLanguageChatMessages()
    {
        return _languageChatMessages;
    }
    
    public List<ClientChatMessageEntry> GetAllianceChatMessages => _allianceChatMessages;

    public List<ClientChatMessageEntry> ActiveChatMessages
    {
        get
        {
            switch (_activeChat)
            {
                case ActiveChat.KingdomChat:
                {
                    return _kingdomChatMessages;
                }

                case ActiveChat.LanguageChat:
                {
                    return _languageChatMessages;
                }
                
                case ActiveChat.AllianceChat:
                {
                    return _allianceChatMessages;
                }

                // Reached only when _activeChat holds an int matching no member; the fresh empty
                // list is not stored, so changes to it are lost.
                default:
                    return new List<ClientChatMessageEntry>();
            }

        }
    }
    
    
    /// <summary>
    /// Returns up to the last two messages that are neither ban notices nor removed by a moderator,
    /// oldest first.
    /// </summary>
    public List<ClientChatMessageEntry> LastActiveChatMessages
    {
        get
        {
            var result = new List<ClientChatMessageEntry>();

            var validMessages = ActiveChatMessages.Where(item => item.IsBanMessage == false && item.IsRemovedByModerator == false).ToList();

            // Example: five valid messages give GetRange(3, 2), the entries at indices 3 and 4;
            // one or zero valid messages return the filtered list as is.
            if (validMessages.Count > 1)
            {
                result.AddRange(validMessages.GetRange(validMessages.Count - 2, 2));
            }
            else
            {
                result = validMessages;
            }

            return result;
        }
    }
    
    /// <summary>
    /// Init only starts the three RPCs without waiting, so this yields once and finishes before any
    /// chat has loaded; results arrive later through the listeners.
    /// </summary>
    public override IEnumerator Initialize()
    {
        Init();
        
        yield return true;
    }

    private void Init()
    {
        GetLanguageChat();
        GetAllianceChat();
        GetKingdomChat();
        
        // Joining an alliance reloads the alliance chat; a language change reloads only the
        // language chat, since the kingdom and alliance requests do not depend on it.
        Game.State.AlliancesManager.SubscribeOnJoinAlliance(cya, () =>
        {
            GetAllianceChat();
        });

        Game.Settings.ListenLanguageChange(cya, () =>
        {
            GetLanguageChat();
        });
        
        Game.Settings.ListenTranslationLanguageChange(cya, ResetTranslation);

        Game.State.ModerationManager.ListenOnChatUserBanned(cya, OnChatUserBanned);
    }

    /// <summary>
    /// Wraps server entries, marks each against the current banned-user list and drops those marked
    /// as removed, so moderated messages never enter the lists.
    /// </summary>
    private List<ClientChatMessageEntry> ConvertToClientList(IEnumerable<ChatMessageEntry> input)
    {
        var convertList = new List<ClientChatMessageEntry>();
        foreach (var e in input)
        {
            var messageEntry = new ClientChatMessageEntry(e);
            messageEntry.CheckForModeration(Game.State.ModerationManager.BannedUserList);
            if (!messageEntry.IsRemovedByModerator)
            {
                convertList.Add(messageEntry);
            }
        }

        return convertList;
    }

    /// <summary>
    /// Existing kingdom and language messages are rechecked against the banned user, then one ban
    /// notice entry built from that user is appended to both lists; the alliance list is not
    /// touched.
    /// </summary>
    private void OnChatUserBanned(UserWithName userWithName)
    {
        var message = new ClientChatMessageEntry(userWithName);
        
        _kingdomChatMessages.ForEach((item) =>
        {
            item.CheckForModeration(userWithName);
        });

        _languageChatMessages.ForEach((item) =>
        {
            item.CheckForModeration(userWithName);
        });
        
        _kingdomChatMessages.Add(message);
        // Each notify call fires only when that chat is active, while the per-chat signal fires
        // regardless.
        NotifyActiveChatChanged(ActiveChat.KingdomChat);
        _kingdomChatListeners.Fire(message);
        
        _languageChatMessages.Add(message);
        NotifyActiveChatChanged(ActiveChat.LanguageChat);
        _languageChatListeners.Fire(message);
    }

    private void ResetTranslation()
    {
        _languageChatMessages.ForEach(i => i.ResetTranslation());
        _allianceChatMessages.ForEach(i => i.ResetTranslation());
        _kingdomChatMessages.ForEach(i => i.ResetTranslation());
    }
    
    /// <summary>
    /// Requesting with the current language string selects the language chat; Clear then AddRange
    /// makes each reload replace the list instead of appending.
    /// </summary>
    private IUnityTask<ChatMessageList> GetLanguageChat()
    {
        return Game.Rpc.GetKingdomChat2(new KingdomChatRequest() {Language = Language.ToString()})
             .Then(mes =>
             {
                 _languageChatMessages.Clear();
                 // Entries lacking a user id or name are dropped before conversion.
                 _languageChatMessages.AddRange(ConvertToClientList(mes.Messages.Where((item) => item.UserId != null && item.UserName != null)));
                 NotifyActiveChatChanged(ActiveChat.LanguageChat);
             });
    }

    /// <summary>
    /// lastMessageTime is sent as BeforeTicks, so the server returns messages older than it.
    /// </summary>
    public IUnityTask<ChatMessageList> GetLanguageChatHistory(long lastMessageTime)
    {
        return Game.Rpc.GetKingdomChat2(new KingdomChatRequest() {Language = Language.ToString(), BeforeTicks = lastMessageTime})
            .Then(mes =>
            {
                var list = ConvertToClientList(mes.Messages.Where((item) => item.UserId != null && item.UserName != null));
                // Older messages are prepended at index 0 to keep the list in oldest-first order;
                // the active-chat signal is not fired here.
                _languageChatMessages.InsertRange(0, list);
                _languageChatHistoryListeners.Fire(list);
            });
    }
    
    private IUnityTask<ChatMessageList> GetKingdomChat()
    {
        // A null language selects the kingdom-wide chat on the same RPC used for the language
        // chat.
        return Game.Rpc.GetKingdomChat2(new KingdomChatRequest() {Language = null})
            .Then(mes =>
            {
                _kingdomChatMessages.Clear();
                _kingdomChatMessages.AddRange(ConvertToClientList(mes.Messages.Where((item) => item.UserId != null && item.UserName != null)));
                NotifyActiveChatChanged(ActiveChat.KingdomChat);
            });
    }
    
    public IUnityTask<ChatMessageList> GetKingdomChatHistory(long lastMessageTime)
    {
        return Game.Rpc.GetKingdomChat2(new KingdomChatRequest() {Language = null, BeforeTicks = lastMessageTime})
            .Then(mes =>
            {
                var list = ConvertToClientList(mes.Messages.Where((item) => item.UserId != null && item.UserName != null));
                _kingdomChatMessages.InsertRange(0, list);
                _kingdomChatHistoryListeners.Fire(list);
           });
    }
    
    private IUnityTask<ChatMessageList> GetAllianceChat()
    {
        return Game.Rpc.GetAllianceChat(Void.Instance)
            .Then(mes =>
            {
                _allianceChatMessages.Clear();
                _allianceChatMessages.AddRange(ConvertToClientList(mes.Messages.Where((item) => item.UserId != null && item.UserName != null)));
                NotifyActiveChatChanged(ActiveChat.AllianceChat);
            });     
    }
    
    public IUnityTask<ChatMessageList> GetAllianceChatHistory(long lastMessageTime)
    {
        // Alliance paging uses its own RPC and passes the cutoff as UtcTicks.
        return Game.Rpc.GetAllianceChat_Next(new TimeUtcTicks(){UtcTicks = lastMessageTime})
            .Then(mes =>
            {
                var list = ConvertToClientList(mes.Messages.Where((item) => item.UserId != null && item.UserName != null));
                _allianceChatMessages.InsertRange(0, list);
                _allianceChatHistoryListeners.Fire(list);
            });
    }
    
    public void ListenActiveChat(Lifetime lifetime, Action action)
    {   
        // The subscription lasts only while both this manager's lifetime and the caller's lifetime
        // are alive.
        var lifeTime = Lifetimes.CreateIntersection(cya, lifetime).Lifetime;
        _activeChatListeners.Subscribe(lifeTime, action);
    }

    /// <summary>
    /// Lets loaders and live updates notify unconditionally while only the active chat's changes
    /// reach listeners.
    /// </summary>
    private void NotifyActiveChatChanged(ActiveChat changedChat)
    {
        if (changedChat != CurrentActiveChat)
            return;

        _activeChatListeners.Fire();
    }

    /// <summary>
    /// A kind outside the three members subscribes nothing.
    /// </summary>
    public void ListenChatChangeByKind(Lifetime lifetime, Action<ClientChatMessageEntry> action, ActiveChat kind)
    {
        switch (kind)
        {
            case ActiveChat.AllianceChat:
                ListenAllianceChatChange(lifetime, action);
                break;
            case ActiveChat.LanguageChat:
                ListenLanguageChatChange(lifetime, action);
                break;
            case ActiveChat.KingdomChat:
                ListenKingdomChatChange(lifetime, action);
                break;
        }
    }
    
    public void ListenLanguageChatChange(Lifetime lifetime, Action<ClientChatMessageEntry> action)
    {
        var lifeTime = Lifetimes.CreateIntersection(cya, lifetime).Lifetime;
        _languageChatListeners.Subscribe(lifeTime, action);
    }
    
    public void ListenKingdomChatChange(Lifetime lifetime, Action<ClientChatMessageEntry> action)
    {
        var lifeTime = Lifetimes.CreateIntersection(cya, lifetime).Lifetime;
        _kingdomChatListeners.Subscribe(lifeTime, action);
    }
    
    public void ListenAllianceChatChange(Lifetime lifetime, Action<ClientChatMessageEntry> action)
    {
        var lifeTime = Lifetimes.CreateIntersection(cya, lifetime).Lifetime;
        _allianceChatListeners.Subscribe(lifeTime, action);
    }

    public void ListenLanguageChatHistoryChange(Lifetime lifetime, Action<List<ClientChatMessageEntry>> action)
    {
        var lifeTime = Lifetimes.CreateIntersection(cya, lifetime).Lifetime;
        _languageChatHistoryListeners.Subscribe(lifeTime, action);
    }
    
    public void ListenKingdomChatHistoryChange(Lifetime lifetime, Action<List<ClientChatMessageEntry>> action)
    {
        var lifeTime = Lifetimes.CreateIntersection(cya, lifetime).Lifetime;
        _kingdomChatHistoryListeners.Subscribe(lifeTime, action);
    }
    
    public void ListenAllianceChatHistoryChange(Lifetime lifetime, Action<List<ClientChatMessageEntry>> action)
    {
        var lifeTime = Lifetimes.CreateIntersection(cya, lifetime).Lifetime;
        _allianceChatHistoryListeners.Subscribe(lifeTime, action);
    }

    /// <summary>
    /// Wraps the server entry without the banned-user check that ConvertToClientList applies.
    /// </summary>
    public void KingdomChatChangedNotification(ChatMessageEntry message)
    {
        KingdomChatChanged(new ClientChatMessageEntry(message));
    }

    /// <summary>
    /// Routes by the message's language: null or empty goes to the kingdom list, a value equal to
    /// the current Language string goes to the language list, any other language is dropped.
    /// Example: with Language English, a message tagged English lands in the language chat.
    /// </summary>
    public void KingdomChatChanged(ClientChatMessageEntry message)
    {
        if (string.IsNullOrEmpty(message.Language))
        {
            _kingdomChatMessages.Add(message);
            
            NotifyActiveChatChanged(ActiveChat.KingdomChat);
            
            _kingdomChatListeners.Fire(message);
        }
        else if (message.Language == Language.ToString())
        {
            _languageChatMessages.Add(message);
            
            NotifyActiveChatChanged(ActiveChat.LanguageChat);
            
            _languageChatListeners.Fire(message);
        }
    }

    /// <summary>
    /// Alliance messages have no language routing; every one is appended.
    /// </summary>
    public void AllinaceChatChangedNotification(ChatMessageEntry message)
    {
        AllinaceChatChanged(new ClientChatMessageEntry(message));
    }

    public void AllinaceChatChanged(ClientChatMessageEntry message)
    {
        _allianceChatMessages.Add(message);

        NotifyActiveChatChanged(ActiveChat.AllianceChat);
        
        _allianceChatListeners.Fire(message);
    }

    public IUnityTask<BoolAck> PostAllianceChatMessage(string message)
    {
        return Game.Rpc.PostAllianceChatMessage(new ChatMessageRequest() { Text = message });
    }
    
    public IUnityTask<BoolAck> PostLanguageChatMessage(string message)
    {
        return Game.Rpc.PostKingdomChatMessage(new ChatMessageRequest() { Text = message, Language = Language.ToString()});
    }
    
    public IUnityTask<BoolAck> PostKingdomChatMessage(string message)
    {
        return Game.Rpc.PostKingdomChatMessage(new ChatMessageRequest() { Text = message, Language = null});
    }
    
    /// <summary>
    /// An active chat outside the three members returns null instead of a task.
    /// </summary>
    public IUnityTask<BoolAck> PostMessageToActiveChat(string message)
    {
        switch (_activeChat)
        {
            case ActiveChat.KingdomChat:
            {
                return PostKingdomChatMessage(message);
            }

            case ActiveChat.AllianceChat:
            {
                return PostAllianceChatMessage(message);
            }

            case ActiveChat.LanguageChat:
            {
                return PostLanguageChatMessage(message);
            }

            default:
                return null;
        }
    }

    /// <summary>
    /// Cycles in enum order LanguageChat, KingdomChat, AllianceChat and wraps to the start,
    /// skipping chats CanActivateChat rejects. Example: from KingdomChat (index 1) the next is
    /// AllianceChat (index 2); with no alliance, index wraps to 0 and LanguageChat is chosen.
    /// </summary>
    public void SwitchActiveChat()
    {
        var values = (ActiveChat[])Enum.GetValues(typeof(ActiveChat));
        var index = Array.IndexOf(values, _activeChat);
        index++;
        
        if (index >= values.Length)
        {
            index = 0;
        }

        // The loop ends because only AllianceChat can be rejected, and the other two are always
        // allowed.
        while (!CanActivateChat(values[index]))
        {
            index++;
            
            if (index >= values.Length)
            {
                index = 0;
            }
        }

        // The setter persists the choice and fires the active-chat signal; the next call fires it
        // again.
        CurrentActiveChat = values[index];
        
        NotifyActiveChatChanged(CurrentActiveChat);
    }

    private bool CanActivateChat(ActiveChat chat)
    {
        switch (chat)
        {
            case ActiveChat.AllianceChat:
                // Alliance chat is selectable only while the user has alliance info.
                return Game.State.AlliancesManager.UserAllianceInfo != null;
            default:
                return true;
        }
    }

    /// <summary>
    /// Drops the user's messages from all three lists and flags every cache for clearing so views
    /// built from old lists can rebuild.
    /// </summary>
    public void RemoveUserMessages(long userId)
    {
        _kingdomChatMessages.RemoveAll(mess => mess.UserId.Id == userId);
        _languageChatMessages.RemoveAll(mess => mess.UserId.Id == userId);
        _allianceChatMessages.RemoveAll(mess => mess.UserId.Id == userId);

        _needClearCache[ActiveChat.KingdomChat] = true;
        _needClearCache[ActiveChat.LanguageChat] = true;
        _needClearCache[ActiveChat.AllianceChat] = true;
        
        // Only the active chat's listeners are notified; the other chats rely on their cache
        // flags.
        NotifyActiveChatChanged(CurrentActiveChat);
    }
}
