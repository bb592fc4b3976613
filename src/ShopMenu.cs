/*
 * Runs a shop screen whose buttons spend the GameController component's gold on clothing unlocks
 * in ClothingBank, an extra crewmember in CharacterBank, or more ship inventory slots and their
 * contents. Every handler looks these components up on the object named GameController at call
 * time, so the shop holds only references to its UI objects. Start shows the gold, hides the
 * camera's HUD and calls checkIfItemsAreSold, which the clothing and crewmember handlers call
 * again to redraw sold markers. Each purchase result flashes a message for about a second, and
 * ClickExit restores the HUD and loads PirateIsland.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class ShopMenu : MonoBehaviour
{
    public GameObject confirmBtn;
    /// <summary>
    /// Shows gold as "x" plus the amount, and each purchase rewrites it after takeMoney.
    /// </summary>
    public TMP_Text numCoins;
    /// <summary>
    /// Message objects shown for about a second by the coroutines at the end; flashBackground
    /// appears with both failure messages but not with the success message.
    /// </summary>
    public GameObject insufficientFunds;
    public GameObject addedToShipInventory;
    public GameObject couldntAddToShipInventory;
    public GameObject flashBackground;

    /// <summary>
    /// For each sold item, checkIfItemsAreSold swaps the sprite's material to ui/Grayscale, hides
    /// the pricetag and shows the SOLD object.
    /// </summary>
    public GameObject BlueToque;
    public GameObject BlueToquePricetag;
    public GameObject BlueToqueSOLD;

    public GameObject GuyFawkesMask;
    public GameObject GuyFawkesPricetag;
    public GameObject GuyFawkesSOLD;

    /// <summary>
    /// Once numShipInventory reaches 15, purchaseBtn is greyed and the labels read MAX and SOLD
    /// OUT; below that they show the next slot number and its price.
    /// </summary>
    public GameObject purchaseBtn;
    public TMP_Text numShipInventory;
    public TMP_Text shipInventoryCurrentPrice;

    public GameObject crewmemberObject;
    public GameObject crewmemberPricetag;
    public GameObject crewmemberSOLD;

    // Start is called before the first frame update
    void Start()
    {
        // Gold is read from the GameController component here and after every purchase rather than
        // kept in this class.
        numCoins.text = "x" + GameObject.Find("GameController").GetComponent<GameController>().Gold.ToString();
        
        //sets the hud to inactive
        GameObject.Find("cam").transform.Find("HUD").gameObject.SetActive(false);

        //this function checks to see if the player has already purchased any items and will change the text to sold out accordingly if they do
        checkIfItemsAreSold();
    }

    /// <summary>
    /// Only moves the UI toward the sold state and never re-enables a pricetag; it also clamps a
    /// ship inventory count above 15 back to 15.
    /// </summary>
    public void checkIfItemsAreSold()
    {
        // Hat index 7 drives the BlueToque display, and face index 6 drives the mask display
        // below.
        if(GameObject.Find("GameController").GetComponent<ClothingBank>().hats[7].Unlocked == true)
        {
            BlueToque.gameObject.GetComponent<SpriteRenderer>().material = Resources.Load("ui/Grayscale",
                                                                                    typeof(Material)) as Material;
            BlueToquePricetag.gameObject.SetActive(false);
            BlueToqueSOLD.gameObject.SetActive(true);
        }
        if(GameObject.Find("GameController").GetComponent<ClothingBank>().faces[6].Unlocked == true)
        {
            GuyFawkesMask.gameObject.GetComponent<SpriteRenderer>().material = Resources.Load("ui/Grayscale",
                                                                                    typeof(Material)) as Material;
            GuyFawkesPricetag.gameObject.SetActive(false);
            GuyFawkesSOLD.gameObject.SetActive(true);
        }
        if(GameObject.Find("GameController").GetComponent<GameController>().numShipInventory >= 15)
        {
            GameObject.Find("GameController").GetComponent<GameController>().numShipInventory = 15;
            purchaseBtn.gameObject.GetComponent<SpriteRenderer>().material = Resources.Load("ui/Grayscale",
                                                                                    typeof(Material)) as Material;
            numShipInventory.text = "MAX";
            shipInventoryCurrentPrice.text = "SOLD OUT";
        }
        else
        {
            int numShipInventory_temp = GameObject.Find("GameController").GetComponent<GameController>().numShipInventory;
            numShipInventory.text = "x" + (numShipInventory_temp + 1).ToString();
            // The next slot costs 15 gold times the number it would become: with 4 slots bought
            // the labels read x5 and Price: 75.
            int round = Mathf.RoundToInt(15.0f * (numShipInventory_temp + 1));
            shipInventoryCurrentPrice.text = "Price: " + round.ToString();
        }
        // Reads the GameController flag, while ClickCrewmember decides from PlayerPrefs; a
        // purchase sets both.
        if(GameObject.Find("GameController").GetComponent<GameController>().CrewmemberPurchased == true)
        {
            crewmemberObject.gameObject.GetComponent<SpriteRenderer>().material = Resources.Load("ui/Grayscale",
                                                                                    typeof(Material)) as Material;
            crewmemberPricetag.gameObject.SetActive(false);
            crewmemberSOLD.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Buys the toque once for 150 gold; if it is already unlocked this only refreshes the display,
    /// and with too little gold the insufficient-funds message flashes.
    /// </summary>
    public void ClickToque()
    {
        if (GameObject.Find("GameController").GetComponent<ClothingBank>().hats[7].Unlocked == false)
        {
            if(GameObject.Find("GameController").GetComponent<GameController>().Gold >= 150)
            {
                GameObject.Find("GameController").GetComponent<GameController>().takeMoney(150);
                numCoins.text = "x" + GameObject.Find("GameController").GetComponent<GameController>().Gold.ToString();
                GameObject.Find("GameController").GetComponent<ClothingBank>().hats[7].Unlocked = true;

                GameObject.Find("GameController").GetComponent<GameController>().ToquePurchased = true;
                // PlayerPrefs keeps the ToquePurchased key beyond the session, alongside the
                // runtime flag.
                PlayerPrefs.SetInt("ToquePurchased", 1);

                checkIfItemsAreSold();
            }
            else
            {
                StartCoroutine(InsufficientFunds());
            }
        }
        else
        {
            checkIfItemsAreSold();
        }
    }

    /// <summary>
    /// Same flow as ClickToque for face index 6 at 150 gold, recording GuyFawkesMaskPurchased.
    /// </summary>
    public void ClickGuyFawkesMask()
    {
        if (GameObject.Find("GameController").GetComponent<ClothingBank>().faces[6].Unlocked == false)
        {
            if(GameObject.Find("GameController").GetComponent<GameController>().Gold >= 150)
            {
                GameObject.Find("GameController").GetComponent<GameController>().takeMoney(150);
                numCoins.text = "x" + GameObject.Find("GameController").GetComponent<GameController>().Gold.ToString();
                GameObject.Find("GameController").GetComponent<ClothingBank>().faces[6].Unlocked = true;

                GameObject.Find("GameController").GetComponent<GameController>().GuyFawkesMaskPurchased = true;
                PlayerPrefs.SetInt("GuyFawkesMaskPurchased", 1);
                checkIfItemsAreSold();
            }
            else
            {
                StartCoroutine(InsufficientFunds());
            }
        }
        else
        {
            checkIfItemsAreSold();
        }
    }

    /// <summary>
    /// Sells one crewmember for 300 gold while the CrewmemberPurchased key reads 0, which GetInt
    /// returns when the key was never set; the purchase then stores 1.
    /// </summary>
    public void ClickCrewmember()
    {
        if (PlayerPrefs.GetInt("CrewmemberPurchased") == 0)
        {
            if(GameObject.Find("GameController").GetComponent<GameController>().Gold >= 300)
            {
                GameObject.Find("GameController").GetComponent<GameController>().takeMoney(300);
                numCoins.text = "x" + GameObject.Find("GameController").GetComponent<GameController>().Gold.ToString();

                GameObject.Find("GameController").GetComponent<GameController>().CrewmemberPurchased = true;
                PlayerPrefs.SetInt("CrewmemberPurchased", 1);

                ClothingBank clothingBank = GameObject.Find("GameController").GetComponent<ClothingBank>();
                ItemBank itemBank = GameObject.Find("GameController").GetComponent<ItemBank>();
                // The new ID is the current crew count: with crewmembers 0 and 1 present the
                // newcomer gets ID 2, continuing the index sequence that DropTeleporter uses to
                // find crew objects by name.
                int newCrewmemberIndex = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;

                // Starting values: inactive, alive, 100 health, 5 defense, zero attack, agility
                // and luck, clothing index 0 in each slot, head 0 and item 0 as the only inventory
                // entry.
                bool active = false;
                bool alive = true;
                double health = 100;
                double attack = 0;
                double defense = 5;
                double agility = 0;
                double luck = 0;
                Clothing hat = clothingBank.getHat(0);
                Clothing face = clothingBank.getFace(0);
                Clothing body = clothingBank.getBody(0);
                int head = 0;
                List<Item> inventory = new List<Item>();
                inventory.Add(itemBank.getItem(0));

                Character character = new Character(newCrewmemberIndex, active, alive, 
                    health, attack, defense, 
                    agility, luck, hat, 
                    face, body, head, inventory);

                GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Add(character);
                GameObject.Find("GameController").GetComponent<GameController>().reloadCrewmembers(character);
                
                checkIfItemsAreSold();
            }
            else
            {
                StartCoroutine(InsufficientFunds());
            }
        }
        else
        {
            checkIfItemsAreSold();
        }
    }

    /// <summary>
    /// Buys one more ship inventory slot, up to 15, at 15 gold times the number of the slot being
    /// bought.
    /// </summary>
    public void ClickBuyShipInventory()
    {
        int numShipInventory_temp = GameObject.Find("GameController").GetComponent<GameController>().numShipInventory;
        if (numShipInventory_temp < 15)
        {
            // Example: owning 14 slots, the 15th costs 15 * 15 = 225.
            int shipUpgradeCost = Mathf.RoundToInt(15.0f * (numShipInventory_temp + 1));
            if (GameObject.Find("GameController").GetComponent<GameController>().Gold >= shipUpgradeCost)
            {
                GameObject.Find("GameController").GetComponent<GameController>().takeMoney(shipUpgradeCost);
                numCoins.text = "x" + GameObject.Find("GameController").GetComponent<GameController>().Gold.ToString();
                // Each new slot is a placeholder item named "nothing"; ClickBomb and ClickRum
                // treat the first such entry as free space.
                GameObject.Find("GameController").GetComponent<GameController>().shipInventory.Add(new Item("",
                    "nothing", 0, 0, false, 0, 0, 0, 0, 0, new int[] { }));
                // After the counter grows, the labels advance to the following slot and its price.
                GameObject.Find("GameController").GetComponent<GameController>().numShipInventory += 1;
                numShipInventory_temp = GameObject.Find("GameController").GetComponent<GameController>().numShipInventory;

                numShipInventory.text = "x" + (numShipInventory_temp + 1).ToString();
                shipUpgradeCost = Mathf.RoundToInt(15.0f * (numShipInventory_temp + 1));
                shipInventoryCurrentPrice.text = "Price: " + shipUpgradeCost.ToString();
            }
            else
            {
                StartCoroutine(InsufficientFunds());
            }
        }
        else
        {
            GameObject.Find("GameController").GetComponent<GameController>().numShipInventory = 15;
            purchaseBtn.gameObject.GetComponent<SpriteRenderer>().material = Resources.Load("ui/Grayscale",
                                                                                    typeof(Material)) as Material;
            numShipInventory.text = "MAX";
            shipInventoryCurrentPrice.text = "SOLD OUT";
        }
        // Covers the purchase that takes the count from 14 to 15, replacing the labels just
        // written with MAX and SOLD OUT.
        if(numShipInventory_temp == 15)
        {
            purchaseBtn.gameObject.GetComponent<SpriteRenderer>().material = Resources.Load("ui/Grayscale",
                                                                                    typeof(Material)) as Material;
            numShipInventory.text = "MAX";
            shipInventoryCurrentPrice.text = "SOLD OUT";
        }
        
    }

    /// <summary>
    /// Sells a bomb for 25 gold by overwriting the first "nothing" slot; gold is checked first, and
    /// without a free slot no gold is taken and the can't-add message flashes.
    /// </summary>
    public void ClickBomb()
    {
        if (GameObject.Find("GameController").GetComponent<GameController>().Gold >= 25)
        {
            int shipInventorySize = GameObject.Find("GameController").GetComponent<GameController>().shipInventory.Count;
            int numShipInventory = GameObject.Find("GameController").GetComponent<GameController>().numShipInventory;
            Debug.Log("shipInventorySize: " + shipInventorySize.ToString());
            Debug.Log("numShipInventory: " + numShipInventory.ToString());
            // FindIndex returns -1 when no entry is named "nothing".
            int emptySpotInd = GameObject.Find("GameController").GetComponent<GameController>().shipInventory.FindIndex(item => item.Name == "nothing");
            if (emptySpotInd != -1)
            {
                StartCoroutine(AddedToShipInventory());
                GameObject.Find("GameController").GetComponent<GameController>().takeMoney(25);
                numCoins.text = "x" + GameObject.Find("GameController").GetComponent<GameController>().Gold.ToString();

                // Rum differs from this bomb only in its name and its fourth argument, 0.5 instead
                // of 0.
                GameObject.Find("GameController").GetComponent<GameController>().shipInventory[emptySpotInd] =
                    new Item("other", "bomb", 0.0f, 0.0f, false, 0, 0.0f, 0.0f, 0.0f, 1.0f, new int[] { 0 });
            }
            else
            {
                StartCoroutine(CouldntAddToShipInventory());
            }
        }
        else
        {
            StartCoroutine(InsufficientFunds());
        }
    }

    /// <summary>
    /// Same flow as ClickBomb, filling the first free slot with rum for 25 gold.
    /// </summary>
    public void ClickRum()
    {
        if(GameObject.Find("GameController").GetComponent<GameController>().Gold >= 25)
        {
            int shipInventorySize = GameObject.Find("GameController").GetComponent<GameController>().shipInventory.Count;
            int numShipInventory = GameObject.Find("GameController").GetComponent<GameController>().numShipInventory;
            Debug.Log("shipInventorySize: " + shipInventorySize.ToString());
            Debug.Log("numShipInventory: " + numShipInventory.ToString());
            int emptySpotInd = GameObject.Find("GameController").GetComponent<GameController>().shipInventory.FindIndex(item => item.Name == "nothing");
            if (emptySpotInd != -1)
            {
                StartCoroutine(AddedToShipInventory());
                GameObject.Find("GameController").GetComponent<GameController>().takeMoney(25);
                numCoins.text = "x" + GameObject.Find("GameController").GetComponent<GameController>().Gold.ToString();

                GameObject.Find("GameController").GetComponent<GameController>().shipInventory[emptySpotInd] =
                    new Item("other", "rum", 0.0f, 0.5f, false, 0, 0.0f, 0.0f, 0.0f, 1.0f, new int[] { 0 });
            }
            else
            {
                StartCoroutine(CouldntAddToShipInventory());
            }
        }
        else
        {
            StartCoroutine(InsufficientFunds());
        }
    }

    /// <summary>
    /// Undoes Start's HUD hiding, asks GameController to show crew health and the object named "0"
    /// to unhide the crew, then loads the PirateIsland scene.
    /// </summary>
    public void ClickExit()
    {
        GameObject.Find("GameController").GetComponent<GameController>().showCrewmemberHealth();
        GameObject.Find("cam").transform.Find("HUD").gameObject.SetActive(true);
        GameObject.Find("0").GetComponent<CharacterController>().unhideCrewmembers();
        SceneManager.LoadScene("PirateIsland");
    }

    /// <summary>
    /// Sets the message and flash background active on every frame until about one second of scaled
    /// frame time has passed, then hides both.
    /// </summary>
    IEnumerator InsufficientFunds()
    {
        float temp = 0;
        while (temp < 1.0f)
        {
            insufficientFunds.gameObject.SetActive(true);
            flashBackground.gameObject.SetActive(true);
            temp += Time.deltaTime;
            yield return null;
        }
        insufficientFunds.gameObject.SetActive(false);
        flashBackground.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same one-second pattern without the flash background.
    /// </summary>
    IEnumerator AddedToShipInventory()
    {
        float temp = 0;
        while (temp < 1.0f)
        {
            addedToShipInventory.gameObject.SetActive(true);
            temp += Time.deltaTime;
            yield return null;
        }
        addedToShipInventory.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same pattern for the no-free-slot message, with the flash background.
    /// </summary>
    IEnumerator CouldntAddToShipInventory()
    {
        float temp = 0;
        while (temp < 1.0f)
        {
            couldntAddToShipInventory.gameObject.SetActive(true);
            flashBackground.gameObject.SetActive(true);
            temp += Time.deltaTime;
            yield return null;
        }
        couldntAddToShipInventory.gameObject.SetActive(false);
        flashBackground.gameObject.SetActive(false);
    }
}
