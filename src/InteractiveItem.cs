/*
 * Runs a timed interaction on a scene object. triggerInteraction, called by Damager among others,
 * records a destruction type, hides objects, and plays an effect and sound. A coroutine then
 * restores everything after reEnableDelay seconds. While that window is open, a PlayerBody inside
 * the trigger gains health or stamina, or takes damage, by effectRate on every physics step it
 * stays.
 */
using UnityEngine;
using System.Collections;

public class InteractiveItem : MonoBehaviour {

	public enum interactionPointType{HealthPoint, StaminaPoint, DamagePoint, None};
	public enum destructableType{None, Car, Fusebox, Hydrant, Trashcan, Mailbox};

	public interactionPointType interactionEffectType;
	public destructableType destroyType;
	public ParticleSystem interactiveEffect;
	public AudioClip interactSound;
	public float reEnableDelay = 5f;
	public float effectRate = 0.25f;
	public bool isActive = false;
	private bool inRange = false;
	private PlayerController _player;

	public bool hideSelf;
	public Transform deactivateThis;

	// Use this for initialization
	void Start () {
		if(!interactiveEffect){
			interactiveEffect = GetComponentInChildren<ParticleSystem>();
		}
		_player = PlayerController.instance;
	}

	public void triggerInteraction(){
		// isActive covers the whole window, so a second trigger before the coroutine ends does
		// nothing and starts no second coroutine.
		if(isActive){
			return;
		}
		isActive = true;
		if(destroyType != destructableType.None){
			GameSystem.instance.GameDB.addDestroyed(destroyType);
		}
		if(deactivateThis){
			deactivateThis.gameObject.SetActive(false);	
		}
		if(hideSelf){
			// The renderer and collider go off together, so the object can be neither seen nor hit
			// until reactivateInteraction turns both back on.
			gameObject.GetComponent<Renderer>().enabled = false;
			GetComponent<Collider>().enabled = false;
		}
		if(interactiveEffect != null){
			interactiveEffect.Play(true);
		}
		if(interactSound){
			GetComponent<AudioSource>().PlayOneShot(interactSound);
		}
		StartCoroutine(reactivateInteraction(reEnableDelay));
	}

	IEnumerator reactivateInteraction(float delay){
		yield return new WaitForSeconds(delay);
		if(deactivateThis){
			deactivateThis.gameObject.SetActive(true);	
		}
		if(hideSelf){
			gameObject.GetComponent<Renderer>().enabled = true;
			GetComponent<Collider>().enabled = true;
		}
		if(interactiveEffect != null){
			interactiveEffect.Stop(true);	
		}
		isActive = false;	
	}
	
	void OnTriggerStay(Collider c) {
		// Effects apply only while isActive is true, that is, between triggerInteraction and the
		// end of its delay.
		if(c.tag == "PlayerBody" && isActive){
            switch(interactionEffectType){
                case interactionPointType.HealthPoint:
					if(_player.health < 100){
						_player.health += effectRate;
					}
                    break;
				case interactionPointType.StaminaPoint:
					if(_player.stamina < 100){
						_player.stamina += effectRate;
					}
					// inRange lets ReplenishStamina fire once per stay, when stamina is under 95;
					// OnTriggerExit clears it for the next entry.
					if(!inRange && _player.stamina < 95){
						inRange = true;
						_player.ReplenishStamina();
					}
					break;
                case interactionPointType.DamagePoint:
                    _player.getHurt(effectRate);
                    break;
			}
        }
	}

    void OnTriggerExit(Collider c){
		if(c.CompareTag("PlayerBody")){
			inRange = false;
		}
	}
}
