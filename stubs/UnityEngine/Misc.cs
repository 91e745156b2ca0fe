// Stand-in for the rest of Unity that the scripts use: time, input, levels, prefs, sound, animators,
// renderers, random numbers, logging and attributes. Sounds and warnings print a line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Every frame lasts a fixed 0.02 seconds here, while Unity's deltaTime follows the real
		/// frame time.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float time { get { return Engine.frame * 0.02f; } }
	}

	public static class Input
	{
		public static float GetAxis(string axisName) { return Engine.input.GetValueOrDefault(axisName); }
		public static bool GetButton(string buttonName) { return GetAxis(buttonName) > 0; }
		public static bool GetButtonUp(string buttonName) { return Engine.lastInput.GetValueOrDefault(buttonName) > 0 && !GetButton(buttonName); }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) { Engine.Load(index); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, float> values = new Dictionary<string, float>();

		/// <summary>
		/// Values live only in memory and Engine.Reset clears them; Unity keeps PlayerPrefs between
		/// runs.
		/// </summary>
		public static float GetFloat(string key) { return values.GetValueOrDefault(key); }
		public static void SetFloat(string key, float value) { values[key] = value; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Component
	{
		public bool isPlaying;
		public float volume = 1, pitch = 1;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) { Console.WriteLine("sound " + clip.name); }
	}

	public class Animator : Component
	{
		public float speed = 1;
		public Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetBool(string name, bool value) { values[name] = value; }
		public void SetFloat(string name, float value) { values[name] = value; }
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Debug
	{
		public static void LogWarning(object message) { Console.WriteLine("warning " + message); }
	}

	public class HideInInspector : Attribute { }

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
