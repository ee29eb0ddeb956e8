// The host's part: builds the scenes and turns typed commands into frames, input and physics contacts.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Player
{
	const float FRAME = 1f / 60f;

	/// <summary>Frames keep to the wall clock, as a running host's do (a download can finish meanwhile).</summary>
	public static bool RealTime;

	public static void Start()
	{
		Scenes.Register();
		Application.LoadLevel(0);
	}

	/// <summary>Runs one command line; an unknown command or name prints "?" and the line.</summary>
	public static void Run(string line)
	{
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		bool known;
		try { known = run(w); }
		catch (Exception) { known = false; }
		if (!known) Host.Print("? " + line);
	}

	static bool run(string[] w)
	{
		switch (w[0])
		{
			case "frames": frames(int.Parse(w[1])); return true;
			case "click": Host.Mouse(screenPoint(w), true); frames(1); return true;
			case "point": Host.Mouse(screenPoint(w), false); frames(1); return true;
			case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); frames(1); return true;
			case "axis": Host.Axis(w[1], number(w[2])); return true;
			case "button": Host.Button(w[1], w[2] == "1"); return true;
			case "send": find(w[1]).SendMessage(w[2], w.Length > 3 ? argument(w[3]) : null); return true;
			case "collide": Host.Collide(find(w[1]), find(w[2]), number(w[3])); return true;
			case "trigger": Host.Trigger(find(w[1]), find(w[2])); return true;
			case "place": find(w[1]).transform.position = new Vector3(number(w[2]), number(w[3]), number(w[4])); return true;
			case "load": Application.LoadLevel(int.Parse(w[1])); return true;
			case "list": list(w.Length > 1 ? w[1] : ""); return true;
			case "look": look(); return true;
		}
		return false;
	}

	static void frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Stopwatch clock = Stopwatch.StartNew();
			Host.Frame(FRAME);
			int rest = (int)(FRAME * 1000 - clock.ElapsedMilliseconds);
			if (RealTime && rest > 0) System.Threading.Thread.Sleep(rest);
		}
	}

	static float number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static object argument(string text)
	{
		float value;
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return value;
		if (text == "true" || text == "false") return text == "true";
		return find(text);
	}

	static IEnumerable<Transform> active()
	{
		foreach (Transform t in Object.FindObjectsOfType(typeof(Transform))) yield return t;
	}

	/// <summary>An active object by name; NAME#K is the K-th of that name.</summary>
	public static GameObject find(string name)
	{
		int k = 1, mark = name.LastIndexOf('#');
		if (mark > 0)
		{
			k = int.Parse(name.Substring(mark + 1));
			name = name.Substring(0, mark);
		}
		foreach (Transform t in active())
			if (t.name == name && --k == 0) return t.gameObject;
		throw new KeyNotFoundException(name);
	}

	/// <summary>The screen point over an object, as the interface camera sees it, or X Y as typed.</summary>
	static Vector3 screenPoint(string[] w)
	{
		if (w.Length == 3) return new Vector3(number(w[1]), number(w[2]), 0);
		GameObject uiCamera = GameObject.Find("UICamera");
		Transform cam = uiCamera != null ? uiCamera.transform : Camera.main.transform;
		Vector3 offset = find(w[1]).transform.position - cam.position;
		return new Vector3(Vector3.Dot(offset, cam.right), Vector3.Dot(offset, cam.up), 0);
	}

	static void list(string text)
	{
		foreach (Transform t in active())
		{
			if (!t.name.Contains(text)) continue;
			string line = t.name + " " + t.position;
			if (Vector3.Distance(t.localScale, Vector3.one) > 1e-4f) line += " scale " + t.localScale;
			if (t.rigidbody && t.rigidbody.velocity.sqrMagnitude > 0) line += " velocity " + t.rigidbody.velocity;
			Host.Print(line);
		}
	}

	/// <summary>The screen as text: labels, fills and sprites of active objects, and the time scale.</summary>
	static void look()
	{
		foreach (UILabel label in Object.FindObjectsOfType(typeof(UILabel)))
			Host.Print(string.Format(CultureInfo.InvariantCulture, "label {0}: \"{1}\" alpha {2:0.##}", label.name, label.text, label.alpha));
		foreach (UITexture texture in Object.FindObjectsOfType(typeof(UITexture)))
			Host.Print(string.Format(CultureInfo.InvariantCulture, "fill {0}: {1:0.###}", texture.name, texture.fillAmount));
		foreach (SpriteRenderer sprite in Object.FindObjectsOfType(typeof(SpriteRenderer)))
			Host.Print("sprite " + sprite.name + ": " + sprite.sprite);
		Host.Print(string.Format(CultureInfo.InvariantCulture, "time scale {0:0.###}", Time.timeScale));
	}
}
