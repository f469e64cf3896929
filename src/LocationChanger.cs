/*
 * Trigger that sets GameSystem's player location to setLocation whenever a PlayerBody collider
 * enters it.
 */
using UnityEngine;

public class LocationChanger : MonoBehaviour
{
    public GameSystem.playerLocation setLocation;

    void Start()
    {

    }

    void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("PlayerBody"))
        {
            GameSystem.instance.SetPlayerLocation(setLocation);
        }
    }
}
