using UnityEngine;
using System.Collections;

namespace NPhysicsObject
{
	public abstract class PhysicsObject : MonoBehaviour
	{
	protected delegate void dummydeli();

	/// <summary>
	/// Must run as a coroutine; dothis fires once after sec seconds of scaled game time.
	/// </summary>
	protected IEnumerator wait(float sec, dummydeli dothis)
	{
	    yield return new WaitForSeconds(sec);
		dothis();
	}

	//Just to remind us they exist and are necessary
	protected virtual void Start(){}
	protected virtual void Update(){}
	protected virtual void FixedUpdate(){}
	}
}
