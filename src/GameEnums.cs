/*
 * Names the PlayerPrefs entries that the game reads and writes; each constant's text is the same
 * as its own name.
 */
namespace stunts {
	// PlayerPrefs keys.
	public static class GameEnums {
		public const string TotalUnlockedLevs = "TotalUnlockedLevs";
		public const string Bike3UnLocked = "Bike3UnLocked";
		public const string Bike4UnLocked = "Bike4UnLocked";
		public const string Bike5UnLocked = "Bike5UnLocked";
		public const string Bike6UnLocked = "Bike6UnLocked";
		public const string Bike7UnLocked = "Bike7UnLocked";
		public const string Bike8UnLocked = "Bike8UnLocked";
		public const string Score = "Score";
	}
}
