/*
 * Plays one music clip at a time: each Play method loads "Music/" plus its clip name from
 * Resources onto this object's AudioSource and restarts it, replacing the clip that was there.
 */
using UnityEngine;

/// <summary>
/// The music, one clip at a time on the GameController's AudioSource.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class BackgroundMusic : MonoBehaviour
{
    public void PlayBackground() { play("background"); }
    public void PlayShop() { play("shop"); }
    public void PlayCustomizition() { play("customization"); }
    public void PlayBeachMusic() { play("beach"); }
    public void PlayForestMusic() { play("forest"); }
    public void PlayShipMusic() { play("ship"); }
    public void PlaySpookyForestMusic() { play("spooky_forest"); }
    public void PlayCaveMusic() { play("cave"); }
    public void PlayWin() { play("win"); }
    public void PlayLose() { play("lose"); }

    void play(string clip)
    {
        // The clip is loaded again on every call; nothing is cached here.
        GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Music/" + clip);
        GetComponent<AudioSource>().Play();
    }
}
