/*
 * Plays the game's scenes without Unity. Each test loads a scene through Program.Play, moves it on
 * with Engine.Step, Wait and Tap, and checks three things: the console lines it captured,
 * PlayerPrefs and the live scene objects. The constructor captures the console and resets part of
 * the static state. Program.Play clears the scene objects and pending invokes through Engine.Load.
 * Statics that the constructor does not touch are set by the tests that depend on them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using stunts;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test plays the scenes as the example builds them, through the engine stand-in's frames and taps.
public class Jobs {
	/// <summary>
	/// Holds everything written to the console during one test; xUnit makes a new instance, and so
	/// a new writer, for each test.
	/// </summary>
	readonly StringWriter output = new StringWriter ();

	/// <summary>
	/// PlayerPrefs, the screen size and the webview flag are static and would otherwise carry over
	/// from the previous test.
	/// </summary>
	public Jobs () {
		Console.SetOut (output);
		PlayerPrefs.DeleteAll ();
		Screen.width = 1280;
		Screen.height = 720;
		BribeviaAdsManager.Instance.IsShowingWebview = false;
	}

	/// <summary>
	/// Counts whole lines equal to line after trimming, so a trailing carriage return does not
	/// matter and a line that only contains line is not counted.
	/// </summary>
	int Said (string line) {
		return output.ToString ().Split ('\n').Count (l => l.Trim () == line);
	}

	/// <summary>
	/// Taps the centre of the named object's screen rect, which is already y from the bottom as
	/// Engine.Tap expects; at 800 by 480 the menu button's rect (80, 52, 80, 40) is tapped at (120,
	/// 72). Engine.Load clears the old scene, so Find gets the current screen's object.
	/// </summary>
	static void Tap (string name) {
		Rect rect = GameObject.Find (name).guiTexture.GetScreenRect ();
		Engine.Tap (rect.x + rect.width / 2, rect.y + rect.height / 2);
	}

	/// <summary>
	/// Three seconds is 150 frames of 0.02 s, long enough for the ad due at two seconds and for the
	/// intro checked in TexturesAreLaidOutAndTheIntroRuns.
	/// </summary>
	static void Complete (string levelName, int seconds, int level) {
		Program.Play ("LevelComplete", levelName, seconds.ToString (), level.ToString ());
		Engine.Wait (3);
	}

	[Fact]
	public void LoadingCoversTheScreenThenLoadsItsLevel () {
		Program.Play ("LoadingScene", "MenuNew");
		GUITexture loading = GameObject.Find ("Loading").guiTexture;
		// One frame is enough: with stream progress fixed at 1 the loading screen resizes and asks
		// for its level, which Step loads at the end of that frame; loading still holds the old
		// object after the scene is cleared.
		Engine.Step ();
		Assert.Equal ("(0, 0, 1280, 720)", loading.pixelInset.ToString ());
		Assert.Equal ("MenuNew", Engine.sceneName);
	}

	[Fact]
	public void NextAndPrevPageTheLevelsFivePages () {
		Program.Play ("Levels");
		Transform levels = GameObject.Find ("levels").transform;
		// Two taps at 1150 and one at 1020 leave the row one page on, at -325; each 0.2 s wait
		// lets a move end before the next tap.
		foreach (float x in new[] { 1150, 1150, 1020 }) {
			Engine.Tap (x, 110);
			Engine.Wait (0.2f);
		}
		Assert.Equal (-325, levels.position.x);
		// Five more taps would pass the last page, but the row stops at -1300, four pages of 325,
		// so there are five pages.
		for (int i = 0; i < 5; i++) {
			Engine.Tap (1150, 110);
			Engine.Wait (0.2f);
		}
		Assert.Equal (-1300, levels.position.x);
	}

	[Fact]
	public void BackGoesToBikeSelectionThroughLoading () {
		Program.Play ("Levels");
		// (100, 650) lands by the back texture, placed at 0.05, 0.85 of the screen; the extra Step
		// gives the loading scene its frame to load bikeselection.
		Engine.Tap (100, 650);
		Engine.Step ();
		Assert.Equal (1, Said ("scene LoadingScene"));
		Assert.Equal ("bikeselection", Engine.sceneName);
	}

	[Fact]
	public void MoreGamesAsksOnceATapAndNoTapActsUnderTheWebview () {
		Program.Play ("Levels");
		// (1100, 650) lands by the MGames texture, placed at 0.8, 0.85 of the screen.
		Engine.Tap (1100, 650);
		Complete ("StuntLevel2", 45, 2);
		Tap ("Lvlcompletemgbtn");
		Assert.Equal (2, Said ("ads: more games"));
		BribeviaAdsManager.Instance.IsShowingWebview = true;
		// While the webview shows, none of the taps below may act, so the count stays at two and
		// no loading scene appears.
		Tap ("Lvlcompletemgbtn");
		Tap ("Lvlcompletemenubtn");
		Program.Play ("Levels");
		Engine.Tap (100, 650);
		Engine.Tap (1100, 650);
		Assert.Equal (2, Said ("ads: more games"));
		Assert.Equal (0, Said ("scene LoadingScene"));
	}

	[Fact]
	public void LevelCompleteUnlocksTheNextLevel () {
		Complete ("StuntLevel2", 45, 2);
		Complete ("StuntLevel3", 45, 3);
		Assert.Equal (4, PlayerPrefs.GetInt (GameEnums.TotalUnlockedLevs));
		Assert.Equal ("4", LevelComplete.nextLevel);
	}

	[Fact]
	public void ReplayingAnEarlierLevelKeepsTheUnlockedCount () {
		// Replaying level 2 must not lower the count of 8 that level 7 left.
		Complete ("StuntLevel7", 45, 7);
		Complete ("StuntLevel2", 45, 2);
		Assert.Equal (8, PlayerPrefs.GetInt (GameEnums.TotalUnlockedLevs));
	}

	[Theory]
	[InlineData ("StuntLevel5", GameEnums.Bike3UnLocked)]
	[InlineData ("StuntLevel7", GameEnums.Bike4UnLocked)]
	[InlineData ("StuntLevel8", GameEnums.Bike5UnLocked)]
	[InlineData ("StuntLevel9", GameEnums.Bike6UnLocked)]
	[InlineData ("StuntLevel11", GameEnums.Bike7UnLocked)]
	[InlineData ("StuntLevel13", GameEnums.Bike8UnLocked)]
	[InlineData ("StuntLevel6", null)]
	public void BikesUnlockOnlyAtTheirExactCount (string levelName, string bike) {
		// The level number passed is 1 in every row, so only the name's number varies; PlayerPrefs
		// start empty, so SingleOrDefault sees at most the one bike key written, null for level 6,
		// and would throw if two were written.
		Complete (levelName, 45, 1);
		Assert.Equal (bike, PlayerPrefs.all.Keys.SingleOrDefault (k => k.StartsWith ("Bike")));
	}

	[Theory]
	[InlineData (2, "ACH_1")]
	[InlineData (4, "ACH_2")]
	[InlineData (6, "ACH_3")]
	[InlineData (8, "ACH_4")]
	[InlineData (10, "ACH_5")]
	public void EvenLevelsUpToTenUnlockAnAchievement (int level, string achievement) {
		Complete ("StuntLevel" + level, 45, level);
		Assert.Equal (1, Said ("ads: achievement " + achievement));
	}

	[Fact]
	public void ScoresAddUpAndTheTotalIsSubmittedAndDrawn () {
		// 45 seconds scores 400 and 100 seconds scores 200, so the second screen submits 600;
		// GUI.drawn keeps only the last OnGUI pass, and each entry is cut at " (" to drop its
		// rect.
		Complete ("StuntLevel2", 45, 2);
		Complete ("StuntLevel3", 100, 3);
		Assert.Equal (1, Said ("ads: score 600 to LB_1"));
		Assert.Equal (new[] { "texture star2", "label 200", "label 600" }, GUI.drawn.Select (d => d.Substring (0, d.IndexOf (" ("))));
	}

	[Theory]
	[InlineData (30, "star5", 500)]
	[InlineData (31, "star4", 400)]
	[InlineData (49, "star4", 400)]
	[InlineData (50, "star3", 300)]
	[InlineData (80, "star3", 300)]
	[InlineData (81, "star2", 200)]
	[InlineData (120, "star2", 200)]
	[InlineData (121, "star1", 100)]
	[InlineData (-45, "star4", 400)]
	public void SecondsGiveTheStarBand (int seconds, string stars, int score) {
		// PlayerPrefs start empty, so Score holds only this completion's points; the rows sit on
		// each side of every band edge, and -45 scores as 45 does.
		Complete ("StuntLevel2", seconds, 2);
		Assert.StartsWith ("texture " + stars + " ", GUI.drawn[0]);
		Assert.Equal (score, PlayerPrefs.GetInt (GameEnums.Score));
	}

	[Fact]
	public void TheAdShowsTwoSecondsIn () {
		Program.Play ("LevelComplete", "StuntLevel2", "45", "2");
		// Wait rounds 1.9 s to 95 frames and 0.2 s to 10, so the ad, due two seconds after it is
		// asked for, falls between the two checks.
		Engine.Wait (1.9f);
		Assert.Equal (0, Said ("ads: ad LevelComplete"));
		Engine.Wait (0.2f);
		Assert.Equal (1, Said ("ads: ad LevelComplete"));
	}

	[Fact]
	public void LevelCompleteButtonsDoTheirJobs () {
		Complete ("StuntLevel2", 45, 2);
		Tap ("Lvlcompletefb");
		Tap ("Lvlcompleteachiv");
		Tap ("Lvlcompletelb");
		Assert.Equal (3, Said ("ads: facebook share") + Said ("ads: achievements") + Said ("ads: leaderboard LB_1"));
		Tap ("Lvlcompletetrybtn");
		Assert.Equal ("StuntLevel2", Engine.sceneName);
		Complete ("StuntLevel2", 45, 2);
		Tap ("Lvlcompletemenubtn");
		Engine.Step ();
		Assert.Equal ("MenuNew", Engine.sceneName);
		// The flag is static and may already be true after the menu tap, so it is cleared to show
		// that the next button sets it.
		selectedBikeData.cameFromLevelCompeter = false;
		Complete ("StuntLevel2", 45, 2);
		Tap ("Lvlcompletenextbtn");
		Engine.Step ();
		Assert.Equal ("MenuNew", Engine.sceneName);
		Assert.True (selectedBikeData.cameFromLevelCompeter);
	}

	[Fact]
	public void NextIsInertBeyondLevelFifteen () {
		Complete ("StuntLevel16", 45, 16);
		Tap ("Lvlcompletenextbtn");
		Engine.Step ();
		Assert.Equal ("LevelComplete", Engine.sceneName);
	}

	[Fact]
	public void TexturesAreLaidOutAndTheIntroRuns () {
		Screen.width = 800;
		Screen.height = 480;
		Complete ("StuntLevel2", 45, 2);
		// At 800 by 480 the menu button's position, 0.15 of each side, is (120, 72), and its rect
		// is an 80 by 40 box centred there rather than the example's 128 by 64; bg, placed at the
		// centre, covers the whole screen.
		Assert.Equal ("(80, 52, 80, 40)", GameObject.Find ("Lvlcompletemenubtn").guiTexture.GetScreenRect ().ToString ());
		Assert.Equal ("(0, 0, 800, 480)", GameObject.Find ("bg").guiTexture.GetScreenRect ().ToString ());
		Assert.Equal ("(0, 0, 11)", GameObject.Find ("Main Camera").transform.position.ToString ());
		Assert.Equal ("(5, 0, 0)", GameObject.Find ("MoreGamesCamera").transform.position.ToString ());
		Assert.Equal (0.5f, GameObject.Find ("Ugblk1").guiTexture.color.a);
		Assert.Equal (1, GameObject.Find ("Ugblk1").transform.localScale.x);
	}

	[Fact]
	public void SigningInSwapsTheGoogleTexture () {
		// isSignG is static and the constructor does not reset it; the first screen's google
		// texture is kept to show that only the screen showing at sign-in changes.
		GSConfig.isSignG = false;
		Complete ("StuntLevel2", 45, 2);
		GUITexture left = GameObject.Find ("google").guiTexture;
		Complete ("StuntLevel2", 45, 2);
		BribeviaAdsManager.SignedIn ("P1");
		Assert.Equal ("GsignedIn", GameObject.Find ("google").guiTexture.texture.name);
		Assert.Equal ("google", left.texture.name);
		Assert.True (GSConfig.isSignG);
	}

	[Fact]
	public void ALevelNameWithNoNumberStopsStartButNotTheFrames () {
		// The name has no level number: nothing is unlocked or submitted, yet the frames go on and
		// the two-second ad still shows.
		Complete ("StuntLevel", 45, 2);
		Assert.Equal (0, PlayerPrefs.GetInt (GameEnums.TotalUnlockedLevs));
		Assert.DoesNotContain ("ads: score", output.ToString ());
		Assert.Equal (1, Said ("ads: ad LevelComplete"));
	}
}
