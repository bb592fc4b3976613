/*
 * Drives the ship inventory HUD, where a crewmember is picked and items move between that
 * crewmember's hotbar and the ship's shared storage. While the object is active, Update pulls the
 * slot count and item list from GameController each frame. It then redraws the crewmember faces,
 * the selected crewmember's hotbar and the ship slots. loadCrewmemberInventory switches
 * crewmember, selectFromCrewmemberInventory moves the hotbar selector, and selectFromShipInventory
 * transfers or swaps the chosen items. The selected crewmember and hotbar index are state shared
 * between these calls, and selectFromShipInventory relies on Update having filled shipInventory
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShipInventory : MonoBehaviour
{
    /// <summary>
    /// Number of ship slots shown, refreshed from GameController on every active frame.
    /// </summary>
    int numSlotsAvailable;
    /// <summary>
    /// Ship items by slot; an emptied slot holds an item named "nothing" so later slots keep their
    /// index.
    /// </summary>
    List<Item> shipInventory;

    /// <summary>
    /// Index of the crewmember in CharacterBank, and also the name of that crewmember's scene
    /// object, which selectFromShipInventory looks up.
    /// </summary>
    public int selectedCrewmember;
    /// <summary>
    /// Selected hotbar slot; it may equal the inventory count, meaning the empty slot just after
    /// the last item.
    /// </summary>
    public int selectedCrewmemberInventoryIndex;

    GameObject crewmemberInventorySelect;

    // Update is called once per frame
    void Update()
    {
        if (this.gameObject.activeSelf)
        {
            numSlotsAvailable = GameObject.Find("GameController").GetComponent<GameController>().numShipInventory;
            shipInventory = GameObject.Find("GameController").GetComponent<GameController>().shipInventory;

            // Found before the load call below, because that call moves this selector through
            // selectFromCrewmemberInventory and needs it set on the first frame.
            crewmemberInventorySelect = GameObject.Find("cam").transform.Find("HUD").transform.Find("ship_inventory").transform.Find("hotbar_inventory_select").gameObject;

            renderCrewmemberFaces();
            loadCrewmemberInventory(selectedCrewmember);

            renderShipinventory();
        }
        
    }

    public void renderShipinventory()
    {
        GameObject shipInventoryObject = GameObject.Find("cam").transform.Find("HUD").transform.Find("ship_inventory").gameObject;

        // Only the first numSlotsAvailable slots are activated; slots past that are left as they
        // are.
        for (int i = 0; i < numSlotsAvailable; i ++)
        {
            shipInventoryObject.transform.Find("ship_inventory_slots").transform.Find("ship_inventory_slot" + i.ToString()).gameObject.SetActive(true);
            shipInventoryObject.transform.Find("ship_inventory_items").transform.Find("ship_inventory_item" + i.ToString()).gameObject.SetActive(true);
            // Slots beyond the list's length have their item image hidden while the slot frame
            // stays visible.
            if (shipInventory.Count > i)
            {
                Item item = shipInventory[i];
                // Weapons load from a per-type folder, e.g. Type "ranged" gives
                // Items/Weapons/ranged/<Name>; any other type loads from Items/Other/<Name>.
                if (item.Type == "melee" || item.Type == "ranged")
                {
                    shipInventoryObject.transform.Find("ship_inventory_items").transform.Find("ship_inventory_item" + i.ToString()).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Items/Weapons/" + item.Type + "/" + item.Name);
                }
                else
                {
                    shipInventoryObject.transform.Find("ship_inventory_items").transform.Find("ship_inventory_item" + i.ToString()).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Items/Other/" + item.Name);
                }
            }
            else
            {
                shipInventoryObject.transform.Find("ship_inventory_items").transform.Find("ship_inventory_item" + i.ToString()).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Moves, returns or swaps an item between ship slot idSelection and the selected crewmember's
    /// selected hotbar slot; idSelection must be a valid index into shipInventory.
    /// </summary>
    public void selectFromShipInventory(int idSelection)
    {
        Character crewmember = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(selectedCrewmember);

        Debug.Log("idSelection: " + idSelection.ToString());
        Debug.Log("shipInventory.Count: " + shipInventory.Count.ToString());

        // An index at or past the inventory count means the crewmember has no item in the selected
        // slot, so an item can only move from ship to crewmember.
        if (crewmember.Inventory.Count <= selectedCrewmemberInventoryIndex)
        {
            if (shipInventory[idSelection].Name != "nothing")
            {
                // crewmember doesn't have this inv space
                Item itemSelected = shipInventory[idSelection];
                // The ship slot is refilled with a "nothing" item rather than removed, so the
                // other ship slots keep their positions.
                shipInventory[idSelection] = new Item("", "nothing", 0, 0, false, 0, 0, 0, 0, 0, new int[1]);
                if (crewmember.Inventory.Count > selectedCrewmemberInventoryIndex)
                {
                    crewmember.Inventory.Insert(selectedCrewmemberInventoryIndex, itemSelected);
                }
                else
                {
                    crewmember.Inventory.Add(itemSelected);
                }
            }
        }
        else if (shipInventory[idSelection].Name == "nothing")
        {
            // crewmember has something but ship inv is empty
            Item crewmemberItem = crewmember.Inventory[selectedCrewmemberInventoryIndex];
            shipInventory[idSelection] = crewmemberItem;
            // Removing shifts the crewmember's later items down one slot, while the ship side
            // keeps its fixed slots.
            crewmember.Inventory.RemoveAt(selectedCrewmemberInventoryIndex);
        }
        else
        {
            // inventory pieces are both filled, time to swap
            Item itemSelection = shipInventory[idSelection];
            Item crewmemberItem = crewmember.Inventory[selectedCrewmemberInventoryIndex];
            crewmember.Inventory[selectedCrewmemberInventoryIndex] = itemSelection;
            shipInventory[idSelection] = crewmemberItem;
        }
        // Crewmember scene objects are named by their index, so the object is found by that number
        // and handed to its held-item Weapon after the change.
        GameObject crewmemberObject = GameObject.Find(selectedCrewmember.ToString());
        crewmemberObject.transform.Find("item").transform.Find("image").GetComponent<Weapon>().passParentToWeapon(crewmemberObject);
    }

    /// <summary>
    /// Places the hotbar selector on slot idSelection, clamped so it can sit at most on the first
    /// empty slot after the last item.
    /// </summary>
    public void selectFromCrewmemberInventory(int idSelection)
    {
        Character crewmember = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(selectedCrewmember);
        if (idSelection > crewmember.Inventory.Count - 1)
        {
            idSelection = crewmember.Inventory.Count;
        }

        Vector3 posUpdate = crewmemberInventorySelect.transform.localPosition;
        // Slots are .6875 units apart starting at -.525; with three items and a request for slot
        // 7, idSelection becomes 3 and x is -.525 + 2.0625 = 1.5375.
        posUpdate.x = -.525f + (.6875f * idSelection);
        crewmemberInventorySelect.transform.localPosition = posUpdate;

        selectedCrewmemberInventoryIndex = idSelection;
    }

    /// <summary>
    /// Shows one face entry per crewmember in CharacterBank, building sprite paths from the
    /// character, e.g. player/&lt;Face.Type&gt;/f_&lt;Face.Name&gt; for the face and
    /// player/heads/&lt;Head&gt; for the head.
    /// </summary>
    public void renderCrewmemberFaces()
    {
        int crewmemberCount = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
        GameObject shipInventoryObject = GameObject.Find("cam").transform.Find("HUD").transform.Find("ship_inventory").gameObject;

        for (int i = 0; i < crewmemberCount; i++)
        {
            Character curCharacter = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(i);

            shipInventoryObject.transform.Find("crewmember" + i.ToString()).gameObject.SetActive(true);
            shipInventoryObject.transform.Find("crewmember" + i.ToString()).transform.Find("face").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + curCharacter.Face.Type + "/f_" + curCharacter.Face.Name);
            shipInventoryObject.transform.Find("crewmember" + i.ToString()).transform.Find("hat").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + curCharacter.Hat.Type + "/h_" + curCharacter.Hat.Name);
            shipInventoryObject.transform.Find("crewmember" + i.ToString()).transform.Find("ship_inv_head" + i.ToString()).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/heads/" + curCharacter.Head);
        }
    }

    /// <summary>
    /// Makes cid the selected crewmember and redraws its hotbar, highlight and selector; the HUD
    /// holds hotbar objects 0 to 4, so the inventory is expected to have at most five items.
    /// </summary>
    public void loadCrewmemberInventory(int cid)
    {
        selectedCrewmember = cid;
        Character crewmember = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(cid);

        GameObject shipInventoryObject = GameObject.Find("cam").transform.Find("HUD").transform.Find("ship_inventory").gameObject;

        // Every item image is hidden and every slot dimmed to half alpha first, so slots left over
        // from a crewmember with more items do not stay lit.
        for (int i = 0; i < 5; i++)
        {
            shipInventoryObject.transform.Find("inventory_item" + i.ToString()).gameObject.SetActive(false);
        }


        for (int i = 0; i < 5; i++)
        {
            shipInventoryObject.transform.Find("hotbar_inv_slot" + i.ToString()).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, .5f);
        }
        for (int i = 0; i < crewmember.Inventory.Count; i++)
        {
            shipInventoryObject.transform.Find("hotbar_inv_slot" + i.ToString()).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            shipInventoryObject.transform.Find("inventory_item" + i.ToString()).gameObject.SetActive(true);
            Item item = crewmember.Inventory[i];
            if (item.Type == "melee" || item.Type == "ranged")
            {
                shipInventoryObject.transform.Find("inventory_item" + i.ToString()).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Items/Weapons/" + item.Type + "/" + item.Name);
            }
            else
            {
                shipInventoryObject.transform.Find("inventory_item" + i.ToString()).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Items/Other/" + item.Name);
            }
        }

        int crewmemberCount = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
        for (int i = 0; i < crewmemberCount; i++)
        {
            // The selected crewmember's face, hat and head are tinted cyan, and all others are
            // reset to white.
            if (i == cid)
            {
                shipInventoryObject.transform.Find("crewmember" + i.ToString()).transform.Find("face").GetComponent<SpriteRenderer>().color = Color.cyan;
                shipInventoryObject.transform.Find("crewmember" + i.ToString()).transform.Find("hat").GetComponent<SpriteRenderer>().color = Color.cyan;
                shipInventoryObject.transform.Find("crewmember" + i.ToString()).transform.Find("ship_inv_head" + i.ToString()).GetComponent<SpriteRenderer>().color = Color.cyan;
            }
            else
            {
                shipInventoryObject.transform.Find("crewmember" + i.ToString()).transform.Find("face").GetComponent<SpriteRenderer>().color = Color.white;
                shipInventoryObject.transform.Find("crewmember" + i.ToString()).transform.Find("hat").GetComponent<SpriteRenderer>().color = Color.white;
                shipInventoryObject.transform.Find("crewmember" + i.ToString()).transform.Find("ship_inv_head" + i.ToString()).GetComponent<SpriteRenderer>().color = Color.white;
            }
        }

        // Switching to a crewmember with fewer items can leave the old index out of range, so it
        // is pulled back to the first empty slot before the selector moves.
        if (selectedCrewmemberInventoryIndex > crewmember.Inventory.Count - 1)
        {
            selectedCrewmemberInventoryIndex = crewmember.Inventory.Count;
        }
        selectFromCrewmemberInventory(selectedCrewmemberInventoryIndex);
    }
}
