/*
 * Handles trigger hits from the player's attack collider. While the player attacks, it sets off
 * interactive items and kills living citizens, updating kill count, threat progress, camera shake,
 * hit effects and a screenshot. While the player searches, touching a layer-10 collider of a dead,
 * eatable citizen lets the player eat it. Toggle switches the collider on or off.
 */
using UnityEngine;

public class Damager : MonoBehaviour {

	public float damageForce = 100.0F;
	public ParticleSystem hitFX;
	public AudioClip[] hitSounds;
	private Collider _collider;
	private AudioSource _audio;
	private PlayerController _predator;

	// Use this for initialization
	void Start () {
		_predator = PlayerController.instance;
		_audio = GetComponent<AudioSource>();
		_collider = GetComponent<Collider>();
	}

	/// <summary>
	/// Toggle and GetCollider fetch the collider themselves so they still work when called before
	/// Start has run.
	/// </summary>
	public void Toggle(bool setActive = true){
		if(!_collider){
			_collider = GetComponent<Collider>();
		}
		_collider.enabled = setActive;
	}

	public bool isActive{
		get{
			return _collider.enabled;
		}
	}

	public Collider GetCollider{
		get{
			if(!_collider){
				_collider = GetComponent<Collider>();
			}
			return _collider;
		}
	}
	
	void OnTriggerEnter(Collider c) {
		if(c.transform.tag == "InteractiveItem"){
			if(_predator.isAttacking){
				c.GetComponent<InteractiveItem>().triggerInteraction();			
			}
		} else if(c.transform.tag == "Citizen"){
			People thisCitizen = c.transform.GetComponent<People>();
			if(!thisCitizen){
				Debug.LogWarning("Couldn't get People component");
				return;
			} 
			if(!thisCitizen.isAlive){
				return;
			}
			if(_predator.isAttacking){
				GameSystem.instance.increaseKill(thisCitizen.preyType);
				GameSystem.instance.increaseThreatLevelProgress(thisCitizen.frenzyFactor);
				// Camera shake is skipped for lightWeight citizens and when the player's
				// doAttackShake is off.
				if(!thisCitizen.lightWeight){
					if (_predator.doAttackShake) {
						GameSystem.instance.PlayerCam.Shake(_predator.attackShake);
					}
				}
				// The effect only moves and plays once the previous one has finished, and a random
				// hit sound is added only while the source is silent, so quick kills in a row do
				// not restart them.
				if(!hitFX.isPlaying){
					hitFX.transform.position = c.transform.position + Vector3.up;
					hitFX.Play();
					if(!_audio.isPlaying){
						_audio.PlayOneShot(hitSounds[Random.Range(0, hitSounds.Length)]);
					}
				}
				thisCitizen.Die(null, true);
				TakeScreenshot.instance.GameplayScreenshot(Random.Range(0, 0.5f));
	        	GameSystem.instance.tutorialSystem.checkTutorial(TutorialController.TutorialType._hunt);
			}
		} else if(c.gameObject.layer == 10){
			People hitPeople = c.transform.GetComponentInParent<People>();
			if(hitPeople){
				if(_predator.isSearching){
					if(!hitPeople.isAlive){
						// Eating needs a dead, eatable citizen, a player who is not already
						// eating, and canEat set to true; it adds half the citizen's frenzyFactor
						// as threat progress.
						if(hitPeople.isEatable && !_predator.isEating && _predator.canEat){	
							hitPeople.Die(_predator._mouth, true);
							_predator.Eat(hitPeople.transform);
							GameSystem.instance.increaseEaten(hitPeople.preyType);
							GameSystem.instance.increaseThreatLevelProgress(hitPeople.frenzyFactor/2);
							TakeScreenshot.instance.GameplayScreenshot(Random.Range(0.3f, 1f));
						}
					}
				}
			}
		}
	}
}
