// Unity's part: what the scene would hold (the managers and one inactive prefab a screen, with the
// objects each script's public fields name), the taps a player makes and what the screen shows.
// The tests build and play the game through this same class.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// The order fixes which grid each index feeds in MakeOver (0 lips, 1 eye shadows, 2 blush, 3
    /// lenses, 4 hairs), and each name also forms the view and grid object names and the Resources
    /// path MakeUpItems/&lt;name&gt;/&lt;n&gt;.
    /// </summary>
    static readonly string[] categories = { "Lips", "EyeShadows", "BlushOns", "Lens", "Hairs" };

    /// <summary>Builds the scene anew and runs the first frames, as starting the game does.</summary>
    public static void Start()
    {
        // Clears every root object, pending invoke, the clock and the in-memory PlayerPrefs, so a
        // second Start begins from an empty scene while saved unlocks are read back from the file;
        // a Singleton's cached instance is now destroyed, compares equal to null, and is looked up
        // again.
        Engine.Reset();

        // The two sources are added before SoundManager, so they are AudioSources #0 and #1 of
        // this object in the printed sound lines.
        GameObject sound = new GameObject("SoundManager");
        AudioSource music = sound.AddComponent<AudioSource>();
        AudioSource secondMusic = sound.AddComponent<AudioSource>();
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        // Each public AudioClip field of SoundManager gets a clip named after the field, so a
        // sound line names the field that was played.
        foreach (FieldInfo field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(soundManager, new AudioClip(field.Name));
        soundManager.isMultipleSounds = true;
        soundManager.inGameLoopAudioSource = new GameObject("InGameLoop").AddComponent<AudioSource>();
        secondMusic.clip = soundManager.gameBGSound;

        // These objects are active, so Singleton.Instance's FindObjectOfType can find their
        // components.
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("AdvertisementManager").AddComponent<AdvertisementManager>();

        // The object is active, so Awake runs inside AddComponent; its Start, which pushes
        // MainMenu, waits for the first Engine.Step, so panels must be filled before then.
        GameNavigationController navigation = new GameObject("GameNavigationController").AddComponent<GameNavigationController>();
        BasePanel privacy = Panel<BasePanel>("PrivacyPolicy");
        Picture(privacy.gameObject, "PolicyText", new Texture("privacyPolicy"));
        // PushPanel indexes this array by (int)GameState, so the order must match the enum:
        // MainMenu 0, PrivacyPolicy 1, RateUsPopUp 2 and so on to FinalScene 8.
        navigation.panels = new BasePanel[]
        {
            MainMenu(), privacy, RateUs(), Selection(), Spa(), MakeOver(),
            Popup<WatchVideoPopup>("WatchVideoPopUp"), Popup<TryLaterVideoPopup>("TryLaterVideoPopUp"), Final()
        };

        // The first frame runs the controller's Start, which clones and activates MainMenu; the
        // clone is not in that frame's list of live behaviours, so the second frame is needed to
        // run its Start.
        Engine.Step();
        Engine.Step();
    }

    /// <summary>
    /// One tap: "Method [arg]" presses a button of the panel on top, "Object Method" sends a message
    /// (a touch or a drag) to a named object, "wait S" lets S seconds of frames run.
    /// </summary>
    public static void Tap(string line)
    {
        // Runs of spaces give no empty words; a blank line gives no words at all, words[0] throws,
        // and the finally below still runs a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            BasePanel top = GameNavigationController.Instance.CurrentPanel;
            // Type.GetMethod(string) finds public methods only, and an overloaded name throws
            // AmbiguousMatchException, which the caller prints.
            MethodInfo button = top.GetType().GetMethod(words[0]);
            if (words[0] == "wait")
            {
                // Invariant culture so "0.5" parses the same everywhere; "wait 1" runs 1 / 0.02 =
                // 50 frames, and the finally adds one more.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            }
            else if (button != null)
            {
                ParameterInfo[] parameters = button.GetParameters();
                // Only one argument is filled: a GameObject parameter is found by name anywhere
                // under the top panel, inactive objects included, and any other parameter gets the
                // word as a string; a missing second word or an unknown name throws.
                object[] arguments = parameters.Length == 0 ? null : new object[]
                {
                    parameters[0].ParameterType == typeof(GameObject) ? Find(top.transform, words[1]).gameObject : words[1]
                };
                // DoNotWrapExceptions lets the button's own exception reach the caller with its
                // real type instead of TargetInvocationException.
                button.Invoke(top, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            else if (words.Length == 2)
            {
                // Two words that name no button of the top panel are read as an object name and a
                // message, for example a touch on a shelf tool.
                Touch(words[0], words[1]);
            }
            else
            {
                Console.WriteLine("no button " + words[0] + " on " + top.state);
            }
        }
        finally
        {
            // A frame runs even when the tap throws, so Start of a newly pushed panel and any due
            // invokes have run before Screen is printed.
            Engine.Step();
        }
    }

    /// <summary>The screens shown, the top first, and each active picture of each with its texture.</summary>
    public static string Screen()
    {
        // Panels are children of the controller in push order, and Destroy unparents a destroyed
        // panel, so this lists only live ones, bottom first, with a popup above the screen it
        // covers.
        BasePanel[] shown = GameNavigationController.Instance.transform.Cast<Transform>()
            .Select(t => t.GetComponent<BasePanel>()).ToArray();
        StringBuilder text = new StringBuilder("screen: " + string.Join(" over ", shown.Reverse().Select(p => p.state))
            + "   (volume " + AudioListener.volume + ")\n");
        foreach (BasePanel panel in shown)
            Describe(panel.transform, text);
        return text.ToString();
    }

    /// <summary>
    /// GameObject.Find returns the first active object of that name in creation order, so the
    /// inactive prefabs are skipped.
    /// </summary>
    static void Touch(string objectName, string message)
    {
        GameObject target = GameObject.Find(objectName);
        BoxCollider collider = target?.GetComponent<BoxCollider>();
        if (target == null)
            Console.WriteLine("nothing named " + objectName + " on the screen");
        else if (collider != null && !collider.enabled)
            Console.WriteLine(objectName + " can't be touched now");
        else
            target.SendMessage(message);
    }

    static void Describe(Transform parent, StringBuilder text)
    {
        foreach (Transform child in parent)
        {
            // Skipping here also skips the whole subtree, since the recursion below is not
            // reached.
            if (!child.gameObject.activeSelf) continue;
            string name = "  " + parent.name + "/" + child.name;
            UITexture picture = child.GetComponent<UITexture>();
            BoxCollider collider = child.GetComponent<BoxCollider>();
            // A picture whose texture is null, such as a character slot not yet dressed or a PNG
            // that Resources did not find, is not printed.
            if (picture != null && picture.mainTexture != null)
                text.Append(name + ": " + picture.mainTexture.name
                    + (picture.color.Equals(Color.white) ? "" : " colour " + picture.color)
                    + (collider != null && collider.enabled ? " (touchable)" : "") + "\n");
            // Only x is reported, rounded to a whole number: a grid paged once by MyScrollView1
            // prints x=-400.
            if (child.localPosition.x != 0)
                text.Append(name + " moved to x=" + child.localPosition.x.ToString("0", CultureInfo.InvariantCulture) + "\n");
            Describe(child, text);
        }
    }

    static Transform Find(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            // Depth-first in child order, so the first match wins when names repeat; null when
            // nothing matches.
            Transform found = child.name == name ? child : Find(child, name);
            if (found != null) return found;
        }
        return null;
    }

    static T Panel<T>(string name) where T : BasePanel
    {
        GameObject panel = new GameObject(name);
        // Deactivated before the component is added, so no Awake runs; these panels act only as
        // prefabs that Create clones.
        panel.SetActive(false);
        return panel.AddComponent<T>();
    }

    static T Popup<T>(string name) where T : BasePanel
    {
        T popup = Panel<T>(name);
        // With isPopup set, PushPanel leaves the screen underneath alive.
        popup.isPopup = true;
        Picture(popup.gameObject, "Dialog", new Texture(name + "Dialog"));
        return popup;
    }

    /// <summary>
    /// An inactive child of an inactive prefab is activated later only by the script that shows it.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject child = new GameObject(name);
        child.SetActive(active);
        child.transform.parent = parent.transform;
        return child;
    }

    static UITexture Picture(GameObject parent, string name, Texture texture, bool active = true)
    {
        UITexture picture = Child(parent, name, active).AddComponent<UITexture>();
        picture.mainTexture = texture;
        return picture;
    }

    /// <summary>
    /// ParticleSystem is added first so the emitter's GetComponent&lt;ParticleSystem&gt; finds it.
    /// </summary>
    static void Particles<T>(GameObject parent, string name) where T : Component
    {
        GameObject particles = Child(parent, name);
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<T>();
    }

    static MainMenuPanel MainMenu()
    {
        MainMenuPanel menu = Panel<MainMenuPanel>("MainMenu");
        Picture(menu.gameObject, "Character", Resources.Load<Texture>("Characters/0/body"));
        // The blink picture and the off icon start hidden; the other state of each is shown.
        menu.blink = Picture(menu.gameObject, "Blink", Resources.Load<Texture>("Characters/0/blink2"), false);
        menu.musicOn = Picture(menu.gameObject, "MusicOn", new Texture("musicOn")).gameObject;
        menu.musicOff = Picture(menu.gameObject, "MusicOff", new Texture("musicOff"), false).gameObject;
        return menu;
    }

    static RateScript RateUs()
    {
        RateScript rate = Panel<RateScript>("RateUsPopUp");
        rate.isPopup = true;
        rate.emptyStar = new Texture("emptyStar");
        rate.fullStar = new Texture("fullStar");
        rate.starsRoot = Child(rate.gameObject, "Stars");
        // Stars are named "1" to "5" under Stars and all start as empty stars.
        for (int i = 1; i <= 5; i++)
            Picture(rate.starsRoot, i.ToString(), rate.emptyStar);
        return rate;
    }

    static SelectionScreenPanel Selection()
    {
        SelectionScreenPanel selection = Panel<SelectionScreenPanel>("SelectionScene");
        selection.selectionGrid = Child(selection.gameObject, "SelectionGrid");
        selection.selectionGrid.AddComponent<UICenterOnChild>().enabled = false;
        // The three characters are named "0", "1" and "2", the same numbers as the Characters/<i>
        // folders.
        for (int i = 0; i < 3; i++)
            Picture(selection.selectionGrid, i.ToString(), Resources.Load<Texture>("Characters/" + i + "/body"));
        Particles<EmitSelectionParticle>(selection.gameObject, "SelectionParticles");
        return selection;
    }

    /// <summary>
    /// The character the spa, makeover and final screens dress: girlFeatures, the open eyes (Blink),
    /// the closed eyes (Blink1, also girlFeatures[4]), the characters' own eyes and, where the
    /// screen has them, the makeup slots (bodyItems).
    /// </summary>
    static void Character(BasePanel panel)
    {
        GameObject character = Child(panel.gameObject, "Character");
        UITexture body = Picture(character, "Body", null);
        GameObject open = Child(character, "OpenEyes");
        UITexture closed = Picture(character, "ClosedEyes", null, false);
        Type type = panel.GetType();
        // Index 4 is the closed-eyes picture; GetField returns null on a panel without one of
        // these four fields, and SetValue on it throws, while bodyItems below is optional through
        // ?.
        type.GetField("girlFeatures").SetValue(panel, new[]
        {
            body, Picture(open, "EyesBase", null), Picture(open, "LeftEye", null),
            Picture(open, "EyeLashes", null), closed, Picture(open, "RightEye", null)
        });
        type.GetField("Blink").SetValue(panel, open);
        type.GetField("Blink1").SetValue(panel, closed.gameObject);
        type.GetField("lenses").SetValue(panel, Enumerable.Range(0, 3).Select(i => Resources.Load<Texture>("Characters/" + i + "/eyes")).ToArray());
        // The lenses sit under OpenEyes, so they hide with the open eyes during a blink.
        type.GetField("bodyItems")?.SetValue(panel, new[]
        {
            Picture(character, "Lips", null), Picture(character, "EyeShadow", null), Picture(character, "BlushOn", null),
            Picture(open, "LeftLens", null), Picture(character, "Hair", null), Picture(open, "RightLens", null)
        });
    }

    static SpaPanelScript Spa()
    {
        SpaPanelScript spa = Panel<SpaPanelScript>("SpaScene");
        Character(spa);
        GameObject shelf = Child(spa.gameObject, "Shelf");
        // The array order is the step order; each tool starts hidden with its collider, drag and
        // ToolController off.
        string[] tools = { "Shower", "EyeRoller", "Plucker", "PimplePopper", "MaskBottle", "Shower1" };
        spa.shelfItems = new GameObject[tools.Length];
        spa.shelfItemsGestures = new GameObject[tools.Length];
        for (int i = 0; i < tools.Length; i++)
        {
            GameObject tool = spa.shelfItems[i] = Picture(shelf, tools[i], new Texture(tools[i]), false).gameObject;
            // For the bottle the touch components go on its Mask child, so ToolController sees the
            // name "Mask", while shelfItems still holds the bottle.
            if (tools[i] == "MaskBottle")
                tool = Picture(tool, "Mask", new Texture("Mask")).gameObject;
            tool.AddComponent<BoxCollider>().enabled = false;
            tool.AddComponent<UIDragObject>().enabled = false;
            tool.AddComponent<ToolController>().enabled = false;
            spa.shelfItemsGestures[i] = Picture(shelf, tools[i] + "Gesture", new Texture("handGesture"), false).gameObject;
        }
        spa.nextButton = Picture(spa.gameObject, "NextButton", new Texture("nextButton"), false).gameObject;
        return spa;
    }

    static MakeOverScript MakeOver()
    {
        MakeOverScript makeOver = Panel<MakeOverScript>("MakeOver");
        Character(makeOver);
        makeOver.mainGrid = Child(makeOver.gameObject, "TableItems");
        makeOver.subscrollViewbg = Picture(makeOver.gameObject, "SubViewBackground", new Texture("subViewBackground"), false).gameObject;
        makeOver.subScrollViews = new GameObject[categories.Length];
        GameObject[] grids = new GameObject[categories.Length];
        GameObject[][] slots = new GameObject[categories.Length][];
        for (int c = 0; c < categories.Length; c++)
        {
            Picture(makeOver.mainGrid, c.ToString(), new Texture(categories[c] + "Icon"));
            makeOver.subScrollViews[c] = Child(makeOver.gameObject, categories[c] + "View", false);
            // The panel slides in from x=-400 to the tween's default (0, 0, 0) over 0.3 seconds
            // when played.
            TweenPosition slide = Child(makeOver.subScrollViews[c], categories[c] + "Panel").AddComponent<TweenPosition>();
            slide.from = new Vector3(-400, 0, 0);
            slide.duration = 0.3f;
            grids[c] = Child(slide.gameObject, categories[c] + "Grid");
            grids[c].AddComponent<MyScrollView1>();
            slots[c] = new GameObject[12];
            for (int i = 0; i < 12; i++)
            {
                // Slots are named "1" to "12", the same keys as GameManager's item dictionaries;
                // each carries a Lock picture, for example MakeUpItems/Lips/5 with its lock.
                slots[c][i] = Picture(grids[c], (i + 1).ToString(), Resources.Load<Texture>("MakeUpItems/" + categories[c] + "/" + (i + 1))).gameObject;
                Picture(slots[c][i], "Lock", new Texture("lock"));
            }
        }
        makeOver.lipStickGrid = grids[0];
        makeOver.eyeShadesGrid = grids[1];
        makeOver.blushOnGrid = grids[2];
        makeOver.lensesGrid = grids[3];
        makeOver.hairsGrid = grids[4];
        makeOver.lipStickInGrid = slots[0];
        makeOver.eyeShadesInGrid = slots[1];
        makeOver.blushOnInGrid = slots[2];
        makeOver.lensesInGrid = slots[3];
        makeOver.hairsInGrid = slots[4];
        Particles<EmitShineParticles>(makeOver.gameObject, "ShineParticles");
        return makeOver;
    }

    static FinalScene Final()
    {
        FinalScene final = Panel<FinalScene>("FinalScene");
        Character(final);
        // Twelve hidden lights, Light1 to Light12.
        final.lights = Enumerable.Range(1, 12).Select(i => Picture(final.gameObject, "Light" + i, new Texture("light"), false).gameObject).ToArray();
        final.frame = Picture(final.gameObject, "Frame", new Texture("frame"));
        Particles<EmitCelebrationParticle>(final.gameObject, "CelebrationParticles");
        return final;
    }
}
