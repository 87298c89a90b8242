/*
 * Exercises intro_8's wall segments. Converters give segments in their range spike, spring or
 * disease behavior; spikes strip shields and hurt; springy segments launch cells and settle back;
 * fast cells pick up disease; the camera wakes segments in view. Segments are addressed as
 * "Wall/Segment" paths through the two helpers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WallTests
{
	/// <summary>
	/// The path is split on '/': the first part is a root object found by name, the second a direct
	/// child. A path without '/' throws IndexOutOfRangeException.
	/// </summary>
	static Transform segment(string path) { return GameObject.Find(path.Split('/')[0]).transform.Find(path.Split('/')[1]); }

	/// <summary>
	/// Returns the names of the direct children in order.
	/// </summary>
	static string[] children(string path) { return segment(path).Cast<Transform>().Select(t => t.name).ToArray(); }

	[Fact]
	public void ConvertersChangeTheSegmentsInTheirRange()
	{
		Play.load("intro_8");
		// Seg30 is rotated before the first frame; the third SpringEmitter must then sit at (30,
		// 2).
		segment("TopWall/Seg30").eulerAngles = new Vector3(0, 0, 90);
		Play.run(0.02f);
		foreach (string seg in new[] { "TopWall/Seg2", "TopWall/Seg3", "TopWall/Seg4" })
		{
			Assert.NotNull(segment(seg).GetComponent<SpikyWall>());
			Assert.Equal(new[] { "WallSpikeSprite", "WallSpikeSprite", "WallSpikeSprite" }, children(seg));
		}
		Assert.Equal(new[] { "SpringEmitter", "SpringEmitter", "SpringEmitter" }, children("TopWall/Seg30"));
		Vector3 last = segment("TopWall/Seg30").GetChild(2).position;
		Assert.Equal(30, last.x, 3);
		Assert.Equal(2, last.y, 3);
		Assert.Equal(6f, segment("TopWall/Seg30").GetComponent<SpringyWall>().launchSpeed);
		Assert.Equal(new[] { "DiseaseEmitter" }, children("BottomWall/Seg47"));
		Assert.Equal(3f, segment("BottomWall/Seg47").GetComponent<NDisease.DiseaseWall>().minVelocity);
		Assert.Equal("raiseem2", segment("TopWall/Seg24").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(2, segment("TopWall/Seg24").GetComponent<NDisease.DiseaseWall>().cureVal);
		// Segments just outside the converted ranges have no children and only one MonoBehaviour.
		foreach (string seg in new[] { "TopWall/Seg1", "TopWall/Seg5", "TopWall/Seg25", "BottomWall/Seg45" })
		{
			Assert.Empty(children(seg));
			Assert.Single(segment(seg).GetComponents<MonoBehaviour>());
		}
	}

	[Fact]
	public void SpikesHurtThroughTheShieldAndPushTheCellBack()
	{
		Play.load("intro_8");
		Play.run(0.2f);
		var player = Play.get<NCell.Cell>("PlayerCell");
		player.setCurShield(1);
		Play.put("PlayerCell", 3, 1);
		// The first contact uses up the shield and leaves health at 4; a second contact 0.6 s
		// later costs one point of health.
		Play.run(0.04f);
		Assert.Equal(0, Play.shield(player));
		Assert.Equal(4, player.getCurHealth());
		Assert.True(player.rigidbody2D.velocity.y < -1, "pushed down");

		Play.run(0.6f);
		Play.put("PlayerCell", 3, 1);
		Play.run(0.02f);
		Assert.Equal(3, player.getCurHealth());
	}

	[Fact]
	public void SpringySegmentLaunchesTheCellAndSpringsBack()
	{
		Play.load("intro_8");
		Play.run(0.2f);
		Play.put("PlayerCell", 30, 0.95f);
		Play.run(0.02f);
		Vector2 v = Play.find("PlayerCell").rigidbody2D.velocity;
		// The launch speed matches the segment's launchSpeed of 6, and the direction points
		// straight down, away from the top wall.
		Assert.Equal(6, v.magnitude, 1);
		Assert.True(v.y < -5.9f, "launched straight away from the segment");
		Assert.True(segment("TopWall/Seg30").position.y > 1.85f, "gives back");
		Play.run(0.5f);
		// The segment is pushed above 1.85 on contact and settles back to 1.6 within half a
		// second.
		Assert.Equal(1.6f, segment("TopWall/Seg30").position.y, 3);

		// DeSpring on the first WallSpringifier removes SpringyWall from Seg30 within one step.
		Object.FindObjectsOfType<WallSpringifier>()[0].DeSpring();
		Play.run(0.02f);
		Assert.Null(segment("TopWall/Seg30").GetComponent<SpringyWall>());
	}

	[Fact]
	public void HealthyNeutralCellHittingDiseasedSegmentFastTurnsDiseased()
	{
		Play.load("intro_8");
		Play.run(1);
		var pushed = Play.get<NNonPlayerCell.NonPlayerCell>("NeutralCell");
		Assert.Equal(2, pushed.getDCount());
		Assert.Equal("Enemy_Diseased_Normal", pushed.transform.Find("Wall").renderer.material.name);

		var slow = Play.get<NNonPlayerCell.NonPlayerCell>("WhiteCell");
		Play.put("WhiteCell", 45, -5.7f);
		// A speed of 1 is below the disease wall's minVelocity of 3, so the white cell stays
		// healthy.
		slow.rigidbody2D.velocity = new Vector2(0, -1);
		Play.run(0.5f);
		Assert.Equal(0, slow.getDCount());
	}

	[Fact]
	public void CameraTurnsSegmentsOnInViewAndOffOutOfIt()
	{
		Play.load("intro_8");
		Play.run(0.04f);
		// Seg2 near the start is awake and Seg25 asleep; moving the player to x = 25 swaps them,
		// though only the hinge is checked on Seg25.
		Transform near = segment("TopWall/Seg2"), far = segment("TopWall/Seg25");
		Assert.False(near.rigidbody2D.isKinematic);
		Assert.True(near.GetComponent<HingeJoint2D>().enabled && near.GetComponent<SpringJoint2D>().enabled);
		Assert.True(far.rigidbody2D.isKinematic);

		Play.put("PlayerCell", 25, 0);
		Play.run(0.04f);
		Assert.True(near.rigidbody2D.isKinematic);
		Assert.False(near.GetComponent<HingeJoint2D>().enabled || near.GetComponent<SpringJoint2D>().enabled);
		Assert.False(far.rigidbody2D.isKinematic);
		Assert.True(far.GetComponent<HingeJoint2D>().enabled);
	}
}
