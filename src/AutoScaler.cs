using UnityEngine;

public class AutoScaler : MonoBehaviour
{
    public float scaleSpeed; // Speed at which the item scales down or up

    void Update()
    {
        // Gradually change the scale of the item
        transform.localScale += new Vector3(scaleSpeed, scaleSpeed, 0f) * Time.deltaTime;
    }
}
