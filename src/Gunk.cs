/*
 * Gunk hit by the player flies away with a random spin, and stops dead while touching anything
 * other than the player or other gunk.
 */
using UnityEngine;

public class Gunk : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D col) {
		if (col.tag == "Player") {
			// The push is ten times the player-to-gunk offset, so a farther contact point pushes
			// harder.
			rigidbody2D.AddForce((transform.position - col.transform.position) * 10f);
			rigidbody2D.AddTorque(Random.Range (-150,150));
		}

		else if (col.tag != "Gunk") {
			rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.angularVelocity = 0;
		}
	}
	
	void OnTriggerStay2D (Collider2D col) {
		if (col.tag != "Player" && col.tag != "Gunk") {
			rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.angularVelocity = 0;
		}
	}

}
