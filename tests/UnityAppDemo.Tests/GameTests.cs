/*
 * Plays whole levels through Host's Load, Click, Drag and Wait and checks the results through
 * GameObject.Find, PlayerPrefs and the objects' components. All of these are static and shared by
 * every test, so parallel runs are switched off. Each test first loads a level: through load to
 * clear the prefs, or through Host.Load after setting them. launchedEnemy and shootDown step frame
 * by frame until an enemy flies or is gone.
 */
using System;
using N = System.Numerics;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the player does, played through example's levels and actions, with the rules that it rests on.
public class GameTests
{
	static GameObject find(string name) => GameObject.Find(name);
	static string text(string name) => find(name).GetComponent<TextMesh>().text;
	static int count(string name) => GameObject.all.FindAll(g => g.name == name).Count;
	static Transform camera => Camera.main.transform;
	static AudioSource music => Camera.main.GetComponent<AudioSource>();
	static bool following => find("Camera").GetComponent<MouseOrbitTalsalio>().bFollow;
	/// <summary>
	/// Angles in degrees of a direction: yaw from +z towards +x, so (1, 0, 1) gives 45, and pitch
	/// positive upwards, the same convention LookRotation uses.
	/// </summary>
	static float yaw(Vector3 a) => MathF.Atan2(a.x, a.z) * 180 / MathF.PI;
	static float pitch(Vector3 a) => MathF.Asin(a.y / a.magnitude) * 180 / MathF.PI;
	/// <summary>
	/// A cosine above 0.99999 allows about a quarter of a degree between the two directions.
	/// </summary>
	static bool along(Vector3 a, Vector3 b) => N.Vector3.Dot(N.Vector3.Normalize(a), N.Vector3.Normalize(b)) > 0.99999f;
	static bool facing(Transform t, Vector3 p) => along(t.forward, p - t.position);

	static void load(string level)
	{
		// Clearing the prefs makes Sound, DayNight and the scores start at 0, so the music is off
		// and Start picks the day level.
		PlayerPrefs.DeleteAll();
		Host.Load(level);
	}

	static GameObject launchedEnemy()
	{
		Assert.Equal("Game", Application.loadedLevelName);
		GameObject enemy;
		while (!(enemy = find("Enemy(Clone)")) || enemy.GetComponent<Rigidbody>().velocity.magnitude == 0) Host.Wait(Time.deltaTime);
		return enemy;
	}

	// Drags the camera round so that a bomb meets the flying enemy, shoots, and waits for the enemy's end.
	static void shootDown(GameObject enemy, bool follow = false)
	{
		for (int k = 0; k < 2; k++) // the second drag mends for the bomb's start, which turns with the camera
		{
			Vector3 e = enemy.transform.position, v = enemy.GetComponent<Rigidbody>().velocity, c = find("BombStart").transform.position;
			// Halves toward the flight time t at which a bomb, taken to cover 800 units a second
			// from BombStart, reaches the enemy's place one frame later. The upper bound is the
			// time the enemy needs to reach Goal, and 40 halvings leave an error far below a
			// frame.
			float lo = 0, hi = Vector3.Distance(e, find("Goal").transform.position) / v.magnitude;
			for (int i = 0; i < 40; i++)
			{
				float t = (lo + hi) / 2;
				if (Vector3.Distance(e + v * (t + Time.deltaTime), c) > 800 * t) lo = t; else hi = t;
			}
			Vector3 d = e + v * (lo + Time.deltaTime) - c, f = find("LookAt").transform.position - c;
			// The yaw difference is wrapped into -180 to 180 so the drag turns the short way:
			// yaw(d) 170 and yaw(f) -170 give (340 + 540) % 360 - 180 = -20.
			Host.Drag((yaw(d) - yaw(f) + 540) % 360 - 180, pitch(d) - pitch(f));
		}
		Host.Click("Shoot");
		if (follow) Host.Click("Follow");
		while (enemy) Host.Wait(Time.deltaTime);
	}

	[Fact]
	public void StartLoadsGameOrGameNight()
	{
		load("Menue");
		Host.Click("Start");
		Assert.Equal("Game", Application.loadedLevelName);
		load("Menue");
		PlayerPrefs.SetInt("DayNight", 1);
		Host.Click("Start");
		Assert.Equal("GameNight", Application.loadedLevelName);
	}

	[Fact]
	public void SoundSwitchesTextPrefAndMusic()
	{
		load("Menue");
		Assert.Equal("- Sound is off", text("Sound"));
		Assert.False(music.isPlaying);
		Host.Click("Sound");
		Assert.Equal("- Sound is on", text("Sound"));
		Assert.True(music.isPlaying);
		Host.Click("Sound");
		Assert.Equal("- Sound is off", text("Sound"));
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.False(music.isPlaying);
		PlayerPrefs.SetInt("Sound", 1);
		Host.Load("Menue");
		Assert.Equal("- Sound is on", text("Sound"));
		Assert.True(music.isPlaying);
		Host.Load("Game");
		Assert.True(music.isPlaying);
		PlayerPrefs.SetInt("Sound", 0);
		Host.Load("Game");
		var gameMusic = music;
		Assert.False(gameMusic.isPlaying);
		PlayerPrefs.SetInt("Sound", 1);
		Host.Wait(8); // an enemy reaches the goal with the sound on
		Assert.True(gameMusic.isPlaying);
	}

	[Fact]
	public void DayNightSwitchesAndShows()
	{
		load("Menue");
		Assert.Equal("(Day)", text("DayNight"));
		Host.Click("DayNight");
		Assert.Equal("(Night)", text("DayNight"));
		Host.Load("Menue");
		Assert.Equal("(Night)", text("DayNight"));
		Host.Click("DayNight");
		Assert.Equal("(Day)", text("DayNight"));
		Assert.Equal(0, PlayerPrefs.GetInt("DayNight"));
	}

	[Fact]
	public void HowToTurnsToTheBoardAndBack()
	{
		load("Menue");
		var enemy = find("DemoEnemy").transform;
		var start = enemy.position;
		Host.Click("HowTo");
		Host.Wait(2);
		Assert.True(facing(camera, find("HowToBoard").transform.position));
		Assert.NotEqual(start, enemy.position);
		Assert.Equal(enemy, find("Detector").GetComponent<SmoothLookAt>().target);
		Host.Click("Back");
		Host.Wait(2);
		Assert.True(facing(camera, find("MenueBoard").transform.position));
	}

	[Fact]
	public void MenueFromGameOver()
	{
		load("GameOver");
		Host.Click("Menue");
		Assert.Equal("Menue", Application.loadedLevelName);
	}

	[Fact]
	public void NewGameStartsAtZero()
	{
		PlayerPrefs.SetInt("ScorePlay", 40);
		Host.Load("Game");
		Assert.Equal(0, PlayerPrefs.GetInt("ScorePlay"));
	}

	[Fact]
	public void ShootCostsFivePointsNeverBelowZeroAndShakes()
	{
		load("Game");
		var start = camera.position;
		// Seven points pay for one shot and leave 2; the third shot, at 2, floors the score at 0
		// instead of going negative.
		PlayerPrefs.SetInt("ScorePlay", 7);
		Host.Click("Shoot");
		Assert.Equal(1, count("Bomb(Clone)"));
		Assert.Equal(1, count("Emission(Clone)"));
		Assert.Equal(2, PlayerPrefs.GetInt("ScorePlay"));
		Assert.NotEqual(start, camera.position);
		Host.Click("Shoot"); // during the shake: nothing
		Assert.Equal(1, count("Bomb(Clone)"));
		// 0.1 seconds is five frames, after which the shake is over and the camera is back at its
		// start.
		Host.Wait(0.1f);
		Assert.Equal(start, camera.position);
		Host.Click("Shoot");
		Assert.Equal(2, count("Bomb(Clone)"));
		Assert.Equal(0, PlayerPrefs.GetInt("ScorePlay"));
	}

	[Fact]
	public void FollowTheBombAndTurnTheCamera()
	{
		load("Game");
		var start = camera.position;
		Host.Click("Follow"); // no bomb yet: the camera only comes back
		Assert.False(following);
		Assert.Equal(start, camera.position);
		Host.Drag(30, 10);
		// A drag of 30, 10 turns the view by 30 degrees of yaw and 10 of pitch, checked to three
		// decimals.
		Assert.Equal(30, yaw(camera.forward), 3);
		Assert.Equal(10, pitch(camera.forward), 3);
		Host.Click("Shoot");
		var bomb = find("Bomb(Clone)");
		Assert.True(along(bomb.transform.forward, find("LookAt").transform.position - find("BombStart").transform.position));
		Host.Click("Follow");
		Assert.True(following);
		Assert.False(bomb.renderer.enabled);
		Host.Wait(0.5f);
		Assert.Equal(10, Vector3.Distance(camera.position, bomb.transform.position), 1);
		Host.Click("Follow");
		Assert.True(bomb.renderer.enabled);
		Assert.Equal(start, camera.position);
	}

	[Fact]
	public void BombExplodesAfter35Seconds()
	{
		load("Game");
		// With the spawner off no enemy comes, so the bomb meets nothing and can only explode when
		// its time runs out.
		find("EnemySpawner").SetActive(false);
		var start = camera.position;
		Host.Click("Shoot");
		Host.Click("Follow");
		// 34.9 and then 0.2 more seconds put the two checks on either side of 35.
		Host.Wait(34.9f);
		Assert.Equal(1, count("Bomb(Clone)"));
		Host.Wait(0.2f);
		Assert.Equal(0, count("Bomb(Clone)"));
		Assert.Equal(1, count("Explosion(Clone)"));
		Assert.Equal(start, camera.position);
		Host.Click("Shoot");
		Host.Click("Follow");
		Assert.True(following);
	}

	[Fact]
	public void EnemyWavesFromAllSidesEachFasterWithTheDetectorForFive()
	{
		load("Game");
		var detector = find("Detector");
		float speed = 0;
		for (int i = 1; i <= 6; i++)
		{
			var enemy = launchedEnemy();
			Vector3 p = enemy.transform.position - camera.position;
			Assert.InRange(new Vector3(p.x, 0, p.z).magnitude, 3450, 3500);
			Assert.True(facing(enemy.transform, find("Goal").transform.position));
			Assert.True(enemy.GetComponent<Rigidbody>().velocity.magnitude > speed);
			speed = enemy.GetComponent<Rigidbody>().velocity.magnitude;
			// Eleven frames give the detector time to turn toward the new enemy before it is
			// checked.
			Host.Wait(0.22f);
			Assert.Equal(i <= 5, detector.activeSelf);
			Assert.True(i > 5 || facing(detector.transform, enemy.transform.position));
			shootDown(enemy);
		}
	}

	[Fact]
	public void ShotDownEnemyScoresItsDistanceFromTheGoal()
	{
		load("Game");
		var enemy = launchedEnemy();
		var clip = enemy.GetComponent<AudioSource>().clip;
		shootDown(enemy, true);
		Assert.Contains(GameObject.all, g => g.GetComponent<AudioSource>() is { isPlaying: true } a && a.clip == clip);
		Assert.Equal(2, count("Explosion(Clone)"));
		Assert.Equal(0, count("Bomb(Clone)"));
		Assert.False(following);
		// The score began at 0 and the shot's 5 points floored there, so it now holds just the
		// truncated distance from the downed enemy to Goal.
		int distance = (int)Vector3.Distance(enemy.transform.position, find("Goal").transform.position);
		Assert.Equal(distance, PlayerPrefs.GetInt("ScorePlay"));
	}

	[Fact]
	public void EnemyAtTheGoalEndsTheGameScoringNothingAndSilentWhenSoundIsOff()
	{
		load("Game");
		var gameMusic = music;
		// The 3 survives to GameOver because an enemy reaching the goal adds nothing.
		PlayerPrefs.SetInt("ScorePlay", 3);
		Host.Wait(8);
		Assert.Equal("GameOver", Application.loadedLevelName);
		Assert.Equal("Your reached score: 3", text("Score"));
		Assert.False(gameMusic.isPlaying);
	}

	[Fact]
	public void ScoresWhilePlayingAtGameOverAndBest()
	{
		load("Game");
		PlayerPrefs.SetInt("ScorePlay", 30);
		Host.Wait(Time.deltaTime);
		Assert.Equal("Score: 30", text("Score"));
		// A stored best of 20 is raised to the 30 just played, while a best of 50 stays, so
		// GameOver keeps the larger of the two.
		PlayerPrefs.SetInt("Score", 20);
		Host.Load("GameOver");
		Assert.Equal("Your reached score: 30", text("Score"));
		Assert.Equal(30, PlayerPrefs.GetInt("Score"));
		PlayerPrefs.SetInt("Score", 50);
		Host.Load("GameOver");
		Assert.Equal(50, PlayerPrefs.GetInt("Score"));
		Host.Click("Menue");
		Assert.Equal("Your best score: 50", text("Score"));
	}
}
