/*
 * Drives the intro_8 scene, sometimes loaded after the menu scene, through Play's simulated clock
 * and checks how a level runs from start to finish. The tests cover the start message and its
 * fade, an area trigger that wakes a white blood cell while the player is inside, and the win rule
 * that counts diseased enemies down and then returns to level 0. Each test loads its scenes,
 * advances time with Play.run and then asserts on object state, the printed log or Application's
 * loaded level.
 */
using UnityEngine;
using Xunit;

public class LevelFlowTests
{
	[Fact]
	public void LevelShowsItsStartMessageForAsLongAsGetStartTimeCounts()
	{
		Play.load("intro_8");
		Play.run(0.04f);
		Assert.True(Play.saw("GUIText on LevelManager shows \"Level 8: cure the infection\""));
		var transition = Play.get<NLevelGeneration.LevelTransition>("LevelManager");
		// The run steps below add up around this start time: alpha is 0.4 at 0.52 s, still above
		// zero at 1.60 s, and exactly zero at 1.62 s.
		Assert.Equal(1.6f, transition.getStartTime(), 3);
		Play.run(0.48f);
		Assert.Equal(0.4f, Play.find("LevelManager").guiText.color.a, 3);
		Play.run(1.08f);
		Assert.True(Play.find("LevelManager").guiText.color.a > 0, "still fading out a frame before the end");
		Play.run(0.02f);
		Assert.Equal(0, Play.find("LevelManager").guiText.color.a, 3);
	}

	[Fact]
	public void AreaTriggerWakesItsCellsWhileThePlayerIsInside()
	{
		Play.load("intro_8");
		Play.run(0.02f);
		var white = Play.get<NAIPersonalityFSM.AIWhiteBloodCell>("WhiteCell");
		// x = 52 puts the player inside the trigger area; moving it to x = 58 below takes it back
		// out.
		Play.put("PlayerCell", 52, 0);
		Play.run(0.04f);
		Assert.True(Play.field<bool>(white, "activated"));
		Play.run(0.5f);
		// Half a second inside the area is enough for the white cell's state machine to reach its
		// attack state.
		Assert.Equal("AIWhiteBloodCellAttack", Play.state("WhiteCell"));

		Play.put("PlayerCell", 58, 0);
		Play.run(0.04f);
		// Leaving the area clears activated and halts the cell within a single 0.04 s step.
		Assert.False(Play.field<bool>(white, "activated"));
		Assert.Equal("AIBehaviorStateHalting", Play.state("WhiteCell"));
	}

	[Fact]
	public void ReachingEndLevelDuringTheStartMessagesEndsThemAndLoadsTheMenu()
	{
		Play.load("menu", "intro_8");
		// Index 1 is intro_8, the second scene given to Play.load, as the name check below
		// confirms.
		Application.LoadLevel(1);
		Play.run(0.5f);
		Play.put("PlayerCell", 60, 0);
		while (!Play.saw("Level cleared")) Play.run(0.02f);
		// This index is kept so the check below can prove that no "Level 8" start line was printed
		// after the level was cleared.
		int endShown = Play.printed.FindIndex(line => line.Contains("Level cleared"));
		Play.run(0.28f);
		Assert.Equal(0, Play.find("LevelManager").guiText.color.a);
		Play.run(1.8f);
		// 2.08 s after the end the scene is still intro_8, and one step later the player is gone
		// and the menu has loaded.
		Assert.Equal("intro_8", Application.loadedLevelName);
		Assert.True(Play.printed.FindLastIndex(line => line.Contains("Level 8")) < endShown);
		Play.run(0.02f);
		Assert.Null(Play.find("PlayerCell"));
		Assert.True(Play.saw("Level 0 loaded: menu"));
		Play.run(1);
		Assert.Equal("menu", Play.get<AudioSource>("AudioManager").clip.name);
	}

	[Fact]
	public void CuringOrKillingTheLastDiseasedEnemyWinsTheLevel()
	{
		Play.load("menu", "intro_8");
		Application.LoadLevel(1);
		Play.run(0.04f);
		var manager = Play.get<eliminate_disease_win>("LevelManager");
		// intro_8 starts with five diseased enemies.
		Assert.Equal(5, Play.field<int>(manager, "enemyCount"));

		// Two cures of 1 on BasicCell plus three kills take the count from 5 to 1, so the cured
		// cell leaves the count once.
		Play.get<NNonPlayerCell.NonPlayerCell>("BasicCell").cureCell(1);
		Play.get<NNonPlayerCell.NonPlayerCell>("BasicCell").cureCell(1);
		foreach (string enemy in new[] { "AggrCell", "InterCell", "EvasiveCell" }) Play.get<NCell.Cell>(enemy).killCell();
		Play.run(0.04f);
		Assert.Equal(1, Play.field<int>(manager, "enemyCount"));
		Assert.False(Play.saw("Level cleared"));

		Play.get<NCell.Cell>("Virus").killCell();
		Play.run(0.04f);
		Assert.True(Play.saw("Level cleared"));
		// Four seconds after the win, the level at index 0 (the menu) is loaded.
		Play.run(4);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void VirusFromAnInfectedCellCountsDownLikeTheOtherEnemies()
	{
		Play.load("menu", "intro_8");
		Application.LoadLevel(1);
		Play.run(0.04f);
		var manager = Play.get<eliminate_disease_win>("LevelManager");
		foreach (string enemy in new[] { "BasicCell", "AggrCell", "InterCell", "EvasiveCell" }) Play.get<NCell.Cell>(enemy).killCell();
		GameObject neutral = Play.find("NeutralCell");
		// Infecting NeutralCell after four kills raises the count from 1 (the Virus) to 2.
		neutral.GetComponent<NNonPlayerCell.NonPlayerCell>().virusInfect(10000);
		Play.run(0.04f);
		Assert.Equal(2, Play.field<int>(manager, "enemyCount"));

		// Killing the infected cell takes the count back down to 1, and the level is not won yet.
		neutral.GetComponent<NCell.Cell>().killCell();
		Play.run(0.04f);
		Assert.Equal(1, Play.field<int>(manager, "enemyCount"));
		Assert.False(Play.saw("Level cleared"));

		Play.get<NCell.Cell>("Virus").killCell();
		Play.run(4);
		Assert.True(Play.saw("Level cleared"));
		Assert.Equal(0, Application.loadedLevel);
	}
}
