/*
 * Drives timed and toggled flashing for one highlighted object, reachable through a static
 * instance. A single isFlashing flag is shared by every path: a damage flash runs as a timed
 * coroutine, a warning flash stays on until toggled off, and neither starts while the other is
 * active.
 */
using UnityEngine;
using System.Collections;
using HighlightingSystem;

public class PlayerFlasher : HighlighterController {

    public static PlayerFlasher instance;

    public bool isFlashing;
    public Color warningColor = Color.red;
    public Color damageColor = Color.red;

    public Color flashingEndColor = Color.clear;
    public float flashingFrequency = 2f;

    void Awake()
    {
        // Each Awake overwrites the static reference, so the last object awakened wins.
        instance = this;
    }

    void Start()
    {
        base.Start();
    }

    public bool IsFlashing  { get { return isFlashing; } } 


    protected IEnumerator FlashFor(float _duration, Color startColor)
    {
        isFlashing = true;
        h.FlashingOn(startColor, flashingEndColor, flashingFrequency);
        yield return new WaitForSeconds(_duration);
        h.FlashingOff();
        isFlashing = false;
    }


    public void StopFlashing()
    {
        if (isFlashing) {
                // Halting the coroutine skips its cleanup after the wait, so the flag and flashing
                // are reset here instead.
                StopAllCoroutines();
                isFlashing = false;
                h.FlashingOff();
        }
    }

    public void WarningFlash(bool toggleValue)
    {
        if (toggleValue)
        {
            if (!isFlashing)
            {
                isFlashing = true;
                h.FlashingOn(warningColor, flashingEndColor, flashingFrequency);
            }
        }
        else
        {
            if (isFlashing)
            {
                StopAllCoroutines();
                isFlashing = false;
                h.FlashingOff();
            }
        }
    }

    public void DamageFlash(float duration = 1)
    {
        // Skipped while any flash, warning included, is active.
        if (!isFlashing)
        {
            StartCoroutine(FlashFor(duration, damageColor));
        }
    }
}
