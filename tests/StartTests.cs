/*
 * Holding the horizontal axis at 1 for one second must move the player cell past x = 1 while y
 * stays at 0.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void PlayerCellMovesRightWhileHorizontalAxisIsOne()
	{
		Play.load("intro_8");
		Engine.setAxis("Horizontal", 1);
		Play.run(1);
		Vector3 p = Play.find("PlayerCell").transform.position;
		Assert.True(p.x > 1, "x " + p.x);
		Assert.Equal(0, p.y, 2);
	}
}
