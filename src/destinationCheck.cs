/*
 * Static level name and total seconds, kept across scene loads.
 */
using UnityEngine;

public class destinationCheck : MonoBehaviour {
	public static string levelName;
	public static int totalSeconds;
}
