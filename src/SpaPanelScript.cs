/*
 * Runs the spa step for the selected character. Start loads the same body, eye, lens and blink
 * layers as the makeover panel, plays music source 0 and starts the blink loop. The routine then
 * advances through two switches keyed by string: EnableMainTableItems reveals shelf items in
 * pairs, or the Next button, and EnableNextItem makes one revealed item draggable.
 * ActiveToolController turns on a tool's ToolController, and NextButtonClicked moves on to the
 * makeover panel.
 */
using UnityEngine;

public class SpaPanelScript : BasePanel {

    public UITexture[] girlFeatures;
    /// <summary>
    /// Holds the six tools in routine order: 0 shower, 1 eye roller, 2 plucker, 3 pimple popper, 4
    /// mask, 5 second shower. shelfItemsGestures uses the same indexes.
    /// </summary>
    public GameObject[] shelfItems;
    public GameObject[] shelfItemsGestures;
    public GameObject nextButton;

    public GameObject Blink;
    public GameObject Blink1;

    /// <summary>
    /// Holds the default lens per character, indexed by selectedCharacterIndex and used for both
    /// eyes.
    /// </summary>
    public Texture[] lenses;

    void Start()
    {
        GoogleAnalytics.LogScreenView("Spa Screen");

        Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[0].enabled = true;
        Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[1].enabled = false;
        Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[0].Play();

        Invoke("StartBlinking", 1);

        // Only indexes 0 to 2 are handled; any other value keeps the scene's textures.
        // girlFeatures 2 and 5 both take lenses[index].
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
        }

        // The routine starts with the shower and eye roller shown and only the shower draggable.
        // Each later step is called by the ToolController of the tool used before it, when its drag
        // ends.
        EnableMainTableItems("ShowerAndEyeRoller");
        EnableNextItem("Shower");
    }

    /// <summary>
    /// Reveals tools without making them draggable; EnableNextItem does that separately. Unknown
    /// names do nothing. Tool pairs also play the table sound, while "Next" shows the button
    /// without a sound.
    /// </summary>
    void EnableMainTableItems(string itemName)
    {
        if (itemName == "ShowerAndEyeRoller")
        {
            shelfItems[0].SetActive(true);
            shelfItems[1].SetActive(true);
            Singleton<SoundManager>.Instance.playTableItemSound();
        }
        else if (itemName == "PluckerAndPimplePopper")
        {
            Singleton<SoundManager>.Instance.playTableItemSound();
            shelfItems[2].SetActive(true);
            shelfItems[3].SetActive(true);
        }
        else if (itemName == "MaskAndShower1")
        {
            Singleton<SoundManager>.Instance.playTableItemSound();
            shelfItems[4].SetActive(true);
            shelfItems[5].SetActive(true);
        }
        else if (itemName == "Next")
        {
            nextButton.SetActive(true);
        }
    }

    /// <summary>
    /// Each case enables both the BoxCollider and the UIDragObject: NGUI needs the collider to
    /// receive input, and the drag script moves the object. The mask's components sit on the first
    /// child of shelfItems[4], as in ActiveToolController. The shower case shows no gesture hint,
    /// and unknown names do nothing.
    /// </summary>
    void EnableNextItem(string itemName)
    {
        if (itemName == "Shower")
        {
            Singleton<SoundManager>.Instance.playTableItemSound();
            shelfItems[0].gameObject.GetComponent<BoxCollider>().enabled = true;
            shelfItems[0].gameObject.GetComponent<UIDragObject>().enabled = true;
        }
        else if (itemName == "EyeRoller")
        {
            Singleton<SoundManager>.Instance.playTableItemSound();
            shelfItems[1].gameObject.GetComponent<BoxCollider>().enabled = true;
            shelfItems[1].gameObject.GetComponent<UIDragObject>().enabled = true;
            shelfItemsGestures[1].SetActive(true);
        }
        else if (itemName == "Plucker")
        {
            Singleton<SoundManager>.Instance.playTableItemSound();
            shelfItems[2].gameObject.GetComponent<BoxCollider>().enabled = true;
            shelfItems[2].gameObject.GetComponent<UIDragObject>().enabled = true;
            shelfItemsGestures[2].SetActive(true);
        }
        else if (itemName == "PimplePopper")
        {
            Singleton<SoundManager>.Instance.playTableItemSound();
            shelfItems[3].gameObject.GetComponent<BoxCollider>().enabled = true;
            shelfItems[3].gameObject.GetComponent<UIDragObject>().enabled = true;
            shelfItemsGestures[3].SetActive(true);
        }
        else if (itemName == "Mask")
        {
            Singleton<SoundManager>.Instance.playTableItemSound();
            shelfItems[4].transform.GetChild(0).gameObject.GetComponent<BoxCollider>().enabled = true;
            shelfItems[4].transform.GetChild(0).gameObject.GetComponent<UIDragObject>().enabled = true;
            shelfItemsGestures[4].SetActive(true);
        }
        else if (itemName == "Shower1")
        {
            Singleton<SoundManager>.Instance.playTableItemSound();
            shelfItems[5].gameObject.GetComponent<BoxCollider>().enabled = true;
            shelfItems[5].gameObject.GetComponent<UIDragObject>().enabled = true;
            shelfItemsGestures[5].SetActive(true);
        }
    }

    public void NextButtonClicked()
    {
        Singleton<SoundManager>.Instance.PlayButtonSound();
        GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.MakeOver);
    }

    /// <summary>
    /// The object named exactly "MaskBottle" keeps its ToolController on its first child. Any other
    /// tool must carry ToolController itself, or GetComponent returns null and the access throws.
    /// </summary>
    public void ActiveToolController(GameObject obj)
    {
        if(obj.name == "MaskBottle")
        {
            obj.transform.GetChild(0).gameObject.GetComponent<ToolController>().enabled = true;
        }
        else
        {
            obj.GetComponent<ToolController>().enabled = true; 
        }
    }

    /// <summary>
    /// Same blink loop as the makeover panel: 0.25 seconds closed, then 3 seconds open, rescheduled
    /// by name through Invoke.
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
}
