/*
 * Plays the splash sequence: a black GUI overlay fades out, then each of eight letter objects
 * grows while its xylophone clip plays, the cow image swaps in with a moo, and confetti pops.
 * After three seconds the overlay fades back in. Update watches the overlay alpha to start the
 * animation and, once the overlay is fully black again, to load MainScene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SplasherController : MonoBehaviour
{
    private GameObject[] Letters;
    public GameObject LetterP1;
    public GameObject LetterE1;
    public GameObject LetterE2;
    public GameObject LetterK;
    public GameObject LetterA;
    public GameObject LetterP2;
    public GameObject CowOff;
    public GameObject LetterP3;
    public GameObject CowOn;
    private AudioClip[] Clips;
    public AudioClip XylP1;
    public AudioClip XylE1;
    public AudioClip XylE2;
    public AudioClip XylK;
    public AudioClip XylA;
    public AudioClip XylP2;
    public AudioClip XylO;
    public AudioClip XylP3;
    public AudioClip cow;
    public AudioClip pop;
    public AudioSource xylophoneSound;
    private Vector3 initialSize; // to get back the letters to their initial size for the next play
    private ParticleSystem confettis;

    private float fadeSpeed = 0.15f;
    private int depthOrdering = -1000;

    public Texture2D blackScreen;
    private float alpha = 1.0f;
    private int fadeDir = -1;

    void Awake()
    {
        initialSize = LetterP1.transform.localScale;

        // Letters and Clips are matched by index, so CowOff takes its place in the word with the
        // XylO clip; both arrays must stay eight long for LetterAnimation.
        Letters = new GameObject[8] { LetterP1, LetterE1, LetterE2, LetterK, LetterA, LetterP2, CowOff, LetterP3};

        Clips = new AudioClip[8] { XylP1, XylE1, XylE2, XylK, XylA, XylP2, XylO, XylP3 };

        confettis = GetComponentInChildren<ParticleSystem>();
    }

    void Start()
    {
        BeginFade(-1);
    }

    /// <summary>
    /// Each OnGUI call moves alpha by 0.15 per second of frame time, clamped to 0..1, so at one
    /// call per frame the overlay takes about 6.7 seconds to clear; OnGUI can run several times a
    /// frame, which makes it quicker.
    /// </summary>
    void OnGUI()
    {
        alpha += fadeDir * Time.deltaTime * fadeSpeed;
        alpha = Mathf.Clamp01(alpha);

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        GUI.depth = depthOrdering;
        GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), blackScreen);
    }

    void BeginFade(int direction)
    {
        fadeDir = direction;
    }

    private bool animationRunning = false;

    // Update is called once per frame
    void Update()
    {

        // Clamp01 lands alpha on exactly 0 and 1, so these equality tests fire. The flag stops the
        // starting alpha of 1 from loading the scene.
        if (alpha == 0.0f && !animationRunning)
        {
            animationRunning = true;
            
            StartCoroutine(LetterAnimation());
        }

        if (alpha == 1.0f && animationRunning)
        {
            animationRunning = false;
            
            SceneManager.LoadScene("MainScene");
        }
    }

    // Animation for the letters
    IEnumerator LetterAnimation()
    {
        for (int i = 0; i < 8; i++) {

            xylophoneSound.clip = Clips[i];

            float passedTime = 0.0f;

            xylophoneSound.Play();

            while (passedTime < xylophoneSound.clip.length)
            {
                passedTime += Time.deltaTime;

                // Vector3.Lerp clamps its factor, so a last frame that overshoots the clip length
                // still stops at 1.15 times the size.
                Letters[i].transform.localScale = Vector3.Lerp(initialSize, 1.15f * initialSize, passedTime / xylophoneSound.clip.length);

                yield return null;
            }
        }

        CowOff.SetActive(false);
        CowOn.SetActive(true);

        xylophoneSound.clip = cow;
        xylophoneSound.Play();

        yield return new WaitForSeconds(xylophoneSound.clip.length);

        xylophoneSound.clip = pop;
        xylophoneSound.Play();

        confettis.Play();

        yield return new WaitForSeconds(3.0f);

        BeginFade(1);
    }
}
