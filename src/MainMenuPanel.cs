/*
 * Drives the main menu: it makes the first SoundManager AudioSource the active music, runs a blink
 * loop on the character, and routes button presses to navigation, the more-apps screen or a global
 * mute toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuPanel : BasePanel {

	public GameObject musicOn;
	public GameObject musicOff;


	public UITexture blink;

	void Start(){
		
			GoogleAnalytics.LogScreenView("MainMenu Screen");
			// This is the mirror image of FinalScene.Start, which enables source 1; both panels
			// assume SoundManager has two AudioSources.
			Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[0].enabled = true;
			Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[1].enabled = false;
			Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[0].Play();

			Invoke ("StartBlinking",1);

		
	}

	public void OnClickPrivacyPolicy()
    {
        Singleton<SoundManager>.Instance.PlayButtonSound();
        GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.PrivacyPolicy);
    }

	public void OnClickPlay(){

		Singleton<SoundManager>.Instance.PlayButtonSound();
        GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.SelectionScene);

    }

    public void OnClickMoreGames()
    {
        Singleton<SoundManager>.Instance.PlayButtonSound();
        Singleton<GameManager>.Instance.ShowMoreApps();
    }

    public void OnClickFeedBack()
    {
        Singleton<SoundManager>.Instance.PlayButtonSound();
        GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.RateUsPopUp);
    }

	public void SoundOnBtnCallBack(){
        
			Singleton<SoundManager>.Instance.PlayButtonSound ();

				// The toggle is global through AudioListener.volume, so it also silences
				// SoundManager. Any volume other than exactly 0 counts as on and is set to 0.
				if(AudioListener.volume == 0){
					
					AudioListener.volume = 1;

					musicOff.SetActive(false);

					musicOn.SetActive(true);
					
				}else{
					
					AudioListener.volume = 0;
					
					musicOff.SetActive(true);

					musicOn.SetActive(false);
					
				}

	}

	/// <summary>
	/// Shows the closed-eye overlay for 0.2 s, then OpenEyes hides it for 3 s; both are scheduled
	/// by name through Invoke.
	/// </summary>
	void StartBlinking(){
		
		blink.gameObject.SetActive (true);
		
		Invoke ("OpenEyes",0.2f);
		
	}
	
	void OpenEyes(){
		
		blink.gameObject.SetActive (false);
		
		Invoke ("StartBlinking",3);
		
	}

}
