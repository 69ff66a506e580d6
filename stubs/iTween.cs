// Stand-in for iTween: Hash and ValueTo, the calls the scripts make. After "delay" the value moves
// linearly from "from" to "to" over "time", sent to "onupdate" each frame, then "oncomplete" is
// sent to "oncompletetarget".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args) { target.AddComponent<iTween>().args = args; }

	float Number(string key) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0; }

	void Update()
	{
		elapsed += Time.deltaTime;
		float time = Number("time"), from = Number("from");
		if (elapsed < Number("delay")) return;
		float t = time <= 0 ? 1 : Math.Min((elapsed - Number("delay")) / time, 1);
		gameObject.SendMessage((string)args["onupdate"], from + (Number("to") - from) * t);
		if (t < 1) return;
		Destroy(this);
		((GameObject)args["oncompletetarget"]).SendMessage((string)args["oncomplete"]);
	}
}
