/*
 * Runs the game's screen stack of pages, popups and top windows, and switches the HUD and the main
 * camera on and off around them. Show and Back requests are stored as coroutines in a queue; a
 * worker started in Awake runs one of them to completion after each end of frame. A second
 * auto-open queue runs only when the history is empty and the main queue is idle. A list of
 * HistoryUIItem entries, used as a stack, records what is shown and in which mode; Back pops it,
 * closes the top controller and shows again the one below. Controllers are built once from
 * Resources prefabs and pooled by id, and every show holds a resource-unload lock that is released
 * a second after a close. The history and the pools are created in Start, so calls that touch them
 * need Start to have run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Binding;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class UIManager : MonoBehaviour
    {
        [SerializeField]
        private Transform _pagesContainer;
        [SerializeField]
        private Transform _popupsContainer;
        [SerializeField]
        private WindowShell _windowsShell;
        [SerializeField]
        private GameObject _topWindowsShell;
        [SerializeField]
        private Transform _adaptivePanel;
        /// <summary>
        /// Parent of the lifetimes given to controllers by the three show coroutines; CloseAllAsync
        /// terminates it and defines a new one, which ends all of those lifetimes in one step.
        /// </summary>
        private LifetimeDefinition _wndLifetimeDefinition;
        /// <summary>
        /// Owns the signals and is terminated in OnDestroy; BackAsync also makes this the parent of
        /// the lifetimes it gives to controllers it shows again, so those lifetimes sit outside the
        /// window definition.
        /// </summary>
        private LifetimeDefinition _lifetimeDefinishion;

        /// <summary>
        /// Pending show and back coroutines; Worker runs them one by one, and Update ignores Escape
        /// while any are waiting.
        /// </summary>
        private Queue<IEnumerator> _queue = new Queue<IEnumerator>();
        /// <summary>
        /// One unload lock is pushed for each show; DisposeIconCache releases the whole stack at
        /// once.
        /// </summary>
        private Stack<IDisposable> _iconCache = new Stack<IDisposable>();

        /// <summary>
        /// Used as a stack with the top at the end; it holds Page and Popup entries, while top
        /// windows are tracked separately.
        /// </summary>
        private List<HistoryUIItem> _history;
        private Dictionary<WindowId, object> _windowDataStorage;
        /// <summary>
        /// Top windows live only here, not in _history; while this is non-empty, Back returns at
        /// once.
        /// </summary>
        private Stack<UIController> _topWindowsHistory;
        /// <summary>
        /// Pages and top windows share this pool by WindowId; an instance is created on first
        /// request and reused afterwards.
        /// </summary>
        private Dictionary<WindowId, UIController> _windowsPool;
        /// <summary>
        /// Tabs are pooled by TabId; GetWindowTabs draws on this pool each time a window is
        /// fetched.
        /// </summary>
        private Dictionary<TabId, ATab> _tabsPool;
        /// <summary>
        /// Popups are pooled by PopupId; CloseController never destroys a PopupContent, so pooled
        /// instances stay usable.
        /// </summary>
        private Dictionary<PopupId, PopupContent> _popupsPool;
        private Queue<IEnumerator> _autoOpenQueue = new Queue<IEnumerator>();
        private UIPrefabsConfig _uiPrefabsConfig;
        /// <summary>
        /// Optional hook checked first by Back; when it returns true, Back stops there.
        /// </summary>
        private Func<bool> _backCallback;

        public Transform UIContent //need for setting canvas render mode
        {
            // Falls back to the game canvas transform when no adaptive panel is assigned in the
            // inspector.
            get { return _adaptivePanel == null ? Flibustiers.Client.Assets.System.Core.Game.UI.Canvas.transform : _adaptivePanel; }
        }

        private Utils.Signal _onOpen;
        private Utils.Signal<GenericWindow> _onWillOpen;
        private Utils.Signal _onClose;
        private Utils.Signal _onHudOpened;
        private Utils.Signal _onHudClosed;
        private Utils.Signal<object> _onTutorialAction;
        private Utils.Signal<string> _onHint;
        private Utils.Signal<UIActionKind, object> _onUIAction;

        /// <summary>
        /// Static hook invoked at the end of the signal setup in Awake, so its handlers can
        /// subscribe to the signals right away.
        /// </summary>
        public static Action OnUIManagerLoaded;

        public int HistoryPagesCount
        {
            // Counts only GenericWindow entries; popups in the history are not counted.
            get { return _history.Count(c => c.Controller is GenericWindow); }
        }

        public Func<bool> BackCallback
        {
            get { return _backCallback; }
        }

        public bool HasActiveController
        {
            get { return GetCurrentController() != null; }
        }

        public bool HasWindowActiveController
        {
            // True when the top entry is not a popup, or when it is a popup directly above a Page
            // entry. For example, [Page, Popup] gives true, while [Popup] and [Page, Popup, Popup]
            // give false, because the entry below the top is not a Page.
            get { return HasActiveController && (!(GetCurrentController() is PopupContent) || 
                _history.Count > 1 && _history[_history.Count - 2].ShowMode == UIShowMode.Page); }
        }

        public void SubscribeOnOpen(Lifetime lifetime, Action listener)
        {
            // Each Subscribe method attaches a listener for the given lifetime to a signal created
            // in Awake; the listener is dropped when that lifetime ends.
            _onOpen.Subscribe(lifetime, listener);
        }

        public void SubscribeOnWillOpen(Lifetime lifetime, Action<GenericWindow> listener)
        {
            _onWillOpen.Subscribe(lifetime, listener);
        }

        public void SubscribeOnClose(Lifetime lifetime, Action listener)
        {
            _onClose.Subscribe(lifetime, listener);
        }

        public void SubscribeOnHudOpen(Lifetime lifetime, Action listener)
        {
            _onHudOpened.Subscribe(lifetime, listener);
        }

        public void SubscribeOnHudClose(Lifetime lifetime, Action listener)
        {
            _onHudClosed.Subscribe(lifetime, listener);
        }

        public void SubscribeOnTutorialAction(Lifetime lifetime, Action<object> listener)
        {
            _onTutorialAction.Subscribe(lifetime, listener);
        }

        public void SubscribeOnUIAction(Lifetime lifetime, Action<UIActionKind, object> listener)
        {
            _onUIAction.Subscribe(lifetime, listener);
        }

        public void SubscribeOnHint(Lifetime lifetime, Action<string> listener)
        {
            _onHint.Subscribe(lifetime, listener);
        }

        public void NotifyOnTutorialAction(object obj)
        {
            // Fires the signal straight away with the caller's object; nothing is queued.
            _onTutorialAction.Fire(obj);
        }

        public void NotifyOnUIAction(UIActionKind kind, object obj)
        {
            _onUIAction.Fire(kind, obj);
        }

        #region Unity life cycle

        private void Awake()
        {
            // Two separate definitions are made so that closing all windows can reset the window
            // one without ending the signals owned by the other.
            _wndLifetimeDefinition = Lifetimes.Define(EternalLifetime.Instance);
            _lifetimeDefinishion = Lifetimes.Define(EternalLifetime.Instance);
            _onOpen = new Utils.Signal(_lifetimeDefinishion.Lifetime);
            _onWillOpen = new Utils.Signal<GenericWindow>(_lifetimeDefinishion.Lifetime);
            _onClose = new Utils.Signal(_lifetimeDefinishion.Lifetime);
            _onHudOpened = new Utils.Signal(_lifetimeDefinishion.Lifetime);
            _onHudClosed = new Utils.Signal(_lifetimeDefinishion.Lifetime);
            _onTutorialAction = new Utils.Signal<object>(_lifetimeDefinishion.Lifetime);
            _onUIAction = new Utils.Signal<UIActionKind, object>(_lifetimeDefinishion.Lifetime);
            _onHint = new Utils.Signal<string>(_lifetimeDefinishion.Lifetime);

            if (OnUIManagerLoaded != null)
            {
                OnUIManagerLoaded();
            }

            // Started once here and looped for the object's whole life; it is the only consumer of
            // both queues.
            StartCoroutine(Worker());
        }

        private void Start()
        {
            // The initial capacities are sizing hints only; both collections grow as needed.
            _history = new List<HistoryUIItem>(10);
            _windowDataStorage = new Dictionary<WindowId, object>();
            _topWindowsHistory = new Stack<UIController>(2);
            _windowsPool = new Dictionary<WindowId, UIController>();
            _popupsPool = new Dictionary<PopupId, PopupContent>();
            _tabsPool = new Dictionary<TabId, ATab>();

            // Holds the id-to-path maps used by every pooled lookup; an id missing from a map
            // throws on lookup.
            _uiPrefabsConfig = new UIPrefabsConfig();
        }

        private void Update()
        {
            // Escape is handled only when no request is queued and no game state switch is under
            // way, so a back press cannot interleave with a pending show.
            if (Input.GetKeyDown(KeyCode.Escape) && _queue.Count == 0 && !Flibustiers.Client.Assets.System.Core.Game.Manager.SwitchInProcess)
            {
                // A running tutorial swallows Escape completely.
                if (Flibustiers.Client.Assets.System.Core.Game.TutorialManager.TutorialInProgress)
                {
                    return;
                }

                // With nothing open outside the City state, Escape returns to City; with nothing
                // open inside City, TryCloseCurrentUIController opens the exit popup instead.
                if (_history.Count == 0 &&
                    Flibustiers.Client.Assets.System.Core.Game.Manager.CurrentState != Scripts.Components.State.GameState.City)
                {
                    Flibustiers.Client.Assets.System.Core.Game.Manager.SwitchState(Scripts.Components.State.GameState.City);
                }
                else
                {
                    // Otherwise the top controller's own OnBackClick decides what happens.
                    TryCloseCurrentUIController();
                }
            }

            // Debug-only shortcut; it runs only when the game reports debug mode.
            if (Flibustiers.Client.Assets.System.Core.Game.IsDebug && Input.GetKeyDown(KeyCode.F10))
            {
                Flibustiers.Client.System.Scripts.Components.GUI.Tabs.DebugCheatManager.CompleteCampaignAct();
            }
        }

        private void OnDestroy()
        {
            // Ends the signals and the lifetimes created by BackAsync; the window definition is
            // not terminated here.
            if (_lifetimeDefinishion != null)
            {
                _lifetimeDefinishion.Terminate();
            }
        }

        /// <summary>
        /// Each pass waits for the end of the frame and then runs at most one queued request,
        /// waiting until it finishes. An auto-open request runs only if that leaves both the
        /// history and the queue empty, so two ShowWindow calls made in the same frame run on two
        /// successive passes, and queued auto-opens wait until every screen is closed.
        /// </summary>
        private IEnumerator Worker()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();

                if (_queue.Count > 0)
                {
                    yield return StartCoroutine(_queue.Dequeue());
                }

                if ((_autoOpenQueue.Count > 0) && (_history.Count == 0) && (_queue.Count == 0))
                {
                    yield return StartCoroutine(_autoOpenQueue.Dequeue());
                }
            }
        }

        #endregion

        /// <summary>
        /// Закроет все окна игрока
        /// </summary>
        public void CloseAll()
        {
            // Starts at once and is not queued, but CloseAllAsync first waits for the queue to
            // drain.
            StartCoroutine(CloseAllAsync());
        }

        /// <summary>
        /// Закрывает все окна глубже открытой
        /// </summary>
        /// <param name="content">PopupContent</param>
        public void CloseAllPopups(PopupContent content)
        {
            // Walks down from the top, removing popup entries other than content and stopping at
            // the first non-popup. For example, [Page, P1, P2, P3] with content P2 becomes [Page,
            // P2]. Only the history entries are removed here; CloseSelf is then left to close
            // content.
            for (int i = _history.Count - 1; i >= 0; i--)
            {
                if (_history[i].ShowMode == UIShowMode.Popup)
                {
                    if (_history[i].Controller != content)
                    {
                        _history.Remove(_history[i]);
                    }
                }
                else
                {
                    break;
                }
            }
            content.CloseSelf();
        }

        /// <summary>
        /// Устанавливает callback, который будет вызван при нажатии Android "Назад"
        /// </summary>
        /// <param name="callback">Возвращает true, если нажатие обработано и дальнейшая обработка не нужна</param>
        public void SetBackCallback(Func<bool> callback)
        {
            // Replaces any earlier callback; passing null turns the hook off.
            _backCallback = callback;
        }

        /// <summary>
        /// Возвращает верхний UIController, или null если не было добавлено ни одного
        /// </summary>
        /// <returns></returns>
        public UIController GetCurrentController()
        {
            // HistoryPeek returns null on an empty history, so the count check only makes that
            // case explicit.
            return _history.Count > 0 ? HistoryPeek().Controller : null;
        }

        public ATab GetCurrentTab()
        {
            var gw = GetCurrentController() as GenericWindow;
            // Only a GenericWindow has tabs, so a popup on top gives null.
            return gw != null ? gw.GetCurrentTab() : null;
        }

        public bool HistoryHasPopupType(Type controllerType)
        {
            // Compares the exact runtime type, so a subclass of controllerType does not match.
            return _history.Any(c => c.ShowMode == UIShowMode.Popup && c.Controller.GetType() == controllerType);
        }

        /// <summary>
        /// Добавление показа экрана в очередь автооткрытия (при ресете стека экранов)
        /// </summary>
        /// <param name="uiController">Экран/окно показа</param>
        /// <param name="data">Данные открытия</param>
        /// <param name="showMode">Режим запуска</param>

        public void AddToAutoOpenQueue(UIController uiController, object data = null, UIShowMode showMode = UIShowMode.Page)
        {
            // The iterator is created now, but its body runs only when Worker starts it, so
            // history state is read at that later time. An unknown mode throws before anything is
            // queued.
            switch (showMode)
            {
                case UIShowMode.Page:
                    _autoOpenQueue.Enqueue(ShowWindowAsync(uiController, data));
                    break;
                case UIShowMode.Popup:
                    _autoOpenQueue.Enqueue(ShowPopupAsync(uiController, data));
                    break;
                case UIShowMode.TopWindow:
                    _autoOpenQueue.Enqueue(ShowTopWindowAsync(uiController, data));
                    break;
                default:
                    throw new ArgumentOutOfRangeException("showMode");
            }
	    }

        /// <summary>
        /// Добавляет в очередь показ окна
        /// </summary>
        /// <param name="uiController">Окно для показа</param>
        /// <param name="data">Данные для инициализации окна</param>
        /// <param name="showMode">Отображение режима работы окна (Page, Popup)</param>
        public void ShowWindow(UIController uiController, object data = null, UIShowMode showMode = UIShowMode.Page)
        {
            // Same dispatch as the auto-open queue, but into the main queue, which Worker serves
            // before the auto-open one.
            switch (showMode)
            {
                case UIShowMode.Page:
                    _queue.Enqueue(ShowWindowAsync(uiController, data));
                    break;
                case UIShowMode.Popup:
                    _queue.Enqueue(ShowPopupAsync(uiController, data));
                    break;
                case UIShowMode.TopWindow:
                    _queue.Enqueue(ShowTopWindowAsync(uiController, data));
                    break;
                default:
                    throw new ArgumentOutOfRangeException("showMode");
            }
        }

        public void ShowPopup(UIController uiController, object data = null)
        {
            ShowWindow(uiController, data, UIShowMode.Popup);
        }

        /// <summary>
        /// Выводит сообщение об ошибке в окошке ОК
        /// </summary>
        /// <param name="content"></param>
        public void ShowError(string content)
        {
            Debug.LogWarning("[UIManager] - ShowError: " + content);
            // Opens the OK dialog right away through the game UI rather than through the request
            // queue.
            Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data { Content = content });
        }

        public void ShowError(ErrorMessageId errorMessageId, object payload = null)
        {
            Debug.LogWarning("[UIManager] - ShowError: " + errorMessageId);

            // Not enough gold gets its own popup, which receives the payload; every other id is
            // shown as localized text in the OK dialog.
            if (errorMessageId == ErrorMessageId.NotEnoughGold)
            {
                Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup(PopupId.NotEnoughGoldPopup, payload);
            }
            else
            {
                // The localization key is the enum member's name after the "ErrorMessages/"
                // prefix.
                Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data { Content = I2.Loc.ScriptLocalization.Get("ErrorMessages/" + errorMessageId) });
            }
        }

        /// <summary>
        /// Открывает попап с установками
        /// </summary>
        /// <param name="popupId">Попап, которое нужно вывести</param>
        /// <param name="initData"></param>
        public void OpenPopup(PopupId popupId, object initData = null)
        {
            PopupContent content;
            // The map lookup comes before the pool check, so an id missing from the config throws
            // even if a popup were pooled.
            var popupMap = _uiPrefabsConfig.PopupsIdMap[popupId];
            if (!_popupsPool.TryGetValue(popupId, out content))
            {
                content = this.CreateController<PopupContent>(popupMap.Path, _popupsContainer);
                // On failure the popup is not pooled, so the next call tries to create it again.
                if (content == null)
                {
                    Debug.LogError(string.Format("Can't find script {0} on prefab", typeof(PopupContent)));
                    return;
                }
                _popupsPool.Add(popupId, content);
            }
            // The popup's own Open decides how it gets on screen; this call does not push a
            // history entry.
            content.Open(initData);
        }

        /// <summary>
        /// Открывает попап который добавляется в фоновом режиме
        /// </summary>
        /// <param name="popupId"></param>
        /// <param name="initData"></param>
        public void OpenPopupInBckground(PopupId popupId, object initData = null)
        {
            PopupContent content;
            var popupMap = _uiPrefabsConfig.PopupsIdMap[popupId];
            if (!_popupsPool.TryGetValue(popupId, out content))
            {
                content = this.CreateController<PopupContent>(popupMap.Path, _popupsContainer);
                if (content == null)
                {
                    Debug.LogError(string.Format("Can't find script {0} on prefab", typeof(PopupContent)));
                    return;
                }
                _popupsPool.Add(popupId, content);
            }
            // Same lookup and pooling as OpenPopup; only the final open call differs.
            content.OpenInBackground(initData);
        }

        /// <summary>
        ///     Получить таб с открытого окна
        /// </summary>
        /// <param name="windowId"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public ATab GetTab(WindowId windowId, int index = 0)
        {
            // GetGenericWindow may create the window and resets its shell and tabs on every call.
            var window = GetGenericWindow(windowId);
            var tab = window.GetTab(index);
            var cachedClass = tab.GetType();
            // Fetches the component of the tab's own runtime type from the tab's game object.
            return tab.GetComponent(cachedClass) as ATab;
        }

        public T GetTab<T>(WindowId windowId, int index = 0) where T : ATab
        {
            // The cast throws InvalidCastException when the tab at that index is not a T.
            return (T)GetTab(windowId, index);
        }

        public ATab[] GetAllTabs(WindowId windowId)
        {
            var window = GetGenericWindow(windowId);
            // Goes through GetGenericWindow, so the window's tabs are reassigned from the pool
            // before they are returned.
            return window.GetAllTabs();
        }

        public ATab GetTab(WindowId windowId, Type tabType)
        {
            var window = GetGenericWindow(windowId);
            var tab = window.GetTab(tabType);
            var cachedClass = tab.GetType();
            return tab.GetComponent(cachedClass) as ATab;
        }

        /// <summary>
        /// Добавляет в общее хранилище окна ссылку на данные для окна (изменения в истории не учитывают)
        /// </summary>
        /// <param name="windowId"></param>
        /// <param name="data"></param>
        public void AddDataToWindowStorage(WindowId windowId, object data)
        {
            // Overwrites any earlier entry for the id; history entries keep their own data and are
            // not touched.
            if (_windowDataStorage.ContainsKey(windowId))
            {
                _windowDataStorage[windowId] = data;
            }
            else
            {
                _windowDataStorage.Add(windowId, data);
            }
        }

        /// <summary>
        /// Пытается получить данный ранее сохраненные в хранилище окна windowId. null - если данных нет
        /// </summary>
        /// <param name="windowId"></param>
        /// <returns></returns>
        public object GetDataFromWindowStorage(WindowId windowId)
        {
            // Returns null both for a missing id and for an id stored with null data.
            if (_windowDataStorage.ContainsKey(windowId))
            {
                return _windowDataStorage[windowId];
            }
            return null;
        }

        /// <summary>
        /// Очищает общее хранилище окон
        /// </summary>
        public void ClearWindowStorage()
        {
            _windowDataStorage.Clear();
        }

        /// <summary>
        /// Закрывает UIController: если он верхний в истории - выполняет Back, иначе закрывает его напрямую.
        /// Предпочтительно использовать классический механизм (Show/OnClick и Back)
        /// </summary>
        /// <param name="uiController"></param>
        public void Close(UIController uiController)
        {
            // A top entry is closed through Back, which is queued and honours the back callback
            // and the top-window block. Any other controller is closed at once, and its entry
            // stays in the history.
            if (_history.Count > 0 && HistoryPeek().Controller == uiController)
            {
                Back();
            }
            else
            {
                CloseController(uiController);
            }
        }

        /// <summary>
        /// Закрывает TopWindow
        /// </summary>
        public void CloseTopWindow()
        {
            // Unlike show requests, this is not queued; it starts its coroutine right away.
            if (_topWindowsHistory.Count <= 0)
            {
                return;
            }
            StartCoroutine(CloseTopWindowAysnc());
        }

        private IEnumerator CloseTopWindowAysnc()
        {
            // The hide animation plays before anything is popped; the count is checked again
            // afterwards because the stack may have changed during the animation.
            yield return StartCoroutine(Flibustiers.Client.Assets.System.Core.Game.UI.TopWindows.AnimHide());
            if (_topWindowsHistory.Count != 0)
            {
                CloseController(_topWindowsHistory.Pop());
            }
            if (_topWindowsHistory.Count > 0)
            {
                // The previous top window, if any, is shown again with no data.
                UIController.Internal.Show(_topWindowsHistory.Peek(), null);
            }
        }

        /// <summary>
        /// Закрывает текущее окно, которое используется игроком. 
        /// Для классических окон запускает показ предыдущего экрана, запоминая данные с которыми был показан последний раз.
        /// </summary>
        /// <param name="setLifetime"></param>
        public void Back(bool setLifetime = true)
        {
            if (_topWindowsHistory.Count > 0)
            {
                // While a top window is open, Back returns before the callback and the history are
                // looked at.
                return; //не даём закрыть верхнее окно по кнопке назад
            }

            if (_backCallback != null)
            {
                try
                {
                    // An exception in the callback is logged and handling goes on as if the
                    // callback had returned false.
                    if (_backCallback())
                    {
                        return;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            // With nothing in the history, the HUD is shown straight away instead of queuing a
            // back step.
            if (_history.Count == 0)
            {
                ShowHud();
                return;
            }

            _queue.Enqueue(BackAsync(setLifetime));
        }

        public UIHistoryMoveDirection GetHistoryDirection()
        {
            // Falls back to the enum's default value when the history is empty.
            var top = HistoryPeek();
            return top == null ? default(UIHistoryMoveDirection) : top.HistoryDirection;
        }

        /// <summary>
        /// Получает данные для текущей истории в верхнем представлении (кто кого вызвал)
        /// </summary>
        /// <returns></returns>
        public object GetHistoryData()
        {
            var top = HistoryPeek();
            return top == null ? null : top.HistoryData;
        }
        
        /// <summary>
        ///     Проверяет есть ли в истории окно заданного вида обучения.
        /// </summary>
        /// <param name="windowKind"></param>
        /// <returns></returns>
        public bool HasWindowInHistory(TutorialWindowKind windowKind)
        {
            foreach (var historyItem in _history)
            {
                // Only GenericWindow entries are checked; popups never match.
                if (historyItem.Controller is GenericWindow && ((GenericWindow) historyItem.Controller).WindowType == windowKind)
                {
                    return true;
                }
            }

            return false;
        }

        public TabWindowHistoryData GetWindowHistory(WindowId windowId)
        {
            // May create and pool the window if it has not been requested before.
            UIController controller = GetGenericWindow(windowId);
            foreach (var item in _history)
            {
                var con = item.Controller;
                if (con != null && con.Equals(controller))
                {
                    // Returns the first matching entry's Data, or null when that Data is not a
                    // TabWindowHistoryData.
                    return item.Data as TabWindowHistoryData;
                }
            }
            return null;
        }

        /// <summary>
        /// Устанавливает данные для верхнего окна истории
        /// </summary>
        /// <param name="data"></param>
        public void SetHistoryData(object data)
        {
            var top = HistoryPeek();
            if (top != null)
            {
                // HistoryData is separate from Data and is not passed to Show when the entry is
                // shown again.
                top.HistoryData = data;
            }
        }

        /// <summary>
        /// Сохраняет текущий таб по которому был запущен AddHistoryItem в ручном режиме
        /// </summary>
        /// <param name="tab"></param>
        public void SaveCurrentTabToHistory(ATab tab)
        {
            if (tab == null)
            {
                return;
            }
            if (_history.Count <= 0)
            {
                return;
            }
            // Searches from the top for the latest entry of the tab's parent window, which need
            // not be the top entry.
            var historyItem = _history.FindLast(item => item.Controller == tab.ParentWindow);
            if (historyItem == null)
            {
                return;
            }
            var data = historyItem.Data as TabWindowHistoryData;
            if (data != null)
            {
                data.Current = tab;
            }
            else
            {
                // Any non-tab data already stored in the entry is replaced by a new record holding
                // only the tab.
                historyItem.Data = new TabWindowHistoryData
                {
                    Data = null,
                    Current = tab
                };
            }

        }

        /// <summary>
        /// Сохраняет данные для Tab
        /// </summary>
        /// <param name="data"></param>
        public void SaveTabDataToHistory(object data)
        {
            if (_history.Count <= 0)
            {
                return;
            }
            // Only updates an existing tab record on the top entry; in any other case the call
            // does nothing.
            var top = HistoryPeek();
            var item = top.Data as TabWindowHistoryData;
            if (item != null)
            {
                item.Data = data;
            }
        }

        /// <summary>
        /// Метод добавления истории
        /// </summary>
        /// <param name="windowId">Окно</param>
        /// <param name="tabIndex">Таб</param>
        /// <param name="windowData">Сохраненные данные окна</param>
        public void InsertHistoryObject(WindowId windowId, int tabIndex = 0, object windowData = null)
        {
            // Pushes a Page entry without showing anything; a later Back shows the window with
            // this tab record as its data.
            var window = GetGenericWindow(windowId);
            var tabData = new TabWindowHistoryData
            {
                Data = windowData,
                Current = window.GetTab(tabIndex)
            };
            InsertHistoryObject(window, UIShowMode.Page, tabData);
        }

        /// <summary>
        /// Метод добавления истории
        /// </summary>
        /// <param name="uiController">Класс этого окна</param>
        /// <param name="showMode">Отображение режима работы окна (Page, Popup)</param>
        /// <param name="data">Данные окна</param>
        public void InsertHistoryObject(UIController uiController, UIShowMode showMode = UIShowMode.Page, object data = null)
        {
            // Pushes straight onto the history, bypassing the queue; no show, lifetime or HUD
            // change happens.
            HistoryPush(new HistoryUIItem
            {
                Controller = uiController,
                ShowMode = showMode,
                Data = data
            });
        }

        private HistoryUIItem HistoryPop()
        {
            // Throws ArgumentOutOfRangeException on an empty list, so every caller checks the
            // count first.
            var result = _history[_history.Count - 1];
            _history.RemoveAt(_history.Count - 1);
            return result;
        }

        private HistoryUIItem HistoryPeek()
        {
            if (_history.Count == 0)
            {
                return null;
            }
            return _history[_history.Count - 1];
        }

        private void HistoryPush(HistoryUIItem item)
        {
            _history.Add(item);
        }

        private void ShowHud()
        {
            if (Flibustiers.Client.Assets.System.Core.Game.CityRoot != null)
            {
                // Clears the city's pending input before the HUD comes back.
                Flibustiers.Client.Assets.System.Core.Game.CityRoot.ResetInputData();
            }

            Flibustiers.Client.Assets.System.Core.Game.HudController.ShowBottomPanel();

            var hudCanvas = Flibustiers.Client.Assets.System.Core.Game.CurrentRoot.Hud;
            if (hudCanvas != null)
            {
                hudCanvas.gameObject.SetActive(true);
            }

            // The main camera is switched only outside the PC version; on PC it stays on while
            // pages are open.
            if (!Flibustiers.Client.Assets.System.Core.Game.IsPCVersion)
            {
                var mainCamera = Flibustiers.Client.Assets.System.Core.Game.CurrentRoot.MainCamera;
                if (mainCamera != null)
                {
                    mainCamera.enabled = true;
                }
            }

            _onHudOpened.Fire();
        }

        private void HideHud()
        {
            // Mirrors ShowHud step by step; it is called only when a page is shown.
            Flibustiers.Client.Assets.System.Core.Game.HudController.HideBottomPanel();

            var hudCanvas = Flibustiers.Client.Assets.System.Core.Game.CurrentRoot.Hud;
            if (hudCanvas != null)
            {
                hudCanvas.gameObject.SetActive(false);
            }

            if (!Flibustiers.Client.Assets.System.Core.Game.IsPCVersion)
            {
                var mainCamera = Flibustiers.Client.Assets.System.Core.Game.CurrentRoot.MainCamera;
                if (mainCamera != null)
                {
                    mainCamera.enabled = false;
                }
            }

            _onHudClosed.Fire();
        }

        #region Window Controllers

        private IEnumerator ShowTopWindowAsync(UIController uiController, object data)
        {
            //Если есть верхнее окно - закрываем
            if (_topWindowsHistory.Count > 0)
            {
                yield return StartCoroutine(CloseTopWindowAysnc());
            }

            // The lifetime is a child of the window definition, so CloseAllAsync ends it as well.
            UIController.Internal.SetLifetime(uiController, Lifetimes.Define(_wndLifetimeDefinition.Lifetime));
            _topWindowsHistory.Push(uiController);
            
            try
            {
                // An exception from Show is logged and the show animation still plays; the window
                // stays on the stack.
                _iconCache.Push(Flibustiers.Client.Assets.System.Core.Game.ResourceProvider.LockUnload());
                UIController.Internal.Show(uiController, data);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            yield return StartCoroutine(Flibustiers.Client.Assets.System.Core.Game.UI.TopWindows.AnimShow());
        }

        /// <summary>
        /// Scans the whole history from the top down and hides every controller still active,
        /// ending its lifetime first, so popups and earlier pages are all hidden under the new
        /// page.
        /// </summary>
        private IEnumerator ShowWindowAsync(UIController uiController, object data)
        {
            for (int i = _history.Count - 1; i >= 0; i--)
            {
                var item = _history[i];
                if (item == null)
                {
                    continue;
                }

                if (item.Controller.gameObject.activeInHierarchy)
                {
                    UIController.Internal.GetLifetime(item.Controller).Terminate();
                    UIController.Internal.Hide(item.Controller, null);
                }
            }

            UIController.Internal.SetLifetime(uiController, Lifetimes.Define(_wndLifetimeDefinition.Lifetime));
            
            // The entry is pushed before Show runs, so a failing Show still leaves the page in the
            // history.
            HistoryPush(new HistoryUIItem
            {
                Controller = uiController,
                ShowMode = UIShowMode.Page,
                Data = data
            });

            HideHud();

            // The signal receives null when the controller is not a GenericWindow.
            _onWillOpen.Fire(uiController as GenericWindow);

            try
            {
                _iconCache.Push(Flibustiers.Client.Assets.System.Core.Game.ResourceProvider.LockUnload());
                UIController.Internal.Show(uiController, data);
                _onOpen.Fire();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            yield break;
        }

        private IEnumerator ShowPopupAsync(UIController uiController, object data = null)
        {
            // The current top's lifetime is ended in both cases. A popup below is animated out and
            // hidden; a page below stays visible and is only notified.
            var historyItem = HistoryPeek();
            var isAnotherPopupActive = false;
            if (historyItem != null)
            {
                UIController.Internal.GetLifetime(historyItem.Controller).Terminate();
                if (historyItem.Controller is PopupContent)
                {
                    isAnotherPopupActive = true;
                    yield return StartCoroutine(Flibustiers.Client.Assets.System.Core.Game.UI.Popups.AnimHidePanel());
                    UIController.Internal.Hide(historyItem.Controller, uiController);
                }
                else
                {
                    UIController.Internal.PopupWillShown(historyItem.Controller);
                }
            }

            // Lifetime, history entry and unload lock are set up in the same order as for a page,
            // but the HUD is left as it is.
            UIController.Internal.SetLifetime(uiController, Lifetimes.Define(_wndLifetimeDefinition.Lifetime));
            HistoryPush(new HistoryUIItem
            {
                Controller = uiController,
                ShowMode = UIShowMode.Popup,
                Data = data
            });
            
            try
            {
                _iconCache.Push(Flibustiers.Client.Assets.System.Core.Game.ResourceProvider.LockUnload());
                UIController.Internal.Show(uiController, data);
                _onOpen.Fire();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            // When one popup replaces another, only the panel is animated in; otherwise the full
            // popup show animation plays. Neither animation is waited for.
            if (isAnotherPopupActive)
            {
                StartCoroutine(Flibustiers.Client.Assets.System.Core.Game.UI.Popups.AnimShowPanel());
            }
            else
            {
                StartCoroutine(Flibustiers.Client.Assets.System.Core.Game.UI.Popups.AnimShow());
            }
        }

        private IEnumerator BackAsync(bool setLifetime)
        {
            if (_history.Count == 0)
            {
                yield break;
            }

            // Both flags change only when the popped entry is a popup.
            var isBackFromWindow = true;
            bool isAnotherPopupActive = false;
            var historyItem = HistoryPop();
            if (historyItem.Controller is PopupContent)
            {
                isBackFromWindow = false;
                isAnotherPopupActive = true;
                // hc is the history size after the pop. If something pushes onto the history
                // during the hide animation, the popped popup is closed and nothing below is shown
                // again.
                int hc = _history.Count;
                if (Flibustiers.Client.Assets.System.Core.Game.UI.Popups.IsAnimatorActive)
                {
                    //Если открыт ещё один попап поверх открытого - анимируем открытый 
                    //HideAnim будет вызван для последнего открытого попапа
                    if (_history.Count > 0 && HistoryPeek().Controller is PopupContent)
                    {
                        yield return StartCoroutine(Flibustiers.Client.Assets.System.Core.Game.UI.Popups.AnimHidePanel());
                    }
                    //Иначе анимируем попап, которую закрывают
                    else
                    {
                        yield return StartCoroutine(Flibustiers.Client.Assets.System.Core.Game.UI.Popups.AnimHide());
                    }
                }
                //Если в процессе обработки открыли какое-либо окно, выходим
                if (_history.Count > hc)
                {
                    CloseController(historyItem.Controller);
                    yield break;
                }
            }

            // The new top is passed as the next controller so the closing one can tell where the
            // view is going.
            CloseController(historyItem.Controller, HistoryPeek() == null ? null : HistoryPeek().Controller);

            if (setLifetime && _history.Count > 0)
            {
                historyItem = HistoryPeek();
                if (historyItem.Controller is GenericWindow)
                {
                    // A page below is shown again when backing out of a page, or when its lifetime
                    // was ended, for example by ShowPopupAsync; otherwise it is left as it is.
                    if (isBackFromWindow || UIController.Internal.GetLifetime(historyItem.Controller).IsTerminated)
                    {
                        historyItem.HistoryDirection = UIHistoryMoveDirection.Backward;
                        // New lifetimes here are children of the signal definition, not of the
                        // window definition.
                        UIController.Internal.SetLifetime(historyItem.Controller, Lifetimes.Define(_lifetimeDefinishion.Lifetime));
                        UIController.Internal.Show(historyItem.Controller, historyItem.Data);
                        yield break;
                    }
                }
                if (historyItem.Controller is PopupContent)
                {
                    historyItem.HistoryDirection = UIHistoryMoveDirection.Backward;
                    // The panel animation is chosen when the closed entry was a popup, and the
                    // full show when it was a page.
                    if (isAnotherPopupActive)
                    {
                        StartCoroutine(Flibustiers.Client.Assets.System.Core.Game.UI.Popups.AnimShowPanel());
                    }
                    else
                    {
                        StartCoroutine(Flibustiers.Client.Assets.System.Core.Game.UI.Popups.AnimShow());
                    }
                    UIController.Internal.SetLifetime(historyItem.Controller, Lifetimes.Define(_lifetimeDefinishion.Lifetime));
                    UIController.Internal.Show(historyItem.Controller, historyItem.Data);
                    // Backing out of a page onto a popup also shows again the nearest
                    // GenericWindow below the popup, which ShowWindowAsync had hidden. The loop
                    // starts one below the top to skip the popup itself.
                    if (isBackFromWindow)
                    {
                        for (int i = _history.Count - 2; i >= 0; i--)
                        {
                            var item = _history[i];
                            if (!(item.Controller is GenericWindow))
                            {
                                continue;
                            }

                            UIController.Internal.SetLifetime(item.Controller, Lifetimes.Define(_lifetimeDefinishion.Lifetime));
                            UIController.Internal.Show(item.Controller, item.Data);
                            break;
                        }
                    }
                }
            }

            // The HUD comes back once no Page entry remains, even if popups are still open;
            // UIClosed fires only when the history is fully empty.
            if (_history.Count == 0 || !_history.Any(item => item.ShowMode == UIShowMode.Page))
            {
                ShowHud();

                if (_history.Count == 0)
                {
                    _onUIAction.Fire(UIActionKind.UIClosed, null);
                }
            }
        }

        /// <summary>
        /// countBefore is taken before waiting for the queue, so UIClosed depends on the history
        /// size at the moment of the call.
        /// </summary>
        private IEnumerator CloseAllAsync()
        {
            var countBefore = _history.Count;
            while (_queue.Count > 0)
            {
                yield return null;
            }

            if (_history.Count > 0)
            {
                // Only the top entry and the stack of popups under it get special handling. For
                // example, with [A, B, popup C, popup D], D is popped, C is dropped, page B is
                // closed and then D is closed. A is only removed by the Clear below.
                var historyItem = HistoryPop();
                if (historyItem.Controller is PopupContent)
                {
                    while (_history.Count > 0 && HistoryPeek().Controller is PopupContent)
                    {
                        //Удаляем из истории все попапы
                        HistoryPop();
                    }
                    if (_history.Count > 0)
                    {
                        CloseController(HistoryPeek().Controller);
                    }
                }
                CloseController(historyItem.Controller);
            }

            DisposeIconCache();
            _history.Clear();
            Flibustiers.Client.Assets.System.Core.Game.UI.Popups.Close();
            _windowsShell.Close();
            //Закрываем всю подписку
            _wndLifetimeDefinition.Terminate();
            _wndLifetimeDefinition = Lifetimes.Define(EternalLifetime.Instance);
            ShowHud();
            if (countBefore > 0)
            {
                _onUIAction.Fire(UIActionKind.UIClosed, null);
            }
        }

        #endregion

        #region Controllers Pool
        
        /// <summary>
        /// Сначала пытается получить из кеша, если нет - инстанцирует новый и возвращает ссылку
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="windowId"></param>
        /// <returns></returns>
        public T GetTopWindow<T>(WindowId windowId) where T : UIController
        {
            // Fetched as a TopWindow and then cast, so the result is null when the prefab is not a
            // T. The container is used only when the window is first created.
            return GetWindow<TopWindow>(windowId, _topWindowsShell.transform) as T;
        }

        private void DisposeIconCache()
        {
            if (_iconCache.Count == 0)
            {
                return;
            }
            // The locks are copied into a pooled list and the stack is cleared at once, so locks
            // pushed later are not part of this batch.
            var dps = ListPool<IDisposable>.Pop(_iconCache);
            _iconCache.Clear();
            Flibustiers.Client.Assets.System.Core.Game.Run(DelayDisposeIconCache(dps));
        }

        private IEnumerator DelayDisposeIconCache(List<IDisposable> actions)
        {
            // The locks are released one second later, and the list then goes back to the pool.
            yield return new WaitForSeconds(1f);
            
            foreach (var action in actions)
            {
                action.Dispose();
            }

            ListPool.Push<IDisposable>(actions);
        }

        private GenericWindow GetGenericWindow(WindowId windowId)
        {
            var window = GetWindow<GenericWindow>(windowId, _pagesContainer);
            // Shell and tabs are reassigned on every fetch, not only on creation.
            window.SetWindowShell(_windowsShell);
            var tabMap = _uiPrefabsConfig.WindowsIdMap[windowId];
            var tabs = GetWindowTabs(tabMap);
            window.SetTabs(tabs);
            return window;
        }

        /// <summary>
        ///     Создать и добавить окно в контенер окон
        /// </summary>
        /// <param name="windowId"></param>
        /// <param name="parentContainer"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        private T GetWindow<T>(WindowId windowId, Transform parentContainer) where T : UIController
        {
            UIController uiController;
            // A pooled instance is returned as it is, under whatever container it was created in
            // first; a failed creation returns null and is not pooled.
            if (!_windowsPool.TryGetValue(windowId, out uiController))
            {
                uiController = this.CreateController<UIController>(_uiPrefabsConfig.WindowsIdMap[windowId].Path, parentContainer);
                if (uiController == null)
                {
                    return null;
                }
                _windowsPool.Add(windowId, uiController);
            }
            
            // The cast returns null when the pooled controller is not a T.
            return uiController as T;
        }

        private UIController GetUIController(WindowId windowId)
        {
            UIController uiController;
            if (!_windowsPool.TryGetValue(windowId, out uiController))
            {
                // Same pooling as GetWindow, but always with the pages container and without a
                // cast.
                uiController = this.CreateController<UIController>(_uiPrefabsConfig.WindowsIdMap[windowId].Path, _pagesContainer);
                if (uiController == null)
                {
                    return null;
                }
                _windowsPool.Add(windowId, uiController);
            }
            
            return uiController;
        }

        private ATab[] GetWindowTabs(WindowIdMap tabMap)
        {
            // Tabs keep the order of the map; a slot is null when that tab could not be created.
            var tabs = new ATab[tabMap.Tabs.Length];
            for (var i = 0; i < tabMap.Tabs.Length; i++)
            {
                var tabType = tabMap.Tabs[i];
                var tab = GetTab(tabType);
                tabs[i] = tab;
            }
            return tabs;
        }

        /// <summary>
        ///     Создаем или возвращаем из пула таб
        /// </summary>
        /// <param name="tabId"></param>
        /// <returns></returns>
        public ATab GetTab(TabId tabId)
        {
            ATab data;
            if (!_tabsPool.TryGetValue(tabId, out data))
            {
                // Tabs are created without a parent.
                data = this.CreateController<ATab>(_uiPrefabsConfig.TabsIdMap[tabId].Path);
                if (data == null)
                {
                    Debug.LogError(string.Format("Can't find script {0} on prefab", typeof(ATab)));
                    return null;
                }
                _tabsPool.Add(tabId, data);
            }
            return data;
        }

        private T CreateController<T>(string path, Transform parent = null) where T : APropertyBindableBehaviour
        {
            // The path is relative to a Resources folder; a missing prefab is logged and null is
            // returned.
            var uiPrefab = Resources.Load<GameObject>(path);
            if (uiPrefab == null)
            {
                Debug.LogError(string.Format("Can't find prefab at path Resources/{0}", path));
                return null;
            }

            var instance = Instantiate(uiPrefab);
            if (parent != null)
            {
                // worldPositionStays is false, so the prefab keeps its local layout under the new
                // parent.
                instance.transform.SetParent(parent, false);
            }

            // Returns null when the prefab has no component of type T.
            return instance.GetComponent<T>();
        }

        private void CloseController(UIController controller, UIController nextController = null)
        {
            if (controller == null)
            {
                return;
            }

            // Closes, ends the lifetime and then releases every outstanding unload lock, not only
            // the ones taken for this controller.
            UIController.Internal.Close(controller, nextController);
            UIController.Internal.GetLifetime(controller).Terminate();
            DisposeIconCache();
            // Closing a top window does not fire the close signal.
            if (controller is TopWindow)
            {
                return;
            }

            _onClose.Fire();

            // Windows and popups are kept alive for their pools; any other controller type has its
            // game object destroyed.
            if ((controller is GenericWindow) || (controller is PopupContent))
            {
                return;
            }
            Destroy(controller.gameObject);
        }

        private void TryCloseCurrentUIController()
        {
            // With nothing open, back asks to quit through the exit popup.
            if (_history.Count == 0)
            {
                Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup(PopupId.ExitGamePopup);
            }
            else
            {
                var lastItem = _history.Last();
                lastItem.Controller.OnBackClick();
            }
        }

        #endregion

        #region Hint Controller

        public void ShowHint(string text)
        {
            _onHint.Fire(text);
        }

        public void ResetHint()
        {
            // An empty string is the reset value that hint listeners receive.
            _onHint.Fire(string.Empty);
        }

        #endregion
        
        #region History

        private class HistoryUIItem
        {
            /// <summary>
            /// Controller and Data are what BackAsync uses to show the entry again; ShowMode
            /// decides how the stack is unwound.
            /// </summary>
            public UIController Controller;
            public UIShowMode ShowMode;
            public object Data;
            public object HistoryData;	//История окна

            /// <summary>
            /// Left at the enum default when pushed and set to Backward when BackAsync shows the
            /// entry again.
            /// </summary>
            public UIHistoryMoveDirection HistoryDirection;	//Направление движения в истории
        }
        #endregion
        
        #region Pools

        private class AsyncUIPrefab<T> where T : ATab
        {
            public ResourceRequest Request;
            public WindowId TabId;
            public int TabIndex;
            public Action<T> Action;
        }
        
        #endregion
    }
}
