/*
 * Spawns a rising stream of balloons on a fixed timer. Each balloon comes from per-category pools
 * of inactive prefab copies and goes back by being deactivated. Start scales the audio volume,
 * derives the spawn interval from the balloon size and speed settings, and fills eight animal
 * pools and eight plain-balloon pools with two inactive copies each. Once the interval has passed,
 * Update picks an animal (30%) or a plain balloon (70%), places it below the bottom screen edge on
 * alternating sides at a stepping depth, sets its BalloonMove speed and activates it.
 * OnTriggerEnter2D deactivates tagged balloons touching this object's trigger, freeing them for
 * reuse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameControllerJungle : MonoBehaviour
{
    public Camera mainCamera;

    public GameObject Gorilla;
    public GameObject Jaguar;
    public GameObject Monkey;
    public GameObject OrangeFrog;
    public GameObject Panda;
    public GameObject Sloth;
    public GameObject Snake;
    public GameObject Tiger;
    /// <summary>
    /// Filled in Start; index i here matches pool index i, so one drawn index selects both the pool
    /// and the prefab copied when that pool runs dry.
    /// </summary>
    private GameObject[] selectorArr;

    public GameObject Balloon1;
    public GameObject Balloon2;
    public GameObject Balloon3;
    public GameObject Balloon4;
    public GameObject Balloon5;
    public GameObject Balloon6;
    public GameObject Balloon7;
    public GameObject Balloon8;
    /// <summary>
    /// Plays the same index role for the plain balloons and pooledBalloonObjects.
    /// </summary>
    private GameObject[] selectorBalloon;

    private AudioSource audioSource;

    private float xBalloonPosition;
    private float yBalloonPosition;
    private float zBalloonInitialPosition = 45f;
    /// <summary>
    /// Depth for the next balloon. Each spawn lowers it by zPositionStep and wraps to
    /// zBalloonInitialPosition once below zero, so with 45 and 5 the values run 40, 35, ..., 0, 45,
    /// 40: a ten-spawn cycle.
    /// </summary>
    private float zBalloonCurrentPosition;
    private float zPositionStep = 5f;

    /// <summary>
    /// Base seconds between spawns, replaced in Start by a value derived from the settings.
    /// </summary>
    private float waitingTakeOffTime = 0.9f;
    private float nextTakeOffTime;
    private float balloonRadius;

    /// <summary>
    /// Sign applied to the x range. Update negates it before each spawn, so the first balloon goes
    /// to the positive side and later ones alternate.
    /// </summary>
    private int flip = -1;

    /// <summary>
    /// Category of the previous pick, -1 meaning none yet, so the first draw never has to retry.
    /// </summary>
    private int lastAnimalIndex = -1;
    private int lastBalloonIndex = -1;

    /// <summary>
    /// Copies created per category in Start, and also the number of pool slots Update scans.
    /// </summary>
    private int numberBalloonByCat = 2;

    private Vector3 bottomRightCorner;
    private GameObject balloon;
    private GameObject animal;

    /// <summary>
    /// Element i holds copies of selectorArr[i]; a copy counts as free exactly when it is inactive.
    /// </summary>
    public List<GameObject>[] pooledAnimalObjects;
    public List<GameObject>[] pooledBalloonObjects;

    void Start()
    {
        SettingsManager.Instance.lastScene = SceneManager.GetActiveScene().name;
        audioSource = GetComponent<AudioSource>();
        // Scales the inspector volume once by the music setting; later changes to the setting are
        // not applied here.
        audioSource.volume = audioSource.volume * SettingsManager.Instance.music;

        // World position of the bottom-right screen pixel, taken once; spawn x and y are measured
        // from it.
        bottomRightCorner = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth, 0, 0));
        zBalloonCurrentPosition = zBalloonInitialPosition;

        // Adjust waitingTakeOffTime by size and speed
        if (SettingsManager.Instance.balloonSize == 2f)
        {
            if (SettingsManager.Instance.balloonSpeed == 1f)
            {
                waitingTakeOffTime = 1.1f;
            }
            else
            {
                // Example: size 2, speed 2 gives (0.9 - 0.05) * (2 / 2) = 0.85 seconds.
                waitingTakeOffTime = (waitingTakeOffTime - 0.05f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
            }
        }
        else if (SettingsManager.Instance.balloonSize == 3f)
        {
            if (SettingsManager.Instance.balloonSpeed == 1f)
            {
                // Example: size 3, speed 1 gives (0.9 - 0.4) * 3 = 1.5 seconds.
                waitingTakeOffTime = (waitingTakeOffTime - 0.4f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
            }
            else if (SettingsManager.Instance.balloonSpeed == 2f)
            {
                // Example: size 3, speed 2 gives (0.9 - 0.15) * 1.5 = 1.125 seconds.
                waitingTakeOffTime = (waitingTakeOffTime - 0.15f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
            }
            else
            {
                waitingTakeOffTime = (waitingTakeOffTime - 0.15f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
            }
        }
        else
        {
            if (SettingsManager.Instance.balloonSpeed == 1f)
            {
                // Any size other than 2 or 3 lands in this branch; with size 1, speed 1 gives (0.9
                // - 0.1) * 1 = 0.8 seconds.
                waitingTakeOffTime = (waitingTakeOffTime - 0.1f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
            }
            else
            {
                // Example: size 1, speed 2 gives (0.9 + 0.5) * 0.5 = 0.7 seconds.
                waitingTakeOffTime = (waitingTakeOffTime + 0.5f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
            }
        }
        
        // The first spawn happens on the first frame whose time is past the start time.
        nextTakeOffTime = Time.time;

        selectorArr = new GameObject[8];
        selectorArr[0] = Gorilla;
        selectorArr[1] = Jaguar;
        selectorArr[2] = Monkey;
        selectorArr[3] = OrangeFrog;
        selectorArr[4] = Panda;
        selectorArr[5] = Sloth;
        selectorArr[6] = Snake;
        selectorArr[7] = Tiger;

        selectorBalloon = new GameObject[8];
        selectorBalloon[0] = Balloon1;
        selectorBalloon[1] = Balloon2;
        selectorBalloon[2] = Balloon3;
        selectorBalloon[3] = Balloon4;
        selectorBalloon[4] = Balloon5;
        selectorBalloon[5] = Balloon6;
        selectorBalloon[6] = Balloon7;
        selectorBalloon[7] = Balloon8;

        pooledAnimalObjects = new List<GameObject>[8];
        pooledBalloonObjects = new List<GameObject>[8];

        // 8 categories times 2 gives 16 inactive animals and 16 inactive balloons before the first
        // Update.
        for (int i = 0; i < 8; i++)
        {
            pooledAnimalObjects[i] = new List<GameObject>();
            pooledBalloonObjects[i] = new List<GameObject>();
            for (int j = 0; j < numberBalloonByCat; j++)
            {
                var newAnimalObject = Instantiate(selectorArr[i]);
                var newBalloonObject = Instantiate(selectorBalloon[i]);
                // Deactivated at once so the scan in Update treats them as free.
                newAnimalObject.SetActive(false);
                newBalloonObject.SetActive(false);
                pooledAnimalObjects[i].Add(newAnimalObject);
                pooledBalloonObjects[i].Add(newBalloonObject);
            }
        }
    }

    private void Update()
    {
        if (Time.time > nextTakeOffTime)
        {
            flip = -flip;
            // Advances from the previous due time, not from Time.time, which keeps a steady
            // cadence. After a long frame, the following frames each spawn one balloon until the
            // schedule catches up.
            nextTakeOffTime += waitingTakeOffTime;

            zBalloonCurrentPosition = zBalloonCurrentPosition - zPositionStep;
            zBalloonCurrentPosition = zBalloonCurrentPosition < 0 ? zBalloonInitialPosition : zBalloonCurrentPosition;

            // Selecting animal balloon or not animal balloon
            if (UnityEngine.Random.Range(0, 10) < 3)
            {
                // Integer Random.Range excludes its upper bound. The check above therefore passes
                // for 0, 1 and 2 of 0–9, a 30% chance of an animal, and this draw picks one of the
                // eight categories.
                int animalIndex = UnityEngine.Random.Range(0, 8);
                // Redraws until the category differs from the previous animal's, so two animal
                // spawns in a row never share a category.
                while (lastAnimalIndex == animalIndex)
                {
                    animalIndex = UnityEngine.Random.Range(0, 8);
                }
                // Takes the first inactive copy. If every scanned slot is active, the last
                // iteration creates one more copy, appends it to the pool and uses it.
                for (int i = 0; i < numberBalloonByCat; i++)
                {
                    if (!pooledAnimalObjects[animalIndex][i].activeSelf)
                    {
                        balloon = pooledAnimalObjects[animalIndex][i];
                        break;
                    }
                    else if (i == numberBalloonByCat - 1)
                    {
                        GameObject newAnimalObject = Instantiate(selectorArr[animalIndex]);
                        newAnimalObject.SetActive(false);
                        pooledAnimalObjects[animalIndex].Add(newAnimalObject);
                        balloon = newAnimalObject;
                    }
                }
                lastAnimalIndex = animalIndex;
            }
            else
            {
                // Mirrors the animal branch with its own last index, so the two kinds avoid
                // repeats independently.
                int balloonIndex = UnityEngine.Random.Range(0, 8);
                while (lastBalloonIndex == balloonIndex)
                {
                    balloonIndex = UnityEngine.Random.Range(0, 8);
                }
                for (int i = 0; i < numberBalloonByCat; i++)
                {
                    if (!pooledBalloonObjects[balloonIndex][i].activeSelf)
                    {
                        balloon = pooledBalloonObjects[balloonIndex][i];
                        break;
                    }
                    else if (i == numberBalloonByCat - 1)
                    {
                        GameObject newBalloonObject = Instantiate(selectorBalloon[balloonIndex]);
                        newBalloonObject.SetActive(false);
                        pooledBalloonObjects[balloonIndex].Add(newBalloonObject);
                        balloon = newBalloonObject;
                    }
                }
                lastBalloonIndex = balloonIndex;
            }

            // Reads a half-size from the first Collider2D: a circle gives its radius, and anything
            // else is read as a capsule, giving half its height.
            balloonRadius = balloon.gameObject.GetComponent<Collider2D>().GetType() == typeof(CircleCollider2D) ?
                balloon.gameObject.GetComponent<CircleCollider2D>().radius :
                balloon.gameObject.GetComponent<CapsuleCollider2D>().size.y / 2;
            // Example: corner x 8, radius 0.5 and x scale 2 give 8 - 1 = 7, keeping the centre one
            // scaled radius inside the right edge.
            xBalloonPosition = bottomRightCorner.x - balloonRadius * balloon.transform.localScale.x;
            // Puts the centre 2.5 scaled radii below the bottom edge, so the balloon starts out of
            // view.
            yBalloonPosition = bottomRightCorner.y - (balloonRadius * 2.5f) * balloon.transform.localScale.y;

            // Select position
            balloon.transform.position = new Vector3(UnityEngine.Random.Range(0, flip * xBalloonPosition), yBalloonPosition, zBalloonCurrentPosition);

            // Select speed
            int randomSpeed = UnityEngine.Random.Range(0, 10);

            // The roll is 0–9. Values 2–6 (50%) get a medium random range, 7–9 (30%) a faster
            // range and 0–1 (20%) a fixed speed. In each case setting 1 gives the lowest values, 2
            // the middle and any other value the highest.
            if (randomSpeed >= 2 && randomSpeed < 7)
            {
                if (SettingsManager.Instance.balloonSpeed == 2f)
                {
                    balloon.GetComponent<BalloonMove>().moveSpeed = UnityEngine.Random.Range(1.9f, 2.3f);
                }
                else if (SettingsManager.Instance.balloonSpeed == 1f)
                {
                    balloon.GetComponent<BalloonMove>().moveSpeed = UnityEngine.Random.Range(1.3f, 1.85f);
                }
                else
                {
                    balloon.GetComponent<BalloonMove>().moveSpeed = UnityEngine.Random.Range(2.9f, 3.4f);
                }
            }
            else if (randomSpeed >= 7)
            {
                if (SettingsManager.Instance.balloonSpeed == 2f)
                {
                    balloon.GetComponent<BalloonMove>().moveSpeed = UnityEngine.Random.Range(2.8f, 3.2f);
                }
                else if (SettingsManager.Instance.balloonSpeed == 1f)
                {
                    balloon.GetComponent<BalloonMove>().moveSpeed = UnityEngine.Random.Range(2.1f, 2.5f);
                }
                else
                {
                    balloon.GetComponent<BalloonMove>().moveSpeed = UnityEngine.Random.Range(4.5f, 4.8f);
                }
            }
            else
            {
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

            // Activation comes after placement and speed, and it is what marks the copy as taken
            // in its pool.
            balloon.SetActive(true);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Balloon"))
        {
            // Deactivating is how copies return to their pool; only objects tagged Balloon are
            // affected.
            other.gameObject.SetActive(false);
        }
    }
}
