/*
 * Drives a "load older messages" button in the chat list. Init stores the callback and the time of
 * the message the loader stands for. A click passes that time to the callback once, then blocks
 * further clicks until SetLoadingState(false) clears the flag. State changes reach the view only
 * through the rebind calls.
 */
using Binding;
using System;

public class ChatPageLoader : APropertyBindableBehaviour
{
  private Action<long> _onClick;
  private long _lastMessageTime;

  [Bindable]
  private bool IsLoadingState { get; set; }

  public void Init(UnityEngine.Transform parenTransform, Action<long> onClick, ChatMessageContainer container)
  {
    this._onClick = onClick;
    this._lastMessageTime = container.Message.TimeUtcTicks;
    this.IsLoadingState = false;
    this.transform.SetParent(parenTransform, false);
    this.gameObject.SetActive(true);
    this.MakeBindReadyAndRebindAll();
  }

  public void InitForce()
  {
    this.IsLoadingState = false;
    this.gameObject.SetActive(true);
    this.MakeBindReadyAndRebindAll();
  }

  public void OnButtonClick()
  {
    // Stops a second request while the first is still loading.
    if (this.IsLoadingState)
      return;
    this.IsLoadingState = true;
    this.RebindAll();
    Action<long> onClick = this._onClick;
    if (onClick == null)
      return;
    onClick(this._lastMessageTime);
  }

  public void SetLoadingState(bool loading)
  {
    this.IsLoadingState = loading;
    // When loading ends, the loader moves after its parent's other children.
    if (!loading)
      this.transform.SetAsLastSibling();
    this.RebindAll();
  }

  public class PageLoaderData
  {
    public bool IsLoading;
  }
}
