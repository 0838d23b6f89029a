// Working replacement for the iTween animation asset, written from the scripts' calls alone. A tween
// is a component on its target that the frame loop updates: after "delay" it moves the position, the
// scale or the GUITexture's alpha to the goal over "time". Easing is linear: "easetype" is not read.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	string property;
	Hashtable args;
	Vector3 from, to;
	float time, delay, elapsed;
	bool begun;

	public static Hashtable Hash (params object[] args) {
		Hashtable table = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args) { Add (target, "position", args, false); }
	public static void MoveFrom (GameObject target, Hashtable args) { Add (target, "position", args, true); }
	public static void ScaleFrom (GameObject target, Hashtable args) { Add (target, "scale", args, true); }
	public static void FadeTo (GameObject target, Hashtable args) { Add (target, "alpha", args, false); }

	// A From tween puts its target at the given value at once and moves it back to where it was.
	static void Add (GameObject target, string property, Hashtable args, bool back) {
		iTween tween = target.AddComponent<iTween> ();
		tween.property = property;
		tween.args = args;
		tween.time = Number (args["time"]);
		tween.delay = Number (args["delay"]);
		if (back) {
			tween.to = tween.Value;
			tween.from = tween.Value = tween.Goal (tween.to);
			tween.begun = true;
		}
	}

	void Update () {
		if ((delay -= Engine.deltaTime) > 0)
			return;
		if (!begun) {
			from = Value;
			to = Goal (from);
			begun = true;
		}
		elapsed += Engine.deltaTime;
		float k = time > 0 ? Math.Min (elapsed / time, 1) : 1;
		Value = new Vector3 (from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k, from.z + (to.z - from.z) * k);
		if (k >= 1)
			gameObject.components.Remove (this);
	}

	Vector3 Value {
		get {
			if (property == "position") return transform.position;
			if (property == "scale") return transform.localScale;
			return new Vector3 (guiTexture.color.a, 0, 0);
		}
		set {
			if (property == "position") transform.position = value;
			else if (property == "scale") transform.localScale = value;
			else guiTexture.color = new Color (guiTexture.color.r, guiTexture.color.g, guiTexture.color.b, value.x);
		}
	}

	Vector3 Goal (Vector3 now) {
		if (args.Contains ("position")) return (Vector3)args["position"];
		if (args.Contains ("alpha")) return new Vector3 (Number (args["alpha"]), 0, 0);
		return new Vector3 (Part ("x", now.x), Part ("y", now.y), Part ("z", now.z));
	}

	float Part (string key, float now) {
		return args.Contains (key) ? Number (args[key]) : now;
	}

	// Numbers come as int, float or double; a missing one is 0.
	static float Number (object value) {
		return value == null ? 0 : Convert.ToSingle (value);
	}
}
