/*
 * Checks a set of small scene scripts. These are camera follow and the waking of wall segments in
 * view, an audio manager that persists across scenes and swaps its clip, the ambience fade-in,
 * fitting the map camera's viewport between two markers, the optional player light, the aim line,
 * and the loaded health sprites.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SmallScriptTests
{
	/// <summary>
	/// A segment counts as awake only when its body simulates and both joints are enabled; asleep
	/// needs all three reversed, so a half-switched segment counts as neither.
	/// </summary>
	static bool awake(string segment)
	{
		GameObject seg = Play.find(segment);
		return !seg.rigidbody2D.isKinematic && seg.GetComponent<HingeJoint2D>().enabled && seg.GetComponent<SpringJoint2D>().enabled;
	}

	static bool asleep(string segment)
	{
		GameObject seg = Play.find(segment);
		return seg.rigidbody2D.isKinematic && !seg.GetComponent<HingeJoint2D>().enabled && !seg.GetComponent<SpringJoint2D>().enabled;
	}

	[Fact]
	public void CameraFollowsThePlayerAndWakesOnlyTheWallSegmentsInView()
	{
		Play.load("intro_8");
		Play.run(0.1f);
		Assert.True(awake("Seg0"));
		Assert.True(asleep("Seg30"));

		Play.put("PlayerCell", 30, -1);
		Play.run(0.1f);
		// The camera takes the player's x and y and keeps z at −10.
		Assert.Equal(new Vector3(30, -1, -10), Play.find("Main Camera").transform.position);
		Assert.True(asleep("Seg0"));
		Assert.True(awake("Seg30"));
	}

	[Fact]
	public void AudioManagerKeepsOnePlayerAndSwitchesTracksWithTheLevel()
	{
		Play.load("menu", "intro_8");
		AudioSource music = Play.get<AudioSource>("AudioManager");
		Assert.Equal("menu", music.clip.name);
		Application.LoadLevel(1);
		Play.run(1.5f);
		// The same AudioSource survives the level load instead of being replaced, and after going
		// back to level 0 only one audiomanager exists.
		Assert.Same(music, Play.get<AudioSource>("AudioManager"));
		Assert.Equal("ingame", music.clip.name);

		Application.LoadLevel(0);
		Play.run(1.5f);
		Assert.Equal("menu", music.clip.name);
		Assert.Single(Object.FindObjectsOfType<audiomanager>());
	}

	[Fact]
	public void SecondAudioManagerInTheFirstSceneRemovesItselfBeforeStart()
	{
		string manager = "{\"name\": \"AudioManager\", \"components\": [{\"type\": \"audiomanager\", \"mainMenuBgm\": \"Audio/Music/menu\"}, {\"type\": \"AudioSource\"}]}";
		// Writes a scene with two identical AudioManager entries into the scenes folder under the
		// test base directory, then loads it by name.
		File.WriteAllText(Path.Combine(System.AppContext.BaseDirectory, "scenes", "two_managers.json"), "[" + manager + ", " + manager + "]");
		Play.load("two_managers");
		Play.run(0.1f);
		Assert.Single(Object.FindObjectsOfType<audiomanager>());
		Assert.False(Play.saw("Exception"));
	}

	[Fact]
	public void SoundFadeInRaisesAmbienceVolumeOverFadeInSeconds()
	{
		Play.load("intro_8");
		AudioSource ambience = Play.get<AudioSource>("Ambience");
		Play.run(1);
		// Volume is around halfway after 1 s and reaches 1 by 2.2 s.
		Assert.InRange(ambience.volume, 0.4f, 0.6f);
		Play.run(1.2f);
		Assert.Equal(1, ambience.volume, 3);
	}

	[Fact]
	public void UIViewportFitsMapCameraBetweenItsMarkers()
	{
		Play.load("intro_8");
		Play.run(0.1f);
		Camera main = Play.get<Camera>("Main Camera"), map = Play.get<Camera>("MapCamera");
		Vector3 tl = main.WorldToScreenPoint(Play.find("MapTopLeft").transform.position);
		Vector3 br = main.WorldToScreenPoint(Play.find("MapBottomRight").transform.position);
		// The viewport rect is in screen fractions. x comes from the top-left marker and y from
		// the bottom-right marker, since screen y grows upward; width and height are the marker
		// differences. Orthographic size is 30 times the rect height.
		Assert.Equal(tl.x / Screen.width, map.rect.x, 3);
		Assert.Equal(br.y / Screen.height, map.rect.y, 3);
		Assert.Equal((br.x - tl.x) / Screen.width, map.rect.width, 3);
		Assert.Equal((tl.y - br.y) / Screen.height, map.rect.height, 3);
		Assert.Equal(30 * map.rect.height, map.orthographicSize, 3);
	}

	[Fact]
	public void PlayerGetsALightOnlyWithLightingOn()
	{
		Play.load("intro_8");
		Play.run(0.04f);
		Assert.Null(Play.get<Light>("PlayerCell"));
		// finally restores Options.lighting even if the assertion fails, so later tests load
		// without a light.
		try
		{
			Options.lighting = true;
			Play.load("intro_8");
			Play.run(0.04f);
			Assert.NotNull(Play.get<Light>("PlayerCell"));
		}
		finally
		{
			Options.lighting = false;
		}
	}

	[Fact]
	public void PlayerLineRunsFromTheMousePointToThePlayer()
	{
		Play.load("intro_8");
		Play.put("PlayerCell", 2, 1);
		Engine.setMousePosition(768, 576);
		Play.run(0.04f);
		Vector3[] line = Play.get<LineRenderer>("PlayerCell").positions;
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(768, 576, 0));
		float distance;
		// line[0] is where the mouse ray meets the z = 0 plane, here about (5.33, 3.5), and
		// line[1] is the player's position.
		Assert.True(new Plane(Vector3.forward, Vector3.zero).Raycast(ray, out distance));
		Assert.Equal(ray.GetPoint(distance), line[0]);
		Assert.Equal(Play.find("PlayerCell").transform.position, line[1]);
		Assert.Equal(2 + 10 / 3f, line[0].x, 2);
		Assert.Equal(3.5f, line[0].y, 2);
	}

	[Fact]
	public void HealthRepresentationLoadsTheFourWhiteBloodCellHealthSprites()
	{
		Play.load("intro_8");
		Play.run(0.04f);
		// The static sprite array is filled once the scene has loaded and run.
		Sprite[] sprites = health_representation.white_blood_cell_health;
		Assert.Equal(4, sprites.Length);
		Assert.All(sprites, sprite => Assert.StartsWith("white-blood-cell-health_", sprite.name));
	}
}
