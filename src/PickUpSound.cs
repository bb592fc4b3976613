using UnityEngine;

/// <summary>
/// The sound of a coin, drop, key or cannonball being taken or going off.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class PickUpSound : MonoBehaviour
{
    public void PlayClip()
    {
        GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>("Sounds/pickup"));
    }
}
