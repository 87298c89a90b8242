// Stand-in for the Unity engine: Resources reads src/Resources as copied beside the build
// (prefabs as JSON, art as blank placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] kinds = { ".json", ".png", ".wav", ".mat", ".physicsMaterial2D" };

		internal static string folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out Object asset)) return asset;
			string file = kinds.Select(k => Path.Combine(folder, path + k)).FirstOrDefault(File.Exists);
			if (file == null) return null;
			asset = read(file);
			asset.name = Path.GetFileName(path);
			asset.isAsset = true;
			return loaded[path] = asset;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		public static Object Load(string path, Type type)
		{
			Object asset = Load(path);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static Object[] LoadAll(string path)
		{
			string dir = Path.Combine(folder, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).Where(f => kinds.Contains(Path.GetExtension(f))).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Load(path + "/" + Path.GetFileNameWithoutExtension(f))).ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path).OfType<T>().ToArray(); }

		static Object read(string file)
		{
			switch (Path.GetExtension(file))
			{
			case ".json":
				return SceneFile.loadPrefab(file);
			case ".png":
				// A sprite's size comes from the picture's width and height at 100 pixels a unit.
				byte[] png = File.ReadAllBytes(file);
				float w = (png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]) / 100f;
				float h = (png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]) / 100f;
				return new Sprite { bounds = new Bounds { extents = new Vector3(w / 2, h / 2, 0) } };
			case ".wav":
				return new AudioClip();
			case ".mat":
				return new Material();
			default:
				return new PhysicsMaterial2D();
			}
		}
	}
}
