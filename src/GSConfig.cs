namespace stunts {
	// Google Play ids of the achievements and the leaderboard, and whether the player is signed in.
	public static class GSConfig {
		public const string ACH_1 = "ACH_1";
		public const string ACH_2 = "ACH_2";
		public const string ACH_3 = "ACH_3";
		public const string ACH_4 = "ACH_4";
		public const string ACH_5 = "ACH_5";
		public const string LB_1 = "LB_1";
		public static bool isSignG;
	}
}
