/*
 * Drives the makeover panel: it dresses the selected character, lets the player apply or clear
 * lipstick, eye shadow, blush, lenses and hair, and records each choice in GameManager. Start
 * loads the textures for the selected character, clears the five recorded names, starts the blink
 * loop and marks the grid slots through the five Initialize methods. Each category's click handler
 * applies an item when its entry's ValidateItem returns false, clears the category on "bin", and
 * otherwise opens the watch-video popup. Every handler first stores its dictionary in
 * itemsToUnlock, which RewardUser later saves before re-marking the grids.
 */
using System.Collections.Generic;
using UnityEngine;

public class MakeOverScript : BasePanel {

    /// <summary>
    /// Holds the category dictionary from the most recent item click, bin clicks included.
    /// RewardUser acts on it, and it stays null until some click handler has run on this panel.
    /// </summary>
    Dictionary<string, BaseItem> itemsToUnlock;
    /// <summary>
    /// Holds the base character layers that Start fills: 0 is the body, 1 the eye base, 2 and 5 the
    /// character's default lens, and 3 and 4 the two blink frames. All six indexes must exist.
    /// </summary>
    public UITexture[] girlFeatures;
    /// <summary>
    /// Holds one view per table category, indexed by the number that OnClickTableItem parses. After
    /// a click, only one of them is active.
    /// </summary>
    public GameObject[] subScrollViews; 
    public GameObject subscrollViewbg;
    /// <summary>
    /// Holds the grid slots for each category. Slots are matched to the category dictionary by
    /// enumeration position, so slot i belongs to the i-th key; the Initialize methods hide each
    /// slot's first child.
    /// </summary>
    public GameObject[] hairsInGrid;
    public GameObject[] lipStickInGrid;
    public GameObject[] eyeShadesInGrid;
    public GameObject[] blushOnInGrid;
    public GameObject[] lensesInGrid;
    /// <summary>
    /// These grids receive NextPage, and have their MyScrollView1 disabled, the first time item "3"
    /// of their category is applied.
    /// </summary>
    public GameObject mainGrid;
    public GameObject lipStickGrid;
    public GameObject eyeShadesGrid;
    public GameObject blushOnGrid;
    public GameObject lensesGrid;
    public GameObject hairsGrid;

    public UITexture[] bodyItems; // 0 lips, 1 eyeshade, 2 blush on, 3 lense left, 4 hair, 5 lense right

    /// <summary>
    /// There is one flag per category, so the NextPage jump for item "3" happens at most once per
    /// panel instance.
    /// </summary>
    bool lipsStickScrollcheck;

    bool EyeShadesScrollcheck;

    bool blushOnScrollcheck;

    bool lensesScrollcheck;

    bool hairsScrollcheck;

    /// <summary>
    /// Holds the default lens texture per character, indexed by selectedCharacterIndex. Start and
    /// the lens bin both use it, so it needs an entry for every character index in use.
    /// </summary>
    public Texture[] lenses;

    /// <summary>
    /// Blink is shown while the eyes are open and Blink1 while they are closed; StartBlinking and
    /// OpenEyes toggle them. Eye shadow changes also swap Blink1's texture.
    /// </summary>
    public GameObject Blink;
    public GameObject Blink1;

    void Start()
    {
        GoogleAnalytics.LogScreenView("Makeover Screen");
        // AudioSource 0 is silenced and source 1 is enabled and played. The selection and spa
        // panels do the opposite, so this panel plays the second source.
        Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[0].enabled = false;
        Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[1].enabled = true;
        Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[1].Play();

        // The first blink comes one second after opening, and the loop then repeats every 3.25
        // seconds (0.25 closed plus 3 open). Invoke takes the method name, so a rename of
        // StartBlinking must be matched here.
        Invoke("StartBlinking", 1);
        // Only indexes 0, 1 and 2 are handled; any other value leaves the layers as set in the
        // scene. Each branch loads from Characters/<index>/, uses lenses[index] for both eyes and
        // sets that character's default hair. MakePixelPerfect resizes each widget to its new
        // texture's size.
        if (Singleton<GameManager>.Instance.selectedCharacterIndex == 0)
        {
            
            girlFeatures[0].mainTexture = Resources.Load<Texture>("Characters/0/body");
            girlFeatures[0].MakePixelPerfect();

            girlFeatures[1].mainTexture = Resources.Load<Texture>("Characters/0/eyesBase");
            girlFeatures[1].MakePixelPerfect();

            girlFeatures[2].mainTexture = lenses[0];
            girlFeatures[2].MakePixelPerfect();

            girlFeatures[3].mainTexture = Resources.Load<Texture>("Characters/0/blink1");
            girlFeatures[3].MakePixelPerfect();

            girlFeatures[4].mainTexture = Resources.Load<Texture>("Characters/0/blink2");
            girlFeatures[4].MakePixelPerfect();

            girlFeatures[5].mainTexture = lenses[0];
            girlFeatures[5].MakePixelPerfect();

            bodyItems[4].mainTexture = Resources.Load<Texture>("MakeUpItems/Hairs/1");
            bodyItems[4].MakePixelPerfect();
        }
        else if (Singleton<GameManager>.Instance.selectedCharacterIndex == 1)
        {
            girlFeatures[0].mainTexture = Resources.Load<Texture>("Characters/1/body");
            girlFeatures[0].MakePixelPerfect();

            girlFeatures[1].mainTexture = Resources.Load<Texture>("Characters/1/eyesBase");
            girlFeatures[1].MakePixelPerfect();

            girlFeatures[2].mainTexture = lenses[1];
            girlFeatures[2].MakePixelPerfect();

            girlFeatures[3].mainTexture = Resources.Load<Texture>("Characters/1/blink1");
            girlFeatures[3].MakePixelPerfect();

            girlFeatures[4].mainTexture = Resources.Load<Texture>("Characters/1/blink2");
            girlFeatures[4].MakePixelPerfect();

            girlFeatures[5].mainTexture = lenses[1];
            girlFeatures[5].MakePixelPerfect();

            bodyItems[4].mainTexture = Resources.Load<Texture>("MakeUpItems/Hairs/2");
            bodyItems[4].MakePixelPerfect();
        }
        else if (Singleton<GameManager>.Instance.selectedCharacterIndex == 2)
        {
            girlFeatures[0].mainTexture = Resources.Load<Texture>("Characters/2/body");
            girlFeatures[0].MakePixelPerfect();

            girlFeatures[1].mainTexture = Resources.Load<Texture>("Characters/2/eyesBase");
            girlFeatures[1].MakePixelPerfect();

            girlFeatures[2].mainTexture = lenses[2];
            girlFeatures[2].MakePixelPerfect();

            girlFeatures[3].mainTexture = Resources.Load<Texture>("Characters/2/blink1");
            girlFeatures[3].MakePixelPerfect();

            girlFeatures[4].mainTexture = Resources.Load<Texture>("Characters/2/blink2");
            girlFeatures[4].MakePixelPerfect();

            girlFeatures[5].mainTexture = lenses[2];
            girlFeatures[5].MakePixelPerfect();

            bodyItems[4].mainTexture = Resources.Load<Texture>("MakeUpItems/Hairs/11");
            bodyItems[4].MakePixelPerfect();

        }

        // Clearing the five names means each visit starts with nothing recorded, which matches the
        // freshly loaded defaults.
        Singleton<GameManager>.Instance.lipstickName = null;
        Singleton<GameManager>.Instance.EyeShadeName = null;
        Singleton<GameManager>.Instance.blushOnName  = null;
        Singleton<GameManager>.Instance.lensesName   = null;
        Singleton<GameManager>.Instance.hairName     = null;

        InitializeLipsStickArray();
        InitializeEyeShadesArray();
        InitializeBlushOnArray();
        InitializeLensesArray();
        InitializeHairsArray();
    }

    /// <summary>
    /// Walks lipStickDictionary in enumeration order with a parallel index, and hides the first
    /// child of slot i when entry i's ValidateItem returns false. A dictionary with more entries
    /// than lipStickInGrid throws IndexOutOfRangeException. Children are only ever hidden, never
    /// re-shown, so repeated calls can only hide more. Example: with keys "1", "2" and "3", where
    /// only "2" returns false, lipStickInGrid[1]'s first child is hidden.
    /// </summary>
    public void InitializeLipsStickArray()
    {
        int i = 0;
        foreach (string key in Singleton<GameManager>.Instance.lipStickDictionary.Keys)
        {
            if(!Singleton<GameManager>.Instance.lipStickDictionary[key].ValidateItem())
            {
                lipStickInGrid[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            i++;
        }
    }

    /// <summary>
    /// Uses the same scheme as InitializeLipsStickArray, applied to eyeShadesDictionary and
    /// eyeShadesInGrid.
    /// </summary>
    public void InitializeEyeShadesArray()
    {
        int i = 0;
        foreach (string key in Singleton<GameManager>.Instance.eyeShadesDictionary.Keys)
        {
            if(!Singleton<GameManager>.Instance.eyeShadesDictionary[key].ValidateItem())
            {
                eyeShadesInGrid[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            i++;
        }
    }

    /// <summary>
    /// Uses the same scheme, applied to blushOnDictionary and blushOnInGrid.
    /// </summary>
    public void InitializeBlushOnArray()
    {
        int i = 0;
        foreach (string key in Singleton<GameManager>.Instance.blushOnDictionary.Keys)
        {
            if(!Singleton<GameManager>.Instance.blushOnDictionary[key].ValidateItem())
            {
                blushOnInGrid[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            i++;
        }
    }

    /// <summary>
    /// Uses the same scheme, applied to lensesDictionary and lensesInGrid.
    /// </summary>
    public void InitializeLensesArray()
    {
        int i = 0;
        foreach (string key in Singleton<GameManager>.Instance.lensesDictionary.Keys)
        {
            if(!Singleton<GameManager>.Instance.lensesDictionary[key].ValidateItem())
            {
                lensesInGrid[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            i++;
        }
    }

    /// <summary>
    /// Uses the same scheme, applied to hairsDictionary and hairsInGrid.
    /// </summary>
    public void InitializeHairsArray()
    {
        int i = 0;
        foreach (string key in Singleton<GameManager>.Instance.hairsDictionary.Keys)
        {
            if(!Singleton<GameManager>.Instance.hairsDictionary[key].ValidateItem())
            {
                hairsInGrid[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            i++;
        }
    }

    /// <summary>
    /// itemName is the category index written as text. int.Parse throws on a non-numeric name, and
    /// a value at or past subScrollViews.Length throws on indexing. All views are hidden before the
    /// chosen one is shown. Its first child's TweenPosition is then reset and played, so the view
    /// slides in on every click, even when the same category is picked again. Example: "2" hides
    /// all views, shows subScrollViews[2] and replays its tween.
    /// </summary>
    public void OnClickTableItem(string itemName)
    {
        Singleton<SoundManager>.Instance.PlayButton1Sound();

        int index = int.Parse(itemName);
        for(int i = 0; i < subScrollViews.Length; i++)
        {
            subScrollViews[i].SetActive(false);
        }

        subscrollViewbg.SetActive(true);
        subScrollViews[index].SetActive(true);
        subScrollViews[index].transform.GetChild(0).GetComponent<TweenPosition>().ResetToBeginning();
        subScrollViews[index].transform.GetChild(0).GetComponent<TweenPosition>().PlayForward();
    }

    /// <summary>
    /// There are three outcomes. "bin" clears the lipstick; a key whose ValidateItem returns false
    /// is applied; any other key opens the watch-video popup and leaves the look unchanged. A name
    /// that is neither "bin" nor a dictionary key throws KeyNotFoundException.
    /// </summary>
    public void LipStickItemClicked(string ItemName)
    {
        // This is set before the branch, so even a bin click makes lipstick the category that
        // RewardUser saves.
        itemsToUnlock = Singleton<GameManager>.Instance.lipStickDictionary;
        if (ItemName == "bin")
        {
            Singleton<SoundManager>.Instance.PlayTrashSound();
            Singleton<GameManager>.Instance.lipstickName = null;
            bodyItems[0].mainTexture = null;
        }
        else if (!Singleton<GameManager>.Instance.lipStickDictionary[ItemName].ValidateItem())
        {
            Singleton<SoundManager>.Instance.PlayButton1Sound();

            // The first time item "3" is applied, the grid's parents receive NextPage and its
            // MyScrollView1 is switched off. The flag keeps later picks of "3" from repeating
            // this.
            if(ItemName == "3")
            {
                if(!lipsStickScrollcheck)
                {
                    lipsStickScrollcheck = true;

                    lipStickGrid.SendMessageUpwards("NextPage");
                    lipStickGrid.GetComponent<MyScrollView1>().enabled = false;
                }
            }

            Singleton<GameManager>.Instance.lipstickName = ItemName;
            // The resource file name must equal the dictionary key. Resources.Load returns null
            // for a missing file, which leaves the lips layer blank.
            bodyItems[0].mainTexture = Resources.Load<Texture>("MakeUpItems/Lips/" + ItemName);
            bodyItems[0].MakePixelPerfect();
            EmitShineParticles.Instance.EmitTheParticles();
        }
        else
        {
            GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.WatchVideoPopUp);
        }
    }

    public void EyeShadesItemClicked(string ItemName)
    {
        itemsToUnlock = Singleton<GameManager>.Instance.eyeShadesDictionary;
        if (ItemName == "bin")
        {
            Singleton<SoundManager>.Instance.PlayTrashSound();
            Singleton<GameManager>.Instance.EyeShadeName = null;
            bodyItems[1].mainTexture = null;

            // Without eye shadow, the closed-eye frame goes back to the character's plain blink2
            // texture, whose path is built from selectedCharacterIndex.
            Blink1.gameObject.GetComponent<UITexture>().mainTexture =
                Resources.Load<Texture>
                (
                    "Characters/" + 
                    Singleton<GameManager>.Instance.selectedCharacterIndex + 
                    "/blink2"
                );

            Blink1.gameObject.GetComponent<UITexture>().MakePixelPerfect();
        }
        else if (!Singleton<GameManager>.Instance.eyeShadesDictionary[ItemName].ValidateItem())
        {
            Singleton<SoundManager>.Instance.PlayButton1Sound();

            if(ItemName == "3")
            {
                if(!EyeShadesScrollcheck)
                {
                    EyeShadesScrollcheck = true;

                    eyeShadesGrid.SendMessageUpwards("NextPage");
                    eyeShadesGrid.GetComponent<MyScrollView1>().enabled = false;
                }
            }
            Singleton<GameManager>.Instance.EyeShadeName = ItemName;
            bodyItems[1].mainTexture = Resources.Load<Texture>("MakeUpItems/EyeShadows/" + ItemName);
            bodyItems[1].MakePixelPerfect();

            // The closed-eye frame gets the shadowed version from the Blinks folder under the same
            // key, so the shadow stays visible while the character blinks.
            Blink1.gameObject.GetComponent<UITexture>().mainTexture =
                Resources.Load<Texture>("MakeUpItems/EyeShadows/Blinks/" + ItemName);
            Blink1.gameObject.GetComponent<UITexture>().MakePixelPerfect();
            EmitShineParticles.Instance.EmitTheParticles();
        }
        else
        {
            GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.WatchVideoPopUp);
        }
    }

    public void BlushOnItemClicked(string ItemName)
    {
        itemsToUnlock = Singleton<GameManager>.Instance.blushOnDictionary;
        if (ItemName == "bin")
        {
            Singleton<SoundManager>.Instance.PlayTrashSound();
            Singleton<GameManager>.Instance.blushOnName = null;
            bodyItems[2].mainTexture = null;
        }
        else if (!Singleton<GameManager>.Instance.blushOnDictionary[ItemName].ValidateItem())
        {
            Singleton<SoundManager>.Instance.PlayButton1Sound();

            if(ItemName == "3")
            {
                if(!blushOnScrollcheck)
                {
                    blushOnScrollcheck = true;

                    blushOnGrid.SendMessageUpwards("NextPage");
                    blushOnGrid.GetComponent<MyScrollView1>().enabled = false;
                }
            }
            Singleton<GameManager>.Instance.blushOnName = ItemName;
            bodyItems[2].mainTexture = Resources.Load<Texture>("MakeUpItems/BlushOns/" + ItemName);
            bodyItems[2].MakePixelPerfect();
            EmitShineParticles.Instance.EmitTheParticles();
        }
        else
        {
            GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.WatchVideoPopUp);
        }
    }

    public void LensesItemClicked(string ItemName)
    {
        itemsToUnlock = Singleton<GameManager>.Instance.lensesDictionary;
        if (ItemName == "bin")
        {
            Singleton<SoundManager>.Instance.PlayTrashSound();
            Singleton<GameManager>.Instance.lensesName = null;
            // Lenses are not cleared to null; both eyes get back the character's default lens from
            // lenses, so lenses[selectedCharacterIndex] must exist.
            bodyItems[3].mainTexture = lenses[Singleton<GameManager>.Instance.selectedCharacterIndex];
            bodyItems[3].MakePixelPerfect();

            bodyItems[5].mainTexture = lenses[Singleton<GameManager>.Instance.selectedCharacterIndex];
            bodyItems[5].MakePixelPerfect();
        }
        else if (!Singleton<GameManager>.Instance.lensesDictionary[ItemName].ValidateItem())
        {
            Singleton<SoundManager>.Instance.PlayButton1Sound();

            if(ItemName == "3")
            {
                if(!lensesScrollcheck)
                {
                    lensesScrollcheck = true;

                    lensesGrid.SendMessageUpwards("NextPage");
                    lensesGrid.GetComponent<MyScrollView1>().enabled = false;
                }
            }

            Singleton<GameManager>.Instance.lensesName = ItemName;
            // The same texture goes on bodyItems 3 and 5, one for each eye.
            bodyItems[3].mainTexture = Resources.Load<Texture>("MakeUpItems/Lens/" + ItemName);
            bodyItems[3].MakePixelPerfect();

            bodyItems[5].mainTexture = Resources.Load<Texture>("MakeUpItems/Lens/" + ItemName);
            bodyItems[5].MakePixelPerfect();
            EmitShineParticles.Instance.EmitTheParticles();
        }
        else
        {
            GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.WatchVideoPopUp);
        }
    }

    public void hairsItemClicked(string ItemName)
    {
        itemsToUnlock = Singleton<GameManager>.Instance.hairsDictionary;
        if (ItemName == "bin")
        {
            Singleton<SoundManager>.Instance.PlayTrashSound();
            Singleton<GameManager>.Instance.hairName = null;
            // Hair is reset to the same per-character default that Start loads. An index outside 0
            // to 2 leaves the current hair in place, even though hairName is already null.
            if (Singleton<GameManager>.Instance.selectedCharacterIndex == 0)
            {
                
                bodyItems[4].mainTexture = Resources.Load<Texture>("MakeUpItems/Hairs/1");
                bodyItems[4].MakePixelPerfect();
            }
            else if (Singleton<GameManager>.Instance.selectedCharacterIndex == 1)
            {
                
                bodyItems[4].mainTexture = Resources.Load<Texture>("MakeUpItems/Hairs/2");
                bodyItems[4].MakePixelPerfect();
            }
            else if (Singleton<GameManager>.Instance.selectedCharacterIndex == 2)
            {
                
                bodyItems[4].mainTexture = Resources.Load<Texture>("MakeUpItems/Hairs/11");
                bodyItems[4].MakePixelPerfect();
            }
        }
        else if (!Singleton<GameManager>.Instance.hairsDictionary[ItemName].ValidateItem())
        {
            Singleton<SoundManager>.Instance.PlayButton1Sound();

            if(ItemName == "3")
            {
                if(!hairsScrollcheck)
                {
                    hairsScrollcheck = true;

                    hairsGrid.SendMessageUpwards("NextPage");
                    hairsGrid.GetComponent<MyScrollView1>().enabled = false;
                }
            }

            Singleton<GameManager>.Instance.hairName = ItemName;
            bodyItems[4].mainTexture = Resources.Load<Texture>("MakeUpItems/Hairs/" + ItemName);
            bodyItems[4].MakePixelPerfect();
            EmitShineParticles.Instance.EmitTheParticles();

        }
        else
        {
            GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.WatchVideoPopUp);
        }
    }

    /// <summary>
    /// Moves on to the final scene; the five names in GameManager still hold the choices made here.
    /// </summary>
    public void NextButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayButtonSound();
        GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.FinalScene);
    }

    /// <summary>
    /// The two methods keep rescheduling each other by name through Invoke, alternating 0.25
    /// seconds with Blink1 shown and 3 seconds with Blink shown.
    /// </summary>
    void StartBlinking()
    {
        Blink1.gameObject.SetActive(true);
        Blink.gameObject.SetActive(false);
        Invoke("OpenEyes", 0.25f);
    }

    void OpenEyes()
    {
        Blink1.gameObject.SetActive(false);
        Blink.gameObject.SetActive(true);
        Invoke("StartBlinking", 3);
    }

    /// <summary>
    /// Calls SaveData on every item of the last-clicked category, not just one item, then re-runs
    /// all five initializers so each grid reflects the saved state. It needs an earlier item click
    /// on this panel, because itemsToUnlock stays null until then.
    /// </summary>
    void RewardUser()
    {
        foreach (string key in itemsToUnlock.Keys)
        {
            itemsToUnlock[key].SaveData();
        }
        InitializeLipsStickArray();
        InitializeEyeShadesArray();
        InitializeBlushOnArray();
        InitializeLensesArray();
        InitializeHairsArray();
    }
}
