using UnityEngine;

/// <summary>
/// Inventory.itemThrow adds this to a landed item's object, which is named after the item: a
/// crewmember with a free hotbar slot who touches it takes the item back.
/// </summary>
public class PickupDroppedItem : MonoBehaviour
{
    bool alreadyClaimed;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        int cid;
        if (collision.CompareTag("Crewmember") && !alreadyClaimed && int.TryParse(collision.transform.name, out cid)
            && GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(cid).Inventory.Count < 5)
        {
            alreadyClaimed = true;
            Item item = GameObject.Find("GameController").GetComponent<ItemBank>().items.Find(i => i.Name == gameObject.name);
            GameObject.Find("GameController").GetComponent<Inventory>().collectDroppedItem(cid, item);
            Destroy(gameObject);
        }
    }
}
