/*
 * Sets up a fresh run of the given scenes, collects what they print, and offers shortcuts for
 * finding, moving and spawning objects, advancing time, and reading fields the scripts keep
 * private. load must run first, because every other helper works on the scene it loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example's scenes on the stand-in engine, as the example does, and keeps what it prints.
static class Play
{
	public static readonly List<string> printed = new List<string>();

	public static void load(params string[] scenes)
	{
		Engine.reset();
		// The list is cleared and rehooked after the reset, so saw only matches lines printed
		// since this load.
		printed.Clear();
		Engine.output = printed.Add;
		// Scenes are added in the order given, so the first name is the one opened by
		// loadLevel(0).
		foreach (string scene in scenes) Engine.addLevel(scene, Path.Combine(AppContext.BaseDirectory, "scenes", scene + ".json"));
		Engine.loadLevel(0);
	}

	public static GameObject find(string name) { return GameObject.Find(name); }

	public static T get<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }

	public static void run(float seconds) { Engine.run(seconds); }

	public static GameObject spawn(string prefab, Vector3 at)
	{
		var made = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab));
		made.transform.position = at;
		return made;
	}

	public static void put(string name, float x, float y) { find(name).transform.position = new Vector3(x, y, 0); }

	public static bool saw(string text) { return printed.Exists(line => line.Contains(text)); }

	// Reads a field that the scripts keep to themselves.
	public static T field<T>(object target, string name)
	{
		// Each base type is searched on its own, because DeclaredOnly lookups never return a
		// private field declared in a base class.
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null) return (T)f.GetValue(target);
		}
		throw new ArgumentException(name);
	}

	public static int shield(NCell.Cell cell) { return field<NCell.Shield>(cell, "CShield").cur; }

	/// <summary>
	/// Gives the class name of the state object, not the object itself.
	/// </summary>
	public static string state(string cell) { return field<object>(get<NAIPersonalityFSM.AIPersonalityFSM>(cell), "currentBehaviorState").GetType().Name; }

	// Runs the given number of physics steps, checking the cell's state after each one.
	public static void staysIn(string cell, string expected, int steps)
	{
		// Each step is 0.02 seconds, so 50 steps cover one second, and the assert fails at the
		// first step whose state differs.
		for (int step = 0; step < steps; step++)
		{
			run(0.02f);
			Assert.Equal(expected, state(cell));
		}
	}
}
