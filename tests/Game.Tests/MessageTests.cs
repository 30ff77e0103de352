/*
 * Tests the message scene, which types each message out, waits, then loads the next scene or the
 * menu. The message shown is chosen by setting MessageLoadLevel.messageType before loading. The
 * tests run timed waits and space presses and check the text through Show() and the scene loaded.
 * The end of side B plays a dedication and credits entries, and a key skips to the next entry. The
 * credits end in the thanks, the menu and side A progress 8.
 */
using UnityEngine;
using Xunit;

public class MessageTests : GameTest
{
	/// <summary>
	/// The message type must be set before loading, because the scene reads it when it starts.
	/// </summary>
	static void LoadMessage(MessageEnum type) { MessageLoadLevel.messageType = type; Load("MESSAGE"); }

	/// <summary>
	/// Presses space every 0.7 seconds, at most 60 times, until the text appears; the test's next
	/// assert fails if it never does.
	/// </summary>
	static void KeyUntilShown(string text) { for (int i = 0; i < 60 && !Show().Contains(text); i++) Run("key space", "wait 0.7"); }

	[Fact]
	public void StartNewGameTypesTheFirstMessageThenLoadsNavigationAfterWaitTime()
	{
		UseServer();
		Load("MMEP_MENU");
		// Starts a new game from the menu, whose first stop is the message scene.
		Run("wait 1", "gui 0_1_newgame", "gui 1_0_start", "wait 1.1");
		Assert.Equal("MESSAGE", Application.loadedLevelName);
		Assert.False(AudioListener.pause);
		Run("wait 3");
		Assert.Contains("I am slowly learning to travel in space.\nTime is a meaningless variable", Show());
		Run("wait 5.6");
		Assert.Contains("I need to stay calm.", Show());
		// At 10.1 seconds the scene is still loaded; by 10.6 seconds navigation has loaded.
		Run("wait 1");
		Assert.Equal("MESSAGE", Application.loadedLevelName);
		Run("wait 0.5");
		Assert.Equal("NAVIGATION", Application.loadedLevelName);
	}

	[Fact]
	public void EndOfSideATypesTheHeadacheAndAKeyAfterHalfWaitTimeLoadsNavigation()
	{
		LoadMessage(MessageEnum.endSideA);
		Run("wait 2");
		Assert.Contains("I have a terrible headache.", Show());
		// A key at 4.8 seconds does not leave yet; one after 5 seconds does.
		Run("wait 2.8", "key space", "frames 2");
		Assert.Equal("MESSAGE", Application.loadedLevelName);
		Run("wait 0.2", "key space", "frames 1");
		Assert.Equal("NAVIGATION", Application.loadedLevelName);
	}

	[Fact]
	public void FoundItTypesItsMessageAndLoadsSideA()
	{
		LoadMessage(MessageEnum.foundMM);
		Run("wait 5.1");
		Assert.Contains("I have found it.\nI know what to do.\nMy work will soon be over.", Show());
		Run("key space", "frames 1");
		Assert.Equal("SIDEA", Application.loadedLevelName);
	}

	[Fact]
	public void CreditsFollowTheDedicationEntryByEntryAndAKeySkipsToTheNext()
	{
		LoadMessage(MessageEnum.endSideB);
		Run("wait 1.5");
		Assert.Contains("Dedicated to all space travelers", Show());
		Assert.True(StandIn.Find("Credits Music").GetComponent<AudioSource>().isPlaying);
		Run("wait 10");
		Assert.Contains("GUIText Message: \nMIRROR ", Show());
		Assert.Equal("MESSAGE", Application.loadedLevelName);
		Run("wait 4.5");
		Assert.Contains("a game by   \n SANTA ZALRATO", Show());
		Run("key space", "wait 1");
		Assert.Contains("ALAN FORSTE", Show());
	}

	[Fact]
	public void CreditsEndWithThanksThenTheMenuWithSideA8Saved()
	{
		UseServer();
		LoadMessage(MessageEnum.endSideB);
		Run("wait 5.1");
		// The five seconds let the dedication pass, then keys skip entries until the last entry
		// shows.
		KeyUntilShown("© 2013");
		Run("wait 5.3");
		Assert.Contains("Thank you for playing!", Show());
		Assert.Equal(8, PlayerPrefs.GetInt("SIDEA"));
		Assert.Equal("MESSAGE", Application.loadedLevelName);
		Run("wait 2.3");
		Assert.Equal("MMEP_MENU", Application.loadedLevelName);
	}

	[Fact]
	public void AKeyOnTheLastEntriesShowsTheThanksThenEndsTheCreditsInTheMenu()
	{
		UseServer();
		LoadMessage(MessageEnum.endSideB);
		Run("wait 5.1");
		KeyUntilShown("© 2013");
		// A key on the last entry brings the thanks at once; a further key leaves for the menu.
		Run("key space", "wait 1.5");
		Assert.Contains("Thank you for playing!", Show());
		Run("key space", "frames 1");
		Assert.Equal("MMEP_MENU", Application.loadedLevelName);
		Assert.Equal(8, PlayerPrefs.GetInt("SIDEA"));
	}
}
