// The host's part, in Unity's place: builds the scenes as their scene files would, runs the frames
// and takes taps, signs-in and waits from standard input. It has no game logic of its own.
using System;
using System.Linq;
using UnityEngine;

public static class Program {
	// dotnet run --project example -- [WIDTHxHEIGHT] SCENE [ARG...]
	public static void Main (string[] args) {
		int first = 0;
		if (char.IsDigit (args[0][0])) {
			string[] size = args[first++].Split ('x');
			Screen.width = int.Parse (size[0]);
			Screen.height = int.Parse (size[1]);
		}
		Engine.leave = Show;
		Play (args[first], args.Skip (first + 1).ToArray ());
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length < 2) continue;
			if (words[0] == "tap") Engine.Tap (float.Parse (words[1]), float.Parse (words[2]));
			if (words[0] == "wait") Engine.Wait (float.Parse (words[1]));
			if (words[0] == "signin") BribeviaAdsManager.SignedIn (words[1]);
		}
		// One last frame, so that a scene switch asked for in the last one is made.
		Engine.Step ();
		Show ();
		foreach (var pref in PlayerPrefs.all)
			Console.WriteLine ("PlayerPrefs " + pref.Key + " = " + pref.Value);
	}

	// Sets what the scene before would have left, then loads the scene.
	public static void Play (string scene, params string[] args) {
		if (scene == "LoadingScene")
			Loading.levelName = args[0];
		if (scene == "LevelComplete") {
			destinationCheck.levelName = camer.LevelName = args[0];
			destinationCheck.totalSeconds = int.Parse (args[1]);
			camer.currentlevel = int.Parse (args[2]);
		}
		Engine.build = Build;
		Engine.Load (scene);
	}

	public static void Build (string scene) {
		if (scene == "LoadingScene") {
			Texture ("Loading", 0, 0, null);
			new GameObject ("LoadingScript").AddComponent<Loading> ();
		}
		if (scene == "Levels") {
			Texture ("back", 0.05f, 0.85f, null);
			Texture ("MGames", 0.8f, 0.85f, null);
			Texture ("levelTitle", 0.35f, 0.6f, null);
			Levels levels = new GameObject ("LevelsScript").AddComponent<Levels> ();
			levels.levels = new GameObject ("levels");
			levels.nextText = Blank ("next");
			levels.prevTex = Blank ("prev");
			levels.nextStyle = new GUIStyle ();
			levels.prevStyle = new GUIStyle ();
			levels.selectedOverColor = Color.white;
		}
		if (scene == "LevelComplete") {
			GameObject root = new GameObject ("LevelCompleteRoot");
			Texture ("bg", 0.5f, 0.5f, root).gameObject.tag = "bg";
			foreach (string name in new[] { "Ugblk1", "Ugselect", "Ugbike", "lvlcomscorebox", "Lvlcompleteovrscore", "Lvlcompletestuntcore" })
				Texture (name, 0.5f, 0.7f, root);
			// The buttons, apart: a row at 0.15 of the height, and one at 0.3.
			string[] buttons = { "Lvlcompletemenubtn", "Lvlcompletetrybtn", "Lvlcompletenextbtn", "Lvlcompletemgbtn", "Lvlcompletefb", "Lvlcompleteachiv", "Lvlcompletelb", "google" };
			for (int i = 0; i < buttons.Length; i++)
				Texture (buttons[i], 0.15f * (i % 6 + 1), i < 6 ? 0.15f : 0.3f, root);
			LevelComplete screen = root.AddComponent<LevelComplete> ();
			screen.lvlcomplete = root;
			screen.cam = new GameObject ("Main Camera").AddComponent<Camera> ();
			screen.moreGamesCamera = new GameObject ("MoreGamesCamera");
			screen.newMgPoses = new[] { new Vector3 (5, 0, 0) };
			screen.starTex1 = Blank ("star1");
			screen.starTex2 = Blank ("star2");
			screen.starTex3 = Blank ("star3");
			screen.starTex4 = Blank ("star4");
			screen.starTex5 = Blank ("star5");
			screen.GsignedIn = Blank ("GsignedIn");
			screen.myFont = new Font { name = "font" };
			screen.selectedOverColor = Color.white;
		}
	}

	// A blank placeholder for the art, 128 by 64 pixels.
	static GUITexture Texture (string name, float x, float y, GameObject parent) {
		GUITexture texture = new GameObject (name, parent).AddComponent<GUITexture> ();
		texture.transform.position = new Vector3 (x, y, 0);
		texture.pixelInset = new Rect (0, 0, 128, 64);
		texture.texture = Blank (name);
		return texture;
	}

	static Texture2D Blank (string name) {
		return new Texture2D { name = name };
	}

	// The screen: each object's position, a GUITexture's screen rect (y from the bottom) and texture,
	// and what the last OnGUI pass drew.
	static void Show () {
		foreach (GameObject o in Engine.scene)
			Console.WriteLine ("  " + o.name + " at " + o.transform.position + (o.guiTexture == null ? "" : " rect " + o.guiTexture.GetScreenRect () + " " + o.guiTexture.texture.name));
		foreach (string drawn in GUI.drawn)
			Console.WriteLine ("  drew " + drawn);
	}
}
