/*
 * Places a star, diamond or boost pickup at a random child point of a list transform, collects it
 * when a PlayerBody collider enters, and reports stars and diamonds to the game system. Collecting
 * only marks the pickup inactive and hides it. Update respawns it at a new point once lifetime
 * seconds have passed since the last spawn, whether or not it was collected.
 */
using UnityEngine;
using System.Collections.Generic;

public class Collectable : MonoBehaviour {
	public enum CollectableType{Star, Diamond, Boost};

	public GameObject collectableObject;
	public Transform collectablePointsList;
	private Transform[] collectablePoints;

	public CollectableType itemType;
	public ParticleSystem auraEffect;
	public ParticleSystem collectEffect;
	public AudioClip collectSound;
	private PlayerController _player;
	public List<GameObject> _diamonds;
	private int diamondChildCount;
	private GameObject activeChild;
	public float lifetime = 300;
	private float lastSpawnTime;
	public int valueCount = 1;
	public bool isActive = true;

	// Use this for initialization
	void Start () {
		// GetComponentsInChildren also returns collectablePointsList's own transform, at index 0,
		// which spawnCollectable skips by drawing from 1.
		collectablePoints = collectablePointsList.GetComponentsInChildren<Transform>();
		diamondChildCount = collectableObject.transform.childCount;
		if(itemType == CollectableType.Diamond){
			_diamonds = new List<GameObject>();
			for(int i = 0; i < diamondChildCount; i++){
				 _diamonds.Add(collectableObject.transform.GetChild(i).gameObject); 
			}	
			// Every variant starts hidden; the spawn call below turns exactly one back on.
			hideDiamonds();
		}
		spawnCollectable(1);
		_player = PlayerController.instance;
	}

	void hideDiamonds(){
		for(int i = 0; i < _diamonds.Count; i++){
			_diamonds[i].SetActive(false); 
		}	
	}

	void OnTriggerEnter(Collider c) {
		// isActive stays false from collection until the next spawn, so further trigger entries
		// add nothing.
		if(!isActive){
			return;
		}
		if(c.tag == "PlayerBody"){
			getCollected();
		}
	}

	private void getCollected(){
		isActive = false;
		auraEffect.Stop(true);
		collectEffect.Play(true);
		GetComponent<AudioSource>().PlayOneShot(collectSound);
		switch(itemType){
			case CollectableType.Star:
//				increase collected star
				GameSystem.instance.increaseStar();
				break;
			case CollectableType.Diamond:
				GameSystem.instance.increaseDiamond(valueCount);
				break;
		}
		// Only a diamond shows one of its variants; a star or boost hides the whole object.
		if(itemType != CollectableType.Diamond){
			collectableObject.SetActive(false);
		} else {
			activeChild.SetActive(false);
		}
	}

	public void spawnCollectable(int amount = 1){
		// Integer Random.Range excludes its upper bound, so the index runs from 1 to Length-1 and
		// leaves out the list's own transform.
		transform.position = collectablePoints[Random.Range(1, collectablePoints.Length)].position;
		valueCount = amount;
		isActive = true;
		auraEffect.Play(true);
		if(itemType == CollectableType.Diamond){
			collectableObject.SetActive(true);
			// activeChild is null on the first spawn; after that, the previous variant is hidden
			// before a new one is drawn.
			if(activeChild){
				activeChild.SetActive(false);
			}
			activeChild = collectableObject.transform.GetChild(Random.Range(0, diamondChildCount)).gameObject;
			activeChild.SetActive(true);
		} else {
			collectableObject.SetActive(true);
		}
		lastSpawnTime = Time.time;
	}

	void Update(){
		if(Time.time - lastSpawnTime > lifetime){
			if(itemType == CollectableType.Diamond){
				// Integer Range(1,5) gives a diamond a value from 1 to 4.
				spawnCollectable(Random.Range(1,5));
			} else {
				spawnCollectable(1);
			}
		}
	}
}
