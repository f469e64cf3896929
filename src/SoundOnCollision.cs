/*
 * Tells the owning citizen to play its hit-ground sound once, on the first collision with a
 * non-layer-10 object at speed above 1.
 */
using UnityEngine;

public class SoundOnCollision : MonoBehaviour {

	private Rigidbody _rb;
	public People boneOwner;
	public bool hasHitGround = false;

	// Use this for initialization
	void Start () {
		_rb = GetComponent<Rigidbody>();
	}
	
	void OnCollisionEnter(Collision c) {
		if(c.gameObject.layer != 10){
			if(_rb.velocity.sqrMagnitude > 1 && !hasHitGround){
				hasHitGround = true;
				boneOwner.PlayHitGroundSound();
			}
		}
	}

}
