// Stand-in for the Unity engine: objects, their lifetime, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		internal bool destroyed;
		internal bool isAsset;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object o) { return ReferenceEquals(this, o); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj)
		{
			if (obj != null) Engine.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Marks the root even when given a child, unlike Unity, which handles only root
			// objects.
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			GameObject copy = GameObjectCopier.copy(source);
			if (original is Component) return copy.GetComponent(original.GetType());
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.liveComponents().OfType<T>().ToArray();
		}

		public override string ToString() { return name; }
	}

	// Copies a GameObject with its children, pointing references inside the copy at the copies.
	static class GameObjectCopier
	{
		public static GameObject copy(GameObject source)
		{
			var map = new Dictionary<Object, Object>();
			GameObject root = copyTree(source, null, map);
			foreach (var pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) copyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			root.name = source.name + "(Clone)";
			Engine.addToScene(root);
			return root;
		}

		static GameObject copyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.setLocal(source.transform.localPosition, source.transform.localEulerAngles, source.transform.localScale);
			if (parent != null) go.transform.attach(parent);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component nc = go.addComponentInstance(c.GetType(), false);
				map[c] = nc;
			}
			foreach (Transform child in source.transform) copyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void copyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Copies every field, private unserialized ones too, while Unity's Instantiate
					// copies only serialized fields.
					f.SetValue(to, remap(f.GetValue(from), map));
				}
			}
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}

		static object remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object && map.TryGetValue((Object)value, out Object mapped)) return mapped;
			if (value is Array)
			{
				var array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++) array.SetValue(remap(array.GetValue(i), map), i);
				return array;
			}
			return value;
		}
	}
}
