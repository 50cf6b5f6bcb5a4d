// Stand-in for Unity-SocialConnector's SocialConnector (the share sheet plug-in), written from the game's calls.
using UnityEngine;

public class SocialConnector
{
	// prints what the share sheet would offer
	public static void Share(string text, string url, string textureUrl)
	{
		EngineHost.Print("share: " + text + " " + url + " " + textureUrl);
	}
}
