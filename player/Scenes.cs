/*
 * The game's scenes, built as the scene files would build them: game objects carrying the
 * scripts, with their Inspector fields set. Art and sound are blank: a sprite, clip or texture is a
 * placeholder named after the field it fills. Prefabs are held inactive in the scene.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each builder makes its scene's objects while Engine loads the scene; after the builder returns,
/// Engine wakes every new root object that is active, so a prefab or panel left inactive here gets
/// no Awake at load.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before the first Engine.Load, since SceneManager.LoadScene only takes registered
    /// names and logs an error for any other; the names are the strings the scripts pass to
    /// LoadScene.
    /// </summary>
    public static void Register()
    {
        Engine.Register("Splash", Splash);
        Engine.Register("MainScene", MainScene);
        Engine.Register("StartMenu", StartMenu);
        Engine.Register("Settings", SettingsScene);
        // Farm and Forest get their own day-night script and sky; Jungle, Polar and Safari pass
        // null and have none.
        Engine.Register("Farm", () => Habitat<GameControllerFarm>(typeof(BackgroundAnimationFarm)));
        Engine.Register("Forest", () => Habitat<GameControllerForest>(typeof(BackgroundAnimationForest)));
        Engine.Register("Jungle", () => Habitat<GameControllerJungle>(null));
        Engine.Register("Polar", () => Habitat<GameControllerPolar>(null));
        Engine.Register("Safari", () => Habitat<GameControllerSafari>(null));
        Engine.Register("Quiz", Quiz);
        // Exit builds nothing: loading it clears every object that isn't kept, and the console
        // player stops once Exit is the active scene.
        Engine.Register("Exit", () => { });
    }

    static void Splash()
    {
        Add<SettingsManager>(new GameObject("SettingsManager"));
        GameObject splasher = new GameObject("Splasher");
        // Every empty public GameObject field of SplasherController becomes a root picture named
        // after the field, and each one still active when the builder returns is woken with the
        // scene.
        SplasherController controller = Add<SplasherController>(splasher, name => Picture(name));
        // CowOn is switched off before the scene wakes, so it gets no Awake at load.
        controller.CowOn.SetActive(false);
        // Fill leaves AudioSource fields alone, so the sound is set here, on a source with no
        // clip.
        controller.xylophoneSound = Sound(splasher, null);
        // As a child of the splasher, the confetti is woken and destroyed along with it.
        new GameObject("Confetti", typeof(ParticleSystem)).transform.parent = splasher.transform;
    }

    static void MainScene()
    {
        // The camera comes first: Fill gives Camera fields Camera.main, which can only find a
        // camera already made.
        Camera();
        GameObject managerObject = new GameObject("MainSceneManager");
        MainSceneManager manager = Add<MainSceneManager>(managerObject);
        manager.source = Sound(managerObject, "music");
        manager.popUpMessage = Message("PopUpMessage", null);
        foreach (string scene in new[] { "Polar", "Forest", "Jungle", "Safari", "Farm", "Quiz", "StartMenu" })
        {
            // Each button loads the scene it is named after and is tagged with that name plus
            // SceneButton, for example PolarSceneButton; foreach gives each lambda its own copy of
            // scene.
            Button(scene, null, () => manager.LoadScene(scene)).gameObject.tag = scene + "SceneButton";
        }
        Modal();
        ChildLock();
        Menu(true);
        new GameObject("ExitGame", typeof(ExitGame));
        Sky(typeof(BackgroundAnimation));
    }

    static void StartMenu()
    {
        Camera();
        // The Play and Settings buttons become children of the Menu object that holds Play.
        Play play = Add<Play>(new GameObject("Menu"));
        Button("Play", play.transform, () => play.LoadScene("MainScene"));
        Button("Settings", play.transform, () => play.LoadScene("Settings"));
        ChildLock();
        Add<ExitGameScene>(new GameObject("ExitGameScene")).popUpMessage = Message("ExitHint", null);
        GameObject lion = Picture("Lion", typeof(CircleCollider2D));
        lion.transform.position = new Vector3(4, -2, 0);
        // The lion's collider is a circle of radius 1.5 world units centred on (4, -2).
        lion.GetComponent<CircleCollider2D>().radius = 1.5f;
        Add<LionGrowling>(lion).lionGrowling = Sound(lion, "growl");
        new GameObject("TargetFrameRateCheck", typeof(TargetFrameRateCheck));
    }

    static void SettingsScene()
    {
        GameObject settingsObject = new GameObject("Settings");
        Settings settings = Add<Settings>(settingsObject);
        settings.source = Sound(settingsObject, "music");
        settings.popUpMessage = Message("PopUpMessage", null);
        // wholeNumbers holds each slider to whole steps: 1 to 3 for balloon speed and size, and 0
        // or 1 for music and sounds, so those last two act as switches.
        Slider("BalloonSpeed", 1, 3, settings.AdjustBalloonSpeed);
        Slider("BalloonSize", 1, 3, settings.AdjustBalloonSize);
        Slider("Music", 0, 1, settings.TurnMusicOnOff);
        Slider("Sounds", 0, 1, settings.TurnSoundsOnOff);
        foreach (string choice in new[] { "Peekaboo", "AnimalName" })
        {
            // Each choice button is tagged with its own name and passes that same name to
            // FunAndLearn.
            Button(choice, null, () => settings.FunAndLearn(choice)).gameObject.tag = choice;
        }
        foreach (string category in new[] { "Safari", "Polar", "Jungle", "Forest", "Farm" })
        {
            // Likewise each category button is tagged with its category and passes it to
            // QuizCategories.
            Button(category, null, () => settings.QuizCategories(category)).gameObject.tag = category;
        }
        Modal();
        // The Settings menu has no SettingsIcon; it gets a Back button instead.
        MenuController menu = Menu(false);
        Button("Back", menu.transform, () => menu.LoadScene("LastScene"));
        ChildLock();
        new GameObject("ExitGame", typeof(ExitGame));
    }

    /// <summary>
    /// One scene shape serves all five habitats, with T the habitat's controller script.
    /// </summary>
    static void Habitat<T>(Type background) where T : MonoBehaviour
    {
        Camera();
        // The collider just above the screen's top edge takes the balloons back.
        GameObject controller = new GameObject("GameController", typeof(CapsuleCollider2D));
        controller.transform.position = new Vector3(0, 9, 0);
        controller.GetComponent<CapsuleCollider2D>().size = new Vector2(40, 2);
        // The music source shares the controller's object; no field is set to it here.
        Sound(controller, "music");
        // Each empty GameObject field of the controller becomes a prefab: a field whose name
        // starts with Balloon gets a plain balloon, any other gets an animal balloon named after
        // the field.
        Add<T>(controller, name => name.StartsWith("Balloon") ? PlainBalloon(name) : Animal(name));
        Home();
        if (background != null)
        {
            Sky(background);
        }
    }

    static void Quiz()
    {
        Camera();
        // The quiz controller's object carries its own SpriteRenderer, and the confetti is a child
        // of it.
        GameObject quiz = new GameObject("GameControllerQuiz", typeof(SpriteRenderer));
        new GameObject("Confetti", typeof(ParticleSystem)).transform.parent = quiz.transform;
        // Animal is the maker here, so every empty GameObject field becomes an animal balloon,
        // fields named Balloon included.
        GameControllerQuiz controller = Add<GameControllerQuiz>(quiz, Animal);
        // Question and sourceMusicBackground get sources without a clip; only bravo has one.
        controller.Question = Sound(quiz, null);
        controller.bravo = Sound(quiz, "bravo");
        controller.sourceMusicBackground = Sound(quiz, null);
        Home();
    }

    /// <summary>What a habitat and the quiz share: the menu with the SettingsIcon and Home, the child lock and the back key.</summary>
    static void Home()
    {
        // Home becomes a child of the MenuController, which also holds the SettingsIcon.
        MenuController menu = Menu(true);
        Button("Home", menu.transform, () => menu.LoadScene("MainScene"));
        ChildLock();
        new GameObject("ExitGame", typeof(ExitGame));
    }

    /// <summary>An animal balloon prefab: its sound, name and error sources, and both pop scripts, disabled until their Awake.</summary>
    static GameObject Animal(string name)
    {
        GameObject animal = Picture(name, typeof(CircleCollider2D), typeof(Animator), typeof(BalloonMove));
        animal.tag = "Balloon";
        animal.GetComponent<CircleCollider2D>().radius = 1;
        // For an animal named Cow this gives three sources with the clips CowV, CowN and error.
        AudioSource sound = Sound(animal, name + "V"), animalName = Sound(animal, name + "N"), error = Sound(animal, "error");
        // PopOnTouch's empty GameObject fields each get an inactive particle object named after
        // the animal plus Burst, whatever the field is called.
        PopOnTouch pop = Add<PopOnTouch>(animal, burst => Inactive(new GameObject(name + "Burst", typeof(ParticleSystem))));
        pop.animalSound = sound;
        pop.animalName = animalName;
        pop.enabled = false;
        // PopOnTouchQuiz is added without a maker, so its GameObject fields stay empty.
        PopOnTouchQuiz quiz = Add<PopOnTouchQuiz>(animal);
        quiz.animalSound = sound;
        quiz.animalName = animalName;
        quiz.error = error;
        quiz.enabled = false;
        // The prefab is left inactive so the scene load doesn't wake it; Fill stores it in the
        // controller's field.
        return Inactive(animal);
    }

    static GameObject PlainBalloon(string name)
    {
        GameObject balloon = Picture(name, typeof(CapsuleCollider2D), typeof(BalloonMove));
        balloon.tag = "Balloon";
        balloon.GetComponent<CapsuleCollider2D>().size = new Vector2(1.2f, 1.6f);
        // PopOnTouchClassic's GameObject fields get inactive particle objects named after the
        // field itself.
        Add<PopOnTouchClassic>(balloon, burst => Inactive(new GameObject(burst, typeof(ParticleSystem)))).enabled = false;
        return Inactive(balloon);
    }

    /// <summary>An object drawn with a placeholder sprite of its own name.</summary>
    static GameObject Picture(string name, params Type[] components)
    {
        GameObject picture = new GameObject(name, components);
        // The SpriteRenderer is added after the listed components; its sprite's name is what the
        // console player's show prints, for example sprite Lion.
        picture.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return picture;
    }

    static GameObject Inactive(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    static void Camera()
    {
        // Tagged MainCamera so that Camera.main finds it; at z = -10 it sits in front of the
        // pictures, which stay at z = 0.
        new GameObject("Main Camera", typeof(UnityEngine.Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
    }

    /// <summary>The day-night script with the sky, ground, sun, clouds, moon and stars that it finds by tag.</summary>
    static void Sky(Type background)
    {
        new GameObject("Background", background);
        foreach (string part in new[] { "Sky", "Ground", "Sun", "Clouds", "Moon", "Stars" })
        {
            // Each part is a separate root picture, named and tagged after itself, so the one
            // tagged Sun also shows sprite Sun.
            Picture(part).tag = part;
        }
    }

    /// <summary>The confirm panel with its Yes and No buttons, hidden.</summary>
    static void Modal()
    {
        ModalPanel modal = Add<ModalPanel>(new GameObject("ModalPanel"));
        modal.modalPanelObject = new GameObject("ConfirmPanel");
        modal.modalPanelObject.transform.parent = modal.transform;
        // The buttons get no listener here, as Choice sets them each time it shows the panel.
        modal.yesButton = Button("Yes", modal.modalPanelObject.transform, null);
        modal.noButton = Button("No", modal.modalPanelObject.transform, null);
        // Hidden only after its children are made, so the scene load wakes neither the panel nor
        // its buttons.
        modal.modalPanelObject.SetActive(false);
    }

    /// <summary>The addition puzzle with its sum and the answer buttons 1 to 9, hidden.</summary>
    static void ChildLock()
    {
        ChildLockManager childLock = Add<ChildLockManager>(new GameObject("ChildLockManager"));
        childLock.childLockPanelObject = new GameObject("ChildLockPanel");
        childLock.childLockPanelObject.transform.parent = childLock.transform;
        childLock.question = new GameObject("Sum", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        childLock.question.transform.parent = childLock.childLockPanelObject.transform;
        childLock.answerButtons = new Button[9];
        for (int i = 0; i < 9; i++)
        {
            // answerButtons[i] is the button named i + 1, so index 0 is 1 and index 8 is 9; Choice
            // hands out its actions in that order.
            childLock.answerButtons[i] = Button((i + 1).ToString(), childLock.childLockPanelObject.transform, null);
        }
        childLock.childLockPanelObject.SetActive(false);
    }

    /// <summary>The MenuController, with the SettingsIcon that two quick clicks open Settings by, where asked.</summary>
    static MenuController Menu(bool settingsIcon)
    {
        MenuController menu = new GameObject("MenuController", typeof(MenuController)).GetComponent<MenuController>();
        if (settingsIcon)
        {
            GameObject icon = new GameObject("SettingsIcon", typeof(RectTransform), typeof(Image));
            icon.transform.parent = menu.transform;
            // The settings hint is a child of the menu and, like every Message, starts unseen.
            Add<DoubleTouchCheckSettings>(icon).popUpMessage = Message("SettingsHint", menu.transform);
        }
        return menu;
    }

    static Button Button(string name, Transform parent, UnityAction onClick)
    {
        Button button = new GameObject(name, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        button.transform.parent = parent;
        // Buttons without an action get their listeners later, from ModalPanel or
        // ChildLockManager; a null parent leaves the button at the scene root.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    static void Slider(string name, float minValue, float maxValue, UnityAction<float> onValueChanged)
    {
        // The slider is tagged with its name plus Slider and its handle with its name plus Handle,
        // for example MusicSlider and MusicHandle.
        Slider slider = new GameObject(name, typeof(RectTransform), typeof(Slider)) { tag = name + "Slider" }.GetComponent<Slider>();
        slider.minValue = minValue;
        slider.maxValue = maxValue;
        slider.wholeNumbers = true;
        slider.onValueChanged.AddListener(onValueChanged);
        new GameObject(name + "Handle", typeof(RectTransform), typeof(Image)) { tag = name + "Handle" }.transform.parent = slider.transform;
    }

    /// <summary>A hint or message: a Text whose CanvasGroup starts unseen, as the scripts' fades expect.</summary>
    static Text Message(string name, Transform parent)
    {
        GameObject message = new GameObject(name, typeof(RectTransform), typeof(Text), typeof(CanvasGroup));
        message.transform.parent = parent;
        // Alpha 0 hides the text until a script fades it in; the Text itself stays enabled.
        message.GetComponent<CanvasGroup>().alpha = 0;
        return message.GetComponent<Text>();
    }

    static AudioSource Sound(GameObject owner, string clip)
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        // A null clip name leaves the source without a clip; any other name gives a placeholder
        // clip with that name.
        source.clip = clip == null ? null : new AudioClip { name = clip };
        return source;
    }

    /// <summary>
    /// The component is filled as soon as it is added, so any value the caller sets afterwards wins
    /// over Fill's.
    /// </summary>
    static T Add<T>(GameObject owner, Func<string, GameObject> prefab = null) where T : Component => Fill(owner.AddComponent<T>(), prefab);

    /// <summary>Fills the component's empty public fields: art by placeholders named after them, the camera, and prefabs made by the given maker.</summary>
    static T Fill<T>(T component, Func<string, GameObject> prefab = null) where T : Component
    {
        // Only public instance fields are filled, inherited ones included; private fields are left
        // as they are.
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // A field that is already set is kept, and value-type fields never count as empty
            // because GetValue boxes them, so numbers and flags keep their defaults.
            if (field.GetValue(component) != null)
            {
                continue;
            }
            if (field.FieldType == typeof(Sprite) || field.FieldType == typeof(AudioClip) || field.FieldType == typeof(Texture2D))
            {
                // Each placeholder is a new asset named after its field: a Sprite field named icon
                // gets a sprite named icon.
                UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
                asset.name = field.Name;
                field.SetValue(component, asset);
            }
            else if (field.FieldType == typeof(UnityEngine.Camera))
            {
                // This is whatever Camera.main gives at this moment, so it depends on Camera()
                // having run earlier in the scene's builder.
                field.SetValue(component, UnityEngine.Camera.main);
            }
            else if (field.FieldType == typeof(GameObject) && prefab != null)
            {
                // The maker runs once per empty field, so each field gets its own new object; with
                // no maker, GameObject fields stay null.
                field.SetValue(component, prefab(field.Name));
            }
        }
        return component;
    }
}
