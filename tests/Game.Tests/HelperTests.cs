/*
 * Checks two helpers: the stored highscore keeps the larger of two submissions, and the list
 * shuffle reorders items without losing or repeating any.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HelperTests : GameTest
{
	[Fact]
	public void SubmitHighscoreKeepsTheHigherScoreAcrossAReloadOfThePrefsFile()
	{
		HighscoreHelper.SubmitHighscore(40);
		HighscoreHelper.SubmitHighscore(25);
		// Assigning the file name again drops the cached values, so the score below is read back
		// from disk.
		PlayerPrefs.FileName = Prefs;
		Assert.Equal(40, HighscoreHelper.HighestScore);
	}

	[Fact]
	public void RandomizeShufflesAndKeepsEveryItem()
	{
		List<int> items = Enumerable.Range(0, 20).ToList();
		ObstacleFactory.Randomize(items);
		Assert.NotEqual(Enumerable.Range(0, 20), items);
		Assert.Equal(Enumerable.Range(0, 20), items.OrderBy(i => i));
	}
}
