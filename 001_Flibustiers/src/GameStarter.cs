/*
 * Redirects startup to the first scene on the first load. It destroys itself, and if the game is
 * not yet initialised it marks it as initialised and stores the preferred first state. It then
 * deactivates every active root object of the current scene, so their scripts stop running, and
 * loads build index 0.
 */
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStarter : MonoBehaviour
{
    [SerializeField]
    private GameState _preferredState;

    private static bool _started;

    private void Awake()
    {
        Destroy(gameObject);

        if (Game.InitDone)
            return;

        Game.SetInitDone();
        Game.PreferredFirstState = _preferredState;

        DisableSceneObjects();

        SceneManager.LoadScene(0);
    }

    private void DisableSceneObjects()
    {
        foreach (
            var rootObject in FindObjectsOfType(typeof(Transform))
                .Cast<Transform>()
                .Where(t => t.parent == null)
        )
        {
            rootObject.gameObject.SetActive(false);
        }
    }
}
