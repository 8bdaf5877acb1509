/*
 * Tints a city's banner renderers and shows or hides them. Awake collects each renderer's
 * material, Color writes to those materials, and Enable switches the renderers' game objects only
 * when the value changes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Map.View.Components {
  public class MapViewCityBannerComponent : MonoBehaviour {
    public MeshRenderer[] Renderers;

    private Color _color  = Color.blue;
    /// <summary>
    /// Starts true without touching the objects, so setting Enable to true first does nothing even
    /// if they are inactive.
    /// </summary>
    private bool  _enable = true;
    private bool  _colorSet;

    public Color Color {
      get { return _color; }
      set {
        _color = value;
        _colorSet = true;
        // Has effect only after Awake has filled _materials; before that the color is stored and Awake applies it.
        foreach ( var material in _materials ) {
          material.color = value;
        }
      }
    }

    public bool Enable {
      get { return _enable; }
      set {
        if ( _enable != value ) {
          _enable = value;
          foreach ( var meshRenderer in Renderers ) {
            meshRenderer.gameObject.SetActive( value );
          }
        }
      }
    }

    /// <summary>
    /// Empty until Awake, which is why Color relies on _colorSet for early assignments.
    /// </summary>
    private readonly List<Material> _materials = new List<Material>();

    private void Awake() {
      foreach ( var meshRenderer in Renderers ) {
        _materials.Add( meshRenderer.material );
        // Applies a color that was assigned before Awake ran.
        if ( _colorSet ) {
          meshRenderer.material.color = _color;
        }
      }
    }
  }
}
