using UnityEngine;
using System.Linq;
using NAIPersonalityFSM;
using NVirus;
using NCell;
using NCellSegment;
using NMenu;
using NProjectile;
using System;
namespace NNonPlayerCell
{
	/// <summary>
	/// Enemy cell that holds a disease level (diseasedCount) and a separate viral load
	/// (infectCount); once the viral load reaches infectThreshold it is converted into a Virus
	/// component.
	/// </summary>
	public class NonPlayerCell : Cell
	{
		[SerializeField]protected int diseasedCount; // Amount of disease affecting this cell.  If greater than 1, it is considered infected.
		[SerializeField]private int infectThreshold = 10000; // 10000: Enemy is infected;  20000: Infection is serious;  70000: Enemy becomes a virus; 99999: Enemy Dies 
		[SerializeField]private int infectCount = 0; // Current infected amount represented at a cellular level
		[SerializeField]private static GameObject virus_particles; // Particles used for virus transformation
		private Transform nucleus; // Shortcut object for nucleus object of cell
		private Sprite[] sprites;
		private bool isCurable = true;

		protected override void Start () 
		{
			base.Start();

			// Static field, so every cell overwrites it with the same prefab on Start;
			// virusTransform needs it set before it instantiates.
			virus_particles = (GameObject) Resources.Load("VirusParticles");
			sprites = Resources.LoadAll<Sprite> ("Sprites/enemy-health");
			// Matched by exact object name, so a renamed or cloned fat cell ("FatCell(Clone)")
			// takes the infectable branch.
			if (gameObject.name != "FatCell")
			{
				foreach (Transform child in transform)
				{
					if (child.GetComponent<NNucleus.Nucleus> ())
					{
						nucleus = child; 
						// Get shortcut object for nucleus object
					}
				}

				// Cells with an aggressive, evasive or intermediate personality start diseased and
				// can never be cured; only other personalities respond to cureCell.
				if (gameObject.GetComponent<AIAggressive> () || gameObject.GetComponent<AIEvasive> () || gameObject.GetComponent<AIIntermediate> ())
				{
					isCurable = false;
					diseasedCount = 1;

				}
				else												
				{
					isCurable = true;
				}

				// Zero amount with isStart true forces the diseased look on any cell whose
				// diseasedCount is already above 0, without changing the count.
				infectCell(0, true);
			}
			else // Fat cells are hardcoded to not be able to be infected
			{
				isCurable = false;
				diseasedCount = 0;
			}

		}

		protected override void Update()
		{
			base.Update();
			// Checked every frame, so the conversion happens on the first Update after virusInfect
			// pushes infectCount to 10000 or more.
			if (infectCount >= infectThreshold) 
				virusTransform();
		}

		protected override void FixedUpdate()
		{
		}

		/// <summary>
		/// The "H" cases pick the diseased materials and the "D" cases the healthy ones, so
		/// infectCell passes "H..." and cureCell passes "D...". Unknown strings change nothing.
		/// </summary>
		private void transformCell(String initState)
		{
			Material newMaterial;
			Sprite newSprite;
			// Local nucleus shadows the field; it is looked up by child name, so the cell must
			// have a child named after its personality or the loop below throws.
			Transform nucleus;
			switch (initState)
			{
			case "HNeutral":
				newMaterial = Resources.Load("Materials/Enemy_Diseased_Normal", typeof(Material)) as Material;
				// Indexes into the sprites loaded in Start, so the enemy-health sheet must hold at
				// least six sprites.
				newSprite = sprites[3];
				nucleus = transform.Find("NeutralNucleus");
				break;
			case "HEvasive":
				newMaterial = Resources.Load("Materials/Enemy_Diseased_Attack", typeof(Material)) as Material;
				newSprite = sprites[5];
				nucleus = transform.Find("EvasiveNucleus");
				break;
			case "HAggr":
				newMaterial = Resources.Load("Materials/Enemy_Diseased_Attack", typeof(Material)) as Material;
				newSprite = sprites[4];
				nucleus = transform.Find("AggrNucleus");
				break;
			case "DNeutral":
				newMaterial = Resources.Load("Materials/Enemy_Healthy_Normal", typeof(Material)) as Material;
				newSprite = sprites[0];
				nucleus = transform.Find("NeutralNucleus");
				break;
			case "DEvasive":
				newMaterial = Resources.Load("Materials/Enemy_Diseased_Attack", typeof(Material)) as Material;
				newSprite = sprites[1];
				nucleus = transform.Find("EvasiveNucleus");
				break;
			case "DAggr":
				newMaterial = Resources.Load("Materials/Enemy_Healthy_Attack", typeof(Material)) as Material;
				newSprite = sprites[2];
				nucleus = transform.Find("AggrNucleus");
				break;
			default:
				return;
			}
			// Cell itself is hardcoded to start with "Wall" as variable name
			transform.Find("Wall").GetComponent<MeshRenderer>().material = newMaterial;
			for (int i = 0; i < (nucleus.childCount); i++)
			{
				nucleus.GetChild(i).GetComponent<SpriteRenderer>().sprite = newSprite;
			}
		}

		/// <summary>
		/// Infects the cell based on a parameterized amount.  Also changes material and nucleus sprite upon transition between healthy and infected.
		/// </summary>
		/// <param name="infectAmt">Infect amount.</param>
		/// <param name="isStart">If set to <c>true</c>, then function call isn't made to transition from healthy to infected cell.</param>
		public void infectCell(int infectAmt, bool isStart)
		{
			// Negative amounts are ignored so this method can never lower the disease level.
			if (infectAmt < 0)
			{
				return;
			}
			int curDCount = diseasedCount;
			diseasedCount += infectAmt;
			if (diseasedCount > 0) 
			{
				// Reskins only on the healthy to diseased crossing (or at start), so repeated
				// infections don't reload materials. Example: from 0, infectCell(3, false)
				// reskins; a later infectCell(2, false) from 3 does not.
				if (curDCount < 1 || isStart)
				{
					// Cell is designed to utilize multiple personalilty scripts.  Without an enum, checks are required to find out which one is muleiplied.  Coded in a similar way in other personality checks in other script
					if (gameObject.GetComponent<AIAggressive> ()) 
						transformCell ("HAggr");
					else if (gameObject.GetComponent<AIEvasive> ())
						transformCell ("HEvasive");
					else
						transformCell ("HNeutral");
				}
			}
		}
		
		/// <summary>
		/// Cures the cell based on a parameterized amount.  Also changes material and nucleus sprite to healthy when infected amount reaches 0.
		/// Is hardcoded to return at a certain threshold since some non-player cells are not curable.
		/// </summary>
		/// <param name="cureAmt">Cure amount.</param>
		public void cureCell(int cureAmt)
		{
			// Uncurable cells and negative amounts leave the count untouched.
			if (!isCurable || cureAmt < 0)
			{
				return;
			}
			int curDCount = diseasedCount;
			// Clamped at 0 so extra cures can't push the count negative. Example: 2 - 5 gives 0.
			diseasedCount = Mathf.Max(diseasedCount - cureAmt, 0);
			// Reskins and calls OnCure only on the diseased to healthy crossing; curing an already
			// healthy cell does nothing.
			if (curDCount > 0 && diseasedCount < 1)
			{
				// Same as before, a cell can have multiple personality scripts.  Coded in a similar way in other personality checks in other script
				if (gameObject.GetComponent<AIAggressive> ()) 
					transformCell ("DAggr");
				else if (gameObject.GetComponent<AIEvasive> ())
					transformCell ("DEvasive");
				else
					transformCell ("DNeutral");
				OnCure();
			}
		}

		public bool canCure()
		{
			return isCurable;
		}

		public int getDCount () { return diseasedCount; }

		/// <summary>
		/// Used by virus to determine if cell becomes infected.  Theoretically can deal with a non-linear infection count due to certain viruses that replicate until death (or cure?)
		/// </summary>
		/// <param name="virusAmt">Virus amount.</param>
		public void virusInfect(int virusAmt)
		{
			// No upper clamp; Update compares the running total against infectThreshold.
			infectCount += virusAmt;
		}

		/// <summary>
		/// Virus function that transforms an infected cell to another viral strand.  Most of it involves changing appearance and move behaviors to a faster, more cuatious cell
		/// and setting up the virus script.
		/// </summary>
		private void virusTransform()
		{
			// Viruses always use the neutral look, whatever the cell's personality was.
			transformCell ("HNeutral");
			Destroy (GetComponent<AIBasic> ());
			((GameObject)Instantiate (virus_particles, transform.position, transform.rotation)).transform.parent = transform;
			// The Virus copies this cell's health and movement values before this component is
			// destroyed at the end.
			Virus vCell = gameObject.AddComponent<Virus> (); // Recreate a virus cell and copy stats over
			vCell.setMaxHealth(CHealth.max);
			vCell.setCurHealth(CHealth.cur);
			vCell.setRotationForce(rotationForce);
			vCell.setAppliedForce(movementForce);
			vCell.setBouncebackThis(bouncebackThiscell);
			vCell.setBouncebackOther(bouncebackOthercell);
			vCell.activate(); 
			vCell.onDestroy = GameObject.Find ("LevelManager").GetComponent<trigger_win>().checkWin; // Win checking
			name = "Virus";
			// Removes the health objects under the nucleus found in Start; a fat cell never set
			// this field.
			foreach (Transform child in nucleus)
			{
				Destroy(child.gameObject);
			}
			// Wall segments point back at the new Virus so pickups keep routing to a live cell
			// script.
			foreach (CellSegment seg in transform.Find("Wall").GetComponentsInChildren<CellSegment>())
			{
				seg.parentCellScript = GetComponent<Virus>();
			}
			// Every virus targeting this cell is released, since the cell is about to stop being a
			// NonPlayerCell.
			foreach (Virus iVirus in FindObjectsOfType<Virus>().Where(iVirus => iVirus.getTarget() == this))
			{
				iVirus.endInfection();
			}
			// The new virus is counted as one more enemy for the elimination win check.
			GameObject.Find ("LevelManager").GetComponent<eliminate_disease_win>().addEnemy(1);
			// Must come last; the steps above still read this component's fields.
			Destroy (this);
		}

		public override void deactivate()
		{
			if (GetComponent<AIWhiteBloodCell>()) GetComponent<AIWhiteBloodCell>().deactivate();
		}

		public override void activate()
		{
			if (GetComponent<AIWhiteBloodCell>()) GetComponent<AIWhiteBloodCell>().activate();
		}
	}
}
