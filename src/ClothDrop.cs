/*
 * Shows a dropped clothing item and unlocks it in the shared clothing bank when a crewmember
 * touches it. SetClothingItem must be called before Start runs, because Start picks the sprite
 * from the item's Type and Name. The trigger handler then finds the item by Name in the
 * ClothingBank list for its Type.
 */
using UnityEngine;

public class ClothDrop : MonoBehaviour
{
    private Clothing droppedClothing;
    private bool alreadyClaimed;

    void Start()
    {
        // Only the three listed types get a sprite, and any other Type keeps the prefab's own
        // sprite. Bodies use the idle frame, so a "bodies" item named "x" loads
        // "player/bodies/idle/i_x".
        switch (droppedClothing.Type)
        {
            case "bodies":
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + droppedClothing.Type + "/idle/i_" + droppedClothing.Name);
                break;
            case "faces":
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + droppedClothing.Type + "/f_" + droppedClothing.Name);
                break;
            case "hats":
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + droppedClothing.Type + "/h_" + droppedClothing.Name);
                break;

        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Unity still sends trigger messages to a disabled component, so alreadyClaimed, not
        // enabled = false, stops a second claim during the one second before the object is
        // destroyed.
        if (collision.CompareTag("Crewmember") && !alreadyClaimed)
        {
            switch (droppedClothing.Type)
            {
                case "faces":
                    foreach (Clothing clothing in GameObject.Find("GameController").GetComponent<ClothingBank>().faces)
                    {
                        // Every entry with a matching Name is unlocked, so duplicates in the bank
                        // are all set.
                        if (clothing.Name == droppedClothing.Name)
                        {
                            clothing.Unlocked = true;
                        }
                    }
                    break;

                case "hats":
                    foreach (Clothing clothing in GameObject.Find("GameController").GetComponent<ClothingBank>().hats)
                    {
                        if (clothing.Name == droppedClothing.Name)
                        {
                            clothing.Unlocked = true;
                        }
                    }
                    break;

                case "bodies":
                    foreach (Clothing clothing in GameObject.Find("GameController").GetComponent<ClothingBank>().bodies)
                    {
                        if (clothing.Name == droppedClothing.Name)
                        {
                            clothing.Unlocked = true;
                        }
                    }
                    break;

            }


            this.gameObject.GetComponent<PickUpSound>().PlayClip(); // Play pickup sound
            this.gameObject.AddComponent<AutoScaler>().scaleSpeed = -1;
            alreadyClaimed = true;
            this.enabled = false;
            Destroy(this.gameObject, 1f);
        }

    }

    public void SetClothingItem(Clothing clothing)
    {
        droppedClothing = clothing;
    }
}
