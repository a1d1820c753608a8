// Stand-in for 2D Toolkit (tk2d): sprites record what they show, the animator records its clip
// and reports it completed after a short clip time; collections and animations are blank
// placeholders for the skins' art.
using System;
using System.Collections;
using UnityEngine;

public class tk2dSpriteCollectionData : UnityEngine.Object { }
public class tk2dSpriteAnimation : UnityEngine.Object { }
public class tk2dSpriteAnimationClip { public string name; }

public class tk2dBaseSprite : MonoBehaviour
{
	public Vector3 scale;
	public Color color;
	public tk2dSpriteCollectionData Collection;
	public string spriteName;

	public void SetSprite(tk2dSpriteCollectionData collection, string name){
		Collection = collection;
		spriteName = name;
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dTextMesh : MonoBehaviour
{
	public string text;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public const float clipTime = 0.3f;
	public tk2dSpriteAnimation Library;
	public string clip;
	public event Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	public void Play(string name){
		Stop ();
		clip = name;
		StartCoroutine (Playing (new tk2dSpriteAnimationClip { name = name }));
	}

	public void Stop(){
		StopAllCoroutines ();
	}

	IEnumerator Playing(tk2dSpriteAnimationClip played){
		yield return new WaitForSeconds (clipTime);
		AnimationCompleted?.Invoke (this, played);
	}
}
