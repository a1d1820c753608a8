using UnityEngine;

public static class Utils
{
	/// <summary>
	/// Opens Twitter's share page with the text.
	/// </summary>
	public static void ShareOnTwitter(string text){
		Application.OpenURL ("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString (text));
	}
}
