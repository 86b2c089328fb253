/*
 * Spins the object about its Y axis at 100 degrees per second, made frame-rate independent by
 * deltaTime.
 */
using System.Security.Policy;
using UnityEngine;

public class Rotate : MonoBehaviour
{
    private Vector3 angle;
    void Start()
    {
        angle = transform.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        angle.y += Time.deltaTime * 100;
        transform.eulerAngles = angle;
    }
}
