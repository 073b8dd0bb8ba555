/*
 * Schedules its GameObject's destruction on Start: after one second if tagged Joker, otherwise 0.1
 * seconds.
 */
using UnityEngine;

public class Shake : MonoBehaviour {
	private float speed = 10f;

	void Start () {
		if (this.gameObject.tag == "Joker") {
			Invoke("DestroyMyself", 1);
		}
		else {
			Invoke("DestroyMyself", 0.1f);
		}
	}
	
	void DestroyMyself() {
		Destroy(gameObject);
	}
}
