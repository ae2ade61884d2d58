/*
 * Button handlers that quit the app or load a scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class startMenu : MonoBehaviour
{
    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Time.timeScale is global and survives scene loads, so it is reset to 1 here to undo a pause
    /// or win freeze.
    /// </summary>
    public void TwoPlayerGame()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("TwoPlayerGame");
    }
    public void OnePlayerGame()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("OnePlayerGame");
    }

    public void Return2startMenu()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("opening_scene");
    }
}
