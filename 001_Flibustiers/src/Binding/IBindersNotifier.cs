/*
 * Lets binders attach and detach, and reports through ReadyForBind whether binding can proceed.
 */
namespace Binding
{
  public interface IBindersNotifier
  {
    void AttachBinder( ABinder binder );
    void DetachBinder( ABinder binder );
    bool ReadyForBind { get; }
  }
}
