/*
 * One static flag, which keeps its value across scene switches.
 */
using UnityEngine;

public class selectedBikeData : MonoBehaviour {
	public static bool cameFromLevelCompeter;
}
