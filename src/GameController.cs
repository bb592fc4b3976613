/*
 * Keeps game-wide state on a single persistent object named GameController: gold, level progress,
 * ship inventory, the crew follow order and the boss health that BossOverlay reads and writes.
 * Awake keeps the first instance across scene loads and restores saved values from PlayerPrefs and
 * a binary file. It then builds one scene object per crewmember, named by index and cloned from
 * the object named "0". Every frame it fits the window to a fixed aspect ratio and re-layers the
 * crew sprites by height. On quit it writes the crew, clothing and inventory lists to binary files
 * unless resetDataOccurs is set.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using TMPro;
using UnityEngine;

public class GameController : MonoBehaviour
{   
    /// <summary>
    /// Indices of living crewmembers, lead first. updateFollowingOrder rebuilds it and the add and
    /// remove methods edit it, so its length can differ from 4.
    /// </summary>
    public int[] followingOrder = new int[4];
    public int[] updatedFollowingOrder = new int[4];
    /// <summary>
    /// Index of the last crewmember marked Active, or -1 if none; set by updateFollowingOrder.
    /// </summary>
    public int activeCrewmember = -1;
    /// <summary>
    /// Index of the crewmember whose object holds the camera; updateCamera changes it and
    /// reloadCrewmembers clones that object.
    /// </summary>
    public int currentCrewmember = -1;
    public int levelNum = 10;
    public int currentLevel = 10;
    /// <summary>
    /// Saved level progress, read from PlayerPrefs "currentLevel" with 1 as the default and raised
    /// by increaseCurrentLevel.
    /// </summary>
    public int cl = 1;


    public Dictionary<int, string> crewmemberAttackEnemyBank = new Dictionary<int, string>();
    /// <summary>
    /// Target width divided by height, used by adjustResolution.
    /// </summary>
    private float aspectRatio = 2.1388888f;


    private static GameController _instance;
    private GameObject player;

    private CharacterBank cb;
    private ClothingBank clb;
    public int Gold;
    public int numCrewmembers;
    public int numShipInventory;
    public List<Item> shipInventory;

    public bool CrewmemberPurchased;
    public bool ToquePurchased;
    public bool GuyFawkesMaskPurchased;
    public bool touchingTeleporter;

    /// <summary>
    /// Boss health is kept here rather than in BossOverlay, so every BossOverlay call reads and
    /// changes the same values.
    /// </summary>
    public float bossInitialHealth;
    public float bossCurrentHealth;
    public bool resetDataOccurs;

    public bool crewmember1Unlocked;
    public bool crewmember2Unlocked;


    // Awake is called when the script instance is being loaded
    private void Awake() {
        
        // Only the first instance initializes and survives scene loads; any later copy, such as
        // one in a reloaded scene, destroys itself, leaving one GameController.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);

            // These are fetched before updateFollowingOrder and generateCrewmembers, which read
            // the crew through cb.
            cb = GetComponent<CharacterBank>();
            clb = GetComponent<ClothingBank>();

            // Object "0" is the template that generateCrewmembers clones.
            player = GameObject.Find("0");

            GameObject.Find("GameController").GetComponent<Health>().loadHealth();
            // Restore what earlier runs saved: gold, level progress, the shop's sold mark and the hold.
            Gold = PlayerPrefs.GetInt("Gold");
            cl = PlayerPrefs.GetInt("currentLevel", 1);
            CrewmemberPurchased = PlayerPrefs.GetInt("CrewmemberPurchased") == 1;
            shipInventory = CharacterBank.load("ship_inventory.bin", new List<Item>());
            numShipInventory = shipInventory.Count;
            // Adding zero leaves Gold as loaded but writes it to the coin text and back to
            // PlayerPrefs.
            addMoney(0);

            activeCrewmember = 0;
            updateFollowingOrder();
            generateCrewmembers();

            currentCrewmember = 0;
        } 
        else
        {
            Destroy(gameObject);
        }
    }


    /// <summary>
    /// Keys call game actions directly. G deals 10 damage to the current crewmember and H collects
    /// an item with a random index from 0 to 9. J adds 100 gold, K opens the spider boss display at
    /// 150 health and L deals 10 damage to the boss. P starts the victory sequence, Y reads weapon
    /// damage for crewmember 0 and discards it, and O raises cl without saving it.
    /// </summary>
    void Update()
    {
        // Both run every frame, so window resizes and crew movement are followed at once.
        adjustResolution();

        updateSortingOrder();

        if (Input.GetKeyDown(KeyCode.G))
        {
            GetComponent<Health>().takeDamage(currentCrewmember, 10);
        }

        if (Input.GetKeyDown(KeyCode.H))
        {
            GetComponent<Inventory>().collectItem(currentCrewmember, GetComponent<ItemBank>().getItem(Random.Range(0,10)));
        }

        if (Input.GetKeyDown(KeyCode.J))
        {
            addMoney(100);
        }


        if (Input.GetKeyDown(KeyCode.K))
        {
            GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").GetComponent<BossOverlay>().loadBossHUD("spider", 150);
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").GetComponent<BossOverlay>().renderBossHUD(10);
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            GameObject.Find("cam").transform.Find("HUD").GetComponent<UpdateLeadCrewmember>().settingsActive = true;
            GameObject.Find("GameController").GetComponent<Victory>().enabled = true;
            GameObject.Find("GameController").GetComponent<Victory>().triggerVictory();
        }

        if (Input.GetKeyDown(KeyCode.Y))
        {
            GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmemberCurrentWeaponDamage(0);
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            GameObject.Find("GameController").GetComponent<GameController>().cl++;
        }
    }


    /// <summary>
    /// Clones the object of currentCrewmember as a base for character c and renames it to c's ID so
    /// name lookups find it. It then loads c into the clone and refreshes health, HUD and lead.
    /// </summary>
    public void reloadCrewmembers(Character c) {
        updateFollowingOrder();

        player = GameObject.Find(currentCrewmember.ToString());
        GameObject crewmemberObj = Instantiate(player, GameObject.Find("GameController").transform);
        crewmemberObj.name = c.ID.ToString();
        // Only one "cam" may exist; the clone's copy is removed at once so lookups by name keep
        // finding the original.
        DestroyImmediate(crewmemberObj.transform.Find("cam").gameObject);
        crewmemberObj.transform.Find("body").GetComponent<Follow>().passParentToFollow(crewmemberObj);
        crewmemberObj.GetComponent<CharacterController>().loadCrewmember(c);
        GetComponent<Health>().loadHealth();
        GameObject.Find("cam").transform.Find("HUD").gameObject.GetComponent<HUD>().loadHUDwithoutHealth();
        GameObject.Find("GameController").GetComponent<CharacterBank>().updateLeadCrewmember(c.ID);
    }


    // Generates crewmembers until number in CharacterBank list is met
    public void generateCrewmembers() {
        // Index 0 reuses the existing object "0"; each other index gets a clone of it named by
        // that index, which the name lookups in updateSortingOrder and GameOver rely on.
        numCrewmembers = GetComponent<CharacterBank>().crewmembers.Count;
        for (int i = 0; i < numCrewmembers; i++) {
            // only generate crewmember objects beyond the original
            if (i > 0) {
                GameObject crewmemberObj = Instantiate(player, GameObject.Find("GameController").transform);
                crewmemberObj.name = i.ToString();
                // Each clone drops its copied camera at once, leaving a single object named "cam".
                DestroyImmediate(crewmemberObj.transform.Find("cam").gameObject);
                crewmemberObj.GetComponent<CharacterController>().loadCrewmember(cb.getCrewmember(i));
                GetComponent<Health>().loadHealth();
            }
            else {
                player.GetComponent<CharacterController>().loadCrewmember(cb.getCrewmember(i));
            }
                
        }
        // This requires the camera to still sit under object "0", since the HUD is reached through
        // it.
        GameObject.Find("0").transform.Find("cam").transform.Find("HUD").gameObject.GetComponent<HUD>().loadHUD();
    }


    /// <summary>
    /// Drops every copy of n; if n is absent the order is unchanged.
    /// </summary>
    public void removeFromFollowingOrder(int n)
    {
        List<int> updatedList = new List<int>(followingOrder);
        updatedList.RemoveAll(item => item == n);
        followingOrder = updatedList.ToArray();
    }

    /// <summary>
    /// Appends n at the end, behind the lead and the others, and never adds a duplicate.
    /// </summary>
    public void addToFollowingOrder(int n)
    {
        List<int> updatedList = new List<int>(followingOrder);
        if (!updatedList.Contains(n))
        {
            updatedList.Add(n);
        }
        followingOrder = updatedList.ToArray();
    }



    public void updateFollowingOrder()
    {
        // The loop keeps the last Active index, so when several are active the highest wins. With
        // none, newLead stays -1, and for 2 to 4 crew no case matches, so the old order is kept.
        int newLead = -1;
        numCrewmembers = GetComponent<CharacterBank>().crewmembers.Count;
        for (int i = 0; i < numCrewmembers; i++)
        {
            if (cb.getCrewmember(i).Active == true)
            {
                newLead = i;
            }
        }
        // update the list of who paid attention to who if someone becomes the new lead
        activeCrewmember = newLead;

        // Order is a rotation starting at the lead, e.g. with four crew and lead 2 it is 2,3,0,1.
        // Counts other than 1 to 4 leave the previous order unchanged.
        if (numCrewmembers == 1) {
            followingOrder = new int[] {0};
        }

        if (numCrewmembers == 2) {
            if (newLead == 0) {
                followingOrder = new int[] {0,1};
            }
            if (newLead == 1) {
                followingOrder = new int[] {1,0};
            }
        }

        if (numCrewmembers == 3) {
            if (newLead == 0) {
                followingOrder = new int[] {0,1,2};
            }

            if (newLead == 1) {
                followingOrder = new int[] {1,2,0};
            } 

            if (newLead == 2) {
                followingOrder = new int[] {2,0,1};
            }
        }


        if (numCrewmembers == 4) {
            if (newLead == 0) {
                followingOrder = new int[] {0,1,2,3};
            }

            if (newLead == 1) {
                followingOrder = new int[] {1,2,3,0};
            } 

            if (newLead == 2) {
                followingOrder = new int[] {2,3,0,1};
            }

            if (newLead == 3) {
                followingOrder = new int[] {3,0,1,2};
            }
        }

        // Dead crew are then filtered out of whichever order stands. E.g. four crew, lead 1,
        // crewmember 3 dead: 1,2,3,0 becomes 1,2,0.
        List<int> newFollowingOrder = new List<int>(followingOrder);
        for (int i = 0; i < numCrewmembers; i++ ) {
            if (GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(i).Alive == false) {
                newFollowingOrder.RemoveAll(item => item == i);
            }
        }
        followingOrder = newFollowingOrder.ToArray();

    }


    // for applying layering of crewmember pieces
    private void updateSortingOrder () {
        // Requires objects named 0 to numCrewmembers-1, each with face, hat, head, body and
        // item/image children.
        numCrewmembers = GetComponent<CharacterBank>().crewmembers.Count;
        
        int[] orderIndices = new int[numCrewmembers];
        for (int i = 0; i < numCrewmembers; i++)
            orderIndices[i] = i;

        float[] yPositions = new float[numCrewmembers];
        for (int i = 0; i < numCrewmembers; i++)
            yPositions[i] = GameObject.Find(i.ToString()).transform.position.y;

        // Sorting by ascending y makes rank 0 the crewmember lowest on screen, which gets the
        // highest sorting values and is drawn in front.
        System.Array.Sort(orderIndices, (a, b) => yPositions[a].CompareTo(yPositions[b]));
       
       for (int i = 0; i < numCrewmembers; i++)
        {
           string tempName = orderIndices[i].ToString();
           // Rank i gets the five values from (4 - i) * 5 to (4 - i) * 5 + 4: rank 0 face 24, item
           // 20; rank 3 face 9, item 5. Face is over hat over head over body over item inside a
           // rank, and a whole rank is over the one behind it.
           GameObject.Find(tempName).transform.Find("face").gameObject.GetComponent<SpriteRenderer>().sortingOrder = (4 - i) * 5 + 4;
           GameObject.Find(tempName).transform.Find("hat").gameObject.GetComponent<SpriteRenderer>().sortingOrder = (4 - i) * 5 + 3;
           GameObject.Find(tempName).transform.Find("head").gameObject.GetComponent<SpriteRenderer>().sortingOrder = (4 - i) * 5 + 2;
           GameObject.Find(tempName).transform.Find("body").gameObject.GetComponent<SpriteRenderer>().sortingOrder = (4 - i) * 5 + 1;
           GameObject.Find(tempName).transform.Find("item").gameObject.transform.Find("image").gameObject.GetComponent<SpriteRenderer>().sortingOrder = (4 - i) * 5;
        }
    }


    // for shop purchases
    public void addMoney(int amount) {
        // Each change shows on the coin counter as "x" plus the amount and is saved at once.
        Gold += amount;
        GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("CoinAmount").GetComponent<TMP_Text>().text = "x" + Gold;
        PlayerPrefs.SetInt("Gold", Gold);
    }

    public void takeMoney(int amount) {
        // The amount is subtracted as given; nothing here keeps Gold at zero or above.
        Gold = Gold - amount;
        GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("CoinAmount").GetComponent<TMP_Text>().text = "x" + Gold;
        PlayerPrefs.SetInt("Gold", Gold);
    }


    public void updateCamera(int newCrememberChosenID) {
        GameObject oldCam = GameObject.Find("cam");
        // Unity names the copy with a "(Clone)" suffix and applies Destroy only at the end of the
        // frame, so the copy is renamed to "cam" for later lookups. The 1/3 local scale is
        // relative to the new parent.
        GameObject newCam = Instantiate(oldCam, GameObject.Find(newCrememberChosenID.ToString()).gameObject.transform);
        newCam.transform.localScale = new Vector3(1f/3f, 1f/3f, 1f);
        Destroy(oldCam);
        newCam.name = "cam";
        currentCrewmember = newCrememberChosenID;
    }



    /// <summary>
    /// Activates the HUD entries Health0 up to Health(n-1), one per crewmember.
    /// </summary>
    public void showCrewmemberHealth() {
        numCrewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;

        for (int i = 0; i < numCrewmembers; i++) {
            GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("Health" + i).gameObject.SetActive(true);
        }
        
    }


    public void increaseCurrentLevel() {
        // Progress only moves up: with levelNum 10 and cl 4, cl becomes 11; with cl 15 it stays
        // 15.
        cl = Mathf.Max((levelNum+1), cl);
        PlayerPrefs.SetInt("currentLevel", cl);
    }



    void OnApplicationQuit() {


        // When resetDataOccurs is set nothing is written, so the files keep their earlier
        // contents.
        if (resetDataOccurs == false) {


            

            // make all crewmember active, alive
            List<Character> crewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers;
            // The in-memory crew is changed before saving: all alive and only index 0 active, so
            // the next Awake's updateFollowingOrder makes 0 the lead.
            for (int i = 0; i < crewmembers.Count; i++) {
                crewmembers[i].Alive = true;
                if (i == 0) {
                    crewmembers[i].Active = true;
                } else {
                    crewmembers[i].Active = false;
                }
            }

            // set up a new file stream 
            BinaryFormatter bf0 = new BinaryFormatter();
            // FileMode.Create overwrites any earlier file, and the relative name resolves against
            // the process's working directory.
            FileStream file0 = new FileStream("crewmembers.bin", FileMode.Create);
            
            // write the data to the file
            bf0.Serialize(file0, crewmembers);
            
            // close the file
            file0.Close();


            // HATS
            List<Clothing> hats = GameObject.Find("GameController").GetComponent<ClothingBank>().hats;
            // set up a new file stream 
            BinaryFormatter bf1 = new BinaryFormatter();
            FileStream file1 = new FileStream("hats.bin", FileMode.Create);
            
            // write the data to the file
            bf1.Serialize(file1, hats);
            //close the file
            file1.Close();


            // FACES
            List<Clothing> faces = GameObject.Find("GameController").GetComponent<ClothingBank>().faces;
             // set up a new file stream 
            BinaryFormatter bf2 = new BinaryFormatter();
            FileStream file2 = new FileStream("faces.bin", FileMode.Create);
            
            // write the data to the file
            bf2.Serialize(file2, faces);
            //close the file
            file2.Close();


            // BODIES
            List<Clothing> bodies = GameObject.Find("GameController").GetComponent<ClothingBank>().bodies;
             // set up a new file stream 
            BinaryFormatter bf3 = new BinaryFormatter();
            FileStream file3 = new FileStream("bodies.bin", FileMode.Create);
            
            // write the data to the file
            bf3.Serialize(file3, bodies);
            //close the file
            file3.Close();


            // Ship Inventory
            List<Item> gameInv = GameObject.Find("GameController").GetComponent<GameController>().shipInventory;
             // set up a new file stream 
            BinaryFormatter bf4 = new BinaryFormatter();
            // Awake reads this same file name back into shipInventory.
            FileStream file4 = new FileStream("ship_inventory.bin", FileMode.Create);
            
            // write the data to the file
            bf4.Serialize(file4, gameInv);
            //close the file
            file4.Close();
        }
        
    }



    private void adjustResolution() {
        // Keeps the largest window of the fixed ratio that fits the current size. E.g. a width of
        // 1540 gives height 720; if the screen is only 700 high, width becomes 1497 and height
        // stays 700. Passing false requests windowed mode.
        int newHeight = Mathf.RoundToInt(Screen.width/aspectRatio);

        if (newHeight <= Screen.height) {
            Screen.SetResolution(Screen.width, newHeight, false);
        } else {
            Screen.SetResolution(Mathf.RoundToInt(Screen.height*aspectRatio), Screen.height, false);
        }
    }
}
