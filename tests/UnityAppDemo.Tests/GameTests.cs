using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job played through example's levels and actions, as a player would.
public class GameTests
{
	static GameObject find(string name) => GameObject.Find(name);
	static string text(string name) => find(name).GetComponent<TextMesh>().text;
	static Transform camera => Camera.main.transform;
	static MouseOrbitTalsalio orbit => find("Camera").GetComponent<MouseOrbitTalsalio>();
	static int count(string name) => GameObject.all.FindAll(g => g.name == name).Count;
	static float yaw(Vector3 a) => MathF.Atan2(a.x, a.z) * 180 / MathF.PI;
	static float pitch(Vector3 a) => MathF.Asin(a.y / a.magnitude) * 180 / MathF.PI;
	static float facing(Transform t, Vector3 p) => System.Numerics.Vector3.Dot(t.forward, System.Numerics.Vector3.Normalize(p - t.position));

	static void load(string level, int sound = 0)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Sound", sound);
		Host.Load(level);
	}

	static GameObject launchedEnemy()
	{
		GameObject enemy;
		while (!(enemy = find("Enemy(Clone)")) || enemy.GetComponent<Rigidbody>().velocity.magnitude == 0) Host.Wait(0.02f);
		return enemy;
	}

	// Turns the camera with a drag so that a bomb meets the flying enemy, shoots and waits for the enemy's end.
	static void shootDown(GameObject enemy, bool follow = false)
	{
		Vector3 e = enemy.transform.position, v = enemy.GetComponent<Rigidbody>().velocity, c = camera.position;
		float lo = 0, hi = Vector3.Distance(e, find("Goal").transform.position) / v.magnitude;
		for (int i = 0; i < 40; i++)
		{
			float t = (lo + hi) / 2;
			if (Vector3.Distance(e + v * (t + 0.02f), c) > 800 * t) lo = t; else hi = t;
		}
		Vector3 d = e + v * (lo + 0.02f) - c, f = camera.forward;
		Host.Drag((yaw(d) - yaw(f) + 540) % 360 - 180, pitch(d) - pitch(f));
		Host.Click("Shoot");
		if (follow) Host.Click("Follow");
		while (enemy) Host.Wait(0.02f);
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
		load("Menue", 1);
		Assert.Equal("- Sound is on", text("Sound"));
		Assert.True(camera.GetComponent<AudioSource>().isPlaying);
		Host.Click("Sound");
		Assert.Equal("- Sound is off", text("Sound"));
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.False(camera.GetComponent<AudioSource>().isPlaying);
		Host.Click("Sound");
		Assert.Equal("- Sound is on", text("Sound"));
		Assert.True(camera.GetComponent<AudioSource>().isPlaying);

		Host.Load("Game");
		Assert.True(camera.GetComponent<AudioSource>().isPlaying);
		load("Game");
		var music = camera.GetComponent<AudioSource>();
		Assert.False(music.isPlaying);
		Host.Wait(8); // an enemy reaches the goal: no sound while it is off
		Assert.Equal("GameOver", Application.loadedLevelName);
		Assert.False(music.isPlaying);
		load("Game");
		music = camera.GetComponent<AudioSource>();
		PlayerPrefs.SetInt("Sound", 1);
		Host.Wait(8);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void DayNightSwitchesAndShows()
	{
		load("Menue");
		Assert.Equal("(Day)", text("DayNight"));
		Host.Click("DayNight");
		Assert.Equal("(Night)", text("DayNight"));
		Assert.Equal(1, PlayerPrefs.GetInt("DayNight"));
		Host.Click("DayNight");
		Assert.Equal("(Day)", text("DayNight"));
		Assert.Equal(0, PlayerPrefs.GetInt("DayNight"));
		PlayerPrefs.SetInt("DayNight", 1);
		Host.Load("Menue");
		Assert.Equal("(Night)", text("DayNight"));
	}

	[Fact]
	public void HowToTurnsToTheBoardAndBack()
	{
		load("Menue");
		var enemy = find("DemoEnemy").transform;
		var start = enemy.position;
		Host.Click("HowTo");
		Host.Wait(2);
		Assert.True(facing(camera, find("HowToBoard").transform.position) > 0.99f);
		Assert.NotEqual(start, enemy.position);
		Assert.Equal(enemy, find("Detector").GetComponent<SmoothLookAt>().target);
		Host.Click("Back");
		Host.Wait(2);
		Assert.True(facing(camera, find("MenueBoard").transform.position) > 0.99f);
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
		Assert.Equal("Score: 0", text("Score"));
	}

	[Fact]
	public void ShootCostsFivePointsNeverBelowZeroAndShakes()
	{
		load("Game");
		var start = camera.position;
		PlayerPrefs.SetInt("ScorePlay", 7);
		Host.Click("Shoot");
		Assert.Equal(1, count("Bomb(Clone)"));
		Assert.Equal(1, count("Emission(Clone)"));
		Assert.Equal(2, PlayerPrefs.GetInt("ScorePlay"));
		Assert.NotEqual(start, camera.position);
		Host.Click("Shoot"); // during the shake: nothing
		Assert.Equal(1, count("Bomb(Clone)"));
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
		Assert.False(orbit.bFollow);
		Assert.Equal(start, camera.position);
		Host.Drag(30, 10);
		Assert.Equal(30, yaw(camera.forward), 3);
		Assert.Equal(10, pitch(camera.forward), 3);
		Host.Click("Shoot");
		var bomb = find("Bomb(Clone)");
		Assert.True(Vector3.Distance(bomb.GetComponent<Rigidbody>().velocity * (1 / 800f), camera.forward) < 0.01f);
		Host.Click("Follow");
		Assert.True(orbit.bFollow);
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
		find("EnemySpawner").SetActive(false);
		var start = camera.position;
		Host.Click("Shoot");
		Host.Click("Follow");
		Host.Wait(34.9f);
		Assert.Equal(1, count("Bomb(Clone)"));
		Host.Wait(0.2f);
		Assert.Equal(0, count("Bomb(Clone)"));
		Assert.Equal(1, count("Explosion(Clone)"));
		Assert.Equal(start, camera.position);
		Host.Click("Shoot");
		Host.Click("Follow");
		Assert.True(orbit.bFollow);
	}

	[Fact]
	public void EnemyFliesFrom3500AtTheGoal()
	{
		load("Game");
		Host.Wait(0.22f);
		var enemy = find("Enemy(Clone)").transform;
		Vector3 p = enemy.position - camera.position;
		Assert.Equal(3500, new Vector3(p.x, 0, p.z).magnitude, 1);
		var v = launchedEnemy().GetComponent<Rigidbody>().velocity;
		Assert.Equal(600, v.magnitude, 1);
		Assert.True(facing(enemy, find("Goal").transform.position) > 0.999f);
		Host.Wait(0.22f);
		Assert.True(facing(find("Detector").transform, enemy.position) > 0.999f);
	}

	[Fact]
	public void EnemiesComeFasterAndTheDetectorIsOffAfterTheFifth()
	{
		load("Game");
		var detector = find("Detector");
		float speed = 0;
		for (int i = 1; i <= 6; i++)
		{
			var enemy = launchedEnemy();
			Assert.True(enemy.GetComponent<Rigidbody>().velocity.magnitude > speed);
			speed = enemy.GetComponent<Rigidbody>().velocity.magnitude;
			Host.Wait(0.22f);
			Assert.Equal(i <= 5, detector.activeSelf);
			shootDown(enemy);
			Assert.Equal("Game", Application.loadedLevelName);
		}
	}

	[Fact]
	public void ShotDownEnemyScoresItsDistanceFromTheGoal()
	{
		load("Game");
		var enemy = launchedEnemy();
		var sound = enemy.GetComponent<AudioSource>();
		shootDown(enemy, true);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.True(sound.isPlaying);
		Assert.Equal(2, count("Explosion(Clone)"));
		Assert.Equal(0, count("Bomb(Clone)"));
		Assert.False(orbit.bFollow);
		int distance = (int)Vector3.Distance(enemy.transform.position, find("Goal").transform.position);
		Assert.True(distance > 25);
		Assert.Equal(distance, PlayerPrefs.GetInt("ScorePlay"));
	}

	[Fact]
	public void EnemyAtTheGoalEndsTheGameAndScoresNothing()
	{
		load("Game");
		PlayerPrefs.SetInt("ScorePlay", 3);
		Host.Wait(8);
		Assert.Equal("GameOver", Application.loadedLevelName);
		Assert.Equal("Your reached score: 3", text("Score"));
	}

	[Fact]
	public void ScoresWhilePlayingAtGameOverAndBest()
	{
		load("Game");
		PlayerPrefs.SetInt("ScorePlay", 30);
		Host.Wait(0.02f);
		Assert.Equal("Score: 30", text("Score"));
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
