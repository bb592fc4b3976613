/*
 * Tracks which hotbar slot each crewmember has selected and draws the current crewmember's items
 * in the HUD hotbar. The number keys or a click change the current crewmember's selected slot.
 * updateItem then passes the crewmember's scene object to its Weapon, and renderInventory redraws
 * the slots and moves the selector. Items live in each Character's Inventory list in
 * CharacterBank: collecting appends an item or replaces the selected one. Dropping removes an item
 * from the list and animates a copy onto the ground, which then gets a trigger collider and a
 * PickupDroppedItem component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{
    //instance vars
    private int numCrewmembers;
    /// <summary>
    /// Holds the selected slot, 0 to 4, for each crewmember id and is sized for four crewmembers. A
    /// slot can be selected even when the list holds no item there.
    /// </summary>
    public int[] activeLocations = new int[4];
    /// <summary>
    /// Not assigned in this class. renderInventory, updateItem and the slot setters all act on this
    /// crewmember.
    /// </summary>
    public int currentCrewmember;
    private GameObject inventoryGameObject;
    private GameObject inventorySelectGameObject;
    /// <summary>
    /// When false, Update ignores the number keys. updateCurrentCrewmemberByClick does not check
    /// this flag.
    /// </summary>
    public bool canSwitchInventory = true;

    private void Start()
    {
        numCrewmembers = GameObject.Find("GameController").GetComponent<GameController>().numCrewmembers;
        for (int i = 0; i < numCrewmembers; i++)
        {
            activeLocations[i] = 0;
        }       
        inventoryGameObject = GameObject.Find("cam").transform.Find("HUD").gameObject.transform.Find("Inventory").gameObject;
        inventorySelectGameObject = GameObject.Find("cam").transform.Find("HUD").transform.Find("Inventory").transform.Find("hotbar_inventory_select").gameObject;
        renderInventory();
    }

    /// <summary>
    /// Stores the clicked slot for the current crewmember, then refreshes the held item and then
    /// the hotbar.
    /// </summary>
    public void updateCurrentCrewmemberByClick(int inventoryID) {
        activeLocations[currentCrewmember] = inventoryID;
        updateItem();
        renderInventory();
    }

    private void Update() {
        if(canSwitchInventory){
            // Keys 1 to 5 map to slots 0 to 4 without checking the list length. Pressing 5 with
            // two items still selects slot 4 and moves the selector there.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                activeLocations[currentCrewmember] = 0;
                updateItem();
                renderInventory();
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                activeLocations[currentCrewmember] = 1;
                updateItem();
                renderInventory();
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                activeLocations[currentCrewmember] = 2;
                updateItem();
                renderInventory();
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                activeLocations[currentCrewmember] = 3;
                updateItem();
                renderInventory();
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                activeLocations[currentCrewmember] = 4;
                updateItem();
                renderInventory();
            }  
        }        
    }

    public void updateItem() {
        // Crewmember scene objects are looked up by their numeric id as the name, for example "0".
        GameObject crewmemberGameObject = GameObject.Find(currentCrewmember.ToString()).gameObject;
        crewmemberGameObject.transform.Find("item").gameObject.transform.Find("image").GetComponent<Weapon>().passParentToWeapon(crewmemberGameObject);
    }

    public void updateFollowCrewmemberItem(int cid) {
        GameObject crewmemberGameObject = GameObject.Find(cid.ToString()).gameObject;
        crewmemberGameObject.transform.Find("item").gameObject.transform.Find("image").GetComponent<Weapon>().passParentToWeapon(crewmemberGameObject);
    }

    public int getActiveLocationIndex(int cid) {
        return activeLocations[cid];
    }

    //called by CollectItemButton
    public void collectItem(int cid, Item item){
       Character currCrewmember = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(cid);
        // With five or more items, the new item overwrites the selected slot. Below five it is
        // appended, so the selection only matters once the list is full.
        int inventories = currCrewmember.Inventory.Count;

        if(inventories >= 5){
            currCrewmember.Inventory[activeLocations[cid]] = item;
        } else {
            currCrewmember.Inventory.Add(item);
        }
        
        // Redraws the current crewmember's hotbar, which need not belong to cid.
        renderInventory();
    }

    public void renderInventory(){
        //correct for build and not just in editor
        inventoryGameObject = GameObject.Find("cam").transform.Find("HUD").transform.Find("Inventory").gameObject;
        inventorySelectGameObject = GameObject.Find("cam").transform.Find("HUD").transform.Find("Inventory").transform.Find("hotbar_inventory_select").gameObject;

        Character currCrewmember = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(currentCrewmember);
        int inventories = currCrewmember.Inventory.Count;

        // All five slot renderers are hidden first, so slots past the list length stay blank after
        // items are removed.
        for(int i=0;i<5;i++){
         inventoryGameObject.transform.Find("item" + i).gameObject.GetComponent<SpriteRenderer>().enabled = false;
        }

        for(int i=0;i<inventories;i++){
        inventoryGameObject.transform.Find("item" + i).gameObject.GetComponent<SpriteRenderer>().enabled = true;
        // Only the types melee and ranged load from Items/Weapons/<Type>/<Name>. Every other type
        // loads from Items/Other/<Name>.
        if(currCrewmember.Inventory[i].Type == "melee" || currCrewmember.Inventory[i].Type == "ranged"){
            inventoryGameObject.transform.Find("item" + i).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Items/Weapons/"+currCrewmember.Inventory[i].Type + "/" + currCrewmember.Inventory[i].Name);
        } else {
            inventoryGameObject.transform.Find("item" + i).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Items/Other/" + currCrewmember.Inventory[i].Name);
        } 
        }

        Vector3 temp = inventorySelectGameObject.transform.localPosition;
        // Slots sit 0.675 apart starting at 1.73, so slot 0 is at x 1.73 and slot 2 at 1.73 + 1.35
        // = 3.08.
        temp.x = 1.73f + 0.675f * activeLocations[currentCrewmember];
        inventorySelectGameObject.transform.localPosition = temp;
    }

    // called by pickupDroppedItem script
    public void collectDroppedItem(int cid, Item item){
        Character currCrewmember = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(cid);
        // Appends without the five-item check that collectItem makes, then refreshes the held item
        // of every crewmember.
        currCrewmember.Inventory.Add(item);
        renderInventory();
        updateAllItems();
    }

    /// <summary>
    /// Uses CharacterBank's crewmember count and refreshes each crewmember's Weapon, not only the
    /// current one.
    /// </summary>
    public void updateAllItems(){
        int numCrewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
        for(int i = 0; i<numCrewmembers;i++){
            string cid = i.ToString();
            GameObject.Find(cid).transform.Find("item").transform.Find("image").GetComponent<Weapon>().passParentToWeapon(GameObject.Find(cid));
        }
    }

    //called by dropItemButton
    public void dropItem(int cid, int itemIndex){
        Character c = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers[cid];
        // An index past the end does nothing, and an item whose name is key is never dropped.
        if(itemIndex < c.Inventory.Count){
            Item item = c.Inventory[itemIndex];
            if(item.Name == "key"){
                return;
            }
            // Removal shifts later items down one slot while activeLocations stays unchanged. The
            // selected slot then refers to the next item or to an empty slot.
            c.Inventory.RemoveAt(itemIndex);
            renderInventory();
            GameObject.Find(cid.ToString()).transform.Find("item").transform.Find("image").GetComponent<Weapon>().passParentToWeapon(GameObject.Find(cid.ToString()));
            // The item is already out of the list; the coroutine only creates its copy in the
            // world.
            StartCoroutine(itemThrow(cid, item));
        }        
    }

    /// <summary>
    /// Creates a sprite for the dropped item at the crewmember's position, arcs it sideways for
    /// 0.75 seconds, then makes it collectable.
    /// </summary>
    IEnumerator itemThrow(int cid, Item item){
        //create item
        GameObject newItem = new GameObject("dropped_item");
        newItem.name = item.Name;
        newItem.gameObject.transform.rotation = Quaternion.Euler(0, 0, item.Rotation);
        SpriteRenderer sprite = newItem.AddComponent<SpriteRenderer>();
        if(item.Type == "melee" || item.Type == "ranged"){
            sprite.sprite = Resources.Load<Sprite>("Items/Weapons/"+item.Type + "/" + item.Name);
        } else {
            sprite.sprite = Resources.Load<Sprite>("Items/Other/" + item.Name);
        }
        
        sprite.sortingLayerName = "front";
        sprite.sortingOrder = 48;

        // The scale is multiplied uniformly by three times the item's ScaleX; ScaleY is not used.
        newItem.transform.localScale *= item.ScaleX * 3;
        
        float t = 0;
        float duration = 0.75f;

        //random direction
        int dir = Random.Range(0,2) == 0 ? -1 : 1;

        // The item lands 2 units left or right of the start, chosen at random, at the starting
        // height.
        Vector3 pos = GameObject.Find(cid.ToString()).transform.position;
        Vector3 endPos = pos;
        endPos.x = endPos.x + dir * 2;
        float height = 1;

        while(t<duration){
            // The lerp factor is t over the duration, so the item reaches endPos as the loop ends.
            Vector3 position = Vector3.Lerp(pos, endPos, t / duration);
            // The squared term goes from 1 at t = 0, to 0 at t = 0.375, back to 1 at t = 0.75. The
            // item therefore rises 1 unit at the midpoint and returns to its starting height.
            position.y = pos.y + height * (-Mathf.Pow(1 / (0.5f * duration) * t - 1, 2) + 1);
            newItem.transform.position = position;
            
            t += Time.deltaTime;
            // Clamping to 1 never stops the loop early, because duration 0.75 is below 1. The loop
            // ends as soon as t reaches 0.75.
            t = Mathf.Clamp01(t);

            yield return null;  
        }
        
        // The trigger collider and PickupDroppedItem are added only after the arc ends, so the
        // item cannot be picked up mid-flight.
        CircleCollider2D circleCollider = newItem.AddComponent<CircleCollider2D>();
        circleCollider.isTrigger = true;

        newItem.AddComponent<PickupDroppedItem>();
    }
}
