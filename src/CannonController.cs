using UnityEngine;

[System.Serializable]
public class CannonController : MonoBehaviour
{
    // Rotate the Cannon between 300 and 55 degrees around Z-axis
    public virtual void Start ()
    {
    }

    public virtual void Update ()
    {
        // Upper Limit of 55, set angle to 54
        if (transform.eulerAngles.z >= 55 && transform.eulerAngles.z <= 180) {
            Vector3 upperAngles = transform.eulerAngles;
            upperAngles.z = 54;
            transform.eulerAngles = upperAngles;

        // Lower Limit of 300, set angle 301
        } else if (transform.eulerAngles.z >= 180 && transform.eulerAngles.z <= 300) {
            Vector3 lowerAngles = transform.eulerAngles;
            lowerAngles.z = 301;
            transform.eulerAngles = lowerAngles;

        // Rotates Cannon - 30degree/sec anti-clockwise + Get Horizontal Axis (Left = 1, Right = -1)
        } else {
            // The axis value is negated so pressing left rotates anticlockwise, at up to 30
            // degrees per second.
            transform.Rotate(Vector3.forward * 30 * Time.deltaTime * -Input.GetAxis("Horizontal"));
        }
    }
}
