using NCell;
using NNonPlayerCell;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	// Loads the level and waits until Cell.Start has put the authored scale back.
	static Cell start(string cell)
	{
		Play.load("intro_8");
		Play.run(0.2f);
		return Play.get<Cell>(cell);
	}

	static float distance(string a, string b)
	{
		return Vector3.Distance(Play.find(a).transform.position, Play.find(b).transform.position);
	}

	[Fact]
	public void DamageGoesThroughTheShieldFirst()
	{
		Cell player = start("PlayerCell");
		player.setCurShield(3);
		player.doNormalDamageSet(1);
		Assert.Equal(2, Play.shield(player));
		Assert.Equal(4, player.getCurHealth());

		player.doNormalDamageSet(3);
		Assert.Equal(0, Play.shield(player));
		Assert.Equal(3, player.getCurHealth());
	}

	[Fact]
	public void HitMakesCellIgnoreHealthDamageForHalfASecond()
	{
		Cell player = start("PlayerCell");
		player.doNormalDamageSet(1);
		player.doNormalDamageSet(1);
		Play.run(0.4f);
		player.doNormalDamageSet(1);
		Assert.Equal(3, player.getCurHealth());

		Play.run(0.2f);
		player.doNormalDamageSet(1);
		Assert.Equal(2, player.getCurHealth());
	}

	[Fact]
	public void HealingStopsAtMaxHealth()
	{
		Cell player = start("PlayerCell");
		player.doNormalDamageSet(2);
		player.healCellSet(5);
		Assert.Equal(4, player.getCurHealth());
		player.healCellSet(1);
		Assert.Equal(4, player.getCurHealth());
	}

	[Fact]
	public void CellSizeFollowsItsHealth()
	{
		Cell player = start("PlayerCell");
		player.doNormalDamageSet(2);
		Assert.Equal(0.7f, player.transform.localScale.x, 3);
		Play.run(0.6f);
		player.doNormalDamageSet(1);
		Assert.Equal(0.55f, player.transform.localScale.y, 3);
		player.healCellSet(2);
		Assert.Equal(0.85f, player.transform.localScale.x, 3);
		Assert.Equal(0.85f, player.getCurScale(), 3);
	}

	[Fact]
	public void CellAtZeroHealthDiesWithItsPopParticle()
	{
		Cell spiked = start("SpikedCell");
		spiked.doNormalDamageSet(1);
		Play.run(0.04f);
		Assert.Null(Play.find("SpikedCell"));
		GameObject pop = Play.find("PopParticle(Clone)");
		Assert.NotNull(pop);
		Assert.Equal(16, pop.transform.position.x, 2);
	}

	[Fact]
	public void PlayerDeathReloadsTheLevel()
	{
		Cell player = start("PlayerCell");
		player.killCell();
		Play.run(0.04f);
		Assert.Equal(2, Play.printed.FindAll(line => line.Contains("Level 0 loaded: intro_8")).Count);
		Cell again = Play.get<Cell>("PlayerCell");
		Assert.NotNull(again);
		Assert.NotSame(player, again);
		Assert.Equal(4, again.getCurHealth());
	}

	[Fact]
	public void SpikeDamagesTheCellItHitsAndBothBounceBack()
	{
		Play.load("intro_8");
		Engine.setMousePosition(0, 384);
		Play.put("PlayerCell", 8, 0);
		Play.run(0.1f);
		Play.put("PlayerCell", 12, -3);
		Play.run(2);
		Transform spike = Play.find("PlayerCell").transform.Find("Spike");
		Assert.True(spike.collider2D.enabled);

		Play.put("BasicCell", spike.position.x + 0.6f, -3);
		Play.run(0.1f);
		Assert.Equal(3, Play.get<Cell>("BasicCell").getCurHealth());
		Assert.True(Play.find("BasicCell").rigidbody2D.velocity.x > 0.5f);
		Assert.True(Play.find("PlayerCell").rigidbody2D.velocity.x < -0.2f);

		// A spike that passed through wall segments turns solid on the next cell and hurts it
		for (float x = 11; x <= 13; x++)
		{
			Play.put("PlayerCell", x, 1.6f);
			Play.run(0.04f);
		}
		Assert.True(spike.collider2D.isTrigger);
		Play.put("PlayerCell", 12, -3);
		Play.put("InterCell", spike.position.x + 0.6f, -3);
		int health = Play.get<Cell>("InterCell").getCurHealth();
		Play.run(0.1f);
		Assert.False(spike.collider2D.isTrigger);
		Assert.True(Play.get<Cell>("InterCell").getCurHealth() < health);
	}

	[Fact]
	public void AggressiveCellAttacksPlayerInRangeAndHaltsWhenItLeaves()
	{
		Play.load("intro_8");
		Play.run(0.5f);
		Assert.Equal("AIBehaviorStateDoNothing", Play.state("AggrCell"));
		Play.put("PlayerCell", 38, -1);
		Play.run(0.5f);
		Assert.Equal("AIBehaviorStateDoNothing", Play.state("AggrCell"));

		Play.find("AggrCell").transform.eulerAngles = new Vector3(0, 0, 180);
		Play.put("PlayerCell", 37, -3);
		Play.run(0.3f);
		Assert.True(Play.find("AggrCell").rigidbody2D.velocity.x >= 0, "no thrust while facing away");
		Play.run(0.6f);
		Assert.Equal("AIBehaviorStateAttack", Play.state("AggrCell"));
		Assert.True(Play.find("AggrCell").transform.position.x > 34.1f);

		Play.put("PlayerCell", 0, 0);
		Play.run(0.1f);
		Assert.Equal("AIBehaviorStateHalting", Play.state("AggrCell"));
		Play.run(3);
		Assert.Equal("AIBehaviorStateDoNothing", Play.state("AggrCell"));
	}

	[Fact]
	public void IntermediateCellEvadesWithoutSpikeAndAttacksWithOne()
	{
		Play.load("intro_8");
		Play.put("PlayerCell", 38, 0);
		Play.staysIn("InterCell", "AIBehaviorStateEvading", 75);
		Assert.True(Play.find("InterCell").transform.position.y < -3.3f);

		Play.spawn("PickupSpike", Play.find("InterCell").transform.position);
		Play.run(0.1f);
		Assert.Equal(1, Play.get<Cell>("InterCell").getCounts().Spikes);
		Assert.Equal("AIBehaviorStateAttack", Play.state("InterCell"));
	}

	[Fact]
	public void EvasiveCellFleesFromThePlayer()
	{
		Play.load("intro_8");
		Play.put("PlayerCell", 43.5f, -3);
		Play.run(2);
		Assert.Equal("AIBehaviorStateEvading", Play.state("EvasiveCell"));
		Assert.True(distance("EvasiveCell", "PlayerCell") > 2.5f);
	}

	[Fact]
	public void BasicCellIdlesNextToThePlayer()
	{
		Play.load("intro_8");
		Play.put("PlayerCell", 19.8f, 0);
		Play.run(1);
		Assert.Equal("AIBehaviorStateDoNothing", Play.state("BasicCell"));
		Assert.Equal(new Vector3(21, 0, 0), Play.find("BasicCell").transform.position);
	}

	[Fact]
	public void WhiteBloodCellWokenByThePlayerHuntsTheNearestEnemy()
	{
		Play.load("intro_8");
		Play.run(0.5f);
		Assert.Equal("AIBehaviorStateDoNothing", Play.state("WhiteCell"));
		Transform white = Play.find("WhiteCell").transform, virus = Play.find("Virus").transform;
		float before = Vector3.Distance(white.position, virus.position);

		Play.put("PlayerCell", 52.5f, -7);
		Play.run(0.02f);
		Assert.True(Play.field<bool>(white.GetComponent<NAIPersonalityFSM.AIWhiteBloodCell>(), "activated"));
		Play.put("PlayerCell", 0, 0);
		Play.run(0.1f);
		Assert.False(Play.saw("Exception"));
		Assert.Equal("AIWhiteBloodCellAttack", Play.state("WhiteCell"));
		Assert.Same(virus.gameObject, Play.field<GameObject>(white.GetComponent<NAIPersonalityFSM.AIWhiteBloodCell>(), "target"));
		Play.run(1.5f);
		Assert.True(Vector3.Distance(white.position, virus.position) < before - 0.4f);
	}

	[Fact]
	public void WhiteBloodCellWithNoEnemyNearKeepsChasingThePlayer()
	{
		Play.load("intro_8");
		Play.run(0.1f);
		foreach (var virus in Object.FindObjectsOfType<NVirus.Virus>()) Object.Destroy(virus.gameObject);
		Play.put("PlayerCell", 52.5f, -7);
		Play.run(0.02f);
		Play.put("PlayerCell", 55, -7);
		Play.staysIn("WhiteCell", "AIWhiteBloodCellAttack", 25);
	}

	[Fact]
	public void CureBulletOnACellSegmentCuresTheDiseasedCell()
	{
		NonPlayerCell basic = (NonPlayerCell)start("BasicCell");
		var manager = Play.get<eliminate_disease_win>("LevelManager");
		int enemies = Play.field<int>(manager, "enemyCount");
		Play.spawn("CureBullet", new Vector3(19.5f, 0, 0)).rigidbody2D.velocity = new Vector2(10, 0);
		Play.run(0.3f);
		Assert.Null(Play.find("CureBullet(Clone)"));
		Assert.Equal(0, basic.getDCount());
		Assert.Equal("Enemy_Healthy_Normal", basic.transform.Find("Wall").renderer.material.name);
		Assert.Equal(enemies - 1, Play.field<int>(manager, "enemyCount"));
	}

	[Fact]
	public void CureBulletThroughDiseaseBlobAddsACureToThePlayer()
	{
		Cell player = start("PlayerCell");
		Play.spawn("CureBullet", new Vector3(23.5f, 0.3f, 0)).rigidbody2D.velocity = new Vector2(10, 0);
		Play.run(0.3f);
		Assert.Equal(1, Play.field<int>(player, "cureCount"));
		Assert.Null(Play.find("DiseaseBlob"));
		Assert.Null(Play.find("CureBullet(Clone)"));
	}

	[Fact]
	public void ActiveVirusStopsBesideTheNearestBasicCellAndTurnsItIntoAVirus()
	{
		Play.load("intro_8");
		Play.run(1.2f);
		var virus = Play.get<NVirus.Virus>("Virus");
		NonPlayerCell neutral = Play.get<NonPlayerCell>("NeutralCell");
		var manager = Play.get<eliminate_disease_win>("LevelManager");
		int enemies = Play.field<int>(manager, "enemyCount");
		Assert.False(Play.field<bool>(virus, "activated"));

		Play.put("Virus", 51.5f, -8.2f);
		Play.put("SpikedCell", 57, -8.2f);
		Play.put("PlayerCell", 48, -2);
		for (int i = 0; i < 500 && !Play.field<bool>(virus, "infecting"); i++) Play.run(0.02f);
		Assert.Same(neutral, virus.getTarget());
		Assert.True(Vector3.Distance(virus.transform.position, neutral.transform.position) <= 4);
		Assert.True(virus.rigidbody2D.velocity.magnitude <= 0.1f);
		Play.run(0.1f);
		Assert.True(Play.field<int>(neutral, "infectCount") > 0);

		GameObject cell = neutral.gameObject;
		Play.run(1);
		Assert.Equal("Virus", cell.name);
		Assert.NotNull(cell.GetComponent<NVirus.Virus>());
		Assert.Null(cell.GetComponent<NonPlayerCell>());
		Assert.Equal(enemies + 1, Play.field<int>(manager, "enemyCount"));
	}

	[Fact]
	public void BloodCurrentPushesBodiesInsideAlongItsFlowAngle()
	{
		Play.load("intro_8");
		Play.put("PlayerCell", 46, -4);
		Play.run(0.3f);
		Vector2 v = Play.find("PlayerCell").rigidbody2D.velocity;
		Assert.True(v.y < -3, "v " + v);
		Assert.Equal(0, v.x, 2);
		Assert.Equal(46, Play.find("PlayerCell").transform.position.x, 2);
	}
}
