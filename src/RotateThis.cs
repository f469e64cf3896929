using UnityEngine;

// rotate any object, add this script to a gameobject to permanently rotate it
public class RotateThis : MonoBehaviour
{    
    /// <summary>
    /// Degrees per second, so 90 makes a full turn in 4 seconds.
    /// </summary>
    public float rotationSpeedX = 90; //default x rotation
    public float rotationSpeedY;
    public float rotationSpeedZ;

    Vector3 rotationVector;

    public bool randomizeSpeed;

    // Use this for initialization
    void Start()
    {
        if (randomizeSpeed)
        {
            // Each axis gets its own factor in [1, 3), chosen once. Axes with speed 0 stay still.
            rotationVector = new Vector3(rotationSpeedX * Random.Range(1f, 3f), rotationSpeedY * Random.Range(1f, 3f), rotationSpeedZ * Random.Range(1f, 3f));
        }else{
          rotationVector = new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ);
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(rotationVector * Time.deltaTime);
    }

}
