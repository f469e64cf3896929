using UnityEngine;

public class NavigationFlag : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	//Detect Collisions between the GameObjects with Colliders attached
	void OnTriggerEnter(Collider c){
		// Hides the flag the first time a Citizen enters. It does not turn itself back on.
		if(c.tag == "Citizen"){
			gameObject.SetActive(false);
		}
	}
}
