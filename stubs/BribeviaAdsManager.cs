// Stand-in for the game's ads and services plug-in (ads, more-games webview, Facebook share, Google
// Play achievements, leaderboard and sign-in): it reaches no service and prints each request.
using System;

public enum GameState { LevelComplete }

public class BribeviaAdsManager {
	public static BribeviaAdsManager Instance = new BribeviaAdsManager ();
	// Raised with the player id when a sign-in succeeds.
	public static event Action<string> authenticationSucceededEvent;
	public bool IsShowingWebview;

	public void ShowAd (GameState state) { Say ("ad " + state); }
	public void ShowMoreGames () { Say ("more games"); }
	public void FBShare () { Say ("facebook share"); }
	public void UnlockAchievement (string id) { Say ("achievement " + id); }
	public void SubmitScore (string id, long score) { Say ("score " + score + " to " + id); }
	public void ShowAchievements () { Say ("achievements"); }
	public void ShowLeaderBoard (string id) { Say ("leaderboard " + id); }

	// The host reports a sign-in that succeeded.
	public static void SignedIn (string playerId) {
		if (authenticationSucceededEvent != null)
			authenticationSucceededEvent (playerId);
	}

	static void Say (string request) {
		Console.WriteLine ("ads: " + request);
	}
}
