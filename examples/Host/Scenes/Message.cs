// The MESSAGE scene: the typed message between the game's parts, and the credits.
using UnityEngine;

public static partial class Scenes
{
	public static void BuildMESSAGE()
	{
		Make("SaveOnQuit", null, typeof(SaveOnQuit));
		var message = Make("Message", null, typeof(GUIText), typeof(MessageLoadLevel)).GetComponent<MessageLoadLevel>();
		message.myGuiText = message.GetComponent<GUIText>();
		message.creditsMusic = Audio("Credits Music", message.transform, "credits music", 300, false, false);
	}
}
