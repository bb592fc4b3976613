/*
 * When the ball enters a trigger tagged SomthingToDestroy, it enables and fires the Victory
 * component on GameController. It then starts its own explosion animation and sound, shrinks
 * itself through an added AutoScaler, and destroys the object it hit half a second later.
 */
using UnityEngine;

public class CannonBall : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.CompareTag("SomthingToDestroy")){
            GameObject.Find("GameController").GetComponent<Victory>().enabled = true;
            GameObject.Find("GameController").GetComponent<Victory>().triggerVictory();
            this.GetComponent<Animator>().SetBool("IsExploding", true);
            this.gameObject.GetComponent<PickUpSound>().PlayClip();
            this.gameObject.AddComponent<AutoScaler>().scaleSpeed = -1f;
            Destroy(collision.gameObject, 0.5f);
        }
    }
}
