/*
 * Removes the instruction popup one second after the first touch or horizontal input; once
 * started, the countdown runs without further input.
 */
using UnityEngine;

public class InstructionPopup : MonoBehaviour {

	private bool StartCountdown;
	private float Timer = 1f;

	void Start () {
	}

	void FixedUpdate () {
		if (Input.touchCount > 0 || Input.GetAxisRaw ("Horizontal") != 0f) {
			StartCountdown = true;
		}
		if (StartCountdown) {
			Timer -= Time.fixedDeltaTime;
		}

		if (Timer <= 0f) {
			Destroy (gameObject);
		}
	}
}
