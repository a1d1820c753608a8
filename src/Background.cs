/*
 * Sets this object's sprite to "background" from the collection of the current skin. ChangeSprite
 * can be called again after a skin change.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
	private tk2dBaseSprite _sprite;

	void Awake(){
		_sprite = GetComponent<tk2dBaseSprite> ();
	}

	void Start(){
		ChangeSprite ();
	}

	public void ChangeSprite(){
		_sprite.SetSprite (SpriteColls.Instance.spriteColls [AppData.Instance.currentSkin], "background");
	}
}
