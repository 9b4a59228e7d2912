/*
 * Keeps the game's settings in one instance that survives scene loads. On first creation it fills
 * them from PlayerPrefs, or on the very first run from defaults that it also saves. Other scripts
 * read and write them through SettingsManager.Instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SettingsManager : MonoBehaviour
{
    public static SettingsManager Instance { get; set; }

    public float balloonSpeed { get; set;}
    public float balloonSize { get; set; }
    public float music { get; set; }
    public float sounds { get; set; }
    public string quizChoice { get; set; }
    public string funLearn { get; set; }
    public string lastScene { get; set;}
    public int gameLocked { get; set; }


    private void Awake()
    {
        // Any later copy, such as one in a scene that is loaded again, destroys itself, so
        // Instance stays the first one.
        if (Instance == null)
        {
            Instance = this;

            DontDestroyOnLoad(gameObject);

            // Keep track of the last scene
            lastScene = "StartMenu";

            // Create if not exists first time the apk is downloaded and run
            if (PlayerPrefs.HasKey("balloonSpeedP"))
            {
                // Only balloonSpeedP is checked; the other keys are read on the basis that the
                // else branch always writes all of them together.
                balloonSpeed = PlayerPrefs.GetFloat("balloonSpeedP");
                balloonSize = PlayerPrefs.GetFloat("balloonSizeP");
                music = PlayerPrefs.GetFloat("musicP");
                sounds = PlayerPrefs.GetFloat("soundsP");
                quizChoice = PlayerPrefs.GetString("quizChoiceP");
                funLearn = PlayerPrefs.GetString("funLearnP");
                gameLocked = PlayerPrefs.GetInt("gameLockedP");
            }
            else
            {
                PlayerPrefs.SetFloat("balloonSpeedP", 2.0f);
                PlayerPrefs.SetFloat("balloonSizeP", 2.0f);
                PlayerPrefs.SetFloat("musicP", 1.0f);
                PlayerPrefs.SetFloat("soundsP", 1.0f);
                PlayerPrefs.SetString("quizChoiceP", "Farm");
                PlayerPrefs.SetString("funLearnP", "Peekaboo");
                // 1 means locked: only Farm can be chosen until a rewarded video finishes.
                PlayerPrefs.SetInt("gameLockedP", 1);

                balloonSpeed = 2.0f;
                balloonSize = 2.0f;
                music = 1.0f;
                sounds = 1.0f;
                quizChoice = "Farm";
                funLearn = "Peekaboo";
                gameLocked = 1;
            }

    } else
        {
            Destroy(gameObject);
        }
    }
}
