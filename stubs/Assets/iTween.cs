// Stand-in for iTween, the outside tweening script: written from the game's calls, not from its maker's code.
// A tween is a component on its target; after its delay it runs its time (unscaled when asked), eased.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>The eases the game names; a tween that names none is linear.</summary>
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad }

	enum Kind { Value, Scale, Move }

	Kind mKind;
	Hashtable mArgs;
	float mElapsed;
	float mLastRealtime;
	bool mRunning;
	Vector3 mFrom, mTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>Sends onupdate with a value from "from" to "to"; the last one is exactly "to".</summary>
	public static void ValueTo(GameObject target, Hashtable args) { launch(target, Kind.Value, args); }

	public static void ScaleTo(GameObject target, Hashtable args) { launch(target, Kind.Scale, args); }

	public static void MoveTo(GameObject target, Hashtable args) { launch(target, Kind.Move, args); }

	static void launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.mKind = kind;
		tween.mArgs = args;
		tween.mLastRealtime = Time.realtimeSinceStartup;
	}

	float number(string key, float otherwise) { return mArgs.ContainsKey(key) ? Convert.ToSingle(mArgs[key]) : otherwise; }

	bool flag(string key) { return mArgs.ContainsKey(key) && (bool)mArgs[key]; }

	GameObject targetOf(string key) { return mArgs.ContainsKey(key) ? (GameObject)mArgs[key] : gameObject; }

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		mElapsed += flag("ignoretimescale") ? now - mLastRealtime : Time.deltaTime;
		mLastRealtime = now;
		float delay = number("delay", 0f);
		if (mElapsed < delay) return;
		if (!mRunning) begin();
		float duration = number("time", 1f);
		float percent = duration > 0 ? Mathf.Clamp01((mElapsed - delay) / duration) : 1f;
		apply(percent);
		if (percent >= 1f)
		{
			enabled = false;
			Destroy(this);
			if (mArgs.ContainsKey("oncomplete"))
				targetOf("oncompletetarget").SendMessage((string)mArgs["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>A running tween of the same kind on this object (for values, the same onupdate) gives way.</summary>
	void begin()
	{
		mRunning = true;
		foreach (iTween other in GetComponentsInChildren<iTween>())
			if (other != this && other.gameObject == gameObject && other.mRunning && other.mKind == mKind
				&& (mKind != Kind.Value || Equals(other.mArgs["onupdate"], mArgs["onupdate"])))
			{
				other.enabled = false;
				Destroy(other);
			}
		if (mKind == Kind.Value)
		{
			mFrom = new Vector3(number("from", 0f), 0, 0);
			mTo = new Vector3(number("to", 1f), 0, 0);
		}
		else if (mKind == Kind.Scale)
		{
			mFrom = transform.localScale;
			mTo = (Vector3)mArgs["scale"];
		}
		else
		{
			mFrom = flag("islocal") ? transform.localPosition : transform.position;
			mTo = (Vector3)mArgs["position"];
		}
	}

	void apply(float percent)
	{
		Vector3 value = percent >= 1f ? mTo : mFrom + (mTo - mFrom) * ease(percent);
		if (mKind == Kind.Value)
		{
			if (mArgs.ContainsKey("onupdate"))
				targetOf("onupdatetarget").SendMessage((string)mArgs["onupdate"], value.x, SendMessageOptions.DontRequireReceiver);
		}
		else if (mKind == Kind.Scale) transform.localScale = value;
		else if (flag("islocal")) transform.localPosition = value;
		else transform.position = value;
	}

	float ease(float p)
	{
		if (!mArgs.ContainsKey("easetype")) return p;
		switch ((EaseType)mArgs["easetype"])
		{
			case EaseType.easeInQuad: return p * p;
			case EaseType.easeOutQuad: return p * (2f - p);
			default: return p < 0.5f ? 2f * p * p : -1f + (4f - 2f * p) * p;
		}
	}
}
