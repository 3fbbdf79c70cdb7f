/*
 * Drives whole game sessions frame by frame through the GameTest helpers and checks the play
 * rules: steering, obstacle spawning, scoring, power-ups, pause, game over and scenery. Each test
 * starts with StartGame, feeds input to Do as text commands, steps the engine and reads state back
 * from scene objects, from static values on HighscoreHelper and ObstacleFactory, and from the text
 * returned by Said.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	[Fact]
	public void TiltSteersWithTheSlideClosedAndArrowKeysWithItOpen()
	{
		// The device model is set before StartGame, because the slide commands below only make
		// sense for a phone that has a slide.
		SystemInfo.deviceModel = "Sony Ericsson R800i";
		StartGame();
		Do("tilt 0 -0.5 0", "run 15");
		// A tilt of -0.5 on y for 15 frames must turn the heading to about 310 degrees.
		Assert.InRange(Character.eulerAngles.y, 309, 311);
		Do("slide open", "run 15");
		float heading = Character.eulerAngles.y;
		// With the slide open the tilt no longer steers, so the heading stays close to where the
		// tilt left it.
		Assert.InRange(heading, 306, 311);
		Do("hold LeftArrow", "run 15", "release LeftArrow");
		// Adding 360 and taking the remainder wraps the turn across zero: for a heading of 310
		// that ends at 350, the turn is (350 - 310 + 360) % 360 = 40.
		Assert.InRange((Character.eulerAngles.y - heading + 360) % 360, 20, 120);
	}

	[Fact]
	public void RingsOfAllFourSpawnTypesRiseAndScenariosChangeWithASpeedRamp()
	{
		StartGame();
		StepAside();
		ObstacleFactory factory = Find("Obstacle Spawner").GetComponent<ObstacleFactory>();
		float cameraY = Camera.main.transform.position.y;
		var types = new HashSet<Spawntype>();
		var speeds = new HashSet<float>();
		// The start value lies below any real obstacle height, so the check against 0 only passes
		// if some active obstacle actually rose that far.
		float highest = -28;
		// The loop stops as soon as all four spawn types have been seen, with 3000 frames as the
		// limit.
		for (int frame = 0; frame < 3000 && types.Count < 4; frame++)
		{
			Engine.Step();
			types.Add(factory.CurrentScenario.Type);
			speeds.Add(ObstacleFactory.GlobalSpeed);
			for (int i = 0; i < factory.transform.childCount; i++)
			{
				Transform obstacle = factory.transform.GetChild(i);
				// Pooled obstacles stay as children while inactive, so only active ones count
				// towards the height.
				highest = obstacle.gameObject.active ? Math.Max(highest, obstacle.position.y) : highest;
			}
		}
		Assert.Equal(4, types.Count);
		Assert.InRange(highest, 0, cameraY + 1);
		// The speed ramp must reach about 11 at some point during the loop.
		Assert.Contains(speeds, s => s > 10.5f && s < 11.5f);
		string said = Said();
		Assert.Contains("sound: Intermezzo", said);
		Assert.Contains("sound: Woosh", said);
		Assert.DoesNotContain("stack size", said);
	}

	[Fact]
	public void APoolOfPartBatchesWrapsToTheSecondBatchAndPlaysOn()
	{
		StartGame();
		StepAside();
		ObstacleFactory factory = Find("Obstacle Spawner").GetComponent<ObstacleFactory>();
		// The pool gets its first two scenarios appended again, so the run has to wrap past the
		// end of the pool and go on.
		factory.ScenarioPool = factory.ScenarioPool.Concat(factory.ScenarioPool.Take(2)).ToArray();
		int changes = 0;
		for (int frame = 0; frame < 6000 && changes < 9; frame++)
		{
			Engine.Step();
			// Each frame adds the Intermezzo sounds said since the previous call, one for each
			// scenario change.
			changes += Regex.Matches(Said(), "sound: Intermezzo").Count;
		}
		Assert.Equal(9, changes);
	}

	[Fact]
	public void StarsScoreAndHitObstaclesPlayTheirFeedbackThenGoBackToThePool()
	{
		StartGame();
		int before = HighscoreHelper.TotalScore;
		GameObject star = Hit(ObjectType.SmallStar);
		// The range leaves room for one distance point scored during the frames of the hit.
		Assert.InRange(HighscoreHelper.TotalScore - before, 10, 11);
		Assert.True(star.transform.FindChild("Feedback").gameObject.active);
		Assert.False(star.transform.FindChild("Model").gameObject.active);
		before = HighscoreHelper.TotalScore;
		Hit(ObjectType.BigStar);
		Assert.InRange(HighscoreHelper.TotalScore - before, 100, 101);
		Assert.Contains("sound: BigStar", Said());
		// After 35 frames the star's feedback is over and the whole object is inactive again, back
		// in the pool.
		Do("run 35");
		Assert.False(star.active);
	}

	[Fact]
	public void HelmetTakesOneBladeHitWithACrashSound()
	{
		StartGame();
		Hit(ObjectType.Helmet);
		// The result is discarded so that the crash-sound check below sees only what follows the
		// blade hit.
		Said();
		Hit(ObjectType.NormalBlade);
		Assert.Contains("sound: HelmetCrash", Said());
		// Still on the HUD means the helmet took the hit; the next blade then ends the run.
		Assert.Equal("HUDPanel", Panel);
		Hit(ObjectType.SpecialBlade);
		Assert.Equal("GameOverMenuPanel", Panel);
	}

	[Fact]
	public void RocketRaisesSpeedAndScoreRateForItsTimeThenBothGoBack()
	{
		StartGame();
		StepAside();
		Do("run 90");
		Hit(ObjectType.SpeedUp);
		Assert.Contains("play: Jetpack", Said());
		Do("run 40");
		Assert.Equal(2f, ObstacleFactory.SpeedMultiplier);
		// With the multiplier at 2, the score over one second divided by the speed must be about
		// 3.
		Assert.InRange(PointsPerSecond() / ObstacleFactory.GlobalSpeed, 2.8f, 3.2f);
		Do("run 100");
		// After 100 more frames the rocket has run out and both values are back to normal.
		Assert.Equal(1f, ObstacleFactory.SpeedMultiplier);
		Assert.Contains("stop: Jetpack", Said());
		Assert.InRange(PointsPerSecond() / ObstacleFactory.GlobalSpeed, 0.8f, 1.2f);
	}

	/// <summary>The points the character makes in the next second.</summary>
	static float PointsPerSecond()
	{
		// The score gained over 30 frames, taken as one second of play.
		int before = HighscoreHelper.TotalScore;
		Engine.Run(30);
		return HighscoreHelper.TotalScore - before;
	}

	[Fact]
	public void ScoreGrowsWithDistanceInTheHudAndTheHighscoreSurvivesARestart()
	{
		StartGame();
		GUIText hud = Find("ScoreText").GetComponent<GUIText>();
		Do("run 90");
		int score = HighscoreHelper.TotalScore;
		Assert.InRange(score, 14, 16);
		Do("click PauseButton", "run 1");
		Assert.Equal(HighscoreHelper.TotalScore.ToString(), hud.text);
		Do("click ResumeButton");
		Hit(ObjectType.NormalBlade);
		int highscore = HighscoreHelper.TotalScore;
		// The engine is reset and started again on the same prefs file, so the highscore can only
		// come from what was saved.
		Engine.Reset();
		PlayerPrefs.FileName = Prefs;
		Boot();
		Do("run 2");
		Assert.Equal(highscore, HighscoreHelper.HighestScore);
	}

	[Fact]
	public void PauseAndResumeByButtonAndByBackKey()
	{
		StartGame();
		Do("click PauseButton");
		Assert.Equal("IngameMenuPanel", Panel);
		Assert.Equal(0, Time.timeScale);
		Do("press Escape");
		Assert.Equal("HUDPanel", Panel);
		Assert.Equal(1, Time.timeScale);
		Do("press Escape");
		Assert.Equal("IngameMenuPanel", Panel);
		Do("click ResumeButton");
		Assert.Equal("HUDPanel", Panel);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void GameOverShowsTheScoresWithACrashThenPlayAgainOrGoToTheMenu()
	{
		// TxtHighscore must show this preset value after the crash.
		PlayerPrefs.SetInt("highscore", 7);
		StartGame();
		Do("run 60");
		Said();
		Hit(ObjectType.NormalBlade);
		Assert.Equal("GameOverMenuPanel", Panel);
		Assert.Contains("Gameplay/registergameplay/", Said());
		Assert.Equal(HighscoreHelper.TotalScore.ToString(), Find("TxtScore").GetComponent<TextMesh>().text);
		Assert.Equal("7", Find("TxtHighscore").GetComponent<TextMesh>().text);
		Do("run 20");
		Assert.Contains("sound: HelmetCrash", Said());
		Do("click PlayAgainButton", "run 30");
		// The Woosh sound must not play in the first 30 frames of a replayed run.
		Assert.DoesNotContain("sound: Woosh", Said());
		Assert.Equal("HUDPanel", Panel);
		Assert.True(Find("Character").active);
		Hit(ObjectType.NormalBlade);
		Do("click GameOverMenuButton", "run 1");
		// Going to the menu loads level 1.
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void SceneryFollowsTheSpeed()
	{
		StartGame();
		StepAside();
		Material fog = Find("BigCloud").transform.GetChild(0).renderer.material;
		Do("run 10");
		float fogAlpha = fog.GetColor("_FogColor").a;
		Assert.InRange(fogAlpha, 0.5f, 0.8f);
		Do("run 90");
		Assert.True(fog.GetColor("_FogColor").a < fogAlpha);
		Assert.Null(Find("HowToPlay"));
		Hit(ObjectType.SpeedUp);
		Do("tilt 0 0.5 0", "run 40");
		Assert.Equal(70f, Camera.main.fieldOfView, 3);
		Assert.Equal(0.5f, Find("FallingCharacter").transform.GetChild(0).animation["Take 001"].normalizedTime, 3);
		Material tube = Find("Tube").renderer.material;
		Assert.True(tube.GetTextureOffset("_MainTex").y < 0);
		Assert.Equal(0.5f, tube.color.r, 3);
		// The backdrop's heading must trail the character's by 1 to 30 degrees, wrapped across
		// zero as in the steering test.
		float behind = (Character.eulerAngles.y - Find("Backdrop").transform.eulerAngles.y + 360) % 360;
		Assert.InRange(behind, 1, 30);
		Assert.True(Find("Cloud 0").transform.position.y > -30);
		Assert.Null(Find("BigCloud"));
	}

	[Fact]
	public void FacebookAfterGameOverSharesTheScoreOfTheRunJustEnded()
	{
		StartGame();
		StepAside();
		Do("run 60");
		Hit(ObjectType.NormalBlade);
		int score = HighscoreHelper.TotalScore;
		Assert.True(score > 0);
		Do("click FacebookButton");
		string said = Said();
		Assert.Contains("\"Ha! I just scored " + score + " in ", said);
		Assert.Contains("! Beat THAT!\"", said);
	}

	[Fact]
	public void TheMenuAndARunStartedAfterPauseAndMenuHaveTimeRunningAndAScoreFromZero()
	{
		StartGame();
		// Pausing sets the time scale to 0, so the way through the menu must put it back to 1.
		Do("run 60", "click PauseButton", "click IngameMenuButton", "run 1");
		Assert.Equal(1, Time.timeScale);
		Do("click StartButton", "click PlayButton", "run 1");
		Assert.Equal(1, Time.timeScale);
		// The new run starts counting from zero, with room for the point of its first frame.
		Assert.InRange(HighscoreHelper.TotalScore, 0, 1);
	}

	[Fact]
	public void ARocketLostToABladeTakesItsScoreRateWithIt()
	{
		StartGame();
		StepAside();
		Do("run 90");
		Hit(ObjectType.SpeedUp);
		Do("run 40");
		Hit(ObjectType.NormalBlade);
		Assert.Equal("HUDPanel", Panel);
		// The blade takes the rocket away instead of the run: the HUD stays up and the multiplier
		// returns to 1.
		Assert.Equal(1f, ObstacleFactory.SpeedMultiplier);
		Assert.InRange(PointsPerSecond() / ObstacleFactory.GlobalSpeed, 0.8f, 1.2f);
	}
}
