// The start: does the host's part (levels, input, frames) on the stand-in for the Unity engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		var scenes = new List<string>();
		var input = new List<string[]>();
		float seconds = 10;
		for (int i = 0; i < args.Length; i++)
		{
			// Each kept line is time, name and value, e.g. "0.5 Horizontal 1"; lines with any
			// other number of fields are dropped.
			if (args[i] == "--input") input = File.ReadAllLines(args[++i]).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(l => l.Length == 3).ToList();
			else if (args[i] == "--seconds") seconds = float.Parse(args[++i], CultureInfo.InvariantCulture);
			else if (args[i] == "--lighting") Options.lighting = true;
			else scenes.Add(args[i]);
		}
		if (scenes.Count == 0)
		{
			Console.Error.WriteLine("usage: example SCENE.json [SCENE.json ...] [--input FILE] [--seconds N] [--lighting]");
			return 2;
		}
		// Each level is named after its file without the extension, and levels are numbered in the
		// order the files were given, starting at 0.
		foreach (string scene in scenes) Engine.addLevel(Path.GetFileNameWithoutExtension(scene), scene);
		Engine.loadLevel(0);
		// What the menu's start button would do.
		if (scenes.Count > 1) Application.LoadLevel(1);
		int next = 0;
		// The frame count is seconds divided by the step, rounded, e.g. 10 seconds at 0.02 gives
		// 500 frames.
		for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime); frame++)
		{
			// Lines are taken in file order, so they must be sorted by time. The half-step slack
			// absorbs float drift in Time.time: a line at 0.5 is applied when Time.time reads
			// about 0.50, before the frame that moves it to 0.52.
			for (; next < input.Count && float.Parse(input[next][0], CultureInfo.InvariantCulture) <= Time.time + Time.deltaTime / 2; next++) apply(input[next]);
			Engine.frame();
		}
		Engine.printScene();
		return 0;
	}

	static void apply(string[] line)
	{
		// "mouse" takes "x,y"; "mouse0" holds the button on 1 and releases it on any other value;
		// every other name is treated as an axis.
		if (line[1] == "mouse")
		{
			float[] xy = line[2].Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
			Engine.setMousePosition(xy[0], xy[1]);
		}
		else if (line[1] == "mouse0") Engine.setMouseButton(0, line[2] == "1");
		else Engine.setAxis(line[1], float.Parse(line[2], CultureInfo.InvariantCulture));
	}
}
