using UnityEngine;

/// <summary>
/// A look for the pieces: whether a selected piece plays its rounding clip, and their tint.
/// </summary>
[System.Serializable]
public class Skin
{
	public bool haveRoundAnim;
	public Units units = new Units ();

	[System.Serializable]
	public class Units
	{
		public Color c;
	}
}
