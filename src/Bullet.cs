/*
 * Moves a pooled bullet forward while the game is playing and hurts the player when it touches a
 * PlayerBody collider. It deactivates itself on a hit or once lifetime passes, which makes it
 * available again to BulletStash.getBullet.
 */
using UnityEngine;
using System.Collections;

public class Bullet : MonoBehaviour
{
    float enabledTime;
    public float damage = 2f;
    public float speed = 0.1f;
	public float lifetime = 3f;

    void Start()
    {
        // Start runs once per object, so this timer covers only the first activation; later
        // activations rely on the enabledTime count in Update.
        StartCoroutine(delayedDeactivate(lifetime));
    }

    void OnEnable()
    {
        enabledTime = 0;
    }

    IEnumerator delayedDeactivate(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.transform.tag == "PlayerBody")
        {
            PlayerController.instance.getHurt(damage);
            PlayerController.instance.bulletHit();
            gameObject.SetActive(false);
        }
    }
  
    
	void Update ()
	{
        if (GameSystem.instance.isPlaying)
		{
			// The step is speed world units per frame, not scaled by frame time, and enabledTime
			// grows only while isPlaying.
			transform.position += speed * gameObject.transform.forward;
			
			enabledTime += Time.deltaTime;
			
			if (enabledTime > lifetime)  
				gameObject.SetActive(false);
		}
	}
}
