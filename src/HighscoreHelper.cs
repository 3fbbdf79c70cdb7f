/*
 * Accumulates a fractional run score, reports it rounded to an int, and saves it as the high score
 * only when it is strictly higher.
 */
using UnityEngine;

public static class HighscoreHelper
{
	private static float totalScore = 0;
	
	public static void ResetScore()
	{
		totalScore = 0;
		// Also restores normal game speed.
		Time.timeScale = 1f;
	}
	
	public static void AddPoints(float points)
	{
		totalScore += points;
	}
	
	public static int TotalScore
	{
		get { return (int)Mathf.Round(totalScore); }
	}
	
	public static int HighestScore
	{
		get { return PlayerPrefsHelper.GetInt("highscore"); }
	}
	
	public static void SubmitHighscore(int score)
	{
		if(score > HighestScore)
		{
			PlayerPrefsHelper.SetInt("highscore", score);
		}
	}
}
