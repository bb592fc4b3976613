/*
 * A pickup that, on Start, takes the last ItemBank item named key and loads its sprite from the
 * item's type and name. It then gives that item to a touching crewmember with fewer than five
 * items, plays a sound, shrinks, and destroys itself one second later.
 */
using UnityEngine;

public class Key : MonoBehaviour
{
    Item key;
    bool alreadyClaimed = false;
    // Start is called before the first frame update
    void Start()
    {
        ItemBank itemBank = FindObjectOfType<ItemBank>();

        foreach (Item item in itemBank.items)
        {
            if (item.Name.ToLower() == "key")
            {
                key = item;
            }
        }
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Items/Weapons/" + key.Type + "/" + key.Name);
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        int cid;
        // The crewmember's object name must parse as its integer id. A crewmember already holding
        // five items leaves the key in place for someone else.
        if(collision.CompareTag("Crewmember") && !alreadyClaimed && int.TryParse(collision.transform.name, out cid) && GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(cid).Inventory.Count < 5){
            alreadyClaimed = true;
            this.gameObject.GetComponent<PickUpSound>().PlayClip();
            GameObject.Find("GameController").GetComponent<Inventory>().collectDroppedItem(cid, key);
            this.gameObject.AddComponent<AutoScaler>().scaleSpeed = -1f;
            this.enabled = false;
            Destroy(this.gameObject, 1f);
        }
    }
}
