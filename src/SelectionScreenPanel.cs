/*
 * Character selection screen. Start resets the choice to character 0, switches to music source 0
 * and shows the main-menu ad after a second. A tap stores the tapped character's index and opens
 * the spa panel 1.5 seconds later.
 */
using UnityEngine;

public class SelectionScreenPanel : BasePanel {

    public GameObject selectionGrid;

    void Start()
    {
        GoogleAnalytics.LogScreenView("Selection Screen");
        Singleton<GameManager>.Instance.selectedCharacterIndex = 0;
        
        Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[0].enabled = true;
        Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[1].enabled = false;
        Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[0].Play();

        Invoke("ShowAd", 1);
    }

    void ShowAd()
    {
        Singleton<AdvertisementManager>.Instance.ShowAd(eAdsLoop.MAINMENU);
    }

    public void OnCharacterSelection(string characterName)
    {
        EmitSelectionParticle.Instance.EmitTheParticles();
        // The tapped object's name must be the numeric character index. Each tap schedules its own
        // SwitchPanel call.
        int index = int.Parse(characterName);
        Singleton<GameManager>.Instance.selectedCharacterIndex = index;

        Invoke("SwitchPanel", 1.5f);
    }

    public void SwitchPanel()
    {
        GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.SpaScene);
    }

    public void ActiveCenterOnChild()
    {
        selectionGrid.GetComponent<UICenterOnChild>().enabled = true;
    }
}
