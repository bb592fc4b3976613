using UnityEngine;

/// <summary>
/// An enemy's or boss's attack and death sounds.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class EnemySounds : MonoBehaviour
{
    public void PlayAttack()
    {
        GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>("Sounds/enemy_attack"));
    }

    public void PlayDie()
    {
        GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>("Sounds/enemy_die"));
    }
}
