/*
 * Flashes the button's animation for a set time, two seconds each time the object is enabled, and
 * exposes the most recently awakened instance statically.
 */
using UnityEngine;
using System.Collections;

public class ScreenshotButton : MonoBehaviour
{
    Animation _anim;

    public static ScreenshotButton instance;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        _anim = GetComponent<Animation>();
    }

    void OnEnable()
    {
        doFlash(2);
    }

    public void doFlash(float duration = 2)
    {
        if (!isActiveAndEnabled)
        {
            Debug.Log("Not enabled " + gameObject.name);
            return;
        }

        // OnEnable can run before Start, so the animation is fetched here if it is still unset.
        if (!_anim) _anim = GetComponent<Animation>();
        if(!_anim.isPlaying)
        StartCoroutine(_flashForSeconds(duration));
    }

    private IEnumerator _flashForSeconds(float _time)
    {
        _anim.Play();
        yield return new WaitForSeconds(_time);
        _anim.Stop();
    }
}
