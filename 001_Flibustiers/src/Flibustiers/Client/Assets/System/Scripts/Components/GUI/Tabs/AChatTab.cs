/*
 * Base for chat tabs that spawn one widget per message into the items container. Subclasses supply
 * the message source, the change subscription, the widget filling and the post call. On activation
 * the tab spawns widgets for messages it has not yet cached, subscribes to live messages and binds
 * the input state; _itemsCache records which messages have been shown. Sending normalizes and
 * censors the text, blocks sending while the post runs and clears the text only on success. The
 * tab also appends player names and map coordinates to the input and computes the Android
 * on-screen keyboard height.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityTools.Threading;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
	public abstract class AChatTab<TItem, TData> : AnItemsTab where TItem : MonoBehaviour
	{
		// Keyboard frame for auto top resizing
		[SerializeField]
		LayoutElement KeyboardFrame;

		[SerializeField]
		private InputField _inputField;

		[SerializeField]
		private TItem _itemPrefab;

		[SerializeField]
		private TItem _itemPrefabMy;

		[SerializeField]
		private GenericBindableWidget _breakLine;

		#region Bindable properties

		private string _messageText = string.Empty;

		[Bindable]
		protected string MessageText
		{
			get { return _messageText; }
			set
			{
				_messageText = value;
				RaisePropertyChanged("MessageText");
			}
		}

		[Bindable]
		protected bool SendEnable { get; set; }
		#endregion

		protected List<TData> _itemsCache = new List<TData>();

		protected override void ActivateCore(object data)
		{
			// Assigned without raising a change; MakeBindReadyAndRebindAll below picks it up.
			SendEnable = true;
			FillItemsDelta();
			SubscribeToChatChanged(Lifetime);
			MakeBindReadyAndRebindAll();
			UserMenuContent.OnCopyName = OnCopyPlayerName;

			CanvasScaler _scaler = GetComponentInParent<CanvasScaler>();
		}

		protected virtual void OnChatChanged(TData message)
		{
			// Only the cache is guarded against duplicates; a widget is spawned for every
			// notification.
			if (!_itemsCache.Contains(message))
			{
				_itemsCache.Add(message);
			}

			TItem item = this.SpawnWidget(_itemsContainer, GetPrefab(message));
			OnItemFilled(item, message);
			RebindAll();
		}

		protected virtual void OnCopyPlayerName(string playerName)
		{
			// Pads the name with a space on each side so it does not merge with the surrounding
			// text.
			_inputField.text += string.Format(" {0} ", playerName);
		}

		private TItem GetPrefab(TData item)
		{
			if (item is ChatMessageEntry)
			{
				var message = item as ChatMessageEntry;
				// Own messages use _itemPrefabMy when one is assigned; every other case, including
				// data that is not a ChatMessageEntry, uses _itemPrefab.
				if (Game.State.IsPlayer(message.UserId) && _itemPrefabMy != null)
				{
					return _itemPrefabMy;
				}
			}
			return _itemPrefab;
		}

		protected abstract void SubscribeToChatChanged(Lifetime lifetime);

		private void FillItemsDelta()
		{
			var delta = GetChatDelta();
			foreach (var item in delta)
			{
				var widget = this.SpawnWidget(_itemsContainer, GetPrefab(item));
				OnItemFilled(widget, item);
			}
		}

		protected List<TData> GetChatDelta()
		{
			// First fill: every current message is cached and the cache list itself is returned,
			// so a widget is spawned for every message.
			if (_itemsCache.Count() == 0)
			{
				_itemsCache.AddRange(GetChatMessages());
				return _itemsCache;
			}

			TData lastMessage = _itemsCache.Last();
			var currentMessageList = GetChatMessages().ToList();
			int messageIndex = currentMessageList.IndexOf(lastMessage);
			// The delta is decided by counts alone: with 10 cached and 13 current, GetRange(10, 3)
			// returns the last three, which are then appended to the cache. If the source has not
			// grown, an empty list is returned.
			if (_itemsCache.Count < currentMessageList.Count)
			{
				// fill new messages
				int itemsToInsert = currentMessageList.Count - _itemsCache.Count;
				var itemsDelta = currentMessageList.GetRange(currentMessageList.Count - itemsToInsert, itemsToInsert);
				_itemsCache.AddRange(itemsDelta);

				return itemsDelta;
			}

			return new List<TData>();
		}

		protected abstract IEnumerable<TData> GetChatMessages();
		protected abstract void OnItemFilled(TItem _item, TData message);

		public void SendChatMessage()
		{
			// Text that ChatUtils.MessageIsEmpty rejects is cleared, and nothing is posted.
			if (ChatUtils.MessageIsEmpty(MessageText))
			{
				MessageText = string.Empty;
				RaisePropertyChanged("MessageText");

				return;
			}

			// Blocks repeated sends until the post completes, succeeded or failed.
			SendEnable = false;
			RaisePropertyChanged("SendEnable");

			// Normalization runs before censoring, so the censor sees the normalized text.
			var normalizedMessage = ChatUtils.NormalizeMessage(MessageText);
			normalizedMessage = ChatUtils.WordsCensor(normalizedMessage);

			PostChatMessage(normalizedMessage).Then(req =>
			{
				MessageText = string.Empty;
				SendEnable = true;
				RebindAll();
			}, ex =>
			{
				// On failure only sending is re-enabled, and the typed text is kept.
				SendEnable = true;
				RebindAll();
			});
		}

		protected abstract IUnityTask<BoolAck> PostChatMessage(string message);

		public float GetKeyboardSize()
		{
			CanvasScaler scaler = GetComponentInParent<CanvasScaler>();

			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				using (AndroidJavaObject player = activity.Get<AndroidJavaObject>("mUnityPlayer"))
				using (AndroidJavaObject View = player.Call<AndroidJavaObject>("getView"))
				using (var Rct = new AndroidJavaObject("android.graphics.Rect"))
				{
					View.Call("getWindowVisibleDisplayFrame", Rct);
					// The keyboard height is the screen height minus the visible window frame,
					// divided by the canvas scale factor to get canvas units; e.g. screen 1920,
					// visible 1200 and scale 2 give 360. This works only through Android JNI
					// calls.
					return (Screen.height - Rct.Call<int>("height")) / scaler.scaleFactor;
				}
			}
		}

		public void AddMarker()
		{
			Game.UI.GetTab<Kingdom_MarkersTab>(WindowId.Markers).OpenForSelect(OnSelectLOcation);
		}

		public void OnSelectLOcation(Point location)
		{
			// Appends the coordinates as "x:y" with no separator before them, e.g. a point (12,
			// 40) adds "12:40".
			_inputField.text += string.Format("{0}:{1}", location.x, location.y);
		}
	}
}
