/*
 * Opens the Settings scene only when this object is clicked twice within half a second. A single
 * click fades in a hint instead. The click count and last click time carry over between clicks,
 * and a coroutine fades the hint's CanvasGroup in and out.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class DoubleTouchCheckSettings : MonoBehaviour, IPointerClickHandler
{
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
        // A CanvasGroup is required on the hint object, because its alpha, not the Text, drives
        // the fade.
        canvasGroup = popUpMessage.GetComponent<CanvasGroup>();
        popUpMessage.enabled = false;
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        clickTimes++;
        if (clickTimes == 1)
        {
            lastTimeClick = Time.time;
            // The fade starts only at alpha 0, so a second coroutine never runs while the hint is
            // still showing.
            if (canvasGroup.alpha == 0)
            {
                popUpMessage.enabled = true;
                popUpMessage.text = "Press twice to open settings";
                StartCoroutine(LerpPopUpMessage());
            }
        }
        else if (clickTimes > 1 && Time.time - lastTimeClick < clickDelay)
        {
            // For example, clicks at 2.0 s and 2.3 s are 0.3 s apart, under 0.5, so Settings
            // loads; at 2.0 s and 2.7 s the else branch treats 2.7 as a new first click.
            clickTimes = 0;
            pointerEventData.selectedObject.GetComponentInParent<MenuController>().LoadScene("Settings");
        }
        else
        {
            clickTimes = 1;
            lastTimeClick = Time.time;
            if (canvasGroup.alpha == 0)
            {
                popUpMessage.enabled = true;
                popUpMessage.text = "Press twice to open settings";
                StartCoroutine(LerpPopUpMessage());
            }
        }

    }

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
        popUpMessage.enabled = false;
    }

}
