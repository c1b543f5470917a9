/*
 * Stand-in for the iTween plug-in: MoveBy and ValueTo add an iTween component to the target that
 * moves it or interpolates a value over "time" seconds, sending "onupdate" each frame and
 * "oncomplete" at the end by SendMessage, then removes itself. A newer tween of the same kind on
 * the same object replaces the older one.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutCubic
	}

	public float time;

	private string kind;
	private Hashtable args;
	private float elapsed;
	private Vector3 startPosition;
	private bool finished;

	public static Hashtable Hash(params object[] keysAndValues)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
		{
			hash[keysAndValues[i]] = keysAndValues[i + 1];
		}
		return hash;
	}

	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "move", args); }

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

	private static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (var older in target.GetComponents<iTween>().Where(t => t.kind == kind))
		{
			older.finished = true;
			Destroy(older);
		}
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = Number("time", args, 1f);
		tween.startPosition = target.transform.position;
	}

	private static float Number(string key, Hashtable args, float fallback = 0f)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	private float Ease(float t)
	{
		return args.ContainsKey("easetype") && (EaseType)args["easetype"] == EaseType.easeOutCubic ? 1f - (float)Math.Pow(1f - t, 3) : t;
	}

	private void Update()
	{
		if (finished) return;
		elapsed += Time.deltaTime;
		float percentage = time <= 0f ? 1f : Math.Min(1f, elapsed / time);
		float eased = Ease(percentage);
		if (kind == "move")
		{
			transform.position = startPosition + new Vector3(Number("x", args), Number("y", args), Number("z", args)) * eased;
		}
		else
		{
			float from = Number("from", args);
			float value = from + (Number("to", args) - from) * eased;
			if (args.ContainsKey("onupdate")) gameObject.SendMessage((string)args["onupdate"], value);
		}
		if (percentage < 1f) return;
		finished = true;
		if (args.ContainsKey("oncomplete"))
		{
			var target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			target.SendMessage((string)args["oncomplete"]);
		}
		Destroy(this);
	}
}
