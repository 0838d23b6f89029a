/*
 * Level-select screen. Start sizes the back, more-games and title textures from the screen width.
 * Update passes taps to MovementControl unless a webview is showing. OnGUI pages the levels object
 * sideways, 325 units a page, and keeps the page in clickCount.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using stunts;

public class Levels : MonoBehaviour {
	public bool unlock;
	int levelcompletecheck1;
	GUITexture backBg, mGames, title;
	public GameObject levels;
	int clickCount;
	int increase=325;
	RaycastHit hit = new RaycastHit();
	Ray ray = new Ray();
	public string selectedCar;
	int totallevels=5;
	public Texture2D nextText,prevTex;
	public GUIStyle nextStyle,prevStyle;
	float[] num=new float[4];
	int[] numbers = new int[]{1000,2000,3000,4000,5000,6000,7000,8000,9000,10000,12000,15000,20000};

	public Color selectedOverColor;

	void Start () {

		backBg = GameObject.Find ("back").guiTexture;
		backBg.pixelInset = new Rect (0, 0, Screen.width/9, Screen.width / 16);

		mGames = GameObject.Find ("MGames").guiTexture;
		mGames.pixelInset = new Rect (0, 0, Screen.width/9, Screen.width / 16);

		title = GameObject.Find ("levelTitle").guiTexture;
		title.pixelInset = new Rect (0, 0, Screen.width/3, Screen.width / 8);
	}

	void Update () {
		if(Input.GetMouseButtonDown(0)){
			if(BribeviaAdsManager.Instance.IsShowingWebview){
				print("unity don't click on any thing");
			}
			else {
				MovementControl(Input.mousePosition);
			}
		}



	}

	void MovementControl(Vector2 position) {
		// Back highlights the button, then returns to bikeselection through LoadingScene.
		if (backBg.GetScreenRect ().Contains (position)) {
			backBg.color=selectedOverColor;
			Loading.levelName = "bikeselection";
			
			Application.LoadLevel ("LoadingScene");
		}
		
		if (mGames.GetScreenRect ().Contains (position)) {
		
			BribeviaAdsManager.Instance.ShowMoreGames();
		}


	}

	void OnGUI(){

		// Next shows only while clickCount is under 4. From x 0 the count restarts at 1, so the
		// first press moves to -325. No move starts while x is exactly -300.
		if (clickCount < totallevels - 1 && 
		    GUI.Button (new Rect (Screen.width / 1.15f, Screen.height / 1.25f, Screen.width  / 16,
		                         Screen.width / 18), "",nextStyle)) {

			clickCount++;
			if(levels.transform.position.x==0){
				clickCount=1;
			}
			if(levels.transform.position.x!=-300){
				iTween.MoveTo (levels, iTween.Hash("x", (clickCount*-increase), "time", 0.1));
			}
		}
	
	

			// Previous shows once clickCount passes 0 and acts only while x is not 0. A count that
			// falls to 0 moves back to 0; otherwise x moves right by 325 from where it is now.
			if (clickCount > 0 && 
			    GUI.Button (new Rect (Screen.width / 1.3f, Screen.height / 1.25f, Screen.width / 16,
			                         Screen.width / 18), "",prevStyle)) {

			if(levels.transform.position.x!=0){
				clickCount--;
				if(clickCount<1){
					iTween.MoveTo (levels, iTween.Hash("x", (clickCount*increase), "time", 0.1));
				}
				else {
					iTween.MoveTo (levels, iTween.Hash("x", (levels.transform.position.x+increase), "time", 0.1));
				}
			}
			}	
	}
}
