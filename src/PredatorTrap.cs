/*
 * Runs a timed trap. resetTrap arms it for trapDuration seconds and then switches its GameObject
 * off. While armed, the first player body or citizen collider to enter springs it: this plays the
 * animation, sparks and sound, kills that target, and switches the object off three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PredatorTrap : MonoBehaviour
{
    private bool _isActive;
    private bool _canTrap = true;
    private Animation _anim;
    private ParticleSystem _spark;

    public float trapDuration = 5;
    // Use this for initialization
    void Start()
    {
        _anim = GetComponentInChildren<Animation>();
        _spark = GetComponentInChildren<ParticleSystem>();
    }

    void OnTriggerEnter(Collider c)
    {
        // Fires once per arming, because _canTrap drops when it triggers and any later collider is
        // ignored.
        if (!_isActive || !_canTrap) return;

        if (c.tag == "PlayerBody")
        {
            TriggerTrap();

            c.GetComponentInParent<PlayerController>().die();
            GameSystem.instance.PlayerCam.Shake(0.07f);
        }
        else if (c.tag == "Citizen")
        {
            TriggerTrap();

            c.GetComponent<People>().Die(null, true, true, false);
        }
    }

    private void TriggerTrap()
    {
        _canTrap = false;
        _anim.Play();
        _spark.Play(true);
        GetComponent<AudioSource>().Play();
        // Stops the arming timer so the three-second shutdown replaces it; stopping by name works
        // only because resetTrap started it by name.
        StopCoroutine("_trapResetter");
        StartCoroutine(delayedDeactivate(3));
    }

    private IEnumerator delayedDeactivate(float delay)
    {
        yield return new WaitForSeconds(delay);
        _isActive = false;
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
    }

    public bool isActive { get { return _isActive; } }
    public void resetTrap()
    {
        StopAllCoroutines();

        //Reset animation
        _anim.Rewind();
        _anim.Play();
        _anim.Sample();
        _anim.Stop();

        _isActive = true;
        _canTrap = true;

        StartCoroutine("_trapResetter", trapDuration);
    }

    private IEnumerator _trapResetter(float delay)
    {
        yield return new WaitForSeconds(delay);
        _isActive = false;
        gameObject.SetActive(false);
    }
}
