/*
 * Runs the level-complete screen. Start animates the panel in with iTween, scales each GUITexture
 * inset to the screen width, and saves progress in PlayerPrefs: the unlocked level count, and bike
 * flags at set counts. It also unlocks achievements for set levels and schedules three timed
 * calls. At one second scoreposs raises the score labels, and showRating turns the run time into
 * stars and a level score that it adds to the saved total. At 1.5 seconds submitScore sends that
 * total to the leaderboard, and at 2 seconds runActions requests an ad. Taps go to
 * MovementControl, which maps each button's screen rect to a scene load or a service call, and
 * OnGUI draws the stars and both scores every frame.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using stunts;

public class LevelComplete : MonoBehaviour {
	public GameObject lvlcomplete;
	GUITexture[] lvlcompletetextures;	
	GUITexture[] allscreens;
	public GUITexture tex1;
	public Texture2D starTex1,starTex2,starTex3,starTex4,starTex5;
	public Camera cam;
	GUITexture lCompleteBg, title, playBtn, Lcbike, mGamesBtn, lBoard, achivements, google, LCscore, LCTitle, LCtotalscore, resetbutton, ShareonFB, homebtn,rating,notSignedIn;
	public Texture2D GsignedIn;
	float lvlscoreposs, tscoreposs, xval, xdashval, ydashval, zval;
	public GameObject moreGamesCamera;
	public Vector3[] newMgPoses;  
	bool draw2Stars,draw3Stars,draw1Stars, draw4Stars,draw5Stars;
	int _totalSecs;
	/// <summary>
	/// Set once when the component is created, from the screen size at that moment: at 1280 by 720
	/// the star box sits at x 480 and y about 205.7, and is about 365.7 wide and 90 high.
	/// </summary>
	Rect star1 = new Rect(Screen.width / 2 - Screen.width / 8, Screen.height / 3.5f, Screen.width / 3.5f, Screen.height / 8);
	/// <summary>
	/// These statics outlive this scene. Start sets levelcomplete, unlocklevel and nextLevel, and
	/// showRating sets levelscore, which OnGUI shows.
	/// </summary>
	public static int levelscore;
	public static bool levelcomplete;
	public static int unlocklevel;
	public static bool fromLevelComplete;
	public static string nextLevel;
	public Color selectedOverColor;
	int nextLevelNumber;
	public Font myFont;
	float size;

	void Awake(){
		camer.savePoint1 = false;
		camer.savePoint2 = false;
		MoveNewMoregames(0, true);	
	}

	/// <summary>
	/// First jumps the camera at once to local (-30, 0, 0). When show is true it then tweens to
	/// newMgPoses[posIndex] over one second after a one-second delay, so posIndex must be inside
	/// that array.
	/// </summary>
	void MoveNewMoregames(int posIndex, bool show){
		iTween.MoveTo (moreGamesCamera, iTween.Hash("position",new Vector3(-30, 0, 0), "time", 0, "delay", 0,"islocal", true));
		if(show){
			iTween.MoveTo (moreGamesCamera, iTween.Hash("position",newMgPoses[posIndex], "time", 1, "delay", 1,"islocal", true));
		}
	}
		
	void Start () {
		lvlscoreposs = 0.8f;
		tscoreposs = 0.9f;
		lvlcompletetextures = lvlcomplete.transform.GetComponentsInChildren<GUITexture> ();
		allscreens = transform.GetComponentsInChildren<GUITexture> ();
		google = GameObject.Find ("google").guiTexture;
		BribeviaAdsManager.authenticationSucceededEvent += authenticationSucceededEvent;
		lvlcompletein ();
		resolutionIndependent ();
		camer.savePoint1 = false;
		camer.savePoint2 = false;
	
		Invoke ("runActions" , 2f);

 		// The number is parsed from the text after the first ten characters of
 		// destinationCheck.levelName, then incremented. int.Parse throws if that text is not a
 		// whole number.
 		nextLevelNumber = int.Parse (destinationCheck.levelName.Substring(10));
		nextLevelNumber++;
		nextLevel=nextLevelNumber.ToString();
		levelcomplete=true;
		unlocklevel=camer.currentlevel;
		print(nextLevelNumber + "increment" + nextLevel + "unlocklevel" + unlocklevel);
		// The stored unlocked count only grows, so finishing an earlier level again leaves it
		// unchanged.
		if (nextLevelNumber > PlayerPrefs.GetInt (GameEnums.TotalUnlockedLevs))
			PlayerPrefs.SetInt (GameEnums.TotalUnlockedLevs, nextLevelNumber);

		// Each bike flag is saved as the string true only when the stored count equals exactly 6,
		// 8, 9, 10, 12 or 14 at this point.
		if (PlayerPrefs.GetInt (GameEnums.TotalUnlockedLevs) == 6) 
			PlayerPrefs.SetString (GameEnums.Bike3UnLocked, "true");

		if (PlayerPrefs.GetInt (GameEnums.TotalUnlockedLevs) == 8)
			PlayerPrefs.SetString (GameEnums.Bike4UnLocked, "true");

		if (PlayerPrefs.GetInt (GameEnums.TotalUnlockedLevs) == 9)
			PlayerPrefs.SetString (GameEnums.Bike5UnLocked, "true");

		if (PlayerPrefs.GetInt (GameEnums.TotalUnlockedLevs) == 10)
			PlayerPrefs.SetString (GameEnums.Bike6UnLocked, "true");

		if (PlayerPrefs.GetInt (GameEnums.TotalUnlockedLevs) == 12)
			PlayerPrefs.SetString (GameEnums.Bike7UnLocked, "true");

		if (PlayerPrefs.GetInt (GameEnums.TotalUnlockedLevs) == 14)
			PlayerPrefs.SetString (GameEnums.Bike8UnLocked, "true");


		print("Unityy Total Unlocked levels" + PlayerPrefs.GetInt(GameEnums.TotalUnlockedLevs) + "unlocklevel" + unlocklevel);
		// Delayed past the one-second scoreposs invoke, so the submitted total holds this level's
		// score that showRating adds.
		Invoke ("submitScore" , 1.5f);
		// Achievements follow camer.currentlevel: levels 2, 4, 6, 8 and 10 each unlock one, and
		// any other level unlocks none.
		if (unlocklevel == 2) {
			Debug.Log("unlock achivement1");
			BribeviaAdsManager.Instance.UnlockAchievement (GSConfig.ACH_1);
		}
		else if (unlocklevel == 4)
		{
			Debug.Log("unlock achivement2");
			BribeviaAdsManager.Instance.UnlockAchievement (GSConfig.ACH_2);
		}
		else if (unlocklevel == 6)
		{
			Debug.Log("unlock achivement3");		
			BribeviaAdsManager.Instance.UnlockAchievement (GSConfig.ACH_3);
		}
		else if (unlocklevel == 8)
		{
			BribeviaAdsManager.Instance.UnlockAchievement (GSConfig.ACH_4);
		}
		else if (unlocklevel == 10)
		{
			BribeviaAdsManager.Instance.UnlockAchievement (GSConfig.ACH_5);
		}
		camer.savePoint1 = false;
		camer.savePoint2 = false;
	
	}

	void submitScore(){
		Debug.Log("submit Score");
		// Sends the cumulative Score from PlayerPrefs, not this level's score alone.
		BribeviaAdsManager.Instance.SubmitScore(GSConfig.LB_1,PlayerPrefs.GetInt(GameEnums.Score));
	}
 
	void runActions (){

		BribeviaAdsManager.Instance.ShowAd(GameState.LevelComplete);
	}
	
	void showRating() {
	
		// The absolute run time picks exactly one branch. For example, 30 seconds or less gives 5
		// stars and 500, and 45 gives 4 stars and 400. From 50 to 80 gives 3 stars and 300, from
		// 81 to 120 gives 2 stars and 200, and 121 or more gives 1 star and 100.
		_totalSecs= Math.Abs(destinationCheck.totalSeconds);
		if(_totalSecs > 30 && _totalSecs <50) {

			draw4Stars=true;
			levelscore=400;

		}
		else if (_totalSecs >= 50 && _totalSecs <= 80) {

			draw3Stars = true;
			levelscore=300;

		}
		else if (_totalSecs > 80 && _totalSecs <= 120) {
		
			draw2Stars = true;
			levelscore=200;
		}

		else if (_totalSecs > 120) {
		
			draw1Stars = true;
			levelscore=100;
		}
	
		else if (_totalSecs <= 30) {
		
			draw5Stars = true;
			levelscore=500;
		}


		// The level score joins the saved running total. scoreposs is scheduled once per screen,
		// so one completion adds once.
		int totalMyScore=PlayerPrefs.GetInt(GameEnums.Score)+levelscore;
		PlayerPrefs.SetInt(GameEnums.Score,totalMyScore);
	}

	void Update () {
		if(Input.GetMouseButtonDown(0)){
			// Taps are dropped while the ad manager reports a webview on screen, so they don't
			// reach the buttons beneath it.
			if(BribeviaAdsManager.Instance.IsShowingWebview){
				print("unity don't click on any thing");
			}
			else {
				MovementControl(Input.mousePosition);
			}
		}
	}

	void lvlcompletein () {

		// Schedules the score reveal, then starts staggered tweens with delays from 0 to 1.9
		// seconds. ScaleFrom shrinks items from a large scale down to their own size, and MoveFrom
		// slides buttons in from viewport x 1.1, past the right edge.
		Invoke("scoreposs",1f);

		iTween.ScaleFrom(GameObject.Find("Ugblk1").gameObject, iTween.Hash("x", 100, "y", 100, "time", 0.9, "delay", 0, "easetype", "easeOutBack"));
		iTween.ScaleFrom(GameObject.Find("Ugselect").gameObject, iTween.Hash("x", 50, "y", 50, "time", 0.8, "delay", 0, "easetype", "easeOutBack"));
		
		iTween.FadeTo(GameObject.Find("Ugblk1").gameObject, iTween.Hash("alpha", 0.5, "time", 0.5, "delay", 0, "easetype", "easeOutExpo"));

		iTween.FadeTo(GameObject.Find("Ugselect").gameObject, iTween.Hash("alpha", 0.5, "time", 0.5, "delay", 0, "easetype", "easeOutExpo"));
		
		iTween.FadeTo(GameObject.Find("Ugbike").gameObject, iTween.Hash("alpha", 0.5, "time", 0.8, "delay", 0.7, "easetype", "easeInOutBounce"));
		iTween.FadeTo(GameObject.Find("lvlcomscorebox").gameObject, iTween.Hash("alpha", 0.5, "time", 0.8, "delay", 0.7, "easetype", "easeInOutBounce"));
		
		iTween.FadeTo(GameObject.Find("Lvlcompletefb").gameObject, iTween.Hash("alpha", 0.5, "time", 0.4, "delay", 0.8, "easetype", "easeOutExpo"));
		iTween.ScaleFrom(GameObject.Find("Lvlcompletefb").gameObject, iTween.Hash("x",50, "y", 50, "time", 0.4, "delay", 0.8, "easetype", "easeOutBack"));

		iTween.FadeTo(GameObject.Find("Lvlcompleteovrscore").gameObject, iTween.Hash("alpha", 0.4, "time", 0.8, "delay", 0.9, "easetype", "easeInOutBounce"));	
		iTween.FadeTo(GameObject.Find("Lvlcompletestuntcore").gameObject, iTween.Hash("alpha", 0.4, "time", 0.8, "delay", 0.9, "easetype", "easeInOutBounce"));
		iTween.FadeTo(GameObject.Find("Lvlcompleteachiv").gameObject, iTween.Hash("alpha", 0.5, "time", 0.8, "delay", 0.9, "easetype", "easeInOutBounce"));
		iTween.FadeTo(GameObject.Find("Lvlcompletelb").gameObject, iTween.Hash("alpha", 0.5, "time", 0.8, "delay", 0.9, "easetype", "easeInOutBounce"));
		
		iTween.MoveFrom(GameObject.Find("Lvlcompletemenubtn").gameObject, iTween.Hash("x", 1.1, "time", 0.8, "delay", 1.3, "easetype", "easeOutExpo"));
		iTween.MoveFrom(GameObject.Find("Lvlcompletetrybtn").gameObject, iTween.Hash("x", 1.1, "time", 0.8, "delay", 1.5, "easetype", "easeOutExpo"));

		iTween.MoveFrom(GameObject.Find("Lvlcompletemgbtn").gameObject, iTween.Hash("x", 1.1, "time", 0.8, "delay", 1.7, "easetype", "easeOutExpo"));

		if(unlocklevel <=15){
			iTween.FadeTo(GameObject.Find("Lvlcompletenextbtn").gameObject, iTween.Hash("alpha", 0.4, "time", 0.6, "delay", 1.9, "easetype", "easeInOutBounce"));
		}
		iTween.MoveTo (cam.gameObject, iTween.Hash("z", 11, "time", 0.3, "delay", 1.2, "easetype", "easeOutBounce"));


	}

	/// <summary>
	/// Moving the score labels from 0.8 and 0.9 to 1.8 and 1.9 brings them up from below the
	/// screen to their final place, since OnGUI divides the screen height by these values.
	/// </summary>
	void scoreposs(){
		lvlscoreposs = 1.8f;
		tscoreposs = 1.9f;
		showRating();
		CancelInvoke("scoreposs");
	}
	void MovementControl(Vector2 position) {
		// Checks are independent ifs, so a tap on overlapping rects fires each matching action.
		if (GameObject.Find ("Lvlcompletemgbtn").guiTexture.GetScreenRect ().Contains (position)) {		
			BribeviaAdsManager.Instance.ShowMoreGames();
		}
		// Sets selectedBikeData.cameFromLevelCompeter, then reaches MenuNew through LoadingScene,
		// which loads whatever name Loading.levelName holds. The level-15 bound matches the
		// fade-in check in lvlcompletein.
		if (GameObject.Find("Lvlcompletenextbtn").guiTexture.GetScreenRect().Contains(position) && unlocklevel<=15) {
			
			selectedBikeData.cameFromLevelCompeter=true;
			Loading.levelName = "MenuNew";
			Application.LoadLevel ("LoadingScene");
		}
	

		// Retry clears both save points, then reloads camer.LevelName directly, without going
		// through the loading scene.
		if(GameObject.Find("Lvlcompletetrybtn").guiTexture.GetScreenRect().Contains(position)){
			camer.savePoint1 = false;
			camer.savePoint2 = false;
			Application.LoadLevel(camer.LevelName);
		}


		if(GameObject.Find("Lvlcompletemenubtn").guiTexture.GetScreenRect().Contains(position)){
			Loading.levelName = "MenuNew";
			Application.LoadLevel ("LoadingScene");
		}

		if(GameObject.Find("Lvlcompletefb").guiTexture.GetScreenRect().Contains(position)){
			BribeviaAdsManager.Instance.FBShare();


		}
		if (GameObject.Find ("Lvlcompleteachiv").guiTexture.GetScreenRect ().Contains (position)) {
			BribeviaAdsManager.Instance.ShowAchievements();
		}
		if (GameObject.Find ("Lvlcompletelb").guiTexture.GetScreenRect ().Contains (position)) {
		

			BribeviaAdsManager.Instance.ShowLeaderBoard(GSConfig.LB_1);
		}
	}

	/// <summary>
	/// Handles the ad manager's sign-in event: it swaps the google button to GsignedIn and records
	/// the sign-in in GSConfig.isSignG.
	/// </summary>
	void authenticationSucceededEvent (string param){
		google.guiTexture.texture = GsignedIn;
		GSConfig.isSignG = true;
	}

	void OnDestroy () {
		// Start subscribes to this static event, and unsubscribing here keeps the event from
		// calling a destroyed screen.
		BribeviaAdsManager.authenticationSucceededEvent -= authenticationSucceededEvent;
	}

	void OnGUI(){

		size=Screen.width/35;
		GUIStyle myStyle = new GUIStyle ();
		myStyle.font = myFont;
		myStyle.normal.textColor = Color.white;
		// Screen.width/35 is whole-number division, so size always holds a whole number and its
		// text parses: 1280 gives "36".
		myStyle.fontSize=int.Parse(size.ToString());

		// showRating sets at most one flag, so at most one star texture draws, and none draws
		// before it runs.
		if (draw2Stars) {		GUI.DrawTexture (star1, starTex2, ScaleMode.StretchToFill, true, 10.0f);}
		if (draw1Stars) {		GUI.DrawTexture (star1, starTex1, ScaleMode.StretchToFill, true, 10.0f);}
		if (draw3Stars) {		GUI.DrawTexture (star1, starTex3, ScaleMode.StretchToFill, true, 10.0f);}
		if (draw4Stars) {		GUI.DrawTexture (star1, starTex4, ScaleMode.StretchToFill, true, 10.0f);}
		if (draw5Stars) {		GUI.DrawTexture (star1, starTex5, ScaleMode.StretchToFill, true, 10.0f);}
	

		// At 720 high this label starts at y 900, below the screen, and rises to 400. Its x at
		// 1280 wide is 1280 / 1.5 + 40, about 933.
		GUI.Label(new Rect (((Screen.width / 1.5f) +40), Screen.height / lvlscoreposs, 100, 50), "" + levelscore, myStyle);
		// Reads PlayerPrefs every frame, so it shows the new sum once showRating saves it. At 720
		// high its y moves from 800 to about 379.
		GUI.Label(new Rect((Screen.width / 5)+60, Screen.height / tscoreposs, 100, 50), "" + PlayerPrefs.GetInt(GameEnums.Score), myStyle);
	}

	/// <summary>
	/// Items tagged bg fill the screen. Every other texture keeps its inset's aspect ratio, scales
	/// by screen width over 1280, and is centred on its position.
	/// </summary>
	void resolutionIndependent(){
		foreach (GUITexture screenTex in allscreens) {

			if(screenTex.gameObject.tag!="bg"){
				// The chain reduces to ydashval = 1280 / width and zval = 1280 / height, so 480
				// cancels out. For example, a 200 by 100 inset on a 1920-wide screen becomes 300
				// by 150, offset by -150 and -75.
				buttoncalculations (screenTex.pixelInset.width, screenTex.pixelInset.height, 1280, 480);
				screenTex.pixelInset = new Rect (-(Screen.width / ydashval) / 2, -(Screen.width / zval) / 2, Screen.width / ydashval, Screen.width / zval);
			}
			else {
				screenTex.pixelInset = new Rect (-(Screen.width) / 2, -Screen.height / 2, Screen.width, Screen.height);
			}

		}
	}

	void xfun(float buttonwidth, float buttonheight) {
		xval = buttonwidth / buttonheight;
	}

	void xdashfun(float buttonwidth, float pageres, float minscreen) {
		xdashval = buttonwidth * minscreen / pageres;
	}

	void ydashfun(float minscreen, float xdashval) {
		ydashval = minscreen / xdashval;
	}

	void zfun() {
		zval = xval * ydashval;
	}

	/// <summary>
	/// The order of calls matters, because each step reads shared fields: ydashfun needs the
	/// xdashval just computed, and zfun needs both xval and ydashval.
	/// </summary>
	void buttoncalculations(float buttonwidth, float buttonheight, float pageres, float minscreen) {
		xfun(buttonwidth, buttonheight);
		xdashfun(buttonwidth, pageres, minscreen);
		ydashfun(minscreen, xdashval);
		zfun();
	}
}
