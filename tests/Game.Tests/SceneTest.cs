using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

// Engine state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the player's scenes and drives them with the host's commands, keeping what is printed.</summary>
public abstract class SceneTest
{
	protected readonly List<string> Out = new List<string>();

	protected SceneTest()
	{
		Host.Print = Out.Add;
		Scenes.Register();
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.02f;
		AudioListener.volume = 1f;
		PlayerPrefs.SetInt("isLowEnd", 0);
		SoundController.IsMuteSfx = false;
		SoundController.IsMuteMusic = false;
		Host.Axis("Vertical", 0);
		Host.Axis("Horizontal", 0);
		// No video server: the title's download is refused at once.
		HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:9");
	}

	protected void Load(int level)
	{
		Application.LoadLevel(level);
		Out.Clear();
	}

	protected void Run(params string[] lines)
	{
		foreach (string line in lines) Player.Run(line);
	}

	protected GameObject Find(string name) { return Player.find(name); }

	protected T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

	protected bool Printed(string text) { return Out.Any(line => line.Contains(text)); }

	protected int Count(string text) { return Out.Count(line => line.Contains(text)); }

	protected static T[] All<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

	/// <summary>Frames until the condition holds (bounded), sleeping between them where a download is awaited.</summary>
	protected void FramesUntil(int sleep, Func<bool> condition)
	{
		for (int i = 0; i < 1000 && !condition(); i++)
		{
			Run("frames 1");
			System.Threading.Thread.Sleep(sleep);
		}
		Assert.True(condition(), string.Join("\n", Out));
	}
}
