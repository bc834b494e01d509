// Stand-in for the iTween tweening library: one component per running tween, driven by the engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { MoveBy, MoveTo, ScaleTo, ScaleBy, ScaleAdd, RotateAdd, Shake }

	/// <summary>
	/// The shake jitter comes from a fixed-seed System.Random, so every run repeats the same
	/// offsets, unlike iTween, which draws them from Unity's Random.
	/// </summary>
	static readonly System.Random shakeRandom = new System.Random(7);

	Kind kind;
	Dictionary<string, object> args;
	float duration = 1, delay, elapsed;
	bool islocal, begun, stopped;
	// Additive tweens keep "origin + change * t" and carry over what others did to the value meanwhile.
	Vector3 origin, change, target, lastSet;

	// ---- the calls the game makes ----
	public static void MoveBy(GameObject target, Hashtable args) => Launch(target, Kind.MoveBy, args);
	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, Kind.MoveTo, args);
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, Kind.ScaleTo, args);
	public static void ScaleBy(GameObject target, Hashtable args) => Launch(target, Kind.ScaleBy, args);
	public static void ScaleAdd(GameObject target, Hashtable args) => Launch(target, Kind.ScaleAdd, args);
	public static void RotateAdd(GameObject target, Hashtable args) => Launch(target, Kind.RotateAdd, args);
	public static void ShakePosition(GameObject target, Vector3 amount, float time) => Launch(target, Kind.Shake, Hash("amount", amount, "time", time));

	/// Stops (and removes) every tween running on the object.
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents(typeof(iTween))) t.Finish();
	}

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		// An odd trailing argument is dropped silently here, unlike iTween, which logs an error
		// and returns null for an odd count.
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	static void Launch(GameObject target, Kind kind, Hashtable table)
	{
		if (target == null) return;
		// As iTween's conflict check: a new tween ends one of the same kind still running or waiting on the object.
		foreach (iTween other in target.GetComponents(typeof(iTween))) if (other.kind == kind && !other.stopped) other.Finish();
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		if (table != null) foreach (DictionaryEntry e in table) if (e.Key != null) tween.args[e.Key.ToString()] = e.Value;
		tween.duration = Math.Max(0, tween.Number("time", 1));
		tween.delay = Math.Max(0, tween.Number("delay", 0));
		tween.islocal = tween.args.TryGetValue("islocal", out var l) && l != null && Convert.ToBoolean(l);
	}

	// ---- argument reading ----
	float Number(string key, float fallback) => args.TryGetValue(key, out var v) && v != null ? Convert.ToSingle(v) : fallback;

	Vector3 VectorArg(string key, Vector3 fallback)
	{
		if (args.TryGetValue(key, out var v))
		{
			if (v is Vector3 v3) return v3;
			if (v is Vector2 v2) return new Vector3(v2.x, v2.y, fallback.z);
			if (v is Transform t) return key == "position" ? (islocal ? t.localPosition : t.position) : key == "scale" ? t.localScale : t.localEulerAngles;
		}
		return new Vector3(Number("x", fallback.x), Number("y", fallback.y), Number("z", fallback.z));
	}

	// ---- the value a tween drives ----
	Vector3 Current
	{
		get
		{
			switch (kind)
			{
				case Kind.MoveTo: return islocal ? transform.localPosition : transform.position;
				case Kind.ScaleTo: case Kind.ScaleBy: case Kind.ScaleAdd: return transform.localScale;
				case Kind.RotateAdd: return transform.localEulerAngles;
				default: return transform.localPosition;
			}
		}
		set
		{
			switch (kind)
			{
				case Kind.MoveTo: if (islocal) transform.localPosition = value; else transform.position = value; break;
				case Kind.ScaleTo: case Kind.ScaleBy: case Kind.ScaleAdd: transform.localScale = value; break;
				case Kind.RotateAdd: transform.localEulerAngles = value; break;
				default: transform.localPosition = value; break;
			}
		}
	}

	void Begin()
	{
		begun = true;
		origin = lastSet = Current;
		switch (kind)
		{
			case Kind.MoveTo: target = VectorArg("position", origin); break;
			case Kind.ScaleTo: target = VectorArg("scale", origin); break;
			case Kind.ScaleBy: target = Vector3.Scale(origin, VectorArg("amount", Vector3.one)); break;
			case Kind.MoveBy:
				// MoveBy moves by world units along the object's axes: turn that into a local change.
				change = VectorArg("amount", Vector3.zero);
				var parent = transform.parent;
				if (parent != null)
				{
					Vector3 s = parent.lossyScale;
					change = new Vector3(s.x == 0 ? change.x : change.x / s.x, s.y == 0 ? change.y : change.y / s.y, s.z == 0 ? change.z : change.z / s.z);
				}
				break;
			default: change = VectorArg("amount", Vector3.zero); break;
		}
	}

	void Update()
	{
		if (stopped) return;
		if (delay > 0) { delay -= Time.deltaTime; if (delay > 0) return; }
		if (!begun) Begin();
		elapsed += Time.deltaTime;
		// Progress is linear here because no easetype, looptype or speed key is read, unlike
		// iTween, whose default ease is easeOutExpo.
		float t = duration <= 0 || elapsed >= duration - 1e-5f ? 1 : elapsed / duration;
		Apply(t);
		// Only the onupdate and oncomplete messages are sent; there is no onstart message, unlike
		// iTween, which sends it when the tween begins.
		Callback("onupdate");
		if (t >= 1 && !stopped)
		{
			Finish();
			Callback("oncomplete");
		}
	}

	void Apply(float t)
	{
		switch (kind)
		{
			case Kind.MoveTo: case Kind.ScaleTo: case Kind.ScaleBy:
				Current = t >= 1 ? target : origin + (target - origin) * t;
				return;
			case Kind.Shake:
				origin += Current - lastSet;
				Vector3 offset = Vector3.zero;
				if (t < 1)
				{
					float fade = 1 - t;
					offset = new Vector3(Jitter(change.x), Jitter(change.y), Jitter(change.z)) * fade;
				}
				Current = lastSet = origin + offset;
				return;
			default:
				origin += Current - lastSet;
				Current = lastSet = t >= 1 ? origin + change : origin + change * t;
				return;
		}
	}

	static float Jitter(float amount) => amount * (float)(shakeRandom.NextDouble() * 2 - 1);

	void Callback(string name)
	{
		if (!args.TryGetValue(name, out var m) || !(m is string method) || string.IsNullOrEmpty(method)) return;
		args.TryGetValue(name + "target", out var t);
		GameObject receiver = t as GameObject ?? (t as Component)?.gameObject ?? gameObject;
		if (receiver == null) return;
		if (args.TryGetValue(name + "params", out var p) && p != null) receiver.SendMessage(method, p);
		else receiver.SendMessage(method);
	}

	void Finish()
	{
		stopped = true;
		enabled = false;
		Destroy(this);
	}
}
