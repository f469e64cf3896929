/*
 * Bobs the object vertically around floatHeight, up to 0.5 units each way on a sine of game time,
 * keeping x and z.
 */
using UnityEngine;

public class FloatUpDown : MonoBehaviour
{
    public float floatHeight = 0.5f;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        var pos = gameObject.transform.position;
        pos.y = Mathf.Sin(Time.time) * 0.5f + floatHeight;
        gameObject.transform.position = pos;
    }
}
