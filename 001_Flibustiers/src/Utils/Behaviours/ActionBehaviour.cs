/*
 * Base for small components that apply one fixed change when Execute is called: activating or
 * deactivating one or more objects, or enabling or disabling one or more behaviours, according to
 * the configured Value. The targets are set in the inspector, and calling Execute again just
 * applies the same value again.
 */
using UnityEngine;

namespace Utils.Behaviours
{
  public abstract class ActionBehaviour : MonoBehaviour
  {
    public abstract void Execute();
  }

  public class ActionSetActiveBehaviour : ActionBehaviour
  {
    public GameObject Target;
    public bool       Value;

    public override void Execute()
    { Target.SetActive(Value); }
  }

  public class ActionSetMultiActiveBehaviour : ActionBehaviour
  {
    public GameObject[] Targets;
    public bool         Value;

    public override void Execute()
    {
      foreach (var target in Targets)
        target.SetActive(Value);
    }
  }

  public class ActionEnableBehaviour : ActionBehaviour
  {
    public MonoBehaviour  Behaviour;
    public bool           Value;

    public override void Execute()
    { Behaviour.enabled = Value; }
  }

  public class ActionSetMultiEnableBehaviour : ActionBehaviour
  {
    public MonoBehaviour[]  Targets;
    public bool             Value;

    public override void Execute()
    {
      foreach (var target in Targets)
        target.enabled = Value;
    }
  }
}
