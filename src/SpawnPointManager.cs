/*
 * Holds a spawn-point prefab and a color, exposed through read-only properties that return the
 * public fields unchanged.
 */
using UnityEngine;

public class SpawnPointManager : MonoBehaviour
{

    public GameObject SpawnPointPrefab;
    public Color SpawnPointColor = Color.green;

    // Use this for initialization
    void Start()
    {
        
    }

    public GameObject GetSpawnPointPrefab
    {
        get { return SpawnPointPrefab; }
    }
    public Color GetSpawnPointColor
    {
        get { return SpawnPointColor; }
    }
}
