/*
 * Spawns rising balloons and animal objects from pools on a fixed timer, and returns them to the
 * pools when they touch this object's trigger. Start does the setup: it records the scene name,
 * scales the music volume, derives the spawn interval from SettingsManager, and pre-creates two
 * inactive copies of each of eight animal and eight balloon prefabs. Once per interval, Update
 * picks a prefab kind and reuses an inactive copy or adds a new one. It then places the object
 * below the bottom screen edge on alternating sides, sets its BalloonMove speed and activates it.
 * An inactive object counts as free, so OnTriggerEnter2D deactivating a collider is what frees it
 * for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameControllerFarm : MonoBehaviour
{

	public Camera mainCamera;
	public GameObject Cat;
	public GameObject Chicken;
	public GameObject Cow;
	public GameObject Dog;
	public GameObject Horse;
	public GameObject Mouse;
	public GameObject Pig;
	public GameObject Sheep;
	/// <summary>
	/// Animal prefabs by index 0-7; the same index selects the matching list in
	/// pooledAnimalObjects.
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
	private GameObject[] selectorBalloon;


	private AudioSource audioSource;

	private float xBalloonPosition;
	private float yBalloonPosition;

	private float zBalloonCurrentPosition;
	/// <summary>
	/// Spawn depth starts at 45 and drops by 5 per spawn. The first spawn gets 40, then 35 down to
	/// 0, and the step to -5 wraps back to 45, so ten depths repeat and consecutive objects sit on
	/// separate layers.
	/// </summary>
	const float zBalloonInitialPosition = 45.0f;
	const float zPositionStep = 5.0f;

	private float nextTakeOffTime;
	private float waitingTakeOffTime = 0.9f;

	private float balloonRadius;

	/// <summary>
	/// Negated before each spawn, so the first spawn uses +1 and the sides then alternate.
	/// </summary>
	private int flip = -1;

	private Vector3 bottomRightCorner;

	/// <summary>
	/// Holds the object chosen by the current spawn, whether it came from the animal pools or the
	/// balloon pools.
	/// </summary>
	private GameObject balloon;
	private GameObject animal;

	/// <summary>
	/// One list per prefab index; each starts with numberBalloonByCat inactive instances and may
	/// grow in Update.
	/// </summary>
	public List<GameObject>[] pooledAnimalObjects;
	public List<GameObject>[] pooledBalloonObjects;

	/// <summary>
	/// Index used by the previous spawn of that kind; -1 lets any index be chosen first.
	/// </summary>
	private int lastAnimalIndex = -1;
	private int lastBalloonIndex = -1;

	const int numberBalloonByCat = 2;

	void Start()
	{
		SettingsManager.Instance.lastScene = SceneManager.GetActiveScene().name;
		audioSource = GetComponent<AudioSource>();
		audioSource.volume = audioSource.volume * SettingsManager.Instance.music;
		// World position of the screen's bottom-right pixel, the reference for spawn x extent and
		// y.
		bottomRightCorner = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth, 0, 0));

		zBalloonCurrentPosition = zBalloonInitialPosition;

		// Spawn interval from the size and speed settings. For example, size 2 with speed 1 gives
		// 1.1 seconds, size 3 with speed 1 gives (0.9 - 0.4) * 3 = 1.5, and size 2 with speed 2
		// gives 0.85 * 1 = 0.85.
		if (SettingsManager.Instance.balloonSize == 2)
		{
			if (SettingsManager.Instance.balloonSpeed == 1)
				waitingTakeOffTime = 1.100f;
			else
				waitingTakeOffTime = (waitingTakeOffTime - 0.05f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
		}
		else if (SettingsManager.Instance.balloonSize == 3)
		{
			if (SettingsManager.Instance.balloonSpeed == 1)
				waitingTakeOffTime = (waitingTakeOffTime - 0.40f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
			else if (SettingsManager.Instance.balloonSpeed == 2)
				waitingTakeOffTime = (waitingTakeOffTime - 0.15f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
			else
				waitingTakeOffTime = (waitingTakeOffTime - 0.15f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
		}
		else
		{
			if (SettingsManager.Instance.balloonSpeed == 1)
				waitingTakeOffTime = (waitingTakeOffTime - 0.10f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
			else
				waitingTakeOffTime = (waitingTakeOffTime + 0.50f) * (SettingsManager.Instance.balloonSize / SettingsManager.Instance.balloonSpeed);
		}

		// The first spawn happens on the first frame whose Time.time is past this value.
		nextTakeOffTime = Time.time;

		selectorArr = new GameObject[8];
		selectorArr[0] = Cat;
		selectorArr[1] = Chicken;
		selectorArr[2] = Cow;
		selectorArr[3] = Dog;
		selectorArr[4] = Horse;
		selectorArr[5] = Mouse;
		selectorArr[6] = Pig;
		selectorArr[7] = Sheep;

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

		// Every list must hold its two instances before Update runs, because Update reads entries
		// 0 and 1 of each list.
		for (int i = 0; i < 8; i++)
		{
			pooledAnimalObjects[i] = new List<GameObject>();
			pooledBalloonObjects[i] = new List<GameObject>();

			for (int j = 0; j < numberBalloonByCat; j++)
			{
				GameObject newAnimalObject = Instantiate(selectorArr[i]);
				GameObject newBalloonObject = Instantiate(selectorBalloon[i]);
				newAnimalObject.SetActive(false);
				newBalloonObject.SetActive(false);
				pooledAnimalObjects[i].Add(newAnimalObject);
				pooledBalloonObjects[i].Add(newBalloonObject);
			}
		}
	}

	/// <summary>
	/// Deactivating the object hands it back to its pool, because Update treats inactive entries as
	/// free.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.CompareTag("Balloon"))
		{
			other.gameObject.SetActive(false);
		}
	}
	void Update()
	{
		if (Time.time > nextTakeOffTime)
		{
			flip = -flip;
			// Adding to the schedule rather than to the current time keeps spawns on a fixed grid;
			// if a frame runs late, later frames spawn one object each until the schedule catches
			// up.
			nextTakeOffTime += waitingTakeOffTime;
			zBalloonCurrentPosition -= zPositionStep;
			zBalloonCurrentPosition = zBalloonCurrentPosition < 0 ? zBalloonInitialPosition : zBalloonCurrentPosition;

			// Values run 0-9, so 3 in 10 spawns draw from the animal pools and the rest from the
			// balloon pools.
			int decide = UnityEngine.Random.Range(0, 10);

			if (decide < 3)
			{
				int animalIndex = UnityEngine.Random.Range(0, 8);
				// Rerolls until the index differs from the last animal index, so the same animal
				// never spawns twice in a row.
				while (lastAnimalIndex == animalIndex)
				{
					animalIndex = UnityEngine.Random.Range(0, 8);
				}
				// Only the first two entries are scanned; when both are active, a new instance is
				// appended on the last pass and used.
				for (int i = 0; i < numberBalloonByCat; i++)
				{
					if (pooledAnimalObjects[animalIndex][i].activeSelf == false)
					{
						balloon = pooledAnimalObjects[animalIndex][i];
						break;
					}
					if (i == (numberBalloonByCat - 1))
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

				int balloonIndex = UnityEngine.Random.Range(0, 8);
				while (lastBalloonIndex == balloonIndex)
				{
					balloonIndex = UnityEngine.Random.Range(0, 8);
				}

				for (int i = 0; i < numberBalloonByCat; i++)
				{
					if (pooledBalloonObjects[balloonIndex][i].activeSelf == false)
					{
						balloon = pooledBalloonObjects[balloonIndex][i];
						break;
					}
					if (i == (numberBalloonByCat - 1))
					{
						GameObject newBalloonObject = Instantiate(selectorBalloon[balloonIndex]);
						newBalloonObject.SetActive(false);
						pooledBalloonObjects[balloonIndex].Add(newBalloonObject);
						balloon = newBalloonObject;
					}
				}

				lastBalloonIndex = balloonIndex;
			}

			// Uses the radius when the first Collider2D is exactly a CircleCollider2D; otherwise
			// reads a CapsuleCollider2D and takes half its height.
			balloonRadius = balloon.gameObject.GetComponent<Collider2D> ().GetType () == typeof(CircleCollider2D) 
				? balloon.gameObject.GetComponent<CircleCollider2D> ().radius
				: balloon.gameObject.GetComponent<CapsuleCollider2D> ().size.y / 2;

			xBalloonPosition = bottomRightCorner.x - (balloonRadius * balloon.transform.localScale.x);
			// Places the object 2.5 scaled radii below the bottom edge.
			yBalloonPosition = bottomRightCorner.y - (balloonRadius * 2.5f * balloon.transform.localScale.y);

			// x is random between 0 and flip times the inset right edge, so each spawn lands on
			// the opposite side of 0 from the previous one.
			balloon.transform.position = new Vector3(UnityEngine.Random.Range(0.0f, flip * xBalloonPosition), yBalloonPosition, zBalloonCurrentPosition);

			// Rolls 0-1 (2 in 10) use a fixed speed, 2-6 (5 in 10) a middle random range and 7-9
			// (3 in 10) a faster range, each chosen by a balloonSpeed setting of 1, 2 or anything
			// else.
			int randomSpeed = UnityEngine.Random.Range(0, 10);

			if ((randomSpeed >= 2) && (randomSpeed < 7))
			{
				if (SettingsManager.Instance.balloonSpeed == 2)
					balloon.GetComponent<BalloonMove>().moveSpeed = UnityEngine.Random.Range(1.9f, 2.3f);
				else if (SettingsManager.Instance.balloonSpeed == 1)
					balloon.GetComponent<BalloonMove>().moveSpeed = UnityEngine.Random.Range(1.3f, 1.85f);
				else
					balloon.GetComponent<BalloonMove>().moveSpeed = UnityEngine.Random.Range(2.9f, 3.4f);
			}
			else if (randomSpeed >= 7)
			{
				if (SettingsManager.Instance.balloonSpeed == 2)
					balloon.GetComponent<BalloonMove>().moveSpeed = UnityEngine.Random.Range(2.8f, 3.2f);
				else if (SettingsManager.Instance.balloonSpeed == 1)
					balloon.GetComponent<BalloonMove>().moveSpeed = UnityEngine.Random.Range(2.1f, 2.5f);
				else
					balloon.GetComponent<BalloonMove>().moveSpeed = UnityEngine.Random.Range(4.5f, 4.8f);
			}
			else
			{
				if (SettingsManager.Instance.balloonSpeed == 2)
					balloon.GetComponent<BalloonMove>().moveSpeed = 1.9f;
				else if (SettingsManager.Instance.balloonSpeed == 1)
					balloon.GetComponent<BalloonMove>().moveSpeed = 1.55f;
				else
					balloon.GetComponent<BalloonMove>().moveSpeed = 2.9f;
			}

			// Activated only after position and speed are set.
			balloon.SetActive(true);
		}
	}
}
