/*
 * Covers how cells gain and lose items. The player touches each pickup kind, a cell carries at
 * most three of one kind, the player aims and shoots cure bullets, and a dying cell drops its
 * attachments as new pickups. Tests move cells onto pickups or spawn pickups on top of them, step
 * time, then read counts, child transforms and velocities.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PickupTests
{
	[Fact]
	public void PlayerTakesUpEachKindOfPickup()
	{
		Play.load("intro_8");
		Play.run(0.2f);
		var player = Play.get<NPlayerCell.PlayerCell>("PlayerCell");
		// Taking one point of damage first makes the health pickup visible in the result: health
		// is back at 4 once every pickup is taken.
		player.doHealthDamageSet(1);
		foreach (string pickup in new[] { "ShieldPickup", "HealthPickup", "SpikePickup", "FlagellaPickup", "CannonPickup" })
		{
			player.transform.position = Play.find(pickup).transform.position;
			// Zeroing velocity keeps the player on the pickup for the whole 0.04 s step.
			player.rigidbody2D.velocity = Vector2.zero;
			Play.run(0.04f);
			Assert.Null(Play.find(pickup));
		}
		Assert.Equal(1, Play.shield(player));
		Assert.Equal(4, player.getCurHealth());
		NCell.Counts counts = player.getCounts();
		// Items is 3, one each for spike, flagella and cannon; the shield and health pickups do
		// not add to it.
		Assert.Equal(new[] { 3, 1, 1, 1 }, new[] { counts.Items, counts.Spikes, counts.Flagella, counts.Cannons });

		Play.run(2);
		Transform spike = player.transform.Find("Spike");
		Assert.Equal(new Vector3(0.75f, 0, 0), spike.localPosition);
		Assert.True(spike.collider2D.enabled);
		Assert.Equal(new Vector3(-0.75f, 0, 0), player.transform.Find("Flagella").localPosition);
		Assert.False(player.transform.Find("Cannon").collider2D.enabled);

		// A flagellum adds one more multiple of the movement force.
		player.rigidbody2D.velocity = Vector2.zero;
		Engine.setAxis("Horizontal", 1);
		Play.run(0.02f);
		// 2 × 3 × 0.02 = 0.12, divided by 1.02, gives about 0.118: two multiples of a force of 3
		// over one 0.02 s step.
		Assert.Equal(2 * 3 * 0.02f / (1 + 0.02f), player.rigidbody2D.velocity.x, 3);
	}

	[Fact]
	public void CellCarriesAtMostThreeOfAKind()
	{
		Play.load("intro_8");
		Play.run(0.2f);
		var player = Play.get<NPlayerCell.PlayerCell>("PlayerCell");
		for (int i = 0; i < 4; i++)
		{
			// The fourth spawned spike is neither counted nor attached, but its pickup is still
			// removed from the scene.
			Play.spawn("PickupSpike", player.transform.position);
			Play.run(0.04f);
		}
		Assert.Equal(3, player.getCounts().Spikes);
		Assert.Equal(3, player.GetComponentsInChildren<NAttachment.Attachment>().Length);
		Assert.DoesNotContain(Object.FindObjectsOfType<NPickup.Pickup>(), p => p.name == "PickupSpike(Clone)");
	}

	[Fact]
	public void PlayerTurnsAwayFromTheMouseAndAClickShootsCureBulletAlongHeading()
	{
		Play.load("intro_8");
		// With the mouse high on the screen and the player at (10, 0), two seconds let the player
		// turn, and no bullet exists before a click.
		Engine.setMousePosition(512, 760);
		Play.put("PlayerCell", 10, 0);
		Play.run(2);
		var bullet = Object.FindObjectsOfType<NProjectile.CureBullet>();
		Assert.Empty(bullet);

		Engine.setMouseButton(0, true);
		Play.run(0.04f);
		bullet = Object.FindObjectsOfType<NProjectile.CureBullet>();
		Assert.Single(bullet);
		Vector2 v = bullet[0].rigidbody2D.velocity;
		float heading = Play.find("PlayerCell").transform.eulerAngles.z * Mathf.Deg2Rad;
		Assert.Equal(4, v.magnitude, 2);
		Assert.Equal(Mathf.Cos(heading), v.x / v.magnitude, 2);
		Assert.Equal(Mathf.Sin(heading), v.y / v.magnitude, 2);
		// Speed 4 along the heading, and y below −3.9 means a heading almost straight down,
		// opposite the mouse.
		Assert.True(v.y < -3.9f, "shot down, away from the mouse above");

		Engine.setMouseButton(0, false);
		Play.run(0.02f);
		Engine.setMouseButton(0, true);
		Play.run(0.02f);
		// Releasing and pressing again 0.02 s apart still leaves exactly one CureBullet.
		Assert.Single(Object.FindObjectsOfType<NProjectile.CureBullet>());
	}

	[Fact]
	public void DyingCellLeavesSpikesAndFlagellaAsPickups()
	{
		Play.load("intro_8");
		Play.run(0.02f);
		var cell = Play.get<NCell.Cell>("SpikedCell");
		Play.spawn("PickupFlagella", cell.transform.position);
		Play.spawn("PickupSpike", cell.transform.position).GetComponent<NPickup.Pickup>().setItemVal(2);
		Play.run(0.04f);
		// Items reaches 3 after two pickups, so the cell already carried one spike, which drops
		// below with value 1.
		Assert.Equal(3, cell.getCounts().Items);

		cell.killCell();
		Play.run(0.04f);
		Assert.Null(Play.find("SpikedCell"));
		var drops = Object.FindObjectsOfType<NPickup.Pickup>().Where(p => p.name.EndsWith("(Clone)")).ToList();
		// Descending order puts "Spike" before "Flagella", because 'S' sorts after 'F'.
		Assert.Equal(new[] { "Spike", "Spike", "Flagella" }, drops.Select(p => p.getItem().tag).OrderByDescending(t => t));
		Assert.Equal(new[] { 1, 2 }, drops.Where(p => p.getItem().tag == "Spike").Select(p => p.getItem().getValue()).OrderBy(v => v));
	}
}
