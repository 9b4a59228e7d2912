/*
 * Runs a three-choice listening quiz: a clip names or voices one animal, three animals from the
 * chosen habitat appear, and touching the right one triggers a celebration before the next round.
 * Start builds three parallel 40-entry tables (prefab, name clip, voice clip) that share an index
 * per animal, with habitats in blocks of eight, and pre-instantiates one inactive copy of each
 * prefab. GenerateThreeBalloons fills randomList, whose first entry is the answer, and Update
 * watches that animal's PopOnTouchQuiz.isPopped to start Bravo. Bravo clears isPlayingQuiz when it
 * ends, and Update then starts the next round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class GameControllerQuiz : MonoBehaviour {

    public Camera mainCamera;
    /// <summary>
    /// World position of the screen's bottom-right pixel, set in Start; only its y is used, to size
    /// and place the ring of three animals.
    /// </summary>
    private Vector3 bottomRightCorner;

    /* Safari Animals */
    public GameObject Zebra;
	public GameObject Rhino;
	public GameObject Oryx;
	public GameObject Giraf;
	public GameObject Lion;
	public GameObject Leopard;
	public GameObject Hippo;
	public GameObject Elephant;
    /* Farm Animals */
    public GameObject Cat;
    public GameObject Chicken;
    public GameObject Cow;
    public GameObject Dog;
    public GameObject Horse;
    public GameObject Mouse;
    public GameObject Pig;
    public GameObject Sheep;
    /* Forest Animals */
    public GameObject Badger;
    public GameObject Bear;
    public GameObject Deer;
    public GameObject Fox;
    public GameObject Frog;
    public GameObject Rabbit;
    public GameObject Raccoon;
    public GameObject Squirrel;
    /* Jungle Animals */
    public GameObject Gorilla;
    public GameObject Jaguar;
    public GameObject Monkey;
    public GameObject OrangeFrog;
    public GameObject Panda;
    public GameObject Sloth;
    public GameObject Snake;
    public GameObject Tiger;
    /* Polar Animals */
    public GameObject ArcticFox;
    public GameObject Muskox;
    public GameObject Penguin;
    public GameObject PolarBear;
    public GameObject ReinDeer;
    public GameObject Seal;
    public GameObject SnowRabbit;
    public GameObject Walrus;

    /// <summary>
    /// Prefab table; index i here matches index i in selectorClipName, selectorClipVoice and
    /// pooledAnimals. Indices 0–7 are Safari, 8–15 Farm, 16–23 Forest, 24–31 Jungle and 32–39
    /// Polar, matching the ranges passed to GenerateThreeBalloons.
    /// </summary>
    private GameObject[] selectorArr;

    /* Safari Names */
    public AudioClip ZebraN;
	public AudioClip RhinoN;
	public AudioClip OryxN;
	public AudioClip GirafN;
	public AudioClip LionN;
	public AudioClip LeopardN;
	public AudioClip HippoN;
	public AudioClip ElephantN;
	/* Farm Names */
	public AudioClip CatN;
	public AudioClip ChickenN;
	public AudioClip CowN;
	public AudioClip DogN;
	public AudioClip HorseN;
	public AudioClip MouseN;
	public AudioClip PigN;
	public AudioClip SheepN;
    /* Forest Names */
    public AudioClip BadgerN;
	public AudioClip BearN;
	public AudioClip DeerN;
	public AudioClip FoxN;
	public AudioClip FrogN;
	public AudioClip RabbitN;
	public AudioClip RaccoonN;
	public AudioClip SquirrelN;
    /* Jungle Names */
    public AudioClip GorillaN;
	public AudioClip JaguarN;
	public AudioClip MonkeyN;
	public AudioClip OrangeFrogN;
	public AudioClip PandaN;
	public AudioClip SlothN;
	public AudioClip SnakeN;
	public AudioClip TigerN;
    /* Polar Names */
    public AudioClip ArcticFoxN;
	public AudioClip MuskoxN;
	public AudioClip PenguinN;
	public AudioClip PolarBearN;
	public AudioClip ReinDeerN;
	public AudioClip SealN;
	public AudioClip SnowRabbitN;
	public AudioClip WalrusN;

    /// <summary>
    /// Spoken-name clips in the same index order as selectorArr.
    /// </summary>
    private AudioClip[] selectorClipName;

    /* Safari Voices */
    public AudioClip ZebraV;
	public AudioClip RhinoV;
	public AudioClip OryxV;
	public AudioClip GirafV;
	public AudioClip LionV;
	public AudioClip LeopardV;
	public AudioClip HippoV;
	public AudioClip ElephantV;
	/* Farm Voices */
	public AudioClip CatV;
	public AudioClip ChickenV;
	public AudioClip CowV;
	public AudioClip DogV;
	public AudioClip HorseV;
	public AudioClip MouseV;
	public AudioClip PigV;
	public AudioClip SheepV;
    /* Forest Voices */
    public AudioClip BadgerV;
	public AudioClip BearV;
	public AudioClip DeerV;
	public AudioClip FoxV;
	public AudioClip FrogV;
	public AudioClip RabbitV;
	public AudioClip RaccoonV;
	public AudioClip SquirrelV;
    /* Jungle Voices */
    public AudioClip GorillaV;
	public AudioClip JaguarV;
	public AudioClip MonkeyV;
	public AudioClip OrangeFrogV;
	public AudioClip PandaV;
	public AudioClip SlothV;
	public AudioClip SnakeV;
	public AudioClip TigerV;
    /* Polar Voices */
    public AudioClip ArcticFoxV;
	public AudioClip MuskoxV;
	public AudioClip PenguinV;
	public AudioClip PolarBearV;
	public AudioClip ReinDeerV;
	public AudioClip SealV;
	public AudioClip SnowRabbitV;
	public AudioClip WalrusV;

    /// <summary>
    /// Voice clips in the same index order as selectorArr; used in place of the name clips when
    /// funLearn is "Peekaboo".
    /// </summary>
    private AudioClip[] selectorClipVoice;


    /// <summary>
    /// Plays the round's question; its clip length also sets how long GenerateThreeBalloons waits
    /// before showing the animals.
    /// </summary>
    public AudioSource Question;

	//Backgrounds of the quiz scenes
	public Sprite safariBg;
	public Sprite polarBg;
	public Sprite jungleBg;
	public Sprite farmBg;
	public Sprite forestBg;

	/// <summary>
	/// SpriteRenderer on this object; its sprite is set to the habitat background in Start.
	/// </summary>
	SpriteRenderer renderer;
    /// <summary>
    /// Makes Update start Bravo once per round, although isPopped stays true over many frames;
    /// Bravo sets it back to true only after its final pause.
    /// </summary>
    bool firstTimePass = true;
	/// <summary>
	/// True while a round is shown or celebrated; false makes Update start the next round.
	/// </summary>
	bool isPlayingQuiz;
	/// <summary>
	/// Answer index of the previous round, so the next answer differs; -1 matches no index, so the
	/// first round has no restriction.
	/// </summary>
	int lastIndex = -1;
	GameObject animal0;
    GameObject animal1;
    GameObject animal2;
    public AudioSource bravo;
    ParticleSystem confettis;
    /// <summary>
    /// Three distinct animal indices for the current round: entry 0 is the answer, entries 1 and 2
    /// are the distractors.
    /// </summary>
    List<int> randomList;
    /// <summary>
    /// One inactive instance per selectorArr entry, reused every round instead of instantiating new
    /// objects.
    /// </summary>
    GameObject[] pooledAnimals;
    /// <summary>
    /// Cached one-second wait used at the end of Bravo; it is created at the end of Start, before
    /// any round can reach Bravo.
    /// </summary>
    WaitForSeconds delay;

    public AudioSource sourceMusicBackground;    
    public AudioClip musicFarm;
    public AudioClip musicSafari;
    public AudioClip musicPolar;
    public AudioClip musicJungle;
    public AudioClip musicForest;

    void Start()
    {
        // Records this scene's name in the shared settings object.
        SettingsManager.Instance.lastScene = SceneManager.GetActiveScene().name;
        randomList = new List<int>();
        renderer = GetComponent<SpriteRenderer>();

        confettis = GetComponentInChildren<ParticleSystem>();

        bottomRightCorner = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth, 0f, 0f));

        // The three tables below must keep the same order, since one index picks the prefab, the
        // name clip and the voice clip together.
        selectorArr = new GameObject[40];

        selectorArr[0] = Elephant;
        selectorArr[1] = Giraf;
        selectorArr[2] = Zebra;
        selectorArr[3] = Oryx;
        selectorArr[4] = Lion;
        selectorArr[5] = Leopard;
        selectorArr[6] = Hippo;
        selectorArr[7] = Rhino;
        selectorArr[8] = Cat;
        selectorArr[9] = Chicken;
        selectorArr[10] = Cow;
        selectorArr[11] = Dog;
        selectorArr[12] = Horse;
        selectorArr[13] = Mouse;
        selectorArr[14] = Pig;
        selectorArr[15] = Sheep;
        selectorArr[16] = Badger;
        selectorArr[17] = Bear;
        selectorArr[18] = Deer;
        selectorArr[19] = Fox;
        selectorArr[20] = Frog;
        selectorArr[21] = Rabbit;
        selectorArr[22] = Raccoon;
        selectorArr[23] = Squirrel;
        selectorArr[24] = Gorilla;
        selectorArr[25] = Jaguar;
        selectorArr[26] = Monkey;
        selectorArr[27] = OrangeFrog;
        selectorArr[28] = Panda;
        selectorArr[29] = Sloth;
        selectorArr[30] = Snake;
        selectorArr[31] = Tiger;
        selectorArr[32] = ArcticFox;
        selectorArr[33] = Muskox;
        selectorArr[34] = Penguin;
        selectorArr[35] = PolarBear;
        selectorArr[36] = ReinDeer;
        selectorArr[37] = Seal;
        selectorArr[38] = SnowRabbit;
        selectorArr[39] = Walrus;

        selectorClipName = new AudioClip[40];

        selectorClipName[0] = ElephantN;
        selectorClipName[1] = GirafN;
        selectorClipName[2] = ZebraN;
        selectorClipName[3] = OryxN;
        selectorClipName[4] = LionN;
        selectorClipName[5] = LeopardN;
        selectorClipName[6] = HippoN;
        selectorClipName[7] = RhinoN;
        selectorClipName[8] = CatN;
        selectorClipName[9] = ChickenN;
        selectorClipName[10] = CowN;
        selectorClipName[11] = DogN;
        selectorClipName[12] = HorseN;
        selectorClipName[13] = MouseN;
        selectorClipName[14] = PigN;
        selectorClipName[15] = SheepN;
        selectorClipName[16] = BadgerN;
        selectorClipName[17] = BearN;
        selectorClipName[18] = DeerN;
        selectorClipName[19] = FoxN;
        selectorClipName[20] = FrogN;
        selectorClipName[21] = RabbitN;
        selectorClipName[22] = RaccoonN;
        selectorClipName[23] = SquirrelN;
        selectorClipName[24] = GorillaN;
        selectorClipName[25] = JaguarN;
        selectorClipName[26] = MonkeyN;
        selectorClipName[27] = OrangeFrogN;
        selectorClipName[28] = PandaN;
        selectorClipName[29] = SlothN;
        selectorClipName[30] = SnakeN;
        selectorClipName[31] = TigerN;
        selectorClipName[32] = ArcticFoxN;
        selectorClipName[33] = MuskoxN;
        selectorClipName[34] = PenguinN;
        selectorClipName[35] = PolarBearN;
        selectorClipName[36] = ReinDeerN;
        selectorClipName[37] = SealN;
        selectorClipName[38] = SnowRabbitN;
        selectorClipName[39] = WalrusN;

        selectorClipVoice = new AudioClip[40];

        selectorClipVoice[0] = ElephantV;
        selectorClipVoice[1] = GirafV;
        selectorClipVoice[2] = ZebraV;
        selectorClipVoice[3] = OryxV;
        selectorClipVoice[4] = LionV;
        selectorClipVoice[5] = LeopardV;
        selectorClipVoice[6] = HippoV;
        selectorClipVoice[7] = RhinoV;
        selectorClipVoice[8] = CatV;
        selectorClipVoice[9] = ChickenV;
        selectorClipVoice[10] = CowV;
        selectorClipVoice[11] = DogV;
        selectorClipVoice[12] = HorseV;
        selectorClipVoice[13] = MouseV;
        selectorClipVoice[14] = PigV;
        selectorClipVoice[15] = SheepV;
        selectorClipVoice[16] = BadgerV;
        selectorClipVoice[17] = BearV;
        selectorClipVoice[18] = DeerV;
        selectorClipVoice[19] = FoxV;
        selectorClipVoice[20] = FrogV;
        selectorClipVoice[21] = RabbitV;
        selectorClipVoice[22] = RaccoonV;
        selectorClipVoice[23] = SquirrelV;
        selectorClipVoice[24] = GorillaV;
        selectorClipVoice[25] = JaguarV;
        selectorClipVoice[26] = MonkeyV;
        selectorClipVoice[27] = OrangeFrogV;
        selectorClipVoice[28] = PandaV;
        selectorClipVoice[29] = SlothV;
        selectorClipVoice[30] = SnakeV;
        selectorClipVoice[31] = TigerV;
        selectorClipVoice[32] = ArcticFoxV;
        selectorClipVoice[33] = MuskoxV;
        selectorClipVoice[34] = PenguinV;
        selectorClipVoice[35] = PolarBearV;
        selectorClipVoice[36] = ReinDeerV;
        selectorClipVoice[37] = SealV;
        selectorClipVoice[38] = SnowRabbitV;
        selectorClipVoice[39] = WalrusV;

        pooledAnimals = new GameObject[40];

        // The pool has one instance per table entry, so every prefab field must be assigned in the
        // Inspector; Instantiate throws on a null prefab.
        for (int i = 0; i < 40; ++i)
        {
            pooledAnimals[i] = GameObject.Instantiate(selectorArr[i]);
            pooledAnimals[i].SetActive(false);
        }

        // Each habitat sets the background and music and starts the first round with its
        // eight-index block; the int Random.Range upper bound is exclusive, so (8, 16) draws 8–15.
        // StartCoroutine runs GenerateThreeBalloons up to its first yield at once, so randomList
        // is filled before Update first reads randomList[0]. Any other quizChoice starts no round
        // here.
        switch (SettingsManager.Instance.quizChoice)
        {
            case "Safari":
                renderer.sprite = safariBg;
                sourceMusicBackground.clip = musicSafari;
                isPlayingQuiz = true;
                StartCoroutine(GenerateThreeBalloons(0, 8));
                break;
            case "Farm":
                renderer.sprite = farmBg;
                sourceMusicBackground.clip = musicFarm;
                isPlayingQuiz = true;
                StartCoroutine(GenerateThreeBalloons(8, 16));
                break;
            case "Forest":
                renderer.sprite = forestBg;
                sourceMusicBackground.clip = musicForest;
                isPlayingQuiz = true;
                StartCoroutine(GenerateThreeBalloons(16, 24));
                break;
            case "Jungle":
                renderer.sprite = jungleBg;
                sourceMusicBackground.clip = musicJungle;
                isPlayingQuiz = true;
                StartCoroutine(GenerateThreeBalloons(24, 32));
                break;
            case "Polar":
                renderer.sprite = polarBg;
                sourceMusicBackground.clip = musicPolar;
                isPlayingQuiz = true;
                StartCoroutine(GenerateThreeBalloons(32, 40));
                break;
        }

        // The music clip is assigned for every habitat but plays only when the music setting is
        // exactly 1.
        if(SettingsManager.Instance.music == 1f)
        {
            sourceMusicBackground.Play();
        }

        delay = new WaitForSeconds(1f);
    }

    void Update()
    {
        // Starts the next round once Bravo has cleared the flag; unlike Start, it keeps the
        // current background and music.
        if (!isPlayingQuiz)
        {
            switch (SettingsManager.Instance.quizChoice)
            {
                case "Safari":
                    isPlayingQuiz = true;
                    StartCoroutine(GenerateThreeBalloons(0, 8));
                    break;
                case "Farm":
                    isPlayingQuiz = true;
                    StartCoroutine(GenerateThreeBalloons(8, 16));
                    break;
                case "Forest":
                    isPlayingQuiz = true;
                    StartCoroutine(GenerateThreeBalloons(16, 24));
                    break;
                case "Jungle":
                    isPlayingQuiz = true;
                    StartCoroutine(GenerateThreeBalloons(24, 32));
                    break;
                case "Polar":
                    isPlayingQuiz = true;
                    StartCoroutine(GenerateThreeBalloons(32, 40));
                    break;
            }
        }

        // Both checks read the answer's pooled instance: activeSelf is false until
        // GenerateThreeBalloons shows it and again after Bravo hides it. isPopped comes from
        // PopOnTouchQuiz and is reset by Bravo.
        if (pooledAnimals[randomList[0]].activeSelf && pooledAnimals[randomList[0]].GetComponent<PopOnTouchQuiz>().isPopped)
        { 
            if (firstTimePass) {
                firstTimePass = false;
                StartCoroutine(Bravo());
            }
        }
    }

    /// <summary>
    /// Picks three distinct indices in [beginVec, endVec), plays the question for the first, then
    /// shows the three pooled animals on a ring and marks the first as the answer. The range must
    /// hold at least three indices, or the selection loop never ends.
    /// </summary>
    IEnumerator GenerateThreeBalloons(int beginVec, int endVec)
    {
        randomList.Clear();

        for (int i = 0; i < 3; ++i)
        {
            // The inner loop rejects indices already taken; the outer loop, only for the first
            // pick, rejects last round's answer. Example: range 8–16 with lastIndex 10 redraws 10
            // for the answer, but 10 may still be drawn as a distractor.
            int x;
            do
            {
                do
                {
                    x = Random.Range(beginVec, endVec);
                }
                while (randomList.Contains(x));
            }
            while (i == 0 && lastIndex == x);

            randomList.Add(x);
        }
        
        // Update the question
        if(SettingsManager.Instance.funLearn == "Peekaboo")
        {   
            // Peekaboo mode asks with the animal's voice; every other mode uses its spoken name.
            Question.clip = selectorClipVoice[randomList[0]];
        }
        else
        {
            Question.clip = selectorClipName[randomList[0]];
        }

        Question.Play();
        // The animals appear half a second before the question clip ends.
        yield return new WaitForSeconds(Question.clip.length - .5f);

        // The three slots lie at 30°, 150° and 270° on a circle of radius
        // -(bottomRightCorner.y·5/9), shifted vertically by bottomRightCorner.y/5. With y = -5 the
        // radius is about 2.78, giving (2.41, 0.39), (-2.41, 0.39) and (0, -3.78). The answer
        // always takes the 30° slot; the z values 35, 40 and 45 give each animal its own depth.
        pooledAnimals[randomList[0]].transform.position = new Vector3(-(bottomRightCorner.y * 5f / 9f) * Mathf.Cos(Mathf.PI / 6f), -(bottomRightCorner.y * 5f / 9f) * Mathf.Sin(Mathf.PI / 6f) + bottomRightCorner.y / 5f, 30f + 5f);
        pooledAnimals[randomList[1]].transform.position = new Vector3(-(bottomRightCorner.y * 5f / 9f) * Mathf.Cos(5f * Mathf.PI / 6f), -(bottomRightCorner.y * 5f / 9f) * Mathf.Sin(5f * Mathf.PI / 6f) + bottomRightCorner.y / 5f, 30f + 10f);
        pooledAnimals[randomList[2]].transform.position = new Vector3(0f, -(bottomRightCorner.y * 5f / 9f) * Mathf.Sin(3f * Mathf.PI / 2f) + bottomRightCorner.y / 5f, 30f + 15f);

        // Activation comes after positioning, so an instance never shows for a frame at its
        // previous round's position.
        pooledAnimals[randomList[0]].SetActive(true);
        pooledAnimals[randomList[1]].SetActive(true);
        pooledAnimals[randomList[2]].SetActive(true);

        // Only the answer gets isPicked; Bravo clears it again when the round ends.
        pooledAnimals[randomList[0]].GetComponent<PopOnTouchQuiz>().isPicked = true;

        // Stored so the next round's answer is a different animal.
        lastIndex = randomList[0];
        yield return null;
    }

    /// <summary>
    /// Celebrates a correct pick: hides the distractors, moves the answer to (0, 0, 50) while
    /// growing it to 1.4 times its size over 1.1 s, runs confetti and the bravo sound for the
    /// clip's length, then shrinks it to zero over another 1.1 s and returns it to the pool.
    /// </summary>
    IEnumerator Bravo()
    {
        pooledAnimals[randomList[1]].SetActive(false);
        pooledAnimals[randomList[2]].SetActive(false);

        Vector3 initialPosition = pooledAnimals[randomList[0]].transform.position;
        Vector3 initialSize = pooledAnimals[randomList[0]].transform.localScale;
        float passedTime = 0f;
        float lerpingTime = 1.1f;

        while (passedTime < lerpingTime)
        {
            // t = passedTime / lerpingTime rises from 0 toward 1, but the loop exits before t
            // reaches 1, so the last frame stops slightly short of the target; Time.deltaTime
            // makes the 1.1 s independent of frame rate.
            pooledAnimals[randomList[0]].transform.position = Vector3.Lerp(initialPosition, new Vector3(0, 0, 50), (passedTime / lerpingTime));
            pooledAnimals[randomList[0]].transform.localScale = Vector3.Lerp(initialSize, 1.4f * initialSize, (passedTime / lerpingTime));
            passedTime += Time.deltaTime;
            yield return null;
        }

        confettis.Play();
        bravo.Play();
        yield return new WaitForSeconds(bravo.clip.length);
        confettis.Stop();

        passedTime = 0f;
        // The shrink starts from the scale actually reached, not from exactly 1.4 times
        // initialSize.
        Vector3 actualSize = pooledAnimals[randomList[0]].transform.localScale;

        while (passedTime < lerpingTime)
        {
            pooledAnimals[randomList[0]].transform.localScale = Vector3.Lerp(actualSize, new Vector3(0f, 0f, 0f), (passedTime / lerpingTime));
            passedTime += Time.deltaTime;
            yield return null;
        }

        // Restoring initialSize leaves the pooled instance at its original scale for later rounds;
        // its position is overwritten by GenerateThreeBalloons anyway.
        pooledAnimals[randomList[0]].SetActive(false);
        pooledAnimals[randomList[0]].transform.localScale = initialSize;

        // If isPopped stayed true, Update would start Bravo again as soon as this animal next
        // became the answer and was shown.
        pooledAnimals[randomList[0]].GetComponent<PopOnTouchQuiz>().isPicked = false;
        pooledAnimals[randomList[0]].GetComponent<PopOnTouchQuiz>().isPopped = false;

        // firstTimePass and isPlayingQuiz are reset only after the one-second pause, so the next
        // round begins on a later frame.
        yield return delay;
        firstTimePass = true;
        isPlayingQuiz = false;
    }


}
