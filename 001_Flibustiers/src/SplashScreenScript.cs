/*
 * After Awake, waits the serialized delay in scaled seconds, then loads the Scene_Login scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenScript : MonoBehaviour
{
    [SerializeField]
    private float _delay;

    void Awake()
    {
        StartCoroutine(WaitAndRun(_delay));
    }

    IEnumerator WaitAndRun(float delay)
    {
        yield return new WaitForSeconds(delay);       

        SceneManager.LoadScene("Scene_Login");
    }
}
