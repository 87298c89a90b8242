using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace NCell 
{
	// Base type for all cells
	public abstract class Cell : NPhysicsObject.PhysicsObject 
	{
		// Sounds
		[SerializeField] static AudioClip cell_on_hit;
		[SerializeField] static AudioClip cell_on_cell;

		// Particles
		[SerializeField] static GameObject pop_particle;
		
		// Pickups
		[SerializeField] static GameObject pickup_spike;
		[SerializeField] static GameObject pickup_flagella;
		
		// Helper classes instantiated by the cell 
	    // Health class in charge of cells health and health bar
	    protected Health CHealth;
	    // Shield class in charge of cells shield and shield bar
	    protected Shield CShield;
		// Counts class used to display amount of items the cell has
	    protected Counts CCounts;
		
		// Forces that can be applied to the cell
		[SerializeField] protected float movementForce;
		[SerializeField] protected float rotationForce; 
		
		// Amount the cell bounces back 
		[SerializeField] protected float bouncebackThiscell;
		[SerializeField] protected float bouncebackOthercell;
		
		// Damage the cell does
		protected int naturalDmg;
		
		// Whether or not the cell can currently pickups items
		public bool canPickupItems;
		// Maximum the cell can be held (should only be reached by nucleus)
		public int maxHealth = 4;
		
		// Array of all items the cell has
		protected NItem.Item[] cellItems;
		
		// Stores movement vector from movement input 
		protected Vector2 movement;
		// Stores the scale of the cell
		protected float curScale; 
		
		// Time for item to move
		[SerializeField] protected float moveItemTime = 1.0f; 
		
		// Delegate for dying that can be initiated from any object
		public delegate void triggerdeli();
		
		// Default deligate for testing. Placeholder.
		public triggerdeli onDestroy = delegate {};
		/// <summary>
		/// These start as empty delegates, so OnDestroy, OnCure and a collision can invoke them
		/// even when no handler is attached.
		/// </summary>
		public triggerdeli onCure = delegate {};
		public triggerdeli onCollide = delegate {};
		
		/// <summary>
		/// After each accepted health hit, further health damage is ignored for 0.5 s.
		/// </summary>
		invulnerabilityTimer invulnTimer = new invulnerabilityTimer();

		// Returns rotation force of cell
	    public float getRotationForce() 
		{
	        return rotationForce;
	    }
		
		
		// Returns applied force of cell
	    public float getAppliedForce() 
		{
	        return movementForce;
	    }
		
		// Set rotation force of cell
		public void setRotationForce(float rotForce)
		{
			rotationForce = rotForce;
		}
		
		// Set applied force of cell
		public void setAppliedForce(float appForce)
		{
			movementForce = appForce;
		}
		
		// Set amount of bounceback for this cell on cell collision
		public void setBouncebackThis(float bounceback)
		{
			bouncebackThiscell = bounceback;
		}
		
		// Set amount of bounceback for another cell sorta on the respective cell
		public void setBouncebackOther(float bounceback)
		{
			bouncebackOthercell = bounceback;
		}
		
		// Use this for initialization
		protected override void Start() 
		{
			base.Start();
			
			// These clips, particles and pickup prefabs are static and shared by all cells. Every
			// cell's Start loads them again from Resources.
			cell_on_hit = (AudioClip)Resources.Load("Audio/SFX/CellOnHit");
			cell_on_cell = (AudioClip)Resources.Load("Audio/SFX/pop_2");
			
			pop_particle = (GameObject)Resources.Load("PopParticle");
			
			pickup_spike = (GameObject)Resources.Load("PickupSpike");
			pickup_flagella = (GameObject)Resources.Load("PickupFlagella");
			
			// Initialize health and shield bars
			CHealth.max = maxHealth;
			// With the default maxHealth of 4, the scale formula used on damage and heal gives 4 *
			// 0.15 + 0.4 = 1.0, which matches curScale = 1 below.
			CHealth.cur = maxHealth;
			// The shield can hold up to 3 and starts empty.
			CShield.max = 3;
			CShield.cur = 0;

			// Items indexes cellItems. At 3 spikes, 3 flagella and 3 cannons it reaches at most 9
			// of the 30 slots.
			CCounts.Items = 0;
			CCounts.Attachments = 0;
			CCounts.Spikes = 0;
			CCounts.Flagella = 0;
			CCounts.Cannons = 0;
			// By default, cell's scale is 1
			curScale = 1f;
			
			// Set natural damage amount the cell does
			naturalDmg = 1;
			
			// By default, can pickup applied items
			canPickupItems = true;
			
			// Array of cell's items stats
			cellItems = new NItem.Item[30];
			
			// The first match in the order Nucleus, NeutralNucleus, AggrNucleus, EvasiveNucleus is
			// used. If none is found, no initHealth runs. This runs after the health values above
			// are set.
			Transform nucleus = transform.Find("Nucleus");
			if(nucleus)
			{
				nucleus.GetComponent<NNucleus.Nucleus>().initHealth();
			}
			else
			{
				nucleus = transform.Find("NeutralNucleus");
				if(nucleus)
				{
					nucleus.GetComponent<NNucleus.NeutralNucleus>().initHealth();
				}
				else
				{
					nucleus = transform.Find("AggrNucleus");
					if(nucleus)
					{
						nucleus.GetComponent<NNucleus.AggrNucleus>().initHealth();
					}
					else
					{
						nucleus = transform.Find("EvasiveNucleus");
						if(nucleus)
						{
							nucleus.GetComponent<NNucleus.EvasiveNucleus>().initHealth();
						}
					}
				}
			}
			
			// The authored X/Y scale is captured, the cell is set to unit scale, and the delegate
			// puts the captured X/Y back. Z is kept unchanged at each step.
			float scaleChangeX = gameObject.transform.localScale.x;
			float scaleChangeY = gameObject.transform.localScale.y;
			transform.localScale = new Vector3(1f, 1f,transform.localScale.z);
			
			NPhysicsObject.PhysicsObject.dummydeli dummydeli =
			delegate() 
			{ 
				gameObject.transform.localScale = new Vector3(scaleChangeX, scaleChangeY, transform.localScale.z); 
			};
			
			StartCoroutine(wait(0.1f, dummydeli)); 
		}
		
		// Update is called once per frame, primarily health and shield check
		protected override void Update() 
		{
			base.Update();
			
			// The timer ticks before the death check, so the invulnerability window shrinks every
			// frame, including the frame of death.
			invulnTimer.Update(Time.deltaTime);
			
			// Death is found by polling, so killCell and setCurHealth(0) also lead to die on the
			// next Update.
			if (CHealth.cur <= 0) 
			{
				die();
			}	
		}
		
		// FixedUpdate is called at a fixed time step
		protected override void FixedUpdate() 
		{
			base.FixedUpdate();
		}

		// Sets health and shield
	    public void setMaxHealth(int newMaxHealth) 
		{
			CHealth.max = newMaxHealth;
		}
		
	    public void setCurHealth(int newCurHealth) 
		{
			CHealth.cur = newCurHealth;
		}
		
		public void setMaxShield(int newMaxShield) 
		{
			CShield.max = newMaxShield;
		}
		
		public void setCurShield(int newCurShield) 
		{
			CShield.cur = newCurShield;
		}
		
		public void setCanPickup(bool canPickup) 
		{
			canPickupItems = canPickup;
		}
		
	    // In the case of the nucleus, cheat mode, or specific powerup, allows cell health to be set to max.
	    public void fullHeal() 
		{
	        CHealth.cur = CHealth.max;
	    }
		
	    // Cheat mode allows to kill cell instantly
	    public void killCell() 
		{
	        CHealth.cur = 0;
	    }
		
	    // Getters
	    public int getMaxHealth() 
		{
	        return CHealth.max;
	    }
		
	    public int getCurHealth()  
		{
	        return CHealth.cur;
	    }
		
	    public bool canPickup() 
		{
	        return canPickupItems;
	    }
		
	    public Counts getCounts() 
		{
		    return CCounts;
		}
		
	    public float getCurScale() 
		{
	        return curScale;
		}
		
		public virtual void doHealthDamageSet(int damageAmount)
		{
			// While invulnerable, a hit does nothing at all: no damage, no flash and no timer
			// restart.
			if(invulnTimer.isInvuln())
			{
				return;
			}
			
			// Negative damage is clamped to 0, so this method never heals.
			CHealth.cur -= System.Math.Max(0, damageAmount);
			// Only if cell is hit but not dead
			if (damageAmount > 0 && CHealth.cur > 0) 
			{
				float xDiff = 0;
				float yDiff = 0;
				// Size follows remaining health. For example, health 2 gives 2 * 0.15 + 0.4 = 0.7,
				// and health 1 gives 0.55.
				curScale = CHealth.cur * 0.15f + 0.4f;
				// Change cell scale
				base.rigidbody2D.transform.localScale = new Vector3(curScale, curScale, 1f);
				float nucSize = GetComponent<SpriteRenderer>().sprite.bounds.extents.x * curScale;
				
				// Update positions of cell's attachments
				for(int i = 0; i < CCounts.Items; i++) 
				{
					// Attachments are children of the cell, so a local scale of 2/curScale keeps
					// their world scale at 2. Only spikes and flagella are moved back to the rim.
					// Cannons keep their local offset.
					if((cellItems[i].tag == "Spike") || (cellItems[i].tag == "Flagella"))
					{
						cellItems[i].transform.localScale = new Vector2(2 / curScale, 2 / curScale);
						// The offset along the item's own z angle is the rim radius plus half the
						// collider, divided by curScale to turn it into local space. For example,
						// curScale 1, extents 0.5, collider width 0.5 and item scale 2 give a
						// radius of 0.5 + 0.5 = 1.0.
						xDiff = Mathf.Cos(cellItems[i].transform.localRotation.eulerAngles.z * Mathf.PI / 180) * ((nucSize * curScale) + (cellItems[i].gameObject.GetComponent<BoxCollider2D>().size.x * cellItems[i].transform.localScale.x / 2)) * (1 / curScale);
						yDiff = Mathf.Sin(cellItems[i].transform.localRotation.eulerAngles.z * Mathf.PI / 180) * ((nucSize * curScale) + (cellItems[i].gameObject.GetComponent<BoxCollider2D>().size.y * cellItems[i].transform.localScale.y / 2)) * (1 / curScale);
						cellItems[i].transform.localPosition = new Vector2(xDiff, yDiff);
					}
				}
				
				// Once a nucleus is found it stays in this variable, so later loop passes skip the
				// lookup chain.
				Transform nucleus = transform.Find("Nucleus");
				// One health object is removed per damage point, and each call gets the index i.
				for(int i = 0; i < damageAmount; i++)
				{
					if(nucleus)
					{
						nucleus.GetComponent<NNucleus.Nucleus>().removeHealthObj(i);
					}
					else
					{
						nucleus = transform.Find("NeutralNucleus");
						if(nucleus)
						{
							nucleus.GetComponent<NNucleus.NeutralNucleus>().removeHealthObj(i);
						}
						else
						{
							nucleus = transform.Find("AggrNucleus");
							if(nucleus)
							{
								nucleus.GetComponent<NNucleus.AggrNucleus>().removeHealthObj(i);
							}
							else
							{
								nucleus = transform.Find("EvasiveNucleus");
								if(nucleus)
								{
									nucleus.GetComponent<NNucleus.EvasiveNucleus>().removeHealthObj(i);
								}
							}
						}
					}
				}
				
				if(nucleus)
				{
					nucleus.GetComponent<NNucleus.Nucleus>().adjustHealthObjs();
				}
				else
				{
					nucleus = transform.Find("NeutralNucleus");
					if(nucleus)
					{
						nucleus.GetComponent<NNucleus.NeutralNucleus>().adjustHealthObjs();
					}
					else
					{
						nucleus = transform.Find("AggrNucleus");
						if(nucleus)
						{
							nucleus.GetComponent<NNucleus.AggrNucleus>().adjustHealthObjs();
						}
						else
						{
							nucleus = transform.Find("EvasiveNucleus");
							if(nucleus)
							{
								nucleus.GetComponent<NNucleus.EvasiveNucleus>().adjustHealthObjs();
							}
						}
					}
				}
			}
			 // The red flash and the invulnerability window follow every hit that gets past the
			 // invulnerability check, including a zero or lethal one.
			 StartCoroutine(flashCell(Color.red, 0.5f));			
			
			// Each accepted hit restarts the full 0.5 s window.
			invulnTimer.tempInvuln();
		}

		protected IEnumerator flashCell(Color color, float seconds)
		{
			GameObject wall = gameObject.transform.Find("Wall").gameObject;
			Color initcolor = new Color(1, 1, 1, 0.5f);
			// The ratio only reaches 19/20 inside the loop, so the tint after the loop sets the
			// final base colour. The total wait is about the given seconds.
			int numSteps = 20;
			
			for (int i = 0; i < numSteps; i++){
				wall.renderer.material.SetColor("_TintColor", Color.Lerp(color, initcolor, i/(float)numSteps));
				yield return new WaitForSeconds(seconds/numSteps);
				
			}	
			wall.renderer.material.SetColor("_TintColor", initcolor);
		}
		// Lerps color of items over time after attaching to a cell
		protected IEnumerator lerpItem(GameObject item, Color initcolor, Color color, float seconds) 
		{
			SpriteRenderer itemSprite = item.GetComponent<SpriteRenderer>();
			int numSteps = 40;
			
			for (int i = 0; i < numSteps; i++) 
			{
				itemSprite.color = Color.Lerp(initcolor, color, i / (float) (numSteps));
				yield return new WaitForSeconds(seconds / numSteps);
			}	
		}
		
		// Moves item over time after attaching to a cell
		protected IEnumerator moveItem(GameObject item, Vector2 localDestination, float seconds, bool collisionEnabled)
		{
			Vector2 origPos  = item.transform.localPosition;
			Vector2 distVec  = new Vector2(localDestination.x - item.transform.localPosition.x, localDestination.y - item.transform.localPosition.y);
			int numSteps = 40;
			
			// Steps run from 1 to numSteps, so the last step lands exactly on the destination.
			for (int i = 1; i < numSteps+1; i++) 
			{
				float stepRatio = i / (float) (numSteps);
				item.transform.localPosition = new Vector2(origPos.x+distVec.x*stepRatio, origPos.y+distVec.y*stepRatio);
				yield return new WaitForSeconds(seconds / numSteps);
			}
			// The collider state is set only after the item has arrived.
			item.collider2D.enabled = collisionEnabled;
		}
		
		// Rotates item over time after attaching to a cell
		protected IEnumerator rotateItem(GameObject item, Vector3 localAngles, float seconds, bool collisionEnabled)
		{
			Vector3 origRot  = item.transform.localEulerAngles;
			// Euler angles are not wrapped. Going from 350 to 0 turns -350 degrees through the
			// long way.
			Vector3 rotVec	 = new Vector3(localAngles.x - item.transform.localEulerAngles.x, localAngles.y - item.transform.localEulerAngles.y, localAngles.z - item.transform.localEulerAngles.z);
			int numSteps = 40;
			
			for (int i = 1; i < numSteps+1; i++) 
			{
				float stepRatio = i / (float) (numSteps);
				item.transform.localEulerAngles = new Vector3(origRot.x+rotVec.x*stepRatio, origRot.y+rotVec.y*stepRatio, origRot.z+rotVec.z*stepRatio);
				yield return new WaitForSeconds(seconds / numSteps);
			}
			item.collider2D.enabled = collisionEnabled;
		}
		
		// Shield methods
		public void doShieldDamageSet(int damageAmount) 
		{ 
			// The shield never drops below 0, and negative damage is treated as 0.
			CShield.cur = System.Math.Max(0, CShield.cur - System.Math.Max(0, damageAmount));
		}

		public void doNormalDamageSet(int damageAmount) 
		{
			// Damage goes through the shield first. Shield 2 with damage 3 leaves remaining 1, so
			// the shield drops to 0 and health loses 1. Shield 3 with damage 1 leaves remaining
			// -2, so health is untouched.
			int remaining = damageAmount - CShield.cur;
			
			// Decrease shield by full amount
			doShieldDamageSet(damageAmount);
			
			if (CShield.cur == 0 && remaining > 0) // If still damage left after shield
			{
				// Do remaining damage to health amount
				doHealthDamageSet(remaining);
			}
		}
		
		public virtual void healCellSet(int healAmount) 
		{
			// Only apply if health amount won't exceed max
			int diff = Mathf.Min(CHealth.max - CHealth.cur, healAmount);
			// diff is the health actually gained. Max 4, current 2, heal 5 gives diff 2 and
			// current 4. A negative heal gives diff ≤ 0 and leaves health unchanged.
			CHealth.cur = System.Math.Min(CHealth.max, CHealth.cur + System.Math.Max(0, healAmount));
			
			// Size and health objects change only when health really rose. The green flash below
			// always plays.
			if(diff > 0)
			{
				float xDiff = 0;
				float yDiff = 0;
				curScale = CHealth.cur * 0.15f + 0.4f;
				// Change cell scale
				base.rigidbody2D.transform.localScale = new Vector3(curScale, curScale, 1f);
				float nucSize = GetComponent<SpriteRenderer>().sprite.bounds.extents.x * curScale;
				
				// Update positions of cell's attachments
				for(int i = 0; i < CCounts.Items; i++) 
				{
					if((cellItems[i].tag == "Spike") || (cellItems[i].tag == "Flagella")) 
					{
						cellItems[i].transform.localScale = new Vector2(2 / curScale, 2 / curScale);
						xDiff = Mathf.Cos(cellItems[i].transform.localRotation.eulerAngles.z * Mathf.PI / 180) * ((nucSize * curScale) + (cellItems[i].gameObject.GetComponent<BoxCollider2D>().size.x * cellItems[i].transform.localScale.x / 2)) * (1 / curScale);
						yDiff = Mathf.Sin(cellItems[i].transform.localRotation.eulerAngles.z * Mathf.PI / 180) * ((nucSize * curScale) + (cellItems[i].gameObject.GetComponent<BoxCollider2D>().size.y * cellItems[i].transform.localScale.y / 2)) * (1 / curScale);
						cellItems[i].transform.localPosition = new Vector2(xDiff, yDiff);
					}
				}
				
				Transform nucleus = transform.Find("Nucleus");
				for(int i = 0; i < diff; i++)
				{
					if(nucleus)
					{
						nucleus.GetComponent<NNucleus.Nucleus>().addHealthObj(i);
					}
					else
					{
						nucleus = transform.Find("NeutralNucleus");
						if(nucleus)
						{
							nucleus.GetComponent<NNucleus.NeutralNucleus>().addHealthObj(i);
						}
						else
						{
							nucleus = transform.Find("AggrNucleus");
							if(nucleus)
							{
								nucleus.GetComponent<NNucleus.AggrNucleus>().addHealthObj(i);
							}
							else
							{
								nucleus = transform.Find("EvasiveNucleus");
								if(nucleus)
								{
									nucleus.GetComponent<NNucleus.EvasiveNucleus>().addHealthObj(i);
								}
							}
						}
					}
				}
				
				if(nucleus)
				{
					nucleus.GetComponent<NNucleus.Nucleus>().adjustHealthObjs();
				}
				else
				{
					nucleus = transform.Find("NeutralNucleus");
					if(nucleus)
					{
						nucleus.GetComponent<NNucleus.NeutralNucleus>().adjustHealthObjs();
					}
					else
					{
						nucleus = transform.Find("AggrNucleus");
						if(nucleus)
						{
							nucleus.GetComponent<NNucleus.AggrNucleus>().adjustHealthObjs();
						}
						else
						{
							nucleus = transform.Find("EvasiveNucleus");
							if(nucleus)
							{
								nucleus.GetComponent<NNucleus.EvasiveNucleus>().adjustHealthObjs();
							}
						}
					}
				}
			}
			 StartCoroutine(flashCell(Color.green, 0.5f));
		}
		
		public void replenishShieldSet(int shieldAmount) 
		{
			// Only apply if shield amount won't exceed max
			CShield.cur = System.Math.Min(CShield.max, CShield.cur + System.Math.Max(0, shieldAmount));
		}
		
		// Apply given item, either to cell itself or attaching to it
		public void applyItem(NItem.Item PItem) 
		{
			float xDiff = 0;
			float yDiff = 0;
			int angle = 0;
			
			// nucSize is the sprite's x half-extent times curScale. The placement formulas
			// multiply by curScale once more.
			float nucSize = GetComponent<SpriteRenderer>().sprite.bounds.extents.x * curScale;
			bool collide = true;
			
			switch(PItem.tag) 
			{
			// Shield and health items are used up at once and never stored in cellItems.
			case "Shield":
				replenishShieldSet(PItem.getValue());
				Destroy(PItem.gameObject);
				return;
			case "Health":	
				healCellSet(PItem.getValue());
				Destroy(PItem.gameObject);
				return;
			case "Spike":
				// Each attachment type is capped at 3. An item over the cap is destroyed and not
				// attached.
				if(CCounts.Spikes < 3) 
				{
					// The item fills the next free slot, which keeps cellItems packed from index
					// 0.
					cellItems[CCounts.Items] = PItem;
					CCounts.Items += 1;
					CCounts.Attachments += 1;
					PItem.transform.parent = transform;
					PItem.transform.localScale = new Vector2(2 / curScale, 2 / curScale);
				} 
				else 
				{
					Destroy(PItem.gameObject); return;
				}
				
				// Set positions for cell's attachments
				int[] angleArr = {0, 90, 270};
				// The spike count before the increment picks the slot angle, so the slots fill in
				// the order 0, 90, 270 degrees.
				xDiff = Mathf.Cos(angleArr[CCounts.Spikes] * Mathf.PI / 180) * ((nucSize * curScale) + (PItem.gameObject.GetComponent<BoxCollider2D>().size.x * PItem.transform.localScale.x / 2)) * (1 / curScale);
				yDiff = Mathf.Sin(angleArr[CCounts.Spikes] * Mathf.PI / 180) * ((nucSize * curScale) + (PItem.gameObject.GetComponent<BoxCollider2D>().size.y * PItem.transform.localScale.y / 2)) * (1 / curScale);
				angle = angleArr[CCounts.Spikes];
				CCounts.Spikes++;
				break;
			case "Flagella":
				// Flagella and cannons have their colliders switched off once they arrive. Spikes
				// keep theirs switched on.
				collide = false;
				if(CCounts.Flagella < 3) 
				{
					cellItems[CCounts.Items] = PItem;
					CCounts.Items += 1;
					CCounts.Attachments += 1;
					PItem.transform.parent = transform;
					PItem.transform.localScale = new Vector2(2 / curScale, 2 / curScale);
				} 
				else 
				{
					Destroy(PItem.gameObject);
					return;
				}

				// Set positions for cell's attachments
				int[] anglecArr = {180, 200, 160};
				// Flagella are placed around the back of the cell at 180, 200 and 160 degrees.
				xDiff = Mathf.Cos(anglecArr[CCounts.Flagella] * Mathf.PI / 180) * ((nucSize * curScale) + (PItem.gameObject.GetComponent<BoxCollider2D>().size.x * PItem.transform.localScale.x / 2)) * (1 / curScale);
				yDiff = Mathf.Sin(anglecArr[CCounts.Flagella] * Mathf.PI / 180) * ((nucSize * curScale) + (PItem.gameObject.GetComponent<BoxCollider2D>().size.y * PItem.transform.localScale.y / 2)) * (1 / curScale);
				angle = anglecArr[CCounts.Flagella];
				CCounts.Flagella++;
				break;
			case "Cannon":
				collide = false;
				if(CCounts.Cannons < 3) 
				{
					cellItems[CCounts.Items] = PItem;
					CCounts.Items += 1;
					CCounts.Attachments += 1;
					PItem.transform.parent = transform;
					PItem.transform.localScale = new Vector2(2 / curScale, 2 / curScale);
				} 
				else 
				{
					Destroy(PItem.gameObject); return;
				}
				
				// Set positions for cell's attachments
				anglecArr = new int[]{0, 90, 270};
				xDiff = Mathf.Cos(anglecArr[CCounts.Cannons] * Mathf.PI / 180) * ((nucSize * curScale) + (PItem.gameObject.GetComponent<BoxCollider2D>().size.x * PItem.transform.localScale.x / 2)) * (1 / curScale);
				yDiff = Mathf.Sin(anglecArr[CCounts.Cannons] * Mathf.PI / 180) * ((nucSize * curScale) + (PItem.gameObject.GetComponent<BoxCollider2D>().size.y * PItem.transform.localScale.y / 2)) * (1 / curScale);
				angle = anglecArr[CCounts.Cannons];
				CCounts.Cannons++;
				break;
			// Items with any other tag are neither attached nor destroyed.
			default:
				return;
			}
			
			PItem.GetComponent<SpriteRenderer>().enabled = true;
			
			// Move and reassign rotation of item to attach to cell
			StartCoroutine(moveItem(PItem.gameObject, new Vector2(xDiff, yDiff), moveItemTime, collide));
			
			// Account for rotation from 0 instead of from the nearest attached item
			StartCoroutine(rotateItem(PItem.gameObject, new Vector3(0, 0, angle), moveItemTime, collide));
			
			// The colour fade lasts 2 s, apart from moveItemTime.
			StartCoroutine(lerpItem(PItem.gameObject, new Color(113 / 255f, 202 / 255f, 128 / 255f, 1.0f), new Color(1, 1, 1, 1), 2.0f));
		} // end applyItem()

		// Applies force to move towards given target or moving in given direction
		public void moveInDirection(Vector2 direction) 
		{
			// Movement force scales with the number of attached flagella
			direction.Normalize();
			// Each flagellum adds one more multiple of movementForce, so 2 flagella give 3x the
			// force. A zero direction normalizes to zero and adds no force.
			movement = direction * movementForce * (CCounts.Flagella + 1);
			rigidbody2D.AddForce(movement);
		}

		public virtual void deactivate() 
		{
		}

		public virtual void activate() 
		{
		}
		// Kills cell immediately with special effects
		public virtual void die() 
		{
			// Store GameObjects in which to instantiate
	        GameObject popParticle = Instantiate(pop_particle) as GameObject;
			
			// Package items into pickups
			for(int i = 0; i < CCounts.Items; i++) 
			{
				// Only spikes and flagella are dropped as pickups. Cannons are destroyed together
				// with the cell.
				if(cellItems[i].tag == "Spike")
				{
					GameObject spikePickup = Instantiate(pickup_spike) as GameObject;
					spikePickup.GetComponent<NPickup.Pickup>().setItemVal(cellItems[i].getValue());
					spikePickup.transform.position = cellItems[i].transform.position;
					spikePickup.transform.rotation = cellItems[i].transform.rotation;
					spikePickup.GetComponent<SpriteRenderer>().color = Color.white;
					spikePickup.GetComponent<NPickup.Pickup>().flash(new Color(1,1,1,0.5f) , new Color(113 / 255f, 202 / 255f, 128 / 255f, 1.0f), 2.0f);
				}
				else if(cellItems[i].tag == "Flagella")
				{
					GameObject flagellaPickup = Instantiate(pickup_flagella) as GameObject;
					flagellaPickup.GetComponent<NPickup.Pickup>().setItemVal(cellItems[i].getValue());
					flagellaPickup.transform.position = cellItems[i].transform.position;
					flagellaPickup.transform.rotation = cellItems[i].transform.rotation;
					flagellaPickup.GetComponent<SpriteRenderer>().color = Color.white;
					flagellaPickup.GetComponent<NPickup.Pickup>().flash(new Color(1,1,1,0.5f) , new Color(113 / 255f, 202 / 255f, 128 / 255f, 1.0f), 2.0f);
				}
			}

	        popParticle.transform.position = transform.position;
			
	        // Destroying the cell triggers OnDestroy, which invokes the onDestroy delegate.
	        Destroy(gameObject);
	    }
		
		public virtual void OnCollisionEnter2D(Collision2D target) 
		{
			GameObject targetObject = target.gameObject;
			switch(targetObject.tag) 
			{
			    case "Cell": // Plays a classic cell popping sound when hitting another cell
					AudioSource.PlayClipAtPoint(cell_on_cell, transform.position, 0.5f);
					onCollide();
					break;
				case "Spike":
					break;
			}
		}
		
		// Runs the pickup condition of a cell
		public virtual void OnTriggerEnter2D(Collider2D target) 
		{
			// The pickup object is destroyed even when applyItem rejects or discards its item.
			if(target.tag == "Pickup" && canPickupItems) 
			{
				applyItem(target.gameObject.GetComponent<NPickup.Pickup>().getItem());
				Destroy(target.gameObject);
			}
		}
		
		// Condition for when another objects hits an item attached to this cell (damageCell = receiving damage)
		public void damageCell(GameObject targetObject) 
		{
			// Play glass sound
			AudioSource.PlayClipAtPoint(cell_on_hit, transform.position, 0.2f);
			
			// Calculate relative bounceback of both objects
			float targetrot = targetObject.transform.parent.eulerAngles.z * Mathf.PI / 180;
			// The push follows the facing of the attacking item's parent. For example, a parent at
			// 90 degrees gives the direction (0, 1).
			Vector2 dirVec = new Vector2(Mathf.Cos(targetrot), Mathf.Sin(targetrot));
			Vector2 reboundmeVec = bouncebackThiscell * dirVec;
			Vector2 reboundtargetVec = bouncebackOthercell * dirVec;
			
			// Apply bounceback forces
			gameObject.rigidbody2D.AddForce(reboundmeVec);
			// The attacker is pushed the opposite way with half its bounce value. This needs the
			// item's parent to have a Rigidbody2D.
			targetObject.transform.parent.rigidbody2D.AddForce((-reboundtargetVec) / 2);
			
			// Do damage
			doNormalDamageSet(targetObject.GetComponent<NItem.Item>().getValue());
		}
		
		/// <summary>
		/// This is a per-cell timer that Cell.Update drives with Time.deltaTime.
		/// </summary>
		private class invulnerabilityTimer
		{
			[SerializeField] private const float invulnTime = 0.5f;
			private float currTimer;
			bool inv = false;

			public bool isInvuln()
			{
				return inv;
			}
			
			public void tempInvuln()
			{
				// This restarts the window rather than adding to it.
				currTimer = invulnTime;
				inv = true;
			}
			
			public void Update(float deltaTime)
			{
				if(!inv)
					return;
					
				currTimer -= deltaTime;
				if(currTimer <= 0)
				{
					currTimer = 0;
					inv = false;
				}
			}
			
			
		}
		
		public void OnDestroy()
		{
			onDestroy();
		}
		
		public void OnCure()
		{
			onCure();
		}
	} 
} // end NCell namespace
