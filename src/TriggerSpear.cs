/*
 * Stops physics on this object's Rigidbody2D once it enters Ground.
 */
using UnityEngine;

public class TriggerSpear : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D collision) {

		if(collision.tag=="Ground")
        {
            GetComponent<Rigidbody2D>().simulated = false;
        }

	}
	
}
