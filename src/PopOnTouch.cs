/*
 * Pops an animal balloon in the free-play scenes when a touch begins on its collider. Awake sizes
 * the burst particle effect from the balloon size setting and keeps one inactive copy per balloon.
 * Start scales the balloon to match and picks the sound or the name clip from the funLearn
 * setting. A tap sets the animator's popState and runs Pop. Pop plays the clip, waits out its
 * length, plays the pop, places and shows the burst, then deactivates the balloon.
 */
using UnityEngine;
using System.Collections;

public class PopOnTouch : MonoBehaviour
{
    private GameObject balloonObject;

    public GameObject burstEffectAnimal;
    /// <summary>
    /// Two clip sources. Start uses animalSound when funLearn is "Peekaboo" and animalName
    /// otherwise.
    /// </summary>
    public AudioSource animalSound, animalName;
    public AudioClip pop;

    private Collider2D balloonSurface;
    private AudioSource funLearn;
    private Animator anim;
    private Vector3 tempScale;
    private GameObject BurstFX;


    // Use this for initialization
    void Awake()
    {
        if (SettingsManager.Instance.lastScene != "Quiz")
        {
            this.enabled = true;
        }

        // MainModule writes go straight to burstEffectAnimal's particle system, so the size and
        // speed are in place before Instantiate copies it below.
        ParticleSystem.MainModule mainModule = burstEffectAnimal.GetComponent<ParticleSystem>().main;
        // Size 1 gives 1.5, size 2 gives 2.5, and any other value gets the largest particles, 3.5.
        if (SettingsManager.Instance.balloonSize == 1)
        {
            mainModule.startSize = 1.5f;
        }
        else if (SettingsManager.Instance.balloonSize == 2)
        {
            mainModule.startSize = 2.5f;
        }
        else
        {
            mainModule.startSize = 3.5f;
        }

        mainModule.startSpeed = 8.0f;

        BurstFX = Instantiate(burstEffectAnimal);
        BurstFX.SetActive(false);
    }

    void Start()
    {
        if (SettingsManager.Instance.balloonSize == 1)
        {
            // Size 1 shrinks the balloon to 80% and size 3 enlarges it to 125%. Size 2 or any
            // other value keeps the Inspector scale. For example, a scale of 1 becomes 0.8 or
            // 1.25.
            transform.localScale = 0.8f * transform.localScale;

        }
        else if (SettingsManager.Instance.balloonSize == 3)
        {
            transform.localScale = 1.25f * transform.localScale;
        }

        funLearn = (SettingsManager.Instance.funLearn == "Peekaboo") ? animalSound : animalName;
        funLearn.volume = SettingsManager.Instance.sounds;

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
                    // Converts the touch to world space and compares the collider under it with
                    // this balloon's own. Every balloon therefore checks every new touch each
                    // frame.
                    Collider2D hitCollider = Physics2D.OverlapPoint(new Vector2(Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position).x, Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position).y));

                    if (balloonSurface == hitCollider)
                    {
                        // popState acts as a guard: once set, it blocks a second Pop while the
                        // first is still waiting on its clip.
                        if (!anim.GetBool("popState"))
                        {
                            anim.SetBool("popState", true);
                            StartCoroutine(Pop());
                        }
                    }
                }
            }

        }

    }

    public IEnumerator Pop()
    {
        funLearn.Play();
        // Waits the full clip length, so the balloon stays on screen while the animal sound or
        // name plays.
        yield return new WaitForSeconds(funLearn.clip.length);
        AudioSource.PlayClipAtPoint(pop, new Vector3(0.0f, 0.0f, 0.0f), SettingsManager.Instance.sounds);

        // Places the burst at the collider's vertical offset scaled by the balloon's y scale, at z
        // 0. For example, an offset of 0.5 at scale 1.25 puts it 0.625 above the pivot.
        BurstFX.transform.position = new Vector3(transform.position.x, transform.position.y + balloonSurface.offset.y * transform.localScale.y, 0);
        BurstFX.SetActive(true);

        // The burst copy is a separate object, so it stays active after the balloon is hidden.
        gameObject.SetActive(false);

    }

}
