/*
 * A pickup that adds its gold amount to the GameController's money once, when a crewmember first
 * enters its trigger, then plays a sound and is destroyed after one second.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    private int goldAmount;
    private bool alreadyClaimed;

    void Start(){

    }
    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Crewmember") && !alreadyClaimed)
        {
            // This is set first because trigger messages still reach this component after it is
            // disabled.
            alreadyClaimed = true;
            GameObject.Find("GameController").GetComponent<GameController>().addMoney(goldAmount);
            this.gameObject.GetComponent<PickUpSound>().PlayClip(); // Play pickup sound
            this.gameObject.AddComponent<AutoScaler>().scaleSpeed = -3; 
            this.enabled = false;
            Destroy(this.gameObject, 1f);
        }
    }

    public void SetGoldAmount(int amount)
    {
        goldAmount = amount;
    }
}
