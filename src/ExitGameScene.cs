/*
 * Loads the Exit scene only after Escape is pressed twice within half a second. A single press
 * fades in a hint instead. The press count and last press time carry over between frames, and a
 * coroutine drives the hint's CanvasGroup alpha through fade in, hold and fade out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ExitGameScene : MonoBehaviour {

    int clickTimes;
    float lastTimeClick;
    float clickDelay;
    public Text popUpMessage;
    CanvasGroup canvasGroup;

    void Start()
    {
        clickTimes = 0;
        lastTimeClick = 0f;
        clickDelay = 0.5f;
        canvasGroup = popUpMessage.GetComponent<CanvasGroup>();
        popUpMessage.enabled = false;
    }

    // Update is called once per frame

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Only frames where Escape goes down are counted, so holding the key counts as one
            // press.
            clickTimes++;
            if (clickTimes == 1)
            {
                lastTimeClick = Time.time;
                if (canvasGroup.alpha == 0)
                {
                    popUpMessage.enabled = true;
                    popUpMessage.text = "Press back twice to exit game";
                    StartCoroutine(LerpPopUpMessage());
                }
            }
            else if (clickTimes > 1 && Time.time - lastTimeClick < clickDelay)
            {
                clickTimes = 0;
                SceneManager.LoadScene("Exit", LoadSceneMode.Single);
            }
            else
            {
                clickTimes = 1;
                lastTimeClick = Time.time;
                if (canvasGroup.alpha == 0)
                {
                    popUpMessage.enabled = true;
                    popUpMessage.text = "Press back twice to exit game";
                    StartCoroutine(LerpPopUpMessage());
                }
            }
        }

    }

    /// <summary>
    /// Alpha rises by deltaTime each frame, so each fade takes about one second, and the whole hint
    /// lasts about three seconds with the hold.
    /// </summary>
    System.Collections.IEnumerator LerpPopUpMessage()
    {
        while (canvasGroup.alpha < 1)
        {
            canvasGroup.alpha += Time.deltaTime / 1f;
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        while (canvasGroup.alpha > 0)
        {
            canvasGroup.alpha -= Time.deltaTime / 1f;
            yield return null;
        }
        // Disabling the text after alpha reaches 0 lets the next single press start a fresh fade.
        popUpMessage.enabled = false;
    }
}
