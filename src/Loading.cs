/*
 * Shows a full-screen loading texture, then polls every frame and loads the scene named in the
 * static levelName once its stream progress reaches 1.
 */
using System.Xml.Serialization;
using UnityEngine;
using stunts;

public class Loading : MonoBehaviour {
	public static string levelName = string.Empty;

	GUITexture loadTexture;

	void Start () {
		loadTexture = GameObject.Find ("Loading").guiTexture;
		loadTexture.pixelInset = new Rect (0, 0, Screen.width, Screen.height);
	}
	
	void Update () {
		if(Application.GetStreamProgressForLevel(Loading.levelName)==1)
			Application.LoadLevel(Loading.levelName);
	}
}
