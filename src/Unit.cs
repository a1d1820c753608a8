/*
 * Controls one board piece. PrepareToSpawn shows it small as a cell's preview, Spawn or Init
 * attaches it to the cell under its position and grows it, and Select, Move and Bang cover play. A
 * move shrinks the piece, jumps it to the path end and regrows it. The grow callback then calls
 * MoveFinished, which runs Spawner.SpawnTick unless the move failed. The selected and returning
 * flags carry this through the animation callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Unit : MonoBehaviour
{
	public CellType type;

	private tk2dBaseSprite _sprite;
	private tk2dSpriteAnimator _animatedSprite;
	private Vector3 tempPosition;
	private AnimTool _animTool;
	private bool selected;
	private bool returning;

	public float trailFrequency = 1;
	public GameObject dotPrefab;

	void Awake(){
		_sprite = GetComponent<tk2dSprite> ();
		_animatedSprite = GetComponent<tk2dSpriteAnimator> ();
		_animTool = GetComponent<AnimTool> ();
	}

	void Start(){
	}

	/// <summary>
	/// Finds the cell from the world position, with the row as the negated y and the column as x.
	/// It attaches there, and with firstLaunch grows from 0.25 to 0.9 scale.
	/// </summary>
	public void Init(CellType type, bool firstLaunch = false) {
		this.type = type;
		Spawner.Instance.grid [(int)transform.position.y*-1] [(int)transform.position.x].Attach(this);

		if (firstLaunch) {

			ChangeSprite (type);
			_animTool.Scale (new Vector3 (0.25f, 0.25f, 0.25f), new Vector3 (0.9f, 0.9f, 0.9f), ScalingAnimationCompleted);
		}
	}

	/// <summary>
	/// Registers the object as the cell's tempUnit at a quarter scale, so Spawner treats the cell
	/// as taken for new previews.
	/// </summary>
	public void PrepareToSpawn(CellType type){

		ChangeSprite (type);
		this.type = type;
		_sprite.scale = new Vector3 (0.25f, 0.25f, 0.25f);

		Spawner.Instance.grid [(int)transform.position.y*-1] [(int)transform.position.x].tempUnit = gameObject;
	}

	public void Spawn(){
		Spawner.Instance.grid [(int)transform.position.y*-1] [(int)transform.position.x].Attach(this);

		_animTool.Scale (new Vector3 (0.25f, 0.25f, 0.25f), new Vector3 (0.9f, 0.9f, 0.9f), ScalingAnimationCompleted);
	}

	public void Select(){
		selected = true;
		AppData.Instance.selectedUnit = this;
		AppData.Instance.currentTypeForTrail = type;
		StateMachine.Instance.currentState = State.Selected;

		if(AppData.Instance.skin.haveRoundAnim)
			_animatedSprite.Play (type.ToString()+"_rounding");

		_animTool.TouchAnimation ();
	}

	public void Unselect(){

		if(_animTool!=null)
			_animTool.Stop ();

		if(_animatedSprite!=null)
			_animatedSprite.Stop ();

		_sprite.scale = new Vector3 (0.9f, 0.9f, 0.9f);
		this.ChangeSprite (this.type);
		_sprite.SetSprite (SpriteColls.Instance.spriteColls [AppData.Instance.currentSkin], this.type.ToString ());

		AppData.Instance.selectedUnit = null;
		StateMachine.Instance.currentState = State.WaitingToSelect;
		selected = false;
	}

	/// <summary>
	/// The screen stays locked until ScalingAnimationCompleted unlocks it after the piece regrows.
	/// </summary>
	public void Move(Vector3 to){
		StateMachine.Instance.currentState = State.Moving;
		ScreenLocker.Instance.Lock ();
		_animTool.Stop ();
		_animatedSprite.Stop ();

		StartCoroutine(Moving (to));
	}

	IEnumerator Moving (Vector3 to) {
		List <Vector3> moveSequence = PathFinder.Instance.FindPath (transform.position, to);
		// With no path, the piece blinks and regrows in place. returning makes MoveFinished skip
		// SpawnTick, so a failed move costs no turn.
		if (moveSequence.Count == 0) {
			returning = true;
			_animTool.SignUpAnimation ();
			Init (type, true);
			AppData.Instance.selectedUnit = null;
			StateMachine.Instance.currentState = State.WaitingToSelect;
			yield break;
		}
		// The old cell is freed right away. The shrink's callback later moves the piece to the
		// last path point and regrows it there.
		_animTool.Scale (_sprite.scale, new Vector3(0f,0f,0f), UnscalingAnimationCompleted);
		tempPosition = moveSequence [moveSequence.Count - 1];
		Spawner.Instance.grid [(int)transform.position.y * -1][(int)transform.position.x].FreeCell();

		// Drops a dot at each path point but the last, spread over trailFrequency seconds. With 1
		// s and 5 points, that is 4 dots 0.2 s apart.
		for (int i = 0; i < moveSequence.Count - 1; i++) {
			Instantiate(dotPrefab, moveSequence[i], Quaternion.identity);

			yield return new WaitForSeconds (trailFrequency / moveSequence.Count);
		}

		yield return null;
	}

	public void Kill(){
		Destroy (gameObject);
	}

	/// <summary>
	/// The callback frees the cell before the bang animation plays. When the animation completes,
	/// the piece is destroyed.
	/// </summary>
	public void Bang(Action callback){
		callback();
		_sprite.scale = new Vector3 (1.5f, 1.5f, 1.5f);
		this._animatedSprite.AnimationCompleted += this.BangAnimationCompleted;
		_animatedSprite.Play (type.ToString ()+"_bang");
	}

	private void MoveFinished(){
		if (!returning) {
			Spawner.Instance.SpawnTick ();
		}
		returning = false;
	}

	private void UnscalingAnimationCompleted(){
		transform.position = tempPosition;
		Init (type, true);
		AppData.Instance.selectedUnit = null;
		StateMachine.Instance.currentState = State.WaitingToSelect;
	}

	/// <summary>
	/// Only a piece that was selected, and so just moved or returned, ends its turn here. The flag
	/// is then reset.
	/// </summary>
	private void ScalingAnimationCompleted(){
		ChangeSprite (type);
		_sprite.scale = new Vector3 (0.9f, 0.9f, 0.9f);
		if (selected) {
			MoveFinished ();
		}
		selected = false;

		ScreenLocker.Instance.Unlock ();
	}

	private void BangAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){
		this._animatedSprite.AnimationCompleted -= this.BangAnimationCompleted;
		_sprite.scale = new Vector3 (0.9f, 0.9f, 0.9f);
		Destroy (gameObject);
	}

	private void ChangeSprite(CellType type){
		// Empty has no sprite, so the current one is kept.
		if (type == CellType.Empty)
			return;
		_sprite.SetSprite (SpriteColls.Instance.spriteColls [AppData.Instance.currentSkin], type.ToString ());
		_animatedSprite.Library = SpriteColls.Instance.animations [AppData.Instance.currentSkin];

		_sprite.color = AppData.Instance.skin.units.c;
	}
}
