/*
 * Spins the object in place around a random tilted axis for a fixed delay, then snaps it to one of
 * six fixed orientations. Start picks the axis; each SetN turns spinning on and schedules
 * SetQuickN after timeToRun seconds, which stops the spin and sets the rotation. SetQuickN can be
 * called directly to skip the spin.
 */
using UnityEngine;

public class CubeRolling : MonoBehaviour {
	
	public Vector3 initPosition;
	private bool isRotate;
	private Vector3 vRotation;
	private float vRotation_y;
	
	private float timeToRun = 0.8f;
	private float speed = 2000f;
	
	// Use this for initialization
	void Start () {
	initPosition = transform.position;
	vRotation_y = Random.Range(-0.9f, -0.6f);
		// The int overload excludes its upper bound, so this yields 0 or 1. Case 1 flips the sign,
		// putting the axis y in either -0.9..-0.6 or 0.6..0.9.
		switch(Random.Range(0, 2)) {
			case 0: vRotation = new Vector3(0.9f, vRotation_y, 0); break;
			case 1: vRotation = new Vector3(0.9f, -vRotation_y, 0); break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Pivoting on its own position keeps the object in place. At 60 fps, 2000 * 0.0167 gives
		// about 33 degrees per frame.
		if(isRotate == true) transform.RotateAround (transform.position, vRotation, speed * Time.deltaTime);
	}
	
	public Vector3 InitPosition {
		get { return initPosition; }
		set { initPosition = value; }
	}
	
	void StopRotate () {
		isRotate = false;
		SetQuick1();
	}
	
	public void SetQuick1() {
		isRotate = false;
		transform.rotation = Quaternion.Euler (0, 180, 0);
	}
	
	public void SetQuick2() {
		isRotate = false;
		transform.rotation = Quaternion.Euler (90, 0, 0);
	}
	
	public void SetQuick3() {
		isRotate = false;
		transform.rotation = Quaternion.Euler (0, -90, 0);
	}
	
	public void SetQuick4() {
		isRotate = false;
		transform.rotation = Quaternion.Euler (0, 90, 0);
	}
	
	public void SetQuick5() {
		isRotate = false;
		transform.rotation = Quaternion.Euler (-90, 0, 0);
	}
	
	public void SetQuick6() {
		isRotate = false;
		transform.rotation = Quaternion.Euler (0, 0, 0);
	}
	
	public void Set1() {
		isRotate = true;
		// Invoke looks the method up by name string, so renaming SetQuick1 breaks this without a
		// compile error. Overlapping SetN calls each schedule their own snap, and the last to fire
		// sets the final rotation.
		Invoke("SetQuick1", timeToRun);
	}
	
	public void Set2() {
		isRotate = true;
		Invoke("SetQuick2", timeToRun);
	}
	
	public void Set3() {
		isRotate = true;
		Invoke("SetQuick3", timeToRun);
	}
	
	public void Set4() {
		isRotate = true;
		Invoke("SetQuick4", timeToRun);
	}
	
	public void Set5() {
		isRotate = true;
		Invoke("SetQuick5", timeToRun);
	}
	
	public void Set6() {
		isRotate = true;
		Invoke("SetQuick6", timeToRun);
	}
}
