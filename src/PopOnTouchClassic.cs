/*
 * Pops a plain balloon with one of sixteen burst effects. Awake gathers the sixteen Inspector
 * effects into an array and sets their particle size from the balloon size setting, with a speed
 * of 4. Each time the balloon is enabled, OnEnable picks one effect at random, creating its copy
 * on first use and reusing it later. A touch that begins on the collider plays the pop clip, moves
 * that burst to the balloon, shows it and deactivates the balloon. A re-enabled balloon therefore
 * draws a new random burst.
 */
using UnityEngine;


public class PopOnTouchClassic : MonoBehaviour
{
    private GameObject balloonObject;

    public GameObject burstEffect1;
    public GameObject burstEffect2;
    public GameObject burstEffect3;
    public GameObject burstEffect4;
    public GameObject burstEffect5;
    public GameObject burstEffect6;
    public GameObject burstEffect7;
    public GameObject burstEffect8;
    public GameObject burstEffect9;
    public GameObject burstEffect10;
    public GameObject burstEffect11;
    public GameObject burstEffect12;
    public GameObject burstEffect13;
    public GameObject burstEffect14;
    public GameObject burstEffect15;
    public GameObject burstEffect16;
    /// <summary>
    /// Lookup of the sixteen effects by index. BurstFX holds the matching instantiated copies and
    /// stays null at an index until it is first drawn.
    /// </summary>
    private GameObject[] selectorBurstFX;
    public AudioClip pop;

    private Collider2D balloonSurface;
    private Vector3 tempScale;
    private GameObject[] BurstFX;

    private int index;

    // Use this for initialization

    void Awake()
    {
        // All sixteen fields must be assigned, because the loop below reads a ParticleSystem from
        // each one.
        selectorBurstFX = new GameObject[16];

        selectorBurstFX[0] = burstEffect1;
        selectorBurstFX[1] = burstEffect2;
        selectorBurstFX[2] = burstEffect3;
        selectorBurstFX[3] = burstEffect4;
        selectorBurstFX[4] = burstEffect5;
        selectorBurstFX[5] = burstEffect6;
        selectorBurstFX[6] = burstEffect7;
        selectorBurstFX[7] = burstEffect8;
        selectorBurstFX[8] = burstEffect9;
        selectorBurstFX[9] = burstEffect10;
        selectorBurstFX[10] = burstEffect11;
        selectorBurstFX[11] = burstEffect12;
        selectorBurstFX[12] = burstEffect13;
        selectorBurstFX[13] = burstEffect14;
        selectorBurstFX[14] = burstEffect15;
        selectorBurstFX[15] = burstEffect16;


        for (int i = 0; i < 16; i++)
        {
            ParticleSystem.MainModule mainModule = selectorBurstFX[i].GetComponent<ParticleSystem>().main;
            // Uses the same size mapping as the animal balloons (1 gives 1.5, 2 gives 2.5,
            // anything else 3.5), but at half their burst speed.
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

            mainModule.startSpeed = 4.0f;

        }

        // Copies are created lazily in OnEnable, which runs after Awake, so this array exists by
        // then.
        BurstFX = new GameObject[16];



        if (SettingsManager.Instance.lastScene != "Quiz")
        {
            this.enabled = true;
        }
    }

    void Start()
    {
        if (SettingsManager.Instance.balloonSize == 1)
        {
            transform.localScale = 0.8f * transform.localScale;

        }
        else if (SettingsManager.Instance.balloonSize == 3)
        {
            transform.localScale = 1.25f * transform.localScale;
        }

        balloonSurface = GetComponent<Collider2D>();
    }

    private void OnEnable()
    {

        // The int overload of Range excludes the upper bound, so index runs from 0 to 15 and
        // always falls inside both arrays.
        index = UnityEngine.Random.Range(0, 16);

        // A copy is made only the first time an index is drawn; later enables that draw the same
        // index reuse it. Clear removes any particles it already holds, so it starts empty when
        // shown.
        if (BurstFX[index] == null)
        {
            BurstFX[index] = Instantiate(selectorBurstFX[index]);
            BurstFX[index].GetComponent<ParticleSystem>().Clear();
            BurstFX[index].SetActive(false);
        }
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

                    // There is no animator guard here and no clip wait. The balloon pops and
                    // deactivates in the same frame it is touched.
                    if (balloonSurface == hitCollider)
                    {
                        AudioSource.PlayClipAtPoint(pop, new Vector3(0.0f, 0.0f, 0.0f), SettingsManager.Instance.sounds);

                        // Uses the same placement as the animal burst: the collider offset times
                        // the y scale above the pivot, at z 0.
                        BurstFX[index].transform.position = new Vector3(transform.position.x, transform.position.y + balloonSurface.offset.y * transform.localScale.y, 0);
                        BurstFX[index].SetActive(true);

                        gameObject.SetActive(false);


                    }
                }
            }

        }
    }
}
