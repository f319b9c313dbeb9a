using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host: loads LevelScene, then reads one command a line and passes it on as a tap, a key, the
/// pointer or frames of 1/60 s.
/// </summary>
public static class Program
{
	const float FrameTime = 1f / 60f;
	static int levelsSeen;

	public static void Main ()
	{
		LevelScene.Load ();
		Frame ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			Console.WriteLine ("> " + line);
			try {
				Run (words);
			} catch (Exception e) {
				Console.WriteLine ("Error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	static void Run (string[] words)
	{
		switch (words [0]) {
		case "key":
			Input.keysDown.Add (Enum.Parse<KeyCode> (words [1]));
			Frame ();
			return;
		case "mouse":
			Input.mousePosition = new Vector3 (float.Parse (words [1], CultureInfo.InvariantCulture), float.Parse (words [2], CultureInfo.InvariantCulture), 0f);
			Frame ();
			return;
		case "wait":
			for (float t = float.Parse (words [1], CultureInfo.InvariantCulture); t > 0f; t -= FrameTime)
				Frame ();
			return;
		case "show":
			LevelScene.Show ();
			return;
		}
		Tap (words [0], words.Length > 1 ? words [1] : "", words.Skip (2).ToArray ());
	}

	/// <summary>
	/// A tap on a button wired to a public method (or property) of the object or of one of its
	/// scripts, or of a plain class's static instance (SocialController); a method that returns IEnumerator is started as a coroutine, another answer is
	/// printed. Then one frame.
	/// </summary>
	static void Tap (string objectName, string methodName, string[] args)
	{
		GameObject go = LevelScene.Find (objectName);
		object instance = typeof (VGLib).Assembly.GetType (objectName)?.GetField ("instance")?.GetValue (null);
		if (go == null && instance == null) {
			Console.WriteLine ("No object named " + objectName);
			return;
		}
		foreach (object target in go == null ? new [] { instance } : new object[] { go }.Concat (go.GetComponents<Component> ())) {
			MethodInfo method = target.GetType ().GetMethods ()
				.Where (m => (m.Name == methodName || m.Name == "set_" + methodName) && m.GetParameters ().Length >= args.Length)
				.OrderBy (m => m.GetParameters ().Length).FirstOrDefault ();
			if (method == null)
				continue;
			object[] values = method.GetParameters ().Select ((p, i) => i < args.Length ? Argument (args [i], p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : null).ToArray ();
			object result = method.Invoke (target, values);
			if (result is IEnumerator routine)
				((MonoBehaviour)target).StartCoroutine (routine);
			else if (result != null)
				Console.WriteLine (methodName + " answers " + result);
			Frame ();
			return;
		}
		Console.WriteLine ("No method " + methodName + " on " + objectName);
	}

	static object Argument (string text, Type type) => type == typeof (GameObject) ? LevelScene.Find (text) : Convert.ChangeType (text, type, CultureInfo.InvariantCulture);

	/// <summary>One frame; a level the scripts asked for is loaded after it, as the engine does.</summary>
	static void Frame ()
	{
		Engine.Frame (FrameTime);
		List<string> asked = Application.levelsAsked.Skip (levelsSeen).ToList ();
		levelsSeen += asked.Count;
		foreach (string level in asked.Distinct ().Where (level => level != "LevelScene"))
			Console.WriteLine ("(this example has no scene " + level + "; LevelScene stays)");
		if (asked.Contains ("LevelScene")) {
			LevelScene.Load ();
			Frame ();
		}
	}
}
