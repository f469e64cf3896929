/*
 * Moves the object in a circle around a center transform and holds it at the distance it started
 * from.
 */
using UnityEngine;

public class OrbitObject : MonoBehaviour
{
    private Vector3 desiredPosition;

    public Transform center;
    private float radius = 2f;
    private Vector3 axis = Vector3.up;
    public float radiusSpeed = 0.5f;
    public float rotationSpeed = 80.0f;

    // Use this for initialization
    void Start()
    {
        radius = Vector3.Distance(center.position, transform.position);
        transform.position = (transform.position - center.position).normalized * radius + center.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Turns the object rotationSpeed degrees per second about the world up axis through the
        // center, so 80 by default.
        transform.RotateAround(center.position, axis, rotationSpeed * Time.deltaTime);
        desiredPosition = (transform.position - center.position).normalized * radius + center.position;
        // Pulls the object back toward the start radius by at most radiusSpeed units per second,
        // so drift in distance is corrected gradually.
        transform.position = Vector3.MoveTowards(transform.position, desiredPosition, Time.deltaTime * radiusSpeed);
    }
}
