/*
 * Drives the program from boot through the start menu with text commands, then checks what it
 * prints and which panels, buttons and preferences result. Each test gets a fresh engine,
 * preferences file and random seed from GameTest. It boots, runs frames with "run n", and then
 * clicks buttons by name or presses keys. Printed lines are read back with Said, which also
 * empties the buffer, so calling it just before an action limits the next check to that action's
 * output.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Two screen sizes, each paired with the banner line the program should print for it; the
	/// whole string is compared, so both the size name and the coordinates must match.
	/// </summary>
	[Theory]
	[InlineData(800, 480, "admob: banner BANNER at 240, 430")]
	[InlineData(1280, 800, "admob: banner IAB_LEADERBOARD at 276, 710")]
	public void StartUpSetsUpTheDeviceThenShowsTheMenu(int width, int height, string banner)
	{
		Screen.width = width;
		Screen.height = height;
		Boot();
		Do("run 2");
		string said = Said();
		// WWW prints each request before sending it, so these lines appear even though the default
		// tracker is a closed port.
		Assert.Contains("Device/registerdevice/", said);
		Assert.Contains("Session/startsession/", said);
		Assert.Equal("v1.3.0", PlayerPrefs.GetString("Version"));
		Assert.Equal(0, Screen.sleepTimeout);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.Contains("facebook: init", said);
		Assert.Contains("admob: init", said);
		Assert.Contains(banner, said);
		Assert.Contains("level loaded: StartMenu", said);
		Assert.Contains("play: MenuMusic", said);
	}

	[Fact]
	public void MenuButtonsAndKeysLeadThroughThePanelsIntoTheGame()
	{
		Boot();
		Do("run 2", "click CreditsButton");
		Assert.Equal("CreditsPanel", Panel);
		// Escape leaves the credits panel, and Return below leaves the comic panel; both go back
		// to the main menu.
		Do("press Escape");
		Assert.Equal("MainMenuPanel", Panel);
		Do("click CreditsButton", "click CreditsCloseButton");
		Assert.Equal("MainMenuPanel", Panel);
		Do("click StartButton");
		Assert.Equal("ComicPanel", Panel);
		Do("press Return");
		Assert.Equal("MainMenuPanel", Panel);
		Do("click StartButton");
		// Empties the output so the checks below see only what the Play click prints.
		Said();
		Do("click PlayButton");
		string said = Said();
		Assert.Contains("admob: banner hidden", said);
		Assert.Contains("panel: LoadingPanel", said);
		Assert.Contains("level loaded: Main", said);
	}

	[Fact]
	public void QuitEndsTheProgram()
	{
		Boot();
		Do("run 2", "click QuitButton");
		// Application.Quit sets this flag after sending OnApplicationQuit to every object.
		Assert.True(Engine.Quitting);
	}

	[Fact]
	public void SoundToggleMatchesTheStateAndSilencesClipsAndMusicInBothLevels()
	{
		Boot();
		Do("run 2");
		Assert.True(Find("SoundOnButton").active);
		// GameObject.Find skips inactive objects, so null means that no active object has this
		// name.
		Assert.Null(Find("SoundOffButton"));
		Do("click SoundOnButton");
		Assert.Contains("stop: MenuMusic", Said());
		Assert.Null(Find("SoundOnButton"));
		Do("click StartButton", "click PlayButton", "run 1");
		string silent = Said();
		// Nothing is played while muted, across the level load into Main as well.
		Assert.DoesNotContain("sound:", silent);
		Assert.DoesNotContain("play:", silent);
		Do("click PauseButton", "run 1");
		// The pause menu shows the toggle in its off state, so the setting made in the menu level
		// has carried over.
		Assert.True(Find("SoundOffButton").active);
		Assert.Null(Find("SoundOnButton"));
		Do("click SoundOffButton");
		Assert.Contains("play: GameMusic", Said());
		Assert.True(Find("SoundOnButton").active);
	}

	[Fact]
	public void SlideOutGamepadMovesTheHighlightPastHiddenButtonsAndFiresIt()
	{
		SystemInfo.deviceModel = "Sony Ericsson R800i";
		Boot();
		Do("run 5");
		Assert.DoesNotContain("exception", Said());
		Do("slide open", "run 2");
		UIButton start = Find("StartButton").GetComponent<UIButton>();
		Assert.Equal(UIButton.CONTROL_STATE.ACTIVE, start.controlState);
		// Three Down presses move the highlight from Start to Facebook.
		Do("press DownArrow", "press DownArrow", "press DownArrow");
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, start.controlState);
		UIButton facebook = Find("FacebookButton").GetComponent<UIButton>();
		Assert.Equal(UIButton.CONTROL_STATE.ACTIVE, facebook.controlState);
		Said();
		// A key name that is not a KeyCode, checked through the string form of GetKeyDown.
		Do("press joystick button 0");
		Assert.Contains("facebook: post dialog", Said());
		Do("slide closed", "run 2");
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, facebook.controlState);
	}

	[Fact]
	public void FacebookFromTheMenuSharesTheHighscore()
	{
		// Stored before boot, so the program reads it from the preferences file.
		PlayerPrefs.SetInt("highscore", 321);
		Boot();
		Do("run 2", "click FacebookButton");
		string said = Said();
		Assert.Contains("facebook: post dialog \"Ha! My highscore in ", said);
		Assert.Contains(" is 321! Beat THAT!\"", said);
	}

	[Fact]
	public void AnchorsMoveToTheEdgesOfAWideScreen()
	{
		Screen.width = 1280;
		Screen.height = 720;
		StartGame();
		Assert.Equal(0.925f, Find("HUDAnchor").transform.position.x, 3);
		Assert.Equal(0.5625f, Find("HUDAnchor").transform.localScale.x, 3);
		Do("click PauseButton", "click IngameMenuButton", "run 1");
		// The last argument is the number of decimal places compared, so any value that rounds to
		// -570.7 passes.
		Assert.Equal(-570.67f, Find("AnchorLeft").transform.position.x, 1);
		Assert.Equal(570.67f, Find("AnchorRight").transform.position.x, 1);
	}

	[Fact]
	public void TextureSpriteTakesTheFirstFrameOfItsNormalState()
	{
		Boot();
		Do("run 3");
		UITextureSprite logo = Find("Logo").GetComponent<UITextureSprite>();
		// Only two corners of the first frame are checked.
		Assert.Equal(1f, logo.frameInfo.topLeft.y);
		Assert.Equal(0.5f, logo.frameInfo.bottomRight.x);
	}
}
