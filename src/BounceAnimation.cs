using UnityEngine;

/// <summary>
/// Bobs this object above the lead face icon in the HUD.
/// </summary>
public class BounceAnimation : MonoBehaviour
{

    private GameObject hud;

    // Start is called before the first frame update
    void Start()
    {
        hud = GameObject.Find("cam").transform.Find("HUD").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // Looked up every frame because the camera, and its HUD, is replaced when the lead
        // changes.
        hud = GameObject.Find("cam").transform.Find("HUD").gameObject;

        Vector3 ogPos = hud.transform.Find("playerIcon_0").gameObject.transform.Find("face0").gameObject.transform.position;

        // Calculate the bounce offset using the absolute value of the sine wave
        float bounceOffset = Mathf.Abs(Mathf.Sin(Time.time * 2.5f)) * 0.5f;

        // Set the new position with the bounce offset
        transform.position = new Vector3(transform.position.x, ogPos.y + 4f + bounceOffset, transform.position.z);
    }
}
