/*
 * Abstract PhysicsObject base for organelles; Start and Update only defer to the base class.
 */
using UnityEngine;
using NPhysicsObject;

namespace NOrganelle
{
	public abstract class Organelle : PhysicsObject
	{       

		protected Organelle()
		{
		}
		
		protected override void Start() 
		{
			base.Start();
		}
		
		protected override void Update()
		{
			base.Update();
		}
	}
}
