/*
 * Loads the scene named Main when StartGame is called.
 */
using UnityEngine;

public class StartManager : MonoBehaviour
{
    public void StartGame() {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
    }
}
