/*
 * Holds per-skin sprite collections and animation libraries. Other code indexes them by
 * AppData.Instance.currentSkin through the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteColls : MonoBehaviour
{

	public static SpriteColls Instance;
	public List<tk2dSpriteCollectionData> spriteColls;
	public List<tk2dSpriteAnimation> animations;

	void Awake () {
		Instance = this;
	}
}
