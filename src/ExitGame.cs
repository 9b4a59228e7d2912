/*
 * Handles the Escape key each frame: StartMenu goes to Exit, Settings returns to
 * SettingsManager.Instance.lastScene, and every other scene goes to StartMenu, each replacing all
 * loaded scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitGame : MonoBehaviour {

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log(SceneManager.GetActiveScene().name);
            if (SceneManager.GetActiveScene().name == "StartMenu")
            {
                SceneManager.LoadScene("Exit", LoadSceneMode.Single);
            }
            else if (SceneManager.GetActiveScene().name == "Settings")
            {
                SceneManager.LoadScene(SettingsManager.Instance.lastScene, LoadSceneMode.Single);
            }
            else
            {
                SceneManager.LoadScene("StartMenu", LoadSceneMode.Single);
            }
        }
    }
}
