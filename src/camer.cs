/*
 * Static level number, name and two flags that outlive scene switches.
 */
using UnityEngine;

public class camer : MonoBehaviour {
	public static bool savePoint1, savePoint2;
	public static int currentlevel;
	public static string LevelName;
}
