/*
 * Holds an inspector-editable array of actions and runs them in array order when fired.
 */
using System;
using UnityEngine;

namespace Utils.Behaviours
{
  [Serializable]
  public class ActionBehaviourEvent
  {
    [SerializeField]
    private ActionBehaviour[] _actions = new ActionBehaviour[0];

    public ActionBehaviour[] Actions
    { get { return _actions; } }

    public bool Remove(ActionBehaviour value)
    {
      var i = Array.IndexOf(_actions, value);
      if (i != -1)
      {
        // Shifts later entries down over the first match, then shrinks the array by one; removing
        // b from [a, b, c] gives [a, c].
        for (; i < _actions.Length - 1; ++i)
          _actions[i] = _actions[i + 1];

        Array.Resize(ref _actions, _actions.Length - 1);

        return true;
      }

      return false;
    }

    public void Add(ActionBehaviour value)
    {
      // Grows the array by one and appends, so actions run in the order they were added.
      Array.Resize(ref _actions, _actions.Length + 1);
      _actions[_actions.Length - 1] = value;
    }

    public void Fire()
    {
      foreach (var action in _actions)
        action.Execute();
    }
  }
}
