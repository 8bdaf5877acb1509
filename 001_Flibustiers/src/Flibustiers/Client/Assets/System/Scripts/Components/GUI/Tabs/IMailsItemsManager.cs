/*
 * Mail list selection contract: per-item and check-all flags, list count, a checked-count string,
 * whether marking read or removing is allowed, and the MarkAsRead, Remove and Cancel actions.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
  public interface IMailsItemsManager
  {
    bool ShowBottomPanel { get; set; }
    bool CheckAll { get; set; }
    int CountInList { get; }
    string CheckedCount { get; }
    bool CanMarkAsRead { get; }
    bool CanRemove { get; }
    void OnCheckChange(object target, bool isChecked);
    bool ItemIsChecked(object target);
    void SetCheckedAll(bool chackAll);
    void MarkAsRead();
    void Remove();
    void Cancel();
  }
}
