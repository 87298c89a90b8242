// Stand-in for the Unity engine: a 2D transform hierarchy (rotation about z composes; x and y angles are kept only).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 localPos;
		Vector3 localEuler;
		Vector3 localScl = Vector3.one;
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		internal void setLocal(Vector3 pos, Vector3 euler, Vector3 scale)
		{
			localPos = pos;
			localEuler = euler;
			localScl = scale;
		}

		internal void attach(Transform p)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return wrap(localEuler); } set { localEuler = value; } }
		public Quaternion localRotation { get { return Quaternion.Euler(localEulerAngles); } }

		float worldAngle { get { return localEuler.z + (parentT != null ? parentT.worldAngle : 0); } }

		public Vector3 lossyScale
		{
			get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}

		public Vector3 eulerAngles
		{
			get { return wrap(new Vector3(localEuler.x, localEuler.y, worldAngle)); }
			set { localEuler = new Vector3(value.x, value.y, value.z - (parentT != null ? parentT.worldAngle : 0)); }
		}

		public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }

		public Vector3 position
		{
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Vector3 right
		{
			get { float a = worldAngle * Mathf.Deg2Rad; return new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = Vector3.Scale(lossyScale, p);
			float a = worldAngle * Mathf.Deg2Rad;
			Vector3 o = position;
			return new Vector3(o.x + s.x * Mathf.Cos(a) - s.y * Mathf.Sin(a), o.y + s.x * Mathf.Sin(a) + s.y * Mathf.Cos(a), o.z + s.z);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 d = p - position;
			float a = -worldAngle * Mathf.Deg2Rad;
			Vector3 s = lossyScale;
			Vector3 r = new Vector3(d.x * Mathf.Cos(a) - d.y * Mathf.Sin(a), d.x * Mathf.Sin(a) + d.y * Mathf.Cos(a), d.z);
			return new Vector3(div(r.x, s.x), div(r.y, s.y), div(r.z, s.z));
		}

		static float div(float a, float b) { return b == 0 ? 0 : a / b; }

		static Vector3 wrap(Vector3 e)
		{
			return new Vector3(Mathf.Repeat(e.x, 360), Mathf.Repeat(e.y, 360), Mathf.Repeat(e.z, 360));
		}

		// Setting the parent keeps the world position, angle and scale.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 pos = position;
				Vector3 euler = eulerAngles;
				Vector3 scale = lossyScale;
				attach(value);
				if (value == null && gameObject.inScene && !Engine.roots.Contains(gameObject)) Engine.roots.Add(gameObject);
				position = pos;
				eulerAngles = euler;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				localScl = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
			}
		}

		public Transform root { get { return parentT == null ? this : parentT.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int i) { return children[i]; }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.gameObject.destroyed);
				if (t == null) return null;
			}
			return t;
		}

		public void Rotate(float x, float y, float z) { localEuler += new Vector3(x, y, z); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal IEnumerable<Transform> selfAndDescendants()
		{
			yield return this;
			foreach (Transform c in children.ToList())
				foreach (Transform d in c.selfAndDescendants()) yield return d;
		}
	}
}
