/*
 * Handles taps on balloons in the quiz. Only a balloon whose isPicked flag is set can pop. It sets
 * the animator's popState, plays the animal sound or name chosen from funLearn, and sets isPopped
 * once that clip's length has passed. Tapping a balloon that is not picked plays the error sound
 * instead, unless that sound is already playing.
 */
using UnityEngine;
using System.Collections;

public class PopOnTouchQuiz : MonoBehaviour
{
    private GameObject balloonObject;

    public AudioSource animalSound, animalName, error;
    private AudioSource funLearn;

    /// <summary>
    /// Public so other code can mark the target balloon and read when its pop is done. Nothing in
    /// this class clears either flag.
    /// </summary>
    public bool isPicked, isPopped;
    public AudioClip pop;

    private Collider2D balloonSurface;
    private Animator anim;
    private Vector3 tempScale;


    void Awake()
    {
        if (SettingsManager.Instance.lastScene == "Quiz")
        {
            this.enabled = true;
        }
    }

    void Start()
    {

        funLearn = (SettingsManager.Instance.funLearn == "Peekaboo") ? animalSound : animalName;
        funLearn.volume = SettingsManager.Instance.sounds;
        // Both the answer clip and the error clip follow the saved sounds level.
        error.volume = SettingsManager.Instance.sounds;
        
        balloonSurface = GetComponent<Collider2D>();
        anim = GetComponent<Animator>();
    }


    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i = i + 1)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Collider2D hitCollider = Physics2D.OverlapPoint(new Vector2(Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position).x, Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position).y));

                    if (balloonSurface == hitCollider)
                    {
                        // popState blocks a repeated pop while the clip is still playing.
                        if (!anim.GetBool("popState") && isPicked)
                        {

                            anim.SetBool("popState", true);
                            // Started by name, so the string must match the coroutine method
                            // Example exactly.
                            StartCoroutine("Example");
                        }
                        
                        // The isPlaying check keeps rapid taps from restarting the error sound.
                        if(!isPicked && !error.isPlaying)
                        {
                            error.Play();
                        }
                    }
                }
            }

        }

    }

    public IEnumerator Example()
    {
        funLearn.Play();
        yield return new WaitForSeconds(funLearn.clip.length);

        // Set only after the clip ends, so isPopped turns true when the sound has finished. The
        // balloon itself stays active.
        isPopped = true;

    }

}
