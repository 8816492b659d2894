/*
 * Runs the end-of-game screen: it rebuilds the chosen character and her chosen make-up from
 * GameManager state, swaps music to the second AudioSource, and starts three timed effects. The
 * effects are a blink loop, a light chaser and a frame colour that sweeps the hue scale. Start
 * does all the loading once and schedules the loops. It uses string-based Invoke calls, so
 * renaming StartBlinking, OpenEyes, ActiveLights or ShowAd breaks them without a compile error.
 * Update drives the hue sweep through OnSilderMoved and HSVToRGB. The button handlers play the
 * click sound and then navigate, share or open more apps.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalScene : BasePanel {

	/// <summary>
	/// Start fills slots 0 to 4 with body, eyesBase, eyes, blink1 and blink2 from the selected
	/// character's folder, so the array needs at least five entries.
	/// </summary>
	public UITexture []girlFeatures;

	/// <summary>
	/// Start uses slots 0 to 5: lips, eye shadow, blush, lens, hair and a second lens slot that
	/// gets the same texture as slot 3.
	/// </summary>
	public UITexture []bodyItems;

	/// <summary>
	/// Default lens textures, indexed by selectedCharacterIndex, used when no lens was chosen.
	/// </summary>
	public Texture[] lenses;

	/// <summary>
	/// Blink and Blink1 are never active together: Blink1 shows while StartBlinking runs and Blink
	/// shows after OpenEyes.
	/// </summary>
	public GameObject Blink;
	public GameObject Blink1;
	public GameObject[] lights;
	/// <summary>
	/// Index of the one lit entry in lights; ActiveLights advances it and wraps it after 11.
	/// </summary>
	private int lightNumber;
	Color hueColor;
	public UITexture frame;
	/// <summary>
	/// Current hue fed to HSVToRGB; OnSilderMoved moves it by 0.005 per step between roughly 0 and
	/// 1.
	/// </summary>
	private float NewColorValue;
	/// <summary>
	/// Time.time after which Update may take the next hue step; fireRate sets the gap between
	/// steps.
	/// </summary>
	private float nextFire;
	private float fireRate;
	/// <summary>
	/// Only forwardCheck steers the sweep; reverseCheck is set in Start and not read here.
	/// </summary>
	bool reverseCheck;
	bool forwardCheck;


	void Start () {


			GoogleAnalytics.LogScreenView("Final Screen");
			EmitCelebrationParticle.Instance.EmitTheParticles ();
			
		// Index 0 holds the menu music and index 1 the end music; MainMenuPanel does the reverse,
		// so SoundManager needs at least two AudioSources.
		Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[0].enabled = false;
        Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[1].enabled = true;
		Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[1].Play();
		nextFire = 0;
		fireRate = 0.02f;
		NewColorValue = 0;
		reverseCheck = false;
		forwardCheck = true;
		
		Invoke ("StartBlinking",1);
		// Starts the light chaser after 0.1 s and repeats it every second until the object is
		// destroyed or the invoke is cancelled.
		InvokeRepeating ("ActiveLights", 0.1f,1f);

		lightNumber = 0;

		// Only indices 0, 1 and 2 load a character; any other value leaves girlFeatures with its
		// scene textures.
		if (Singleton<GameManager>.Instance.selectedCharacterIndex == 0) {

			girlFeatures [0].mainTexture = Resources.Load ("Characters/0/body") as Texture;
			girlFeatures [0].MakePixelPerfect ();
			girlFeatures [1].mainTexture = Resources.Load ("Characters/0/eyesBase") as Texture;
			girlFeatures [1].MakePixelPerfect ();
			girlFeatures [2].mainTexture = Resources.Load ("Characters/0/eyes") as Texture;
			girlFeatures [2].MakePixelPerfect ();
			girlFeatures [3].mainTexture = Resources.Load ("Characters/0/blink1") as Texture;
			girlFeatures [3].MakePixelPerfect ();
			girlFeatures [4].mainTexture = Resources.Load ("Characters/0/blink2") as Texture;
			girlFeatures [4].MakePixelPerfect ();

		} else if (Singleton<GameManager>.Instance.selectedCharacterIndex == 1) {

			girlFeatures [0].mainTexture = Resources.Load ("Characters/1/body") as Texture;
			girlFeatures [0].MakePixelPerfect ();
			girlFeatures [1].mainTexture = Resources.Load ("Characters/1/eyesBase") as Texture;
			girlFeatures [1].MakePixelPerfect ();
			girlFeatures [2].mainTexture = Resources.Load ("Characters/1/eyes") as Texture;
			girlFeatures [2].MakePixelPerfect ();
			girlFeatures [3].mainTexture = Resources.Load ("Characters/1/blink1") as Texture;
			girlFeatures [3].MakePixelPerfect ();
			girlFeatures [4].mainTexture = Resources.Load ("Characters/1/blink2") as Texture;
			girlFeatures [4].MakePixelPerfect ();

		} else if (Singleton<GameManager>.Instance.selectedCharacterIndex == 2) {

			girlFeatures [0].mainTexture = Resources.Load ("Characters/2/body") as Texture;
			girlFeatures [0].MakePixelPerfect ();
			girlFeatures [1].mainTexture = Resources.Load ("Characters/2/eyesBase") as Texture;
			girlFeatures [1].MakePixelPerfect ();
			girlFeatures [2].mainTexture = Resources.Load ("Characters/2/eyes") as Texture;
			girlFeatures [2].MakePixelPerfect ();
			girlFeatures [3].mainTexture = Resources.Load ("Characters/2/blink1") as Texture;
			girlFeatures [3].MakePixelPerfect ();
			girlFeatures [4].mainTexture = Resources.Load ("Characters/2/blink2") as Texture;
			girlFeatures [4].MakePixelPerfect ();

		}

		// Resources.Load gives null when no asset matches the path, so an unset or unknown name
		// leaves the slot with no texture.
		bodyItems [0].mainTexture = Resources.Load ("MakeUpItems/Lips/" + Singleton<GameManager>.Instance.lipstickName) as Texture;
		bodyItems [0].MakePixelPerfect ();

		// A null eye-shade name means no eye shadow: the closed-eye image falls back to the
		// character's own blink2, and bodyItems[1] is left untouched.
		if(Singleton<GameManager>.Instance.EyeShadeName == null){
			
			Blink1.gameObject.GetComponent<UITexture> ().mainTexture = Resources.Load ("Characters/" + Singleton<GameManager>.Instance.selectedCharacterIndex + "/blink2") as Texture;
			Blink1.gameObject.GetComponent<UITexture> ().MakePixelPerfect ();

		}else {
			
			Blink1.gameObject.GetComponent<UITexture> ().mainTexture = Resources.Load ("MakeUpItems/EyeShadows/Blinks/" + Singleton<GameManager>.Instance.EyeShadeName) as Texture;
			Blink1.gameObject.GetComponent<UITexture> ().MakePixelPerfect ();

			bodyItems [1].mainTexture = Resources.Load ("MakeUpItems/EyeShadows/" + Singleton<GameManager>.Instance.EyeShadeName) as Texture;
			bodyItems [1].MakePixelPerfect ();

		}
	
		bodyItems [2].mainTexture = Resources.Load ("MakeUpItems/BlushOns/" + Singleton<GameManager>.Instance.blushOnName) as Texture;
		bodyItems [2].MakePixelPerfect ();

		// With no lens chosen, both lens slots take the default from lenses, so lenses needs an
		// entry for every character index that reaches here.
		if(Singleton<GameManager>.Instance.lensesName == null){

			bodyItems [3].mainTexture = lenses[Singleton<GameManager>.Instance.selectedCharacterIndex];
			bodyItems [3].MakePixelPerfect ();

			bodyItems [5].mainTexture = lenses[Singleton<GameManager>.Instance.selectedCharacterIndex];
			bodyItems [5].MakePixelPerfect ();

		}else {

			bodyItems [3].mainTexture = Resources.Load ("MakeUpItems/Lens/" + Singleton<GameManager>.Instance.lensesName) as Texture;
			bodyItems [3].MakePixelPerfect ();

			bodyItems [5].mainTexture = Resources.Load ("MakeUpItems/Lens/" + Singleton<GameManager>.Instance.lensesName) as Texture;
			bodyItems [5].MakePixelPerfect ();

		}

		// With no hair chosen, each character gets a fixed file from the Hairs folder; an index
		// outside 0 to 2 leaves slot 4 unchanged.
		if(Singleton<GameManager>.Instance.hairName == null){

			if(Singleton<GameManager>.Instance.selectedCharacterIndex == 0){

				bodyItems [4].mainTexture = Resources.Load ("MakeUpItems/Hairs/" + 1) as Texture;
				bodyItems [4].MakePixelPerfect ();

			}else if(Singleton<GameManager>.Instance.selectedCharacterIndex == 1){

				bodyItems [4].mainTexture = Resources.Load ("MakeUpItems/Hairs/" + 2) as Texture;
				bodyItems [4].MakePixelPerfect ();

			}else if(Singleton<GameManager>.Instance.selectedCharacterIndex == 2){

				bodyItems [4].mainTexture = Resources.Load ("MakeUpItems/Hairs/" + 11) as Texture;
				bodyItems [4].MakePixelPerfect ();

			}

		}else {

			bodyItems [4].mainTexture = Resources.Load ("MakeUpItems/Hairs/" + Singleton<GameManager>.Instance.hairName) as Texture;
			bodyItems [4].MakePixelPerfect ();

		}

		
		
			// Delays the interstitial by one second so it appears after the screen has loaded and
			// the effects have started.
			Invoke ("ShowAd",1.0f);
		
	}

	#region ShowInterstitial

	void ShowAd ()
    {

			Singleton<AdvertisementManager>.Instance.ShowAd (eAdsLoop.GAMEOVER);

	}

	#endregion

	public void HomeButton(){

			Singleton<SoundManager>.Instance.PlayButtonSound ();
            GameNavigationController.Instance.PopMenuToState(GameNavigationController.GameState.MainMenu);
	}

	public void NextCharacterButton(){

			Singleton<SoundManager>.Instance.PlayButtonSound ();
            GameNavigationController.Instance.PopMenuToState(GameNavigationController.GameState.SelectionScene);
    }
	
	public void MoreGamesButton(){

			Singleton<SoundManager>.Instance.PlayButtonSound ();
			Singleton<GameManager>.Instance.ShowMoreApps ();
	}

	public void ShareButton(){

			Singleton<SoundManager>.Instance.PlayButtonSound ();

			NativeShare.Instance.ShareScreenshotWithText("Hey, Checkout this awesome game, its just amazing.");

	}

	/// <summary>
	/// Closes the eyes for 0.25 s; OpenEyes then keeps them open for 3 s, so one full blink cycle
	/// lasts 3.25 s.
	/// </summary>
	void StartBlinking(){

		Blink1.gameObject.SetActive (true);
		Blink.gameObject.SetActive (false);

		Invoke ("OpenEyes",0.25f);

	}

	void OpenEyes(){

		Blink1.gameObject.SetActive (false);
		Blink.gameObject.SetActive (true);

		Invoke ("StartBlinking",3);

	}

	/// <summary>
	/// Turns every light off and then turns one on, so exactly one light shows each second.
	/// </summary>
	void ActiveLights(){

		for (int i = 0; i < lights.Length; i++) {

			lights [i].SetActive (false);

		}

		lights [lightNumber].SetActive (true);

		lightNumber = lightNumber + 1;

		// lightNumber runs 0 to 11 before wrapping, so lights must hold at least 12 entries or the
		// indexing throws.
		if (lightNumber > 11) {

			lightNumber = 0;

		}

	}


	/// <summary>
	/// Converts a hue H, taken as a fraction of the colour wheel, to an RGB Color; S and V are set
	/// to 1 whatever the caller passes.
	/// </summary>
	public static Color HSVToRGB(float H, float S,float V){
		S = 1;
		V = 1;

		if (S == 0)
		{
			return new Color(V,V,V);
		}
		if (V == 0)
		{
			return Color.black;
		}
		if (H == 0) {
			return Color.black;
		}
		Color col = Color.black;
		// H * 6 picks one of six 60° sectors (sel), and mod is the position inside that sector;
		// for example, H = 0.5 gives Hval 3, sel 3, mod 0.
		float Hval = H * 6;
		int sel = Mathf.FloorToInt(Hval);
		float mod = Hval - sel;
		float v1 = V * (1 - S);
		float v2 = V * (1 - S * mod);
		float v3 = V * (1 - S * (1 - mod));
		// Shifting by one lets H just below 0 (sel -1, case 0) and just above 1 (sel 6, case 7)
		// still match a case. Tracing H = 0.5 gives case 4, where r = v1 = 0, g = v2 = 1 and b =
		// 1, which is cyan.
		switch (sel + 1)
		{
		case 0:
			col.r = V;
			col.g = v1;
			col.b = v2;
			break;
		case 1:
			col.r = V;
			col.g = v3;
			col.b = v1;
			break;
		case 2:
			col.r = v2;
			col.g = V;
			col.b = v1;
			break;
		case 3:
			col.r = v1;
			col.g = V;
			col.b = v3;
			break;
		case 4:
			col.r = v1;
			col.g = v2;
			col.b = V;
			break;
		case 5:
			col.r = v3;
			col.g = v1;
			col.b = V;
			break;
		case 6:
			col.r = V;
			col.g = v1;
			col.b = v2;
			break;
		case 7:
			col.r = V;
			col.g = v3;
			col.b = v1;
			break;
		}
		// Clamping keeps out-of-range hues in 0 to 1; for example, H = -0.005 makes v2 = 1.03,
		// which becomes 1.
		col.r = Mathf.Clamp (col.r, 0.0f, 1.0f);
		col.g = Mathf.Clamp(col.g, 0.0f, 1.0f);
		col.b = Mathf.Clamp(col.b, 0.0f, 1.0f);
		return col;
	}


	void Update(){


		// Limits hue steps to one per 0.02 s, at most 50 per second; because Update runs once per
		// frame, a lower frame rate slows the sweep.
		if (Time.time > nextFire) 
		{
			nextFire = Time.time + fireRate;

			OnSilderMoved ();

		}
			
	}
	/// <summary>
	/// Moves the hue 0.005 per call, reversing direction once it passes 1 or drops below 0. At 50
	/// steps a second, one pass from 0 to just over 1 takes about 201 steps, or 4 s. It then tints
	/// frame with the result.
	/// </summary>
	public void OnSilderMoved(){

		if (forwardCheck) {

			NewColorValue = NewColorValue + 0.005f	;

		} else {

			NewColorValue = NewColorValue - 0.005f	;
		}

		if (NewColorValue > 1) {
			forwardCheck = false;
		}

		if (NewColorValue < 0) {
			forwardCheck = true;
		}

		hueColor = HSVToRGB (NewColorValue, 1, 1);
		frame.color = hueColor;
	}

}
