/*
 * Spawns a steady stream of balloons and animal objects just below the bottom edge of the screen,
 * taking each from a per-type pool. Start derives the spawn interval from the balloon size and
 * speed settings and fills eight animal pools and eight balloon pools with two inactive instances
 * each. When the interval has elapsed, Update picks a type, reuses an inactive instance or grows
 * that pool, places it on alternating sides, sets its BalloonMove speed and activates it.
 * OnTriggerEnter2D deactivates objects tagged Balloon that touch this object's trigger, which
 * makes them free for reuse.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class GameControllerSafari : MonoBehaviour {

    public Camera mainCamera;

    /* Animals */
    public GameObject Zebra;
    public GameObject Rhino;
    public GameObject Oryx;
    public GameObject Giraf;
    public GameObject Lion;
    public GameObject Leopard;
    public GameObject Hippo;
    public GameObject Elephant;

    GameObject[] selectorArr;

    public GameObject Balloon1;
    public GameObject Balloon2;
    public GameObject Balloon3;
    public GameObject Balloon4;
    public GameObject Balloon5;
    public GameObject Balloon6;
    public GameObject Balloon7;
    public GameObject Balloon8;

    GameObject[] selectorBalloon;
    AudioSource audioSource;    
    /// <summary>
    /// Depth cycle start: successive spawns get z 40, 35, …, 0, then 45 again, so consecutive
    /// objects never share a depth.
    /// </summary>
    float zBalloonInitialPosition = 45f;
    float zBalloonCurrentPosition;
    float zPositionStep = 5f;
    float xBalloonPosition;
    float yBalloonPosition;
    /// <summary>
    /// Due time of the next spawn, advanced by a fixed waitingTakeOffTime each time.
    /// </summary>
    float nextTakeOffTime;
    float waitingTakeOffTime = 0.9f;
    float balloonRadius;
    /// <summary>
    /// Sign of the horizontal spawn range, flipped before each spawn, so the first spawn uses +1.
    /// </summary>
    int flip = -1;
    /// <summary>
    /// Previous indices drawn, so the same animal type, or the same balloon type, is not drawn
    /// twice in a row; -1 matches no index.
    /// </summary>
    int lastAnimalIndex = -1;
    int lastBalloonIndex = -1;
    /// <summary>
    /// Instances created per type in Start, and also the number of pool entries the reuse search
    /// checks.
    /// </summary>
    int numberBalloonByCat = 2;

    Vector3 bottomRightCorner;
    /// <summary>
    /// Holds the object being spawned, whether it came from the animal pool or the balloon pool.
    /// </summary>
    GameObject balloon;
    GameObject animal;

    /*
     * pooledAnimalObjects[AnimalIndex][PoolIndex]
     * pooledBalloonObjects[BalloonIndex][PoolIndex]
     */
    public List<GameObject>[] pooledAnimalObjects; 
    public List<GameObject>[] pooledBalloonObjects;

    void Start()
    {
        SettingsManager.Instance.lastScene = SceneManager.GetActiveScene().name;
        audioSource = GetComponent<AudioSource>();
        // Scales the AudioSource's configured volume by the music setting.
        audioSource.volume = audioSource.volume * SettingsManager.Instance.music;
        bottomRightCorner = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth, 0f, 0f));
        zBalloonCurrentPosition = zBalloonInitialPosition;

        // Worked cases: size 2 with speed 1 gives 0.9 + 0.2 = 1.1 s; size 3 with speed 2 gives
        // (0.9 − 0.15)·1.5 = 1.125 s; a size other than 2 or 3, such as 1, with speed 2 gives (0.9
        // + 0.5)·0.5 = 0.7 s. Settings are compared by exact float equality.
        if(SettingsManager.Instance.balloonSize == 2f)
        {
            if(SettingsManager.Instance.balloonSpeed == 1f)
            {
                waitingTakeOffTime = waitingTakeOffTime + 0.2f;
            }
            else
            {
                waitingTakeOffTime = (waitingTakeOffTime - 0.05f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
            }
        }
        else if(SettingsManager.Instance.balloonSize == 3f)
        {
            if(SettingsManager.Instance.balloonSpeed == 1f)
            {
                waitingTakeOffTime = (waitingTakeOffTime - 0.40f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
            }
            else if(SettingsManager.Instance.balloonSpeed == 2f)
            {
                waitingTakeOffTime = (waitingTakeOffTime - 0.15f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
            }
            else
            {
                waitingTakeOffTime = (waitingTakeOffTime - 0.15f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
            }
        }
        else
        {
            if(SettingsManager.Instance.balloonSpeed == 1f)
            {
                waitingTakeOffTime = (waitingTakeOffTime - 0.1f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
            }
            else
            {
                waitingTakeOffTime = (waitingTakeOffTime + 0.5f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
            }
        }
        // The first spawn happens on the first frame whose Time.time exceeds this.
        nextTakeOffTime = Time.time;

        selectorArr = new GameObject[8];
        
        selectorArr[0] = Elephant;
        selectorArr[1] = Giraf;
        selectorArr[2] = Zebra;
        selectorArr[3] = Oryx;
        selectorArr[4] = Lion;
        selectorArr[5] = Leopard;
        selectorArr[6] = Hippo;
        selectorArr[7] = Rhino;

        selectorBalloon = new GameObject[8];

        selectorBalloon[0] = Balloon1;
        selectorBalloon[1] = Balloon2;
        selectorBalloon[2] = Balloon3;
        selectorBalloon[3] = Balloon4;
        selectorBalloon[4] = Balloon5;
        selectorBalloon[5] = Balloon6;
        selectorBalloon[6] = Balloon7;
        selectorBalloon[7] = Balloon8;

        // Pools use the same indices as selectorArr and selectorBalloon.
        pooledAnimalObjects = new List<GameObject>[8];
        pooledBalloonObjects = new List<GameObject>[8];

        //Populate the animal and balloon pools
        for(int j=0; j < 8; ++j)
        {
            pooledAnimalObjects[j] = new List<GameObject>();
            pooledBalloonObjects[j] = new List<GameObject>();
            for (int i = 0; i < numberBalloonByCat; ++i)
            {
                GameObject gAnimal = GameObject.Instantiate(selectorArr[j]);
                GameObject gBalloon = GameObject.Instantiate(selectorBalloon[j]);
                gAnimal.SetActive(false);
                gBalloon.SetActive(false);
                pooledAnimalObjects[j].Add(gAnimal);
                pooledBalloonObjects[j].Add(gBalloon);
            }
        }
    }

    void Update()
    {
        if (Time.time > nextTakeOffTime)
        {
            flip = -flip;
            // Adding to the previous due time rather than to Time.time keeps the rate steady;
            // after a long frame, several frames in a row can each spawn until the schedule
            // catches up.
            nextTakeOffTime += waitingTakeOffTime;
            zBalloonCurrentPosition -= zPositionStep;
            // Example: 5 → 0 → -5, which is reset to 45.
            zBalloonCurrentPosition = zBalloonCurrentPosition < 0 ? zBalloonInitialPosition : zBalloonCurrentPosition;

            //3 out of 10 chance to pick an animal out, the rest is only balloons
            if (Random.Range(0, 10) < 3)
            {
                // Indices are 0–7; the retry loop only avoids repeating the previous animal type.
                int animalIndex = Random.Range(0, 8);
                while (lastAnimalIndex == animalIndex)
                {
                    animalIndex = Random.Range(0, 8);
                }
                // Takes the first inactive instance among the first numberBalloonByCat entries; if
                // all of them are active, a new instance is created, appended and used.
                for (int i = 0; i < numberBalloonByCat; i++)
                {
                    if (!pooledAnimalObjects[animalIndex][i].activeSelf)
                    {
                        balloon = pooledAnimalObjects[animalIndex][i];
                        break;
                    }
                    else
                    {
                        if (i == numberBalloonByCat - 1)
                        {
                            GameObject newAnimalObject = GameObject.Instantiate(selectorArr[animalIndex]);
                            newAnimalObject.SetActive(false);
                            pooledAnimalObjects[animalIndex].Add(newAnimalObject);
                            balloon = newAnimalObject;
                        }
                    }
                }
                lastAnimalIndex = animalIndex;
            }
            else
            {
                int balloonIndex = Random.Range(0, 8);
                while (lastBalloonIndex == balloonIndex)
                {
                    balloonIndex = Random.Range(0, 8);
                }
                for (int i = 0; i < numberBalloonByCat; i++)
                {
                    if (!pooledBalloonObjects[balloonIndex][i].activeSelf)
                    {
                        balloon = pooledBalloonObjects[balloonIndex][i];
                        break;
                    }
                    else
                    {
                        if (i == numberBalloonByCat - 1)
                        {
                            GameObject newBalloonObject = GameObject.Instantiate(selectorBalloon[balloonIndex]);
                            newBalloonObject.SetActive(false);
                            pooledBalloonObjects[balloonIndex].Add(newBalloonObject);
                            balloon = newBalloonObject;
                        }
                    }
                }
                lastBalloonIndex = balloonIndex;
            }

            // Half-height comes from the circle radius or from the capsule's size.y / 2, depending
            // on whether the first Collider2D is a CircleCollider2D; any other collider type falls
            // to the capsule branch, which needs a CapsuleCollider2D.
            balloonRadius = balloon.gameObject.GetComponent<Collider2D>().GetType() == typeof(CircleCollider2D) ? balloon.gameObject.GetComponent<CircleCollider2D>().radius : balloon.gameObject.GetComponent<CapsuleCollider2D>().size.y / 2;
            // x keeps the object inside the right edge by its scaled radius; y puts it 2.5 scaled
            // radii below the bottom edge. Example: corner (4, −5), radius 0.5, scale 1 gives x
            // 3.5 and y −6.25.
            xBalloonPosition = bottomRightCorner.x - balloonRadius * balloon.transform.localScale.x;
            yBalloonPosition = bottomRightCorner.y - balloonRadius * 2.5f * balloon.transform.localScale.y;

            // x is drawn between 0 and flip·xBalloonPosition, so the bound alternates between the
            // right and left sides of zero from one spawn to the next.
            balloon.transform.position = new Vector3(Random.Range(0, flip * xBalloonPosition), yBalloonPosition, zBalloonCurrentPosition);

            //3 out of 10 chance to have the balloon running faster
            int speedVar = Random.Range(0, 10);
            //1 out of 2 chance
            if (speedVar >= 2 && speedVar < 7)
            {
                // Speed settings 2 and 1 each have their own band; any other value gets the
                // fastest band.
                if (SettingsManager.Instance.balloonSpeed == 2f)
                {
                    balloon.GetComponent<BalloonMove>().moveSpeed = Random.Range(1.9f, 2.3f);
                }
                else if (SettingsManager.Instance.balloonSpeed == 1f)
                {
                    balloon.GetComponent<BalloonMove>().moveSpeed = Random.Range(1.3f, 1.85f);
                }
                else
                {
                    balloon.GetComponent<BalloonMove>().moveSpeed = Random.Range(2.9f, 3.4f);
                }
            }
            else if (speedVar >= 7)
            {
                if (SettingsManager.Instance.balloonSpeed == 2f)
                {
                    balloon.GetComponent<BalloonMove>().moveSpeed = Random.Range(2.8f, 3.2f);
                }
                else if (SettingsManager.Instance.balloonSpeed == 1f)
                {
                    balloon.GetComponent<BalloonMove>().moveSpeed = Random.Range(2.1f, 2.5f);
                }
                else
                {
                    balloon.GetComponent<BalloonMove>().moveSpeed = Random.Range(4.5f, 4.8f);
                }
            }
            else 
            {
                // The remaining draws, 0 and 1 (2 in 10), get a fixed speed for the setting.
                if (SettingsManager.Instance.balloonSpeed == 2f)
                {
                    balloon.GetComponent<BalloonMove>().moveSpeed = 1.9f;
                }
                else if (SettingsManager.Instance.balloonSpeed == 1f)
                {
                    balloon.GetComponent<BalloonMove>().moveSpeed = 1.55f;
                }
                else
                {
                    balloon.GetComponent<BalloonMove>().moveSpeed = 2.9f;
                }
            }
            // Activated only after it has been placed and given a speed.
            balloon.SetActive(true);
        }
    }
        
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Balloon"))
        {            
            // Deactivating returns the object to its pool, since Update treats inactive instances
            // as free; untagged objects are left alone.
            other.gameObject.SetActive(false);
        }
    }
}
