/*
 * Plays the game from the player's side and checks what follows: the splash sequence, stored
 * preferences, the rewarded-video unlock, the child-lock sum, balloons rising and popping, the
 * quiz, settings, scene changes by buttons and the back key, day and night, and the frame-rate
 * label. Each test begins with Start, drives the game through Do, Go, Tap and Engine.Step, and
 * reads printed sound, particle and scene lines, found objects and the preferences file. The tests
 * share static engine and settings state, so they depend on the assembly attribute in Game.cs that
 * turns off parallel runs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so each gets its own preferences file and output
/// capture from the Game constructor, undone in Dispose.
/// </summary>
public class GameTests : Game
{
    [Fact]
    public void SplashPlaysTheLettersSwapsTheCowAndEndsInMainScene()
    {
        Start("Splash");
        string letters = Do("wait 16");
        Assert.True(Shown("CowOn"));
        Assert.False(Shown("CowOff"));
        // Output from both waits is joined and cut down to sound, particle and scene lines, so
        // that other printed lines do not disturb the order checked below.
        string[] heard = (letters + Do("wait 14")).Split('\n').Where(l => l.StartsWith("sound") || l.StartsWith("particles") || l.StartsWith("scene")).ToArray();
        // Each volume prints as 1. The eight letter sounds must come in this order, then the cow,
        // the pop, the confetti and the switch to MainScene.
        Assert.Equal(new[] { "sound XylP1 1", "sound XylE1 1", "sound XylE2 1", "sound XylK 1", "sound XylA 1", "sound XylP2 1", "sound XylO 1", "sound XylP3 1",
            "sound cow 1", "sound pop 1", "particles Confetti", "scene MainScene" }, heard);
    }

    [Fact]
    public void AFirstRunStoresTheDefaultsAndALaterRunReadsChangedOnes()
    {
        Start("Splash");
        // Lines are compared in order, so this checks both the seven defaults the splash stores on
        // a first run and the order in which they reach the file.
        Assert.Equal(new[] { "balloonSpeedP=2", "balloonSizeP=2", "musicP=1", "soundsP=1", "quizChoiceP=Farm", "funLearnP=Peekaboo", "gameLockedP=1" }, File.ReadAllLines(prefs));
        // Set writes the file at once, so these values are on disk for the second run below.
        PlayerPrefs.SetFloat("balloonSpeedP", 3);
        PlayerPrefs.SetString("quizChoiceP", "Polar");

        Start("Splash");
        Assert.Equal(3, SettingsManager.Instance.balloonSpeed);
        Assert.Equal("Polar", SettingsManager.Instance.quizChoice);
        Assert.Equal(1, SettingsManager.Instance.gameLocked);
    }

    [Fact]
    public void MainSceneKeepsHabitatsLockedUntilARewardedVideoFinishes()
    {
        Start("MainScene");
        Assert.Equal("polarLock", Find<Image>("Polar").sprite.name);
        Do("press Farm");
        Assert.Equal("Farm", Scene);

        Go("MainScene");
        Do("press Safari");
        // A wrong sum closes the lock without offering the video.
        Answer(false);
        Assert.False(Shown("ChildLockPanel"));
        Assert.False(Shown("ConfirmPanel"));
        Do("press Safari");
        Answer(true);
        Assert.True(Shown("ConfirmPanel"));
        Do("press Yes");
        Assert.False(Shown("ConfirmPanel"));
        // Before testResult is set, the video reports none available; eleven seconds later nothing
        // has been unlocked or reloaded.
        Assert.StartsWith("No available video.", Find<Text>("PopUpMessage").text);
        Do("wait 11");
        Assert.Equal(1, SettingsManager.Instance.gameLocked);
        Assert.Equal("MainScene", Scene);

        Advertisement.testResult = ShowResult.Failed;
        Do("press Safari");
        Answer(true);
        Do("press Yes", "wait 0.5");
        // Half a second after Yes, a failed video shows the error message and the game stays
        // locked.
        Assert.Equal("An error occurred, please try again later.", Find<Text>("PopUpMessage").text);
        Assert.Equal(1, SettingsManager.Instance.gameLocked);

        Advertisement.testResult = ShowResult.Finished;
        Do("wait 3");
        Do("press Safari");
        Answer(true);
        // A finished video reloads MainScene, seen as a printed scene line, and clears the lock
        // both in memory and in the preferences.
        Assert.Contains("scene MainScene", Do("press Yes", "wait 0.1"));
        Assert.Equal(0, SettingsManager.Instance.gameLocked);
        Assert.Equal(0, PlayerPrefs.GetInt("gameLockedP"));
        Assert.Equal("polarUnlock", Find<Image>("Polar").sprite.name);
        Do("press Safari");
        Assert.Equal("Safari", Scene);
    }

    [Fact]
    public void TheChildLockAsksASumUpToNineAndEachButtonRunsOnlyItsOwnAction()
    {
        Start("MainScene");
        ChildLockManager childLock = ChildLockManager.Instance();
        // Counts how often each sum came up, indexed by the sum; slots 0 and 1 stay unused because
        // a sum is at least 2.
        int[] pressed = new int[10];
        for (int round = 0; round < 300; round++)
        {
            int[] mine = new int[10];
            childLock.Choice(() => mine[1]++, () => mine[2]++, () => mine[3]++, () => mine[4]++, () => mine[5]++, () => mine[6]++, () => mine[7]++, () => mine[8]++, () => mine[9]++);
            Assert.InRange(childLock.numberLeft, 1, 8);
            Assert.InRange(childLock.numberRight, 1, 9 - childLock.numberLeft);
            Assert.Equal(childLock.numberLeft + " + " + childLock.numberRight, Find<Text>("Sum").text);
            pressed[childLock.numberLeft + childLock.numberRight]++;
            // Cycles through every button whether or not it is the right answer: round 0 presses
            // 1, round 8 presses 9 and round 9 presses 1 again.
            int answer = round % 9 + 1;
            Find<Button>(answer.ToString()).onClick.Invoke();
            Assert.Equal(1, mine.Sum());
            Assert.Equal(1, mine[answer]);
        }
        // Over 300 rounds, each sum from 2 to 9 must have come up at least once.
        Assert.All(pressed.Skip(2), count => Assert.True(count > 0));
        childLock.ClosePanel();
        Assert.False(Shown("ChildLockPanel"));
    }

    [Theory]
    [InlineData("Farm")]
    [InlineData("Forest")]
    [InlineData("Jungle")]
    [InlineData("Polar")]
    [InlineData("Safari")]
    public void BalloonsRiseAtTheSettingsSpeedsAndTheTopTakesThemBack(string habitat)
    {
        Start(habitat);
        Do("wait 0.1");
        // Single fails unless exactly one balloon is up a tenth of a second after loading.
        GameObject first = Engine.Objects.Single(g => g.activeInHierarchy && g.CompareTag("Balloon"));
        float startHeight = first.transform.position.y;
        while (first.activeSelf)
        {
            Engine.Step();
            // On every frame the balloon's speed must stay within this band, and the flight must
            // end within twelve seconds of the load.
            Assert.InRange(first.GetComponent<BalloonMove>().moveSpeed, 1.9f, 3.2f);
            Assert.True(Time.timeSinceLevelLoad < 12);
        }
        Assert.True(startHeight < -5);
        Assert.True(first.transform.position.y > 5);
        GameObject[] flying = Engine.Objects.Where(g => g.activeInHierarchy && g.CompareTag("Balloon")).ToArray();
        Assert.True(flying.Length > 4);
        Assert.All(flying, g => Assert.InRange(g.GetComponent<BalloonMove>().moveSpeed, 1.9f, 3.2f));
    }

    [Fact]
    public void TappingAnAnimalPlaysItsSoundOrNameThenPopsIt()
    {
        Start("Farm");
        GameObject animal = Rising<PopOnTouch>();
        string kind = animal.name.Replace("(Clone)", "");
        // With the default Peekaboo setting a tap plays only the voice sound, named by the kind
        // plus V, and the balloon stays up.
        Assert.Equal("sound " + kind + "V 1", Do(Tap(animal)).Trim());
        Assert.True(animal.activeSelf);
        Assert.Equal("sound pop 1", Do("wait 1.1").Trim());
        Assert.False(animal.activeSelf);
        // The burst is found by the kind's name and must sit at the balloon's position with a
        // start size of 2.5.
        GameObject burst = GameObject.Find(kind + "Burst(Clone)");
        Assert.Equal(animal.transform.position.x, burst.transform.position.x);
        Assert.Equal(animal.transform.position.y, burst.transform.position.y);
        Assert.Equal(2.5f, burst.GetComponent<ParticleSystem>().main.startSize);

        SettingsManager.Instance.funLearn = "AnimalName";
        SettingsManager.Instance.balloonSize = 3;
        Go("Farm");
        animal = Rising<PopOnTouch>();
        Assert.Equal(1.25f, animal.transform.localScale.x);
        // Replace turns a name like Cow(Clone) into CowN 1, the name sound that AnimalName
        // selects.
        Assert.Equal("sound " + animal.name.Replace("(Clone)", "N 1"), Do(Tap(animal)).Trim());
    }

    [Fact]
    public void TappingAPlainBalloonPopsItWithOneBurst()
    {
        Start("Jungle");
        GameObject balloon = Rising<PopOnTouchClassic>();
        Assert.Equal("sound pop 1", Do(Tap(balloon)).Trim());
        Assert.False(balloon.activeSelf);
        // Single checks that the pop leaves exactly one active particle system, placed at the
        // balloon's x.
        GameObject burst = Engine.Objects.Single(g => g.activeInHierarchy && g.GetComponent<ParticleSystem>());
        Assert.Equal(balloon.transform.position.x, burst.transform.position.x);
    }

    [Fact]
    public void TheQuizAsksTakesTheRightBalloonCheersAndAsksAgain()
    {
        Start("Quiz");
        Do("wait 1");
        // Printed holds all output since the test began, splash included, so Contains is used
        // rather than equality.
        string question = Printed;
        GameObject[] animals = Engine.Objects.Where(g => g.activeInHierarchy && g.GetComponent<PopOnTouchQuiz>()).ToArray();
        Assert.Equal(3, animals.Length);
        GameObject right = animals.Single(g => g.GetComponent<PopOnTouchQuiz>().isPicked);
        string voice = "sound " + right.name.Replace("(Clone)", "V 1");
        Assert.Contains(voice, question);
        Assert.Contains("sound musicFarm 1", question);

        Assert.Equal("sound error 1", Do(Tap(animals.First(g => g != right))).Trim());
        Assert.Equal(voice, Do(Tap(right)).Trim());
        string cheer = Do("wait 3");
        // Confetti and the bravo sound must be printed on consecutive lines.
        Assert.Contains("particles Confetti\nsound bravo 1", cheer);
        string next = Do("wait 4");
        Assert.StartsWith("sound ", next);
        Assert.Equal(3, Engine.Objects.Count(g => g.activeInHierarchy && g.GetComponent<PopOnTouchQuiz>()));
    }

    [Fact]
    public void SettingsSaveEachChoiceAndLockTheQuizCategories()
    {
        Start("Settings");
        Do("slide BalloonSpeed 3", "slide BalloonSize 1", "slide Music 0", "slide Sounds 0", "press AnimalName");
        Assert.Equal(3, SettingsManager.Instance.balloonSpeed);
        Assert.Equal(3, PlayerPrefs.GetFloat("balloonSpeedP"));
        // Both handles end at half the slider value in these cases: a speed of 3 gives 1.5 and a
        // size of 1 gives 0.5.
        Assert.Equal(1.5f, GameObject.FindWithTag("BalloonSpeedHandle").transform.localScale.x);
        Assert.Equal(1, PlayerPrefs.GetFloat("balloonSizeP"));
        Assert.Equal(0.5f, GameObject.FindWithTag("BalloonSizeHandle").transform.localScale.x);
        Assert.Equal(0, PlayerPrefs.GetFloat("musicP"));
        Assert.Equal("musicHandleOff", Find<Image>("MusicHandle").sprite.name);
        Assert.Equal(0, Find<AudioSource>("Settings").volume);
        Assert.Equal(0, SettingsManager.Instance.sounds);
        Assert.Equal("soundsHandleOff", Find<Image>("SoundsHandle").sprite.name);
        Assert.Equal("AnimalName", PlayerPrefs.GetString("funLearnP"));
        Assert.Equal("animalNameOn", Find<Image>("AnimalName").sprite.name);
        Assert.Equal("peekabooOff", Find<Image>("Peekaboo").sprite.name);

        // Farm, open from the start, is chosen without a confirm panel; locked Safari asks first
        // and leaves quizChoice at Farm.
        Do("press Farm");
        Assert.False(Shown("ConfirmPanel"));
        Do("press Safari");
        Assert.True(Shown("ConfirmPanel"));
        Assert.Equal("Farm", SettingsManager.Instance.quizChoice);
        Do("press Yes");
        Assert.StartsWith("No available video.", Find<Text>("PopUpMessage").text);
        Advertisement.testResult = ShowResult.Finished;
        // Once the finished video unlocks, pressing Safari again selects it, which is saved and
        // shown in the category sprites.
        Do("press Safari", "press Yes", "press Safari");
        Assert.Equal(0, PlayerPrefs.GetInt("gameLockedP"));
        Assert.Equal("Safari", PlayerPrefs.GetString("quizChoiceP"));
        Assert.Equal("quizSafariOn", Find<Image>("Safari").sprite.name);
        Assert.Equal("quizFarmOff", Find<Image>("Farm").sprite.name);
    }

    [Fact]
    public void TheSumGatesSettingsAndBackReturnsToTheLastScene()
    {
        Start("MainScene");
        // One click only shows the hint; the lock needs a second click soon after the first.
        Do("click SettingsIcon", "wait 0.3");
        Assert.Equal("Press twice to open settings", Find<Text>("SettingsHint").text);
        Assert.True(Find<CanvasGroup>("SettingsHint").alpha > 0);
        Assert.False(Shown("ChildLockPanel"));
        // A single click long after the first one, once the hint has faded, shows it again.
        Do("wait 4", "click SettingsIcon", "wait 0.3");
        Assert.True(Find<CanvasGroup>("SettingsHint").alpha > 0);
        Assert.False(Shown("ChildLockPanel"));
        Do("wait 1", "click SettingsIcon", "click SettingsIcon");
        Answer(true);
        Assert.Equal("Settings", Scene);
        Do("press Back");
        Assert.Equal("MainScene", Scene);

        Go("StartMenu");
        Do("press Play");
        Assert.Equal("MainScene", Scene);
        Go("StartMenu");
        Do("press Settings");
        Answer(false);
        Assert.Equal("StartMenu", Scene);
        Do("press Settings");
        Answer(true);
        Assert.Equal("Settings", Scene);
    }

    [Fact]
    public void TheBackKeyLeavesAHabitatAndSettingsAndTwoQuickPressesExit()
    {
        Start("Farm");
        Do("key Escape");
        Assert.Equal("StartMenu", Scene);
        Go("Settings");
        Do("key Escape");
        Assert.Equal("Farm", Scene);

        Go("StartMenu");
        Do("key Escape", "wait 0.5");
        Assert.Equal("StartMenu", Scene);
        Assert.Equal("Press back twice to exit game", Find<Text>("ExitHint").text);
        Do("wait 1", "key Escape", "key Escape");
        Assert.Equal("Exit", Scene);
    }

    [Fact]
    public void TheLionGrowlsOnlyWhenTapped()
    {
        Start("StartMenu");
        Assert.Equal("sound growl 1", Do(Tap(GameObject.Find("Lion"))).Trim());
        Assert.DoesNotContain("sound", Do("tap 100 600"));
    }

    /// <summary>
    /// Follows one cycle on a single timeline. Midway colours come at 4 s, and at 19.5 s clouds
    /// remain only where longSunset is set. At 32 s the sun is gone and the sky is halfway to
    /// night. At 36 s the moon and half-faded stars appear, the stars are still half at 50 s, and
    /// at 56.5 s the stars are gone and the sun is back.
    /// </summary>
    [Theory]
    [InlineData("MainScene", false)]
    [InlineData("Farm", true)]
    [InlineData("Forest", false)]
    public void DayTurnsToNightAndBack(string scene, bool longSunset)
    {
        Start(scene);
        Do("wait 4");
        // Near allows 0.02 either way; each expected value is the midpoint between full 1 and the
        // value the scene fades towards.
        Near(0.5f, Find<SpriteRenderer>("Clouds").color.a);
        Near((1 + 0.8627451f) / 2, Find<SpriteRenderer>("Sky").color.r);
        Near((1 + 0.9607843f) / 2, Find<SpriteRenderer>("Ground").color.b);
        Do("wait 15.5");
        Assert.Equal(longSunset, Shown("Clouds"));
        Do("wait 12.5");
        Assert.False(Shown("Sun"));
        Near((1 + 0.09411765f) / 2, Find<SpriteRenderer>("Sky").color.r);
        Do("wait 4");
        Assert.True(Shown("Moon"));
        Near(0.5f, Find<SpriteRenderer>("Stars").color.a);
        Do("wait 14");
        Near(0.5f, Find<SpriteRenderer>("Stars").color.a);
        Do("wait 6.5");
        Assert.False(Shown("Stars"));
        Assert.True(Shown("Sun"));
    }

    [Fact]
    public void TheFrameRateIsDrawn()
    {
        Start("StartMenu");
        // Do returns what the show command printed, which must include a GUI label reading 59
        // after a tenth of a second of frames.
        Assert.Contains("gui label 59", Do("wait 0.1", "show"));
    }
}
