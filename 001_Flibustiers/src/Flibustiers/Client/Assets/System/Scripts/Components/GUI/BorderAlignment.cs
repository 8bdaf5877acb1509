/*
 * Four sides a GUI element can align to: left, right, top, bottom.
 */
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public enum BorderAlignment
  {
    Left,
    Right,
    Top,
    Bottom
  }
}
