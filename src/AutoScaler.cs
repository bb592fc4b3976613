using UnityEngine;

public class AutoScaler : MonoBehaviour
{
    public float scaleSpeed; // Speed at which the item scales down or up

    void Update()
    {
        // Gradually change the size of the item; a mirrored (negative) scale keeps its sign, and a
        // shrinking one stops at zero
        Vector3 scale = transform.localScale;
        float size = scaleSpeed * Time.deltaTime;
        transform.localScale = new Vector3(Mathf.Sign(scale.x) * Mathf.Max(0f, Mathf.Abs(scale.x) + size), Mathf.Sign(scale.y) * Mathf.Max(0f, Mathf.Abs(scale.y) + size), scale.z);
    }
}
