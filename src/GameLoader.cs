/*
 * Plays the intro and loads the game scene. After titleDelay it plays the title animation and
 * startup sound, reveals the loading label and bar in step with the sound, loads gameSceneName in
 * the background, then hides itself. DontDestroyOnLoad keeps it alive across that load.
 */
using UnityEngine;
using System.Collections;

public class GameLoader : MonoBehaviour
{
    public bool debugMode;
    public string gameSceneName = "MainGame";
    public float titleDelay = 2f;
    public float progressStep = 2f;

    public UILabel titleTextLabel;
    public UILabel loadingTextLabel;

    public UISlider loadingBar;
    AudioSource _audio;
    Animation titleAnim;
    
    public AudioClip startupSound;
    bool loadComplete;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        _audio = transform.GetComponent<AudioSource>();
        titleAnim = titleTextLabel.GetComponent<Animation>();

        loadingBar.value = 0;

    }

    void Start()
    {
        StartCoroutine(loadGame());
    }

    void LateUpdate()
    {
        if (loadComplete && isActiveAndEnabled)
            gameObject.SetActive(false);

        if (loadingBar.isActiveAndEnabled && !loadComplete)
            loadingBar.value = Mathf.Lerp(loadingBar.value, 1, Time.deltaTime * progressStep);
    }

    private IEnumerator loadGame()
    {
        yield return new WaitForSeconds(titleDelay);

        titleAnim.Play();
        _audio.PlayOneShot(startupSound);

        var soundDelay = startupSound.length;

        // With a 4-second clip, the label appears 2 s after the sound starts, the bar at 3 s, and
        // the scene load begins at 4 s.
        yield return new WaitForSeconds(soundDelay / 2);

        NGUITools.SetActive(loadingTextLabel.gameObject, true);

        yield return new WaitForSeconds(soundDelay / 4);

        NGUITools.SetActive(loadingBar.gameObject, true);

        yield return new WaitForSeconds(soundDelay / 4);

        var loader = Application.LoadLevelAsync(gameSceneName);

        yield return loader;

        loadComplete = true;

        loadingBar.value = 1;
    }
}
