using UnityEngine;

/// <summary>
/// Moves the object once along a half-sine hop left or right, then leaves it at the landing point.
/// </summary>
public class ArcMotion : MonoBehaviour
{
    public float speed = 1f;    // Speed of the motion
    public float height = 1f;   // Maximum height of the motion
    public float distance = 0.5f; // Distance traveled during the motion

    private Vector3 startPosition;
    private Vector3 targetPosition;
    private float startTime;

    void Start()
    {
        startPosition = transform.position;

        // Randomly pick a direction
        if (Random.Range(0, 2) == 0)
        {
            targetPosition = startPosition + Vector3.right * distance;
        }
        else
        {
            targetPosition = startPosition + Vector3.left * distance;
        }

        startTime = Time.time;
    }

    void Update()
    {
        // t runs from 0 to 1 over 1 / speed seconds; the frame that passes 1 puts the object on the
        // landing point, and after that it is no longer moved.
        float t = (Time.time - startTime) * speed;
        if (t > 1f)
        {
            t = 1f;
            enabled = false;
        }
        if (t <= 1f)
        {
            float x = Mathf.Lerp(startPosition.x, targetPosition.x, t);
            // Sine of t times pi peaks at t = 0.5 and returns to zero at t = 1, so the arc starts
            // and ends level.
            float y = Mathf.Lerp(startPosition.y, targetPosition.y, t) + height * Mathf.Sin(t * Mathf.PI);
            transform.position = new Vector3(x, y, transform.position.z);
        }
    }
}
