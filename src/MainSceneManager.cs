/*
 * Drives the habitat-selection screen. On start it records this scene as the last one visited,
 * scales the music volume by the saved setting, and shows locked or unlocked art on four scene
 * buttons according to the shared lock flag. LoadScene lets Farm, Quiz and StartMenu through at
 * any time, but while the flag is set it opens the addition puzzle with nine answer handlers. A
 * correct answer opens a confirmation panel whose yes action shows a rewarded video. A finished
 * video clears the lock in saved preferences and in the shared settings, then reloads MainScene so
 * the buttons redraw unlocked.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MainSceneManager : MonoBehaviour
{

    /// <summary>
    /// Sprite pairs assigned in the Inspector. Start picks one sprite from each pair for the four
    /// habitat buttons, based on the lock flag.
    /// </summary>
    public Sprite polarUnlock, polarLock, safariUnlock, safariLock, jungleUnlock, jungleLock, forestUnlock, forestLock; 
    private ChildLockManager modalChildLock;

    /// <summary>
    /// Handlers for the nine answer buttons of the addition puzzle. They are made once in Awake and
    /// passed together to the child lock panel whenever LoadScene needs it.
    /// </summary>
    private UnityAction myOneAction;
    private UnityAction myTwoAction;
    private UnityAction myThreeAction;
    private UnityAction myFourAction;
    private UnityAction myFiveAction;
    private UnityAction mySixAction;
    private UnityAction mySevenAction;
    private UnityAction myEightAction;
    private UnityAction myNineAction;

    /// <summary>
    /// Image components of the four habitat buttons, found by tag in Start.
    /// </summary>
    private Image polarImage, forestImage, jungleImage, safariImage;

    private ModalPanel modalPanel;
    //register a listener for the new Action
    private UnityAction myYesAction;

    public AudioSource source;

    public Text popUpMessage;
    /// <summary>
    /// The alpha of this group drives the popup fade. Zero is also treated as "no message showing",
    /// and that gates the error popups.
    /// </summary>
    private CanvasGroup canvasGroup;

    void Awake()
    {
        Application.targetFrameRate = 60;

        // Both panels and all delegates are fetched in Awake, so they exist before any button
        // press can reach LoadScene.
        modalPanel = ModalPanel.Instance();
        myYesAction = new UnityAction(YesFunction);

        modalChildLock = ChildLockManager.Instance();
        myOneAction = new UnityAction(OneFunction);
        myTwoAction = new UnityAction(TwoFunction);
        myThreeAction = new UnityAction(ThreeFunction);
        myFourAction = new UnityAction(FourFunction);
        myFiveAction = new UnityAction(FiveFunction);
        mySixAction = new UnityAction(SixFunction);
        mySevenAction = new UnityAction(SevenFunction);
        myEightAction = new UnityAction(EightFunction);
        myNineAction = new UnityAction(NineFunction);


        // popUpMessage must carry a CanvasGroup on the same object. The text starts hidden and is
        // enabled only while a message is shown.
        canvasGroup = popUpMessage.GetComponent<CanvasGroup>();
        popUpMessage.enabled = false;
    }

    // Use this for initialization
    void Start()
    {
        // Stored so other scenes can tell where the player came from: the LastScene back target in
        // MenuController and the Quiz check in the pop scripts.
        SettingsManager.Instance.lastScene = SceneManager.GetActiveScene().name;
        // Multiplies the Inspector volume by the saved music level. For example, a music setting
        // of 0.5 turns an Inspector volume of 0.8 into 0.4.
        source.volume = source.volume * SettingsManager.Instance.music;
        
        //get the images out of the buttons
        polarImage = GameObject.FindWithTag("PolarSceneButton").GetComponent<Image>();
        forestImage = GameObject.FindWithTag("ForestSceneButton").GetComponent<Image>();
        jungleImage = GameObject.FindWithTag("JungleSceneButton").GetComponent<Image>();
        safariImage = GameObject.FindWithTag("SafariSceneButton").GetComponent<Image>();

        //make them locked or not
        if (SettingsManager.Instance.gameLocked == 1)
        {
            polarImage.sprite = polarLock;
            forestImage.sprite = forestLock;
            jungleImage.sprite = jungleLock;
            safariImage.sprite = safariLock;
        }
        else
        {
            polarImage.sprite = polarUnlock;
            forestImage.sprite = forestUnlock;
            jungleImage.sprite = jungleUnlock;
            safariImage.sprite = safariUnlock;
        }
    }
    
    public void LoadScene(string sceneName)
    {
        GC.Collect();

        //check if it is locked
        if (sceneName != "Farm" && sceneName != "Quiz" && sceneName != "StartMenu" && SettingsManager.Instance.gameLocked == 1)
        {
            modalChildLock.Choice(myOneAction, myTwoAction, myThreeAction, myFourAction, myFiveAction, mySixAction, mySevenAction, myEightAction, myNineAction);
        }
        else //if not load scene
        {
            SceneManager.LoadScene(sceneName);
        }
    }
    
    /// <summary>
    /// Handler for the answer 1; the other eight differ only in the digit. The sum of the two
    /// puzzle numbers is compared with the digit, so 3 + 4 passes only in SevenFunction. A match
    /// opens the confirm panel with the ad action. The puzzle panel closes either way, so a wrong
    /// answer simply dismisses it.
    /// </summary>
    void OneFunction()
    {
        if (modalChildLock.numberLeft + modalChildLock.numberRight == 1)
        {
            modalPanel.Choice(myYesAction); 
        } 

        modalChildLock.ClosePanel();
    }

    void TwoFunction()
    {
        if (modalChildLock.numberLeft + modalChildLock.numberRight == 2)
        {
            modalPanel.Choice(myYesAction);
        }

        modalChildLock.ClosePanel();
    }

    void ThreeFunction()
    {

        if (modalChildLock.numberLeft + modalChildLock.numberRight == 3)
        {
            modalPanel.Choice(myYesAction);
        }

        modalChildLock.ClosePanel();
    }

    void FourFunction()
    {

        if (modalChildLock.numberLeft + modalChildLock.numberRight == 4)
        {
            modalPanel.Choice(myYesAction);
        }

        modalChildLock.ClosePanel();
    }

    void FiveFunction()
    {

        if (modalChildLock.numberLeft + modalChildLock.numberRight == 5)
        {
            modalPanel.Choice(myYesAction);
        }

        modalChildLock.ClosePanel();
    }

    void SixFunction()
    {
        if (modalChildLock.numberLeft + modalChildLock.numberRight == 6)
        {
            modalPanel.Choice(myYesAction);
        }

        modalChildLock.ClosePanel();
    }

    void SevenFunction()
    {
        if (modalChildLock.numberLeft + modalChildLock.numberRight == 7)
        {
            modalPanel.Choice(myYesAction);
        }

        modalChildLock.ClosePanel();
    }

    void EightFunction()
    {

        if (modalChildLock.numberLeft + modalChildLock.numberRight == 8)
        {
            modalPanel.Choice(myYesAction);
        }

        modalChildLock.ClosePanel();
    }

    void NineFunction()
    {

        if (modalChildLock.numberLeft + modalChildLock.numberRight == 9)
        {
            modalPanel.Choice(myYesAction);
        }

        modalChildLock.ClosePanel();
    }

    /// <summary>
    /// Starts the waiting coroutine first, which puts up "Video loading..." at once, then shows the
    /// ad right away if the rewardedVideo placement is ready, else puts the no-video message in its
    /// place unless a message was showing before. The outcome arrives in AdCallbackhandler through
    /// options.
    /// </summary>
    void YesFunction()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        bool messageHidden = canvasGroup.alpha == 0;
        StartCoroutine(CheckIfReady());

        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", options);
        }
        else if (messageHidden)
        {
            popUpMessage.enabled = true;
            popUpMessage.text = "No available video. Please check your internet connection and try again.";
            StartCoroutine(LerpPopUpMessage());
        }


    }

    /// <summary>
    /// Keeps the loading message up while the placement is not ready, for at most 10 seconds of
    /// frame time, then hides it. It only polls and never shows the ad itself.
    /// </summary>
    IEnumerator CheckIfReady()
    {
        float passedTime = 0f;
        float totalTime = 10f;
        canvasGroup.alpha = 1;
        popUpMessage.enabled = true;
        popUpMessage.text = "Video loading...";

        while (!Advertisement.IsReady("rewardedVideo") && passedTime < totalTime)
        {
            // Accumulates frame time, so at 60 frames per second the loop gives up after about 600
            // frames.
            passedTime += Time.deltaTime;
            yield return null;
        }

        canvasGroup.alpha = 0;
        popUpMessage.enabled = false;
        yield return null;
    }

    /// <summary>
    /// Only a finished video unlocks the scenes. The lock is saved as 0 under gameLockedP so it
    /// persists, then copied into the live settings. MainScene is reloaded so Start swaps in the
    /// unlocked sprites. A skipped video changes nothing.
    /// </summary>
    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                PlayerPrefs.SetInt("gameLockedP", 0);
                SettingsManager.Instance.gameLocked = 0;

                SceneManager.LoadScene("MainScene");
                break;

            case ShowResult.Skipped:
                break;

            case ShowResult.Failed:
                // The alpha check keeps a second fade from starting on top of one already in
                // progress.
                if (canvasGroup.alpha == 0)
                {
                    popUpMessage.enabled = true;
                    popUpMessage.text = "An error occurred, please try again later.";
                    StartCoroutine(LerpPopUpMessage());
                }
                break;
        }
    }


    /// <summary>
    /// Fades the popup in, holds it, and fades it out. Alpha rises by frame time, so from 0 it
    /// reaches 1 in about one second. It holds for one second, then falls back over about one
    /// second before the text is disabled.
    /// </summary>
    IEnumerator LerpPopUpMessage()
    {
        while (canvasGroup.alpha < 1f)
        {
            canvasGroup.alpha += Time.deltaTime / 1f;
            yield return null;
        }

        yield return new WaitForSeconds(1f);
        while (canvasGroup.alpha > 0f)
        {
            canvasGroup.alpha -= Time.deltaTime / 1f;
            yield return null;
        }
        popUpMessage.enabled = false;
    }
}
