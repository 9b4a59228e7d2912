/*
 * Drives the settings screen: on Start it copies every value from SettingsManager.Instance into
 * the sliders and toggle images, and each UI callback then writes the new value back to
 * SettingsManager.Instance and to PlayerPrefs and refreshes the matching sprite or handle scale.
 * Choice buttons for the fun-and-learn mode and the quiz category switch the old choice's image
 * off and the new one's on, so a stored string must match a case label for its image to light.
 * While SettingsManager.Instance.gameLocked is nonzero, picking any category but Farm goes through
 * modalPanel.Choice with YesFunction, which plays a Unity Ads rewarded video whose Finished result
 * clears the lock. The loading, no-video and error messages all share popUpMessage and its
 * CanvasGroup alpha.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    //** Settings **//

    // Balloon Speed Slider
    private Slider balloonSpeedSlider;
    private RectTransform balloonSpeedHandle;
    /// <summary>
    /// Scales a slider handle by half the slider value; for a value of 2 the handle's x and y scale
    /// become 1.
    /// </summary>
    private float multiplierHandle = 0.5f;

    // Balloon Size Slider
    private Slider balloonSizeSlider;
    private RectTransform balloonSizeHandle;

    // Music
    private Slider musicSlider;
    private Image musicHandle;
    public Sprite musicHandleOn;
    public Sprite musicHandleOff;

    // Sounds
    private Slider soundsSlider;
    private Image soundsHandle;
    public Sprite soundsHandleOn;
    public Sprite soundsHandleOff;

    // Quiz Categories
    private Image quizSafari;
    private Image quizPolar;
    private Image quizFarm;
    private Image quizJungle;
    private Image quizForest;
    public Sprite quizSafariOn;
    public Sprite quizSafariOff;
    public Sprite quizPolarOn;
    public Sprite quizPolarOff;
    public Sprite quizFarmOn;
    public Sprite quizFarmOff;
    public Sprite quizJungleOn;
    public Sprite quizJungleOff;
    public Sprite quizForestOn;
    public Sprite quizForestOff;

    // Fun And Learn
    private Image peekaboo;
    private Image animalName;
    public Sprite peekabooOn;
    public Sprite peekabooOff;
    public Sprite animalNameOn;
    public Sprite animalNameOff;

    /// <summary>
    /// Runs before Start, so myYesAction is bound before any quiz button can reach QuizCategories;
    /// popUpMessage must be assigned in the scene, as its CanvasGroup is fetched here.
    /// </summary>
    private void Awake()
    {
        modalPanel = ModalPanel.Instance();
        myYesAction = YesFunction;

        canvasGroup = popUpMessage.GetComponent<CanvasGroup>();
        popUpMessage.enabled = true;
    }

    /// <summary>
    /// Needs SettingsManager.Instance to exist and a GameObject for every tag looked up below;
    /// FindWithTag returns null for a missing tag, and the chained GetComponent would then throw.
    /// The music level scales whatever volume the AudioSource already has, so 0 mutes it and 1
    /// leaves it as is.
    /// </summary>
    private void Start()
    {
        // Apply volume
        source.volume *= SettingsManager.Instance.music;

        // Load values
        balloonSpeedSlider = GameObject.FindWithTag("BalloonSpeedSlider").GetComponent<Slider>();
        balloonSpeedHandle = GameObject.FindWithTag("BalloonSpeedHandle").GetComponent<RectTransform>();
        balloonSpeedSlider.value = SettingsManager.Instance.balloonSpeed;
        balloonSpeedHandle.localScale = new Vector3(multiplierHandle * SettingsManager.Instance.balloonSpeed, multiplierHandle * SettingsManager.Instance.balloonSpeed, balloonSpeedHandle.localScale.z);

        balloonSizeSlider = GameObject.FindWithTag("BalloonSizeSlider").GetComponent<Slider>();
        balloonSizeHandle = GameObject.FindWithTag("BalloonSizeHandle").GetComponent<RectTransform>();
        balloonSizeSlider.value = SettingsManager.Instance.balloonSize;
        balloonSizeHandle.localScale = new Vector3(multiplierHandle * SettingsManager.Instance.balloonSize, multiplierHandle * SettingsManager.Instance.balloonSize, balloonSizeHandle.localScale.z);

        musicSlider = GameObject.FindWithTag("MusicSlider").GetComponent<Slider>();
        musicHandle = GameObject.FindWithTag("MusicHandle").GetComponent<Image>();
        musicSlider.value = SettingsManager.Instance.music;
        // Exact comparison with 1: any other slider value, fractions included, shows the off
        // sprite.
        if (SettingsManager.Instance.music == 1) musicHandle.sprite = musicHandleOn;
        else musicHandle.sprite = musicHandleOff;

        soundsSlider = GameObject.FindWithTag("SoundsSlider").GetComponent<Slider>();
        soundsHandle = GameObject.FindWithTag("SoundsHandle").GetComponent<Image>();
        soundsSlider.value = SettingsManager.Instance.sounds;
        if (SettingsManager.Instance.sounds == 1) soundsHandle.sprite = soundsHandleOn;
        else soundsHandle.sprite = soundsHandleOff;

        peekaboo = GameObject.FindWithTag("Peekaboo").GetComponent<Image>();
        animalName = GameObject.FindWithTag("AnimalName").GetComponent<Image>();
        // Only the saved choice is switched on; the other image keeps the sprite it has in the
        // scene, and an unknown string lights neither.
        switch (SettingsManager.Instance.funLearn)
        {
            case "Peekaboo":
                peekaboo.sprite = peekabooOn;
                break;

            case "AnimalName":
                animalName.sprite = animalNameOn;
                break;

            default:
                break;
        }

        quizSafari = GameObject.FindWithTag("Safari").GetComponent<Image>();
        quizPolar = GameObject.FindWithTag("Polar").GetComponent<Image>();
        quizJungle = GameObject.FindWithTag("Jungle").GetComponent<Image>();
        quizForest = GameObject.FindWithTag("Forest").GetComponent<Image>();
        quizFarm = GameObject.FindWithTag("Farm").GetComponent<Image>();
        // On a first run this is "Farm", the default written by SettingsManager.
        switch (SettingsManager.Instance.quizChoice)
        {
            case "Safari":
                quizSafari.sprite = quizSafariOn;
                break;

            case "Polar":
                quizPolar.sprite = quizPolarOn;
                break;

            case "Jungle":
                quizJungle.sprite = quizJungleOn;
                break;

            case "Forest":
                quizForest.sprite = quizForestOn;
                break;

            case "Farm":
                quizFarm.sprite = quizFarmOn;
                break;

            default:
                break;
        }
    }

    // Adjust Balloon Speed
    public void AdjustBalloonSpeed(float newBalloonSpeed)
    {
        // Receives the slider's new value; it is kept in memory and under balloonSpeedP, which
        // SettingsManager reads back at the next launch.
        SettingsManager.Instance.balloonSpeed = newBalloonSpeed;
        PlayerPrefs.SetFloat("balloonSpeedP", newBalloonSpeed);
        balloonSpeedHandle.localScale = new Vector3(multiplierHandle * SettingsManager.Instance.balloonSpeed, multiplierHandle * SettingsManager.Instance.balloonSpeed, balloonSpeedHandle.localScale.z);
    }

    // Adjust Balloon Size
    public void AdjustBalloonSize(float newBalloonSize)
    {
        // Same flow as AdjustBalloonSpeed, stored under balloonSizeP.
        SettingsManager.Instance.balloonSize = newBalloonSize;
        PlayerPrefs.SetFloat("balloonSizeP", newBalloonSize);
        balloonSizeHandle.localScale = new Vector3(multiplierHandle * SettingsManager.Instance.balloonSize, multiplierHandle * SettingsManager.Instance.balloonSize, balloonSizeHandle.localScale.z);
    }

    // Turn Music On Off
    public void TurnMusicOnOff(float newMusic)
    {
        SettingsManager.Instance.music = newMusic;
        PlayerPrefs.SetFloat("musicP", newMusic);
        if (SettingsManager.Instance.music == 1) musicHandle.sprite = musicHandleOn;
        else musicHandle.sprite = musicHandleOff;
        // Uses the 0.2 volume field as the base, so music 1 gives volume 0.2 and music 0 gives
        // silence.
        source.volume = volume * SettingsManager.Instance.music;
    }

    // Turn Sounds On Off
    public void TurnSoundsOnOff(float newSounds)
    {
        // Only the stored value and the sprite change here; no AudioSource is touched.
        SettingsManager.Instance.sounds = newSounds;
        PlayerPrefs.SetFloat("soundsP", newSounds);
        if (SettingsManager.Instance.sounds == 1) soundsHandle.sprite = soundsHandleOn;
        else soundsHandle.sprite = soundsHandleOff;
    }

    // Fun And Learn
    public void FunAndLearn(string funAndLearnChoice)
    {
        // Turns off the current choice's image before lighting the new one, so one image stays on
        // when both strings are known; choosing the current mode again switches it off and
        // straight back on.
        switch (SettingsManager.Instance.funLearn)
        {
            case "Peekaboo":
                peekaboo.sprite = peekabooOff;
                break;

            case "AnimalName":
                animalName.sprite = animalNameOff;
                break;

            default:
                break;
        }

        switch (funAndLearnChoice)
        {
            case "Peekaboo":
                peekaboo.sprite = peekabooOn;
                break;

            case "AnimalName":
                animalName.sprite = animalNameOn;
                break;

            default:
                break;
        }

        // Stored even when the string matches no case, in which case no image is lit.
        SettingsManager.Instance.funLearn = funAndLearnChoice;
        PlayerPrefs.SetString("funLearnP", funAndLearnChoice);
    }


    /// <summary>
    /// Set in Awake; myYesAction is YesFunction, handed to modalPanel.Choice when a locked category
    /// is tapped.
    /// </summary>
    private ModalPanel modalPanel;
    private UnityEngine.Events.UnityAction myYesAction;

    // Quiz Categories
    public void QuizCategories(string quizCatChoice)
    {

        // gameLocked is 1 on a first run and becomes 0 only after a rewarded video finishes, in
        // AdCallbackhandler.
        if (SettingsManager.Instance.gameLocked == 0)
        {
            switch (SettingsManager.Instance.quizChoice)
            {
                case "Safari":
                    quizSafari.sprite = quizSafariOff;
                    break;

                case "Polar":
                    quizPolar.sprite = quizPolarOff;
                    break;

                case "Jungle":
                    quizJungle.sprite = quizJungleOff;
                    break;

                case "Forest":
                    quizForest.sprite = quizForestOff;
                    break;

                case "Farm":
                    quizFarm.sprite = quizFarmOff;
                    break;

                default:
                    break;
            }

            switch (quizCatChoice)
            {
                case "Safari":
                    quizSafari.sprite = quizSafariOn;
                    break;

                case "Polar":
                    quizPolar.sprite = quizPolarOn;
                    break;

                case "Jungle":
                    quizJungle.sprite = quizJungleOn;
                    break;

                case "Forest":
                    quizForest.sprite = quizForestOn;
                    break;

                case "Farm":
                    quizFarm.sprite = quizFarmOn;
                    break;

                default:
                    break;
            }

            SettingsManager.Instance.quizChoice = quizCatChoice;
            PlayerPrefs.SetString("quizChoiceP", quizCatChoice);
        }
        else
        {
            // Farm stays open while locked, so tapping it does nothing and no prompt appears. The
            // tapped category is not stored, so after unlocking the player has to tap it again.
            if(quizCatChoice != "Farm") modalPanel.Choice(myYesAction);
        }

        
    }


    /// <summary>
    /// Runs when the modal's yes action fires. StartCoroutine executes CheckIfReady up to its first
    /// yield at once, so the loading message is already showing when the ready check below runs;
    /// whether a message was showing before is read first.
    /// </summary>
    void YesFunction()
    {
        ShowOptions options = new ShowOptions();
        // Unity Ads calls AdCallbackhandler with the outcome once the video ends, is skipped or
        // fails.
        options.resultCallback = AdCallbackhandler;

        bool messageHidden = popUpMessage.GetComponent<CanvasGroup>().alpha == 0;
        StartCoroutine(CheckIfReady());
        if (Advertisement.IsReady("rewardedVideo")) Advertisement.Show("rewardedVideo", options);
        else if (messageHidden) // no internet connection
        {
            popUpMessage.enabled = true;
            popUpMessage.text = "No available video. Please check your internet connection and try again.";
            
            StartCoroutine(LerpPopUpMessage());
        }
    }

    /// <summary>
    /// Shows "Video loading..." and waits frame by frame until the rewardedVideo placement is ready
    /// or about 5 seconds have passed, then hides the message by setting alpha to 0 and disabling
    /// the text.
    /// </summary>
    IEnumerator CheckIfReady()
    {
        
        float passedTime = 0.0f;
        float totalTime = 5.0f;

        popUpMessage.GetComponent<CanvasGroup>().alpha = 1.0f;
        popUpMessage.enabled = true;
        popUpMessage.text = "Video loading...";

        while (!Advertisement.IsReady("rewardedVideo") && (passedTime < totalTime))
        {
            // Sums frame durations; at 60 fps roughly 300 frames pass before the 5-second limit.
            passedTime += Time.deltaTime;

            yield return null;
        }

        popUpMessage.GetComponent<CanvasGroup>().alpha = 0.0f;
        popUpMessage.enabled = false;

        yield return null;

    }

    public AudioSource source;

    public Text popUpMessage;
    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished: // adversiting finished
                // Clears the lock both for this run and, through gameLockedP, for later launches.
                PlayerPrefs.SetInt("gameLockedP", 0);
                SettingsManager.Instance.gameLocked = 0;
                break;

            case ShowResult.Skipped: // adversiting skipped
                break;

            case ShowResult.Failed: // failed to start the playback
                // The alpha check keeps a second fade from starting while a message is already
                // visible.
                if (popUpMessage.GetComponent<CanvasGroup>().alpha == 0)
                {
                    popUpMessage.enabled = true;
                    popUpMessage.text = "An error occurred, please try again later.";
                    StartCoroutine(LerpPopUpMessage());
                }
                break;

            default:
                break;
        }
    }

    private CanvasGroup canvasGroup;
    /// <summary>
    /// Fades the message in, holds it for one second, then fades it out; each fade adds or removes
    /// Time.deltaTime per frame, so it lasts about one second, around 60 frames at 60 fps.
    /// </summary>
    IEnumerator LerpPopUpMessage()
    {
        while (popUpMessage.GetComponent<CanvasGroup>().alpha < 1)
        {
            popUpMessage.GetComponent<CanvasGroup>().alpha += Time.deltaTime / 1f;

            yield return null;
        }

        yield return new WaitForSeconds(1f);

        while (popUpMessage.GetComponent<CanvasGroup>().alpha > 0)
        {
            popUpMessage.GetComponent<CanvasGroup>().alpha -= Time.deltaTime / 1f;

            yield return null;
        }

        // Leaves the text hidden; each caller re-enables it before starting a new fade.
        popUpMessage.enabled = false;
    }

    /// <summary>
    /// Base music volume that TurnMusicOnOff multiplies by the music setting.
    /// </summary>
    private float volume = 0.2f;
}
