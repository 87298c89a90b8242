/*
 * Player-controlled cell. Each frame it turns along the screen-space vector from the cursor to
 * itself and draws a line from the cursor to its position. Physics steps read the axes for
 * movement and fire every held item on a left click. Triggers end the last intro level, run area
 * triggers on entry and exit, and dying reloads the current scene.
 */
using UnityEngine;
using NLevelGeneration;
using NProjectile;
using NAIUtility;
using NCell;
using NPhysicsObject;
using NNonPlayerCell;
using NTrigger;
using NMenu;

namespace NPlayerCell
{
    public class PlayerCell : Cell
    {
		private LineRenderer lineRenderer;
        private SpriteRenderer playerRenderer;
		private int cureCount;

		protected override void Start()
		{
			base.Start();			
			lineRenderer = GetComponent<LineRenderer>();

            curScale = 1;
            cureCount = 0;
	
			if (Options.lighting) {
				gameObject.AddComponent<Light>();
			}
		}
		
		void updateDebugLine()
		{
			// The cursor ray is projected onto the z = 0 plane; if it misses, the line starts at
			// the origin.
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			Plane gamePlane = new Plane(Vector3.forward, Vector3.zero);
			float projectDistance;
			Vector3 mousePos = Vector3.zero;
			if (gamePlane.Raycast(ray, out projectDistance))
			{
				mousePos = ray.GetPoint(projectDistance);
			}
			
			Vector3 playerPos = transform.position;
			lineRenderer.SetPosition(0, mousePos);
			lineRenderer.SetPosition(1, playerPos);
		}

        protected override void Update()
        {
            base.Update();
			updateDebugLine();

            Vector2 mousePos = Input.mousePosition;
            Vector2 playerPos = Camera.main.WorldToScreenPoint(transform.position);
            // Vector from cursor to player; Atan2 returns radians, converted to degrees for
            // Rotate.
            Vector2 direction = playerPos - mousePos;

            AIUtility.Rotate(this.gameObject, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
        }   

		protected override void FixedUpdate()
        {
            base.FixedUpdate();
            this.handleInput();
        }

		// Moves by the axes; a left click fires every held item
		void handleInput()
		{
			moveInDirection(new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")));
			if (Input.GetMouseButtonDown(0))
			{
				// Fires indices up to CCounts.Items, so cellItems must hold at least that many
				// entries.
				for (int i = 0; i < CCounts.Items; i++)
				{
					cellItems[i].fire();
				}
			}
		}

		public void addCure (int cureAmt)
		{
			cureCount += cureAmt;
		}

        /// <summary>
        /// Calls the PhysicsEntity OnTriggerEnter2d function.
        /// </summary>
        /// <param name="target">Target.</param>
        public override void OnTriggerEnter2D(Collider2D target)
        {
            base.OnTriggerEnter2D(target);
            // On intro_8, the EndLevel trigger fades out and loads scene 0; it takes precedence
            // over any AreaTrigger on the same collider.
            if (target.tag == "EndLevel" && Application.loadedLevelName == "intro_8")
			{
				GameObject.Find ("LevelManager").GetComponent<LevelTransition> ().FadeOut(() =>
			    {
					Application.LoadLevel(0);
				});
			}
			else if (target.gameObject.GetComponent<AreaTrigger> ())
			{
				target.gameObject.GetComponent<AreaTrigger> ().triggerAction();
			}
        }

		public void OnTriggerExit2D (Collider2D target)
		{
			if (target.gameObject.GetComponent<AreaTrigger> ())
			{
				target.gameObject.GetComponent<AreaTrigger> ().triggerExitAction();
			}
		}
		/// <summary>
		/// Die this instance and reload level
		/// </summary>
		public override void die()
		{
			base.die();
			// Reloads the scene after the base death handling runs.
			Application.LoadLevel(Application.loadedLevel);
		}

        #region Shockwave
        
        private bool shockwave = true;

        #endregion    
    }
}
