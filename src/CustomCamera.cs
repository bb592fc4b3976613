using UnityEngine;

/// <summary>
/// Letterboxes or pillarboxes the camera so the visible area keeps a fixed width-to-height ratio.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CustomCamera : MonoBehaviour
{
    // Desired aspect ratio
    private float aspectRatio = 2.1388888f;

    private void Start()
    {
    }

    private void Update()
    {
        // Calculate the current aspect ratio
        float windowAspect = (float)Screen.width / (float)Screen.height / aspectRatio;

        // If the current aspect ratio is less than the desired one
        if (windowAspect < 1f)
        {
            // Calculate the scale and position of the camera viewport
            Rect rect = gameObject.GetComponent<Camera>().rect;
            rect.width = 1f;
            // Narrow windows keep full width and shrink height, centred vertically with equal bars
            // above and below.
            rect.height = windowAspect;
            rect.x = 0f;
            rect.y = (1f - windowAspect) / 2f;
            gameObject.GetComponent<Camera>().rect = rect;
        }
        else // If the current aspect ratio is greater than or equal to the desired one
        {
            // Calculate the scale and position of the camera viewport
            float scale = 1f / windowAspect;
            Rect rect = gameObject.GetComponent<Camera>().rect;
            // Wider windows keep full height and shrink width, centred horizontally; 1 /
            // windowAspect keeps the ratio.
            rect.width = scale;
            rect.height = 1f;
            rect.x = (1f - scale) / 2f;
            rect.y = 0f;
            gameObject.GetComponent<Camera>().rect = rect;
        }
    }
}
