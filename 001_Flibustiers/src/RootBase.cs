/*
 * Base for scene root objects that switch a list of root GameObjects on and off and can unload
 * their own scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RootBase : MonoBehaviour
{
    public Canvas Hud;
    public Camera MainCamera;
    [SerializeField]
    private GameObject[] _roots;

    /// <summary>
    /// Returns the component on a new GameObject named rootName, which is deactivated right after
    /// the component is added.
    /// </summary>
    public static T CreateRoot<T>(string rootName) where T : RootBase
    {
        var child = new GameObject(rootName);
        var root = child.AddComponent<T>();
        child.SetActive(false);
        
        return root;
    }

    protected virtual void Awake()
    {
        if (_roots == null)
            _roots = new GameObject[0];
    }

    public void Activate()
    {
        // Only a plain RootBase switches its own object; subclasses switch only the listed roots.
        if (GetType() == typeof(RootBase))
            gameObject.SetActive(true);
        
        if (_roots == null)
            return;

        foreach (var root in _roots)
        {
            root.SetActive(true);
        }
    }

    public void Deactivate()
    {
        if (GetType() == typeof(RootBase))
            gameObject.SetActive(false);

        if (_roots == null)
            return;
        
        foreach (var root in _roots)
        {
            root.SetActive(false);
        }
    }

    public void Unload()
    {
        Deactivate();
        // The unload is not awaited here, whereas UnloadAsync yields until it completes.
        SceneManager.UnloadSceneAsync(gameObject.scene);
    }

    public IEnumerator UnloadAsync()
    {
        Deactivate();
        yield return SceneManager.UnloadSceneAsync(gameObject.scene);
    }

    protected void AddChild(GameObject child)
    {
        if (child != null)
        {
            if (_roots == null)
                _roots = new GameObject[0];

            // The array grows by one per call, and null children are ignored.
            Array.Resize(ref _roots, _roots.Length + 1);
            _roots[_roots.Length - 1] = child;
        }
    }
}
