// Stand-in for the HighlightingSystem outline effect: a Highlighter keeps its flashing state and
// colours; nothing is drawn.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        public bool flashing;
        public Color flashingStart, flashingEnd;
        public float flashingFrequency;

        public void FlashingOn(Color start, Color end, float frequency)
        {
            flashing = true;
            flashingStart = start;
            flashingEnd = end;
            flashingFrequency = frequency;
        }

        public void FlashingOff() { flashing = false; }
    }
}

/// <summary>Base of the project's flashers: finds or adds the object's Highlighter.</summary>
public class HighlighterController : MonoBehaviour
{
    protected HighlightingSystem.Highlighter h;

    protected void Start()
    {
        h = GetComponent<HighlightingSystem.Highlighter>() ?? gameObject.AddComponent<HighlightingSystem.Highlighter>();
    }
}
