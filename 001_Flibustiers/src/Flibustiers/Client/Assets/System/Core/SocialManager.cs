/*
 * SocialManager keeps the client's news list and three listener lists, for news changes, social id
 * changes and Facebook token arrival. It runs the social account flows (login, logout, link,
 * unlink and restore) through the ISocialProvider singletons and RPC calls. Initialize is a
 * coroutine that loads the active news, and UpdateNews reloads it only when the UI language
 * changes the requested culture. Listeners are kept for the intersection of the caller's lifetime
 * and the manager's. Most flows first ensure the provider is logged in, then re-enter themselves
 * or continue once login succeeds. Avatar textures are cached per social id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityTools.Threading;
using BelneVo.Shared;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using DG.Tweening;
using Flibustiers.Client.System;
using Flibustiers.Client.System.Scripts.Facebook;
using Flibustiers.Client.System.Scripts.GameCenter;
using Flibustiers.Client.System.Scripts.GooglePlay;
using Flibustiers.Client.System.Scripts;

namespace Flibustiers.Client.Assets.System.Core {
    public class SocialManager : AClientManager {
        public enum SocialProvider {
            None = 0,
            Facebook = 1,
            GooglePlay = 2,
            GameCenter = 3,
        }

        private const string kNewsEntryReadPrefix = "NewsItemRead";

        /// <summary>
        /// Set by SocialIdChanged and stays null until that is first called.
        /// </summary>
        private List<string> _currentSocialIds;
        /// <summary>
        /// Avatar textures keyed by social id. GetSocialTexture2D fills it, and entries are only
        /// ever added.
        /// </summary>
        private readonly Dictionary<string, Texture2D> _cachedProfilePhotos;
        /// <summary>
        /// Searched in this order by GetSocialProvider&lt;T&gt;, so the first entry matching T
        /// wins.
        /// </summary>
        private readonly List<ISocialProvider> _availableProviders = new List<ISocialProvider>
        {
            FBService.Instance,
            GameCenterService.Instance,
            GooglePlayService.Instance,
        };

        /// <summary>
        /// Starts as an empty message list, so GetAllNews and GetUnreadNews work before Initialize
        /// finishes.
        /// </summary>
        private NewsList _newsList;

        private readonly List<Action<SocialIdList>> _socialIdListeners;
        private readonly List<Action<NewsList>> _newsListeners;
        private readonly List<Action<FBAccessTokenAvailable>> _fbTokenListeners;
        /// <summary>
        /// Stays null until UpdateNews first stores a culture; Initialize fetches with a fresh
        /// culture but does not store it.
        /// </summary>
        private Culture _culture;

        public SocialManager(Lifetime lifetime) : base() {
            _lifetime = lifetime;

            _cachedProfilePhotos = new Dictionary<string, Texture2D>();
            _newsList = new NewsList() { Messages = new List<NewsEntry>()};

            _newsListeners = new List<Action<NewsList>>();
            _socialIdListeners = new List<Action<SocialIdList>>();
            _fbTokenListeners = new List<Action<FBAccessTokenAvailable>>();
        }

        public string ProfilePhotoUrl => FBService.Instance.ProfilePhotoUrl;
        public string FullName => FBService.Instance.FullName;
        public List<SocialLinkInfo> SocialAccsList { get; set; }
        public bool IsFacebookLoggedIn => FBService.Instance.IsLoggedIn;
        public bool IsGooglePlayLoggedIn => GooglePlayService.Instance.IsLoggedIn;
        public bool IsGameCenterLoggedIn => GameCenterService.Instance.IsLoggedIn;
        /// <summary>
        /// Linked when a Facebook id is present or SocialId starts with "fb". With an empty FbId
        /// and SocialId "fb7" the inner part is true &amp;&amp; false, so the result is true; with
        /// "gp7" it is true &amp;&amp; true, so the result is false. The next three properties
        /// follow the same pattern.
        /// </summary>
        public bool IsFacebookLinked => !(Game.State.StartUserInfo.FbId().IsNullOrEmpty() &&
                                          !Game.State.StartUserInfo.SocialId.StartsWith(SocialPlatformKind.FB.GetSocialPrefix()));
        public bool IsGooglePlayLinked => !(Game.State.StartUserInfo.GpId().IsNullOrEmpty() &&
                                            !Game.State.StartUserInfo.SocialId.StartsWith(SocialPlatformKind.GPS.GetSocialPrefix()));
        public bool IsGameCenterLinked => !(Game.State.StartUserInfo.GcId().IsNullOrEmpty() && 
                                            !Game.State.StartUserInfo.SocialId.StartsWith(SocialPlatformKind.GC.GetSocialPrefix()));
        public bool IsVKontakteLinked => !(Game.State.StartUserInfo.VkId().IsNullOrEmpty() && 
                                           !Game.State.StartUserInfo.SocialId.StartsWith(SocialPlatformKind.VK.GetSocialPrefix()));
        private Culture GetCurrentCulture() {
            // Any language other than Russian requests English news.
            return new Culture() {TwoLetterCode = I2.Loc.LocalizationManager.CurrentLanguageCode == "ru" ? "ru" : "en"};
        }
        /// <summary>
        /// Yields once per frame until the RPC task finishes; by then Then has replaced _newsList
        /// and notified listeners.
        /// </summary>
        public override IEnumerator Initialize() {
            var task = Game.Rpc.GetActiveNews(GetCurrentCulture())
                .Then(list => {
                    _newsList = list;
                    OnNewsListChanged(list);
                }) as IUnityTask;
            while (!task.Finished) {
                yield return null;
            }
        }

        public List<NewsEntry> GetAllNews() {
            return _newsList.Messages;
        }
        
        /// <summary>
        /// Resolves with only the Messages of the reply; archived news is not stored in _newsList.
        /// </summary>
        public UnityTask<List<NewsEntry>> GetArchivedNews() {
            var task = new UnityTask<List<NewsEntry>>(UnityDispatcher.Instance);
            Game.Rpc.GetArchivedNews(GetCurrentCulture())
                .Then(archivedNews => {
                    task.Resolve(archivedNews.Messages);
                });
            return task;
        }

        public List<NewsEntry> GetUnreadNews() {
            // Builds a new list on each call, filtering on the IsRead flag that ReadNewsEntry sets
            // locally.
            return _newsList.Messages.Where(entry => !entry.IsRead).ToList();
        }

        public bool IsNewsEntryRead(NewsEntry entry) {
            return entry.IsRead;
        }

        public void ReadNewsEntry(NewsEntry entry) {
            // The read flag is set locally without waiting for the server, so the entry drops out
            // of GetUnreadNews at once. The entry must be an item of the current list, otherwise
            // Find returns null and the assignment throws.
            Game.Rpc.NewsRead(new NewsId {Id = entry.NewsId});
            _newsList.Messages.Find(e => e == entry).IsRead = true;
        }

        public void ListenNewsListChanged(Lifetime lifetime, Action<NewsList> action) {
            // The listener's lifetime ends when either the caller's lifetime or the manager's
            // ends.
            var finalLifetime = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
            _newsListeners.Add(finalLifetime, action);
        }

        private void OnNewsListChanged(NewsList newsList) {
            // Each call is wrapped in Catch.Error, so one throwing listener does not stop the
            // rest.
            foreach (Action<NewsList> listener in _newsListeners) {
                Action<NewsList> currentListener = listener;
                Catch.Error(() => {
                    currentListener(newsList);
                }, "Exception while firing event SocialManager->OnNewsListChanged: {0}");
            }
        }

        public UnityTask<bool> UpdateNews() {
            var task = new UnityTask<bool>(UnityDispatcher.Instance);
            Culture newCulture = GetCurrentCulture();

            // Fetches only when the culture differs from the stored one; the new culture is stored
            // before the request is sent.
            if (_culture != newCulture) {
                _culture = newCulture;
                Game.Rpc.GetActiveNews(_culture)
                    .Then(list => {
                        _newsList = list;
                        OnNewsListChanged(list);
                        task.Resolve(true);
                    });
            }

            return task;
        }

        public void SocialIdChanged(SocialIdList socialIdList) {
            // Assigned before the null check, so a null list clears this field but leaves
            // StartUserInfo and listeners untouched.
            _currentSocialIds = socialIdList.SocialIds;
            if (_currentSocialIds == null)
                return;

            Game.State.StartUserInfo.SocialIds = _currentSocialIds;
            OnSocialIdChanged(socialIdList);
        }
        
        public void ListenSocialIdChanged(Lifetime lifetime, Action<SocialIdList> action) {
            var finalLifetime = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
            Lifetime lt = finalLifetime;
            _socialIdListeners.Add(lt, action);
        }

        private void OnSocialIdChanged(SocialIdList socialIdList) {
            // SocialId is reset to the Facebook id before listeners run, so they see the updated
            // value.
            Game.State.StartUserInfo.SocialId = Game.State.StartUserInfo.FbId();

            // Indexed loop skipping null entries; each call is guarded the same way as the news
            // listeners.
            for (int i = 0; i < _socialIdListeners.Count; i++) {
                Action<SocialIdList> listener = _socialIdListeners[i];
                if (listener == null) continue;
                Catch.Error(() => {
                    listener(socialIdList);
                }, "Exception while firing event SocialManager->OnSocialIdChanged: {0}");
            }
        }        
        
        public void OnFBTokenAvailable(FBAccessTokenAvailable token) {
            // Same guarded, null-skipping dispatch as OnSocialIdChanged.
            for (int i = 0; i < _fbTokenListeners.Count; i++) {
            Action<FBAccessTokenAvailable> listener = _fbTokenListeners[i];
            if (listener == null) continue;
                Catch.Error(() => {
                listener(token);
            }, "Exception while firing event SocialManager->OnFBTokenAvailable: {0}");
               }
        }

        public void ListenFBTokenAvailable(Lifetime lifetime, Action<FBAccessTokenAvailable> action) {
            var finalLifetime = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
            Lifetime lt = finalLifetime;
            _fbTokenListeners.Add(lt, action);
        }
        
        public UnityTask<bool> LoginService(SocialPlatformKind kind) {
            // GetSocialProvider gives null for kinds without a provider, and then a null task is
            // returned.
            var provider=GetSocialProvider(kind);
            var serviceType = provider;
            if (serviceType==null)
            {
                return null;
            }


            // When already logged in, this logs out and then calls kind.LoginService. That
            // extension comes back into this method through Game.State.SocialManager, now sees the
            // provider logged out, and calls LogIn; its result resolves the outer task.
            if (provider.IsLoggedIn) {
                var task = new UnityTask<bool>(UnityDispatcher.Instance);
                
                provider.LogOut()
                    .Then(loggedOut => {
                        if (loggedOut) {
                            kind.LoginService()
                                .Then(loggedIn => {
                                    task.Resolve(loggedIn);
                                });
                        }
                    });

                return task;
            }
            
            return provider.LogIn();
        }
        public UnityTask<bool> LogoutService(SocialPlatformKind kind) {
            var provider=GetSocialProvider(kind);
            if (provider==null)
            {
                return null;
            }

            // Returns null for kinds that have no provider.
            return provider.LogOut();
        }

        public UnityTask<LinkedUserResponse> CheckLinkedAccount(SocialPlatformKind kind) {
            var provider = GetSocialProvider(kind);
            if (provider == null)
                return null;

            return provider.CheckLinkedAccount();
        }
        
        public void StartRestoringProcess(SocialPlatformKind kind) {
            var provider = GetSocialProvider(kind);
            if (provider == null)
                return;
            // When not logged in, this logs in and calls itself again after success; a failed
            // login ends the flow with no message.
            if (!provider.IsLoggedIn) {
                kind.LoginService().Then(loggedIn => {
                    if (loggedIn) {
                        StartRestoringProcess(kind);
                    }
                });
                return;
            }
            // On success the token is handed to the connection manager before the restart, so the
            // restarted game can use it. On failure the server's error id is shown.
            provider.GetLogintToken()
                .Then(response => {
                    if (response.RegistrationResult.Result) {
                        Game.ConnectionManager.LoginTokenData = response.Token;
                        Game.Root.RestartGame();
                    } else {
                        Game.UI.Manager.ShowError(response.RegistrationResult.ErrorMessageId, null);
                    }
                });
        }

        public UnityTask<BoolAck> LinkService(SocialPlatformKind kind) {
            ISocialProvider provider=GetSocialProvider(kind);
            if (provider==null)
            {
                return null;
            }
            // The login-first path shows FacebookLoginError when login fails, whatever the kind.
            if (!provider.IsLoggedIn) {
                var task = new UnityTask<BoolAck>(UnityDispatcher.Instance);
                kind.LoginService()
                    .Then(loggedIn => {
                        if (loggedIn) {
                            provider.Link()
                                .Then(linkAck => {
                                    task.Resolve(linkAck);
                                });
                        } else {
                            Game.UI.Manager.ShowError(ErrorMessageId.FacebookLoginError, null);
                        }
                    });
                return task;
            }
            return provider.Link();
        }

        public UnityTask<BoolAck> StartLinkingProcess(SocialPlatformKind kind) {
            // The task is created before the provider check, but for an unsupported kind null is
            // returned instead.
            var task = new UnityTask<BoolAck>(UnityDispatcher.Instance);
            var provider = GetSocialProvider(kind);
            if (provider == null)
                return null;
            // After a successful login the method re-enters itself, and the inner call's result
            // resolves this task.
            if (!provider.IsLoggedIn) {
                kind.LoginService()
                    .Then(loggedIn => {
                        if (loggedIn) {
                            StartLinkingProcess(kind).Then(linkAck => {
                                task.Resolve(linkAck);
                            });
                        }
                    });
                return task;
            }

            CheckLinkedAccount(kind)
                .Then(response => {
                    // A conflict exists when the server says the account is already linked to a
                    // different user id; the conflict popup then takes over, and this branch does
                    // not resolve the task. If the account is unlinked or linked to this user,
                    // linking goes ahead, any failure shows its error, and the ack is resolved in
                    // both cases.
                    if (response.Result.Result && !response.LinkedUser.UserId.Equals(Game.State.StartUserInfo.UserId)) {
                        Game.UI.OpenPopup(PopupId.SocialLinkConflictPopup, new SocialLinkConflictContent.SocialData(response, kind));
                    } else {
                        LinkService(kind)
                            .Then(resp => {
                                if (!resp.Result) {
                                    Game.UI.Manager.ShowError(resp.ErrorMessageId, null);
                                }

                                task.Resolve(resp);
                            });
                    }
                });
            return task;
        }

        public UnityTask<BoolAck> UnlinkService(SocialPlatformKind kind) {
            var task = new UnityTask<BoolAck>(UnityDispatcher.Instance);

            // The kind is sent as its underlying int value.
            RemoveSocialAccountRequest request = new RemoveSocialAccountRequest() {
                SocialLinkKind = (int)kind
            };
            Game.Rpc.RemoveSocialAccount(request).Then(boolAck => {
                if (boolAck.Result) {
                    // Logs out only after the server confirms removal; the logout result is not
                    // awaited, and the task resolves with the server's ack either way.
                    kind.LogoutService();
                }

                task.Resolve(boolAck);
            });

            return task;
        }

        public UnityTask<LinkedSocialAccounts> GetLinkedSocialAccounts() {
            var task = new UnityTask<LinkedSocialAccounts>(UnityDispatcher.Instance);

            Game.Rpc.GetLinkedSocialAccounts(BelneVo.Flibustiers.Common.Api.Void.Instance).Then(linkedAccounts => {
                task.Resolve(linkedAccounts);
                // Caches the reply's account list in SocialAccsList.
                SocialAccsList = linkedAccounts.SocialAccsList;
            });        
            return task;
        }

        public T GetSocialProvider<T> () where T : ISocialProvider {
            // Returns the first registered provider of type T, or default when none matches.
            return (T) _availableProviders.FirstOrDefault(p => p is T);
        }

        public T GetSocialProvider<T>(SocialPlatformKind kind) where T : ISocialProvider {
            // The direct cast throws InvalidCastException when the kind's provider is not a T; a
            // null provider casts to null for reference types.
            return (T) kind.GetSocialProvider();
        }

        public ISocialProvider GetSocialProvider(SocialPlatformKind kind) {
            return kind.GetSocialProvider();
        }

        public ISocialProvider GetSocialProvider(string socialId) {
            // An id with no known prefix gives a null kind and so a null provider.
            return socialId.GetSocialLinkKind().GetSocialProvider();
        }

        public void GetSocialTexture2D(string socialId, Action<Texture2D, string> callback) {
            // A cache hit calls back at once with the cached texture. A miss asks the provider for
            // the avatar and caches it on success.
            if (!_cachedProfilePhotos.TryGetValue(socialId, out var texture2D)) {

                var provider = GetSocialProvider(socialId);
                //check provider
                if (provider==null)
                {
                    // Here the second argument is an error text instead of the social id passed in
                    // the other cases.
                    callback?.Invoke(null,"error social provider not found");
                    return;
                }
                provider.GetSocialAvatar(socialId).Then(url => {
                    texture2D = url;
                    // Two overlapping requests for the same id can both miss the cache; this check
                    // keeps the second completion from making Add throw on a duplicate key.
                    if (!_cachedProfilePhotos.ContainsKey(socialId)) {
                        _cachedProfilePhotos.Add(socialId, texture2D);
                    }

                    callback?.Invoke(texture2D, socialId);
                }, e => {
                    // Failures are not cached, so the next call for this id tries again.
                    callback?.Invoke(null, socialId);
                });
            } else {
                callback?.Invoke(texture2D, socialId);
            }
        }
    }
}
