/*
 * Drives a tk2d sprite's scale and color through coroutines that are started and stopped by their
 * string names, so those strings must match the method names. Scale runs one grow or shrink and
 * then calls the stored callback, TouchAnimation loops a pulse, and SignUpAnimation blinks. Scale
 * and Scaling share the from, to and callback fields, so a new Scale call replaces the callback of
 * the run it stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimTool : MonoBehaviour
{
	private tk2dBaseSprite sprite;
	private Vector3 from;
	private Vector3 to;
	private System.Action callback;

	public float scaleSpeed;
	public float rotatingSpeed;
	public float speed = 0.01f;
	public Vector3 rotatingScaleFrom = new Vector3(0.8f, 0.8f, 0.8f);
	public Vector3 rotatingScaleTo = new Vector3(1.2f, 1.2f, 1.2f);

	void Awake () {
		sprite = GetComponent<tk2dBaseSprite> ();
	}

	void Start () {

	}

	public void Scale(Vector3 _from, Vector3 _to, System.Action _callback){
		// Stops the pulse and an earlier scale, so a blink can keep running while the piece scales.
		StopCoroutine ("RotateAndScaling");
		StopCoroutine ("Scaling");
		from = _from;
		to = _to;
		callback = _callback;

		StartCoroutine ("Scaling");
	}

	public void TouchAnimation(){
		Stop ();
		StartCoroutine ("RotateAndScaling");
	}

	public void SignUpAnimation(){
		StartCoroutine ("SigningUp");
	}

	// A blink runs on to its end: stopped halfway, it would leave the sprite clear.
	public void Stop(){
		StopCoroutine ("Scaling");
		StopCoroutine ("RotateAndScaling");
		StopCoroutine ("Rotating");
	}

	/// <summary>
	/// Steps t from 0 to 1 over scaleSpeed+1 frames, each followed by a wait of speed seconds. With
	/// scaleSpeed 10 and speed 0.01, t runs 0, 0.1, ..., 1 over about 0.11 s and ends exactly on to
	/// before the callback runs.
	/// </summary>
	IEnumerator Scaling(){
		for (int i = 0; i <= scaleSpeed; i++) {
			sprite.scale = Vector3.Lerp (from, to, i / scaleSpeed);
			yield return new WaitForSeconds (speed);
		}
		callback ();
	}

	/// <summary>
	/// Grows from rotatingScaleFrom to rotatingScaleTo and back, forever, until Stop or Scale ends
	/// it.
	/// </summary>
	IEnumerator RotateAndScaling(){
		while (true) {
			for (int i = 0; i <= scaleSpeed; i++) {
				sprite.scale = Vector3.Lerp (rotatingScaleFrom, rotatingScaleTo, i / scaleSpeed);
				yield return new WaitForSeconds (speed);
			}
			for (int i = 0; i <= scaleSpeed; i++) {
				sprite.scale = Vector3.Lerp (rotatingScaleTo, rotatingScaleFrom, i / scaleSpeed);
				yield return new WaitForSeconds (speed);
			}
			yield return null;
		}
	}

	IEnumerator Rotating(){
		while (true) {
			transform.Rotate (0f, 0f, rotatingSpeed * Time.deltaTime);
			yield return new WaitForSeconds (speed);
		}
	}

	/// <summary>
	/// Blinks four times, 0.1 s clear and then 0.1 s in the saved color, about 0.8 s in all.
	/// </summary>
	IEnumerator SigningUp(){
		Color c = sprite.color;
		for (int i = 0; i < 4; i++) {
			sprite.color = Color.clear;
			yield return new WaitForSeconds (0.1f);
			sprite.color = c;
			yield return new WaitForSeconds (0.1f);
		}
		yield return null;
	}
}
