// Stand-in for the Unity engine: scripts, their messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (gameObject.dying) return null;
			var c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.step();
			return c;
		}

		public void StopAllCoroutines()
		{
			Engine.coroutines.RemoveAll(c => c.owner == this);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool atEndOfFrame;
		internal float resumeAt;
		internal int yieldFrame;

		internal bool due { get { return !atEndOfFrame && yieldFrame < Engine.frameCount && Time.time >= resumeAt - 1e-4f; } }

		internal void step()
		{
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Engine.report(e, owner, "coroutine");
				more = false;
			}
			if (!more)
			{
				Engine.coroutines.Remove(this);
				return;
			}
			yieldFrame = Engine.frameCount;
			atEndOfFrame = routine.Current is WaitForEndOfFrame;
			resumeAt = routine.Current is WaitForSeconds ? Time.time + ((WaitForSeconds)routine.Current).seconds : 0;
		}
	}

	// Finds a message by name on a script's class and its bases, whatever its access.
	static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		public static MethodInfo find(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (cache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argCount && found == null) found = m;
				}
				if (found != null) break;
			}
			cache[key] = found;
			return found;
		}

		public static bool send(Component target, string name, params object[] args)
		{
			MethodInfo m = target is MonoBehaviour ? find(target.GetType(), name, args.Length) : null;
			if (m == null) return false;
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator) ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Engine.report(e.InnerException, target, name);
			}
			return true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored here, while Unity adds the required component along with the script.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
