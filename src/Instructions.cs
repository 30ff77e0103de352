/*
 * Shows instruction lines in a GUIText with a typewriter effect. The GUIText and the typing flag
 * are static, so pickup scripts can start TypeText on their own objects and still write into this
 * one. Awake chooses the opening message from the saved "SIDEA" progress value, which those
 * pickups raise.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;


[System.Serializable]
public class Instructions : MonoBehaviour
{
	public bool sideA = true;
	[System.NonSerialized]
	public static GUIText myGuiText;
	public bool debugText;
	[System.NonSerialized]
	public static bool stopTyping;
	[System.NonSerialized]
	public static string[] texts =
		new string[]
		{
			"",
			"RIGHT CLICK MOUSE MOVE - LOOK AROUND",
			"ROTATE - MOUSE / ARROWS",
			"POINT - LEFT CLICK / SPACE",
			"LOCK AND DRAG - RIGHT CLICK / ENTER",
			"SIDEA COMPLETE - ESC TO NAVIGATION",
			"MOVE - [W] [A] [S] [D]",
			"NAME YOUR STAR",
			"DEBUG MODE ACTIVE!!!",
			"ESC AGAIN - EXIT TO NAVIGATION"
		};
	[System.NonSerialized]
	public static float letterPause = 0.01F;
	[System.NonSerialized]
	private static string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

	public virtual void  Awake()
	{
		myGuiText = gameObject.GetComponent<GUIText>();
		// Font scales with screen height, for example 900 px gives size 20.
		myGuiText.fontSize = Screen.height / 45;
		if (sideA)
		{
			// Progress above 6 without a reprisal types entry 5; progress below 1 types entry 6;
			// anything else starts blank.
			if (PlayerPrefs.GetInt( "SIDEA", 0 ) > 6 && !PlanetData.sideAReprisal)
			{
				StartCoroutine_Auto( TypeText( 5 ) );
			}
			else
			{
				if (PlayerPrefs.GetInt( "SIDEA", 0 ) < 1)
				{
					StartCoroutine_Auto( TypeText( 6 ) );
				}
				else
				{
					myGuiText.text = "";
				}
			}
		}
		else
		{
			myGuiText.text = "";
		}
	}

	public virtual void  Update()
	{
		// Editor-only replay of entry 2. The flag is cleared, so each inspector toggle types it
		// once.
		if (debugText && Application.isEditor)
		{
			debugText = false;
			StartCoroutine_Auto( TypeText( 2 ) );
		}
	}

	public static IEnumerator TypeText( int  textIndex )
	{
		// Raising the flag and waiting one letterPause lets a coroutine already typing see it at
		// its next step and quit before this one clears it, so two texts do not interleave.
		stopTyping = true;
		yield return new WaitForSeconds( letterPause );
		stopTyping = false;
		
		myGuiText.text = "";
		char[] characters = texts[textIndex].ToCharArray();
		for (int letter = 0; letter < characters.Length; letter++)
		{
			// STOP TYPING IF INTERRUPTED
			if (stopTyping)
			{
				yield break;
			}
			// CHARACTER INSERTION AND SHIFT
			if (myGuiText.text.Length > 0)
			{
				myGuiText.text = myGuiText.text.Substring( 0, myGuiText.text.Length - 1 );
				myGuiText.text = myGuiText.text + characters[letter];
			}
			else
			{
				myGuiText.text = myGuiText.text + characters[letter];
			}
			myGuiText.text += RandomLetter();
			yield return new WaitForSeconds( letterPause );
		}
		// REMOVE LAST RANDOM CHARACTER
		if (myGuiText.text.Length > 0)
		{
			myGuiText.text = myGuiText.text.Substring( 0, myGuiText.text.Length - 1 );
		}
	}

	public static char RandomLetter()
	{
		// The int Range excludes its maximum, so the index is 0 to 25.
		return letters[Random.Range( 0, letters.Length )];
	}

	public virtual void  Main()
	{
	}
}
