/*
 * Shows a dropped weapon and moves it into a crewmember's inventory when that crewmember enters
 * its trigger holding fewer than five items. SetWeaponItem must run before Start, which loads the
 * sprite from the weapon's Type and Name.
 */
using UnityEngine;

public class WeaponDrop : MonoBehaviour
{
    private Item droppedWeapon;
    private bool alreadyClaimed;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Items/Weapons/" + droppedWeapon.Type + "/" + droppedWeapon.Name);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Crewmember") && !alreadyClaimed)
        {
            // The touching collider's object name is used as the player index, so only crewmembers
            // with numeric names can collect the weapon.
            if (int.TryParse(collision.transform.name, out int playerIndex))
            {
                // With a full inventory nothing changes and alreadyClaimed stays false, so the
                // drop can still be picked up on a later touch.
                if (GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(playerIndex).Inventory.Count < 5)
                {
                    GameObject.Find("GameController").GetComponent<Inventory>().collectDroppedItem(playerIndex, droppedWeapon);
                    this.gameObject.GetComponent<PickUpSound>().PlayClip();
                    this.gameObject.AddComponent<AutoScaler>().scaleSpeed = -1;
                    alreadyClaimed = true;
                    this.enabled = false;
                    Destroy(this.gameObject, 1f);
                }
            }
            else
            {
                Debug.Log("Weapon does not exist");
            }
        }

    }

    public void SetWeaponItem(Item weapon)
    {
        droppedWeapon = weapon;
    }
}
