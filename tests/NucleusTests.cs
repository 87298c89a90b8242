/*
 * Checks that each cell's nucleus child holds one object per health point, that damage and healing
 * remove or add those objects, and that the objects form an evenly spaced ring tied to the cell by
 * spring joints.
 */
using UnityEngine;
using Xunit;

public class NucleusTests
{
	[Theory]
	[InlineData("PlayerCell", "Nucleus")]
	[InlineData("WhiteCell", "NeutralNucleus")]
	[InlineData("AggrCell", "AggrNucleus")]
	[InlineData("EvasiveCell", "EvasiveNucleus")]
	public void NucleusShowsOneHealthObjectPerPointInARing(string cellName, string nucleusName)
	{
		Play.load("intro_8");
		Play.run(0.02f);
		var cell = Play.get<NCell.Cell>(cellName);
		Transform nucleus = cell.transform.Find(nucleusName);
		// Each of the four cells starts with four health objects.
		Assert.Equal(4, nucleus.childCount);

		cell.doHealthDamageSet(2);
		Play.run(0.02f);
		Assert.Equal(2, nucleus.childCount);

		cell.healCellSet(1);
		Play.run(0.02f);
		Assert.Equal(3, nucleus.childCount);
		// With health at 4 − 2 + 1 = 3, the objects sit 120° apart (360 / 3), starting at 270°.
		float[] angles = { 270, 30, 150 };
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(angles[i], nucleus.GetChild(i).localEulerAngles.z, 1);
			var spring = nucleus.GetChild(i).GetComponent<SpringJoint2D>();
			// Each spring is anchored at y = −0.5, connects to the cell's own rigidbody, and has
			// the same scale as the first child.
			Assert.Equal(-0.5f, spring.anchor.y, 3);
			Assert.Same(cell.rigidbody2D, spring.connectedBody);
			Assert.Equal(nucleus.GetChild(0).localScale, nucleus.GetChild(i).localScale);
		}
	}
}
