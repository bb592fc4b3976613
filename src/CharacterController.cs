/*
 * Drives one crew member: it reads four configurable keys, moves the object, switches between run
 * animation and idle sprite, and mirrors the hat, face, head and body to the facing direction.
 * loadCrewmember must run before Update, since Update and flipDirection use the animator,
 * character data and part objects that it caches. Crew member objects are found by their index as
 * a name ("0", "1", ...) and read their data from CharacterBank on the GameController object. The
 * trigger handlers act only for the crew member whose object name matches
 * Inventory.currentCrewmember. They load the Shop and customization scenes, open and close the
 * ship HUD panels, and move the whole crew between paired room markers.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterController : MonoBehaviour
{

    /// <summary>
    /// Facing: +1 for right, -1 for left. flipDirection writes it straight into each part's x scale
    /// and uses it to offset the body from the head.
    /// </summary>
    public int    direction               = +1;
    public int    previousDirection       = +1;

    public float  moveSpeed;

    private Vector2 input;
    private Animator animator;

    /// <summary>
    /// Order is up, right, down, left. Update, reloadControls and loadCrewmember all index by that
    /// order.
    /// </summary>
    public KeyCode[] controls = { KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.LeftArrow, };
    /// <summary>
    /// Stays -1 until the first 2D trigger, when it is refreshed from Inventory and compared
    /// against this crew member's parsed object name.
    /// </summary>
    private int currentCrewmember = -1;

    /// <summary>
    /// The crew member's root object, whose name is its ID as a string. The trigger handlers parse
    /// that name back to an int.
    /// </summary>
    public GameObject parent;
    private GameObject hat;
    private GameObject face;
    private GameObject head;
    private GameObject body;
    private Character c;
    private GameObject weapon;
    /// <summary>
    /// When true, OnTriggerEnter2D ignores every trigger. OnTriggerExit2D does not check it.
    /// </summary>
    public bool tempDisable;
    public bool touchingTeleporter;
    /// <summary>
    /// Copies the four keys from the HUD's SettingsMenu. KeyCode.Menu is treated as unset and
    /// replaced with that slot's arrow default. Each pass re-checks all four slots, so by the last
    /// pass every copied slot has been checked.
    /// </summary>
    public void reloadControls()
    {
        for (int i = 0; i < 4; i++)
        {
            controls[i] = GameObject.Find("cam").transform.Find("HUD").transform.Find("Settings_Menu").gameObject.GetComponent<SettingsMenu>().controls[i];
            if (controls[0] == KeyCode.Menu)
            {
                controls[0] = KeyCode.UpArrow;
            }
            if (controls[1] == KeyCode.Menu)
            {
                controls[1] = KeyCode.RightArrow;
            }
            if (controls[2] == KeyCode.Menu)
            {
                controls[2] = KeyCode.DownArrow;
            }
            if (controls[3] == KeyCode.Menu)
            {
                controls[3] = KeyCode.LeftArrow;
            }
        }
    }
    /// <summary>
    /// Caches the hat, face, body, head and item children under the object named after the ID, and
    /// hands that root to the Weapon, Follow and Attack components.
    /// </summary>
    public void loadCrewmember(Character crewmember)
    {
        c        = crewmember;
        parent   = GameObject.Find(c.ID + "");
        hat      = parent.transform.Find("hat").gameObject;
        face     = parent.transform.Find("face").gameObject;
        body     = parent.transform.Find("body").gameObject;
        head     = parent.transform.Find("head").gameObject;
        weapon   = parent.transform.Find("item").gameObject;
        weapon.transform.Find("image").GetComponent<Weapon>().passParentToWeapon(parent);
        body.GetComponent<Follow>().passParentToFollow(parent);
        body.GetComponent<Attack>().passParentToAttack(parent);
        
        // Sets animator to body
        animator = parent.transform.Find("body").gameObject.GetComponent<Animator>();
        // Starts with the animator off so the idle sprite set below shows until a movement key is
        // held.
        animator.enabled = false;
        // Sprite paths follow "player/<Type>/idle/i_<Name>" for bodies, "player/<Type>/h_<Name>"
        // for hats and "player/<Type>/f_<Name>" for faces.
        body.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + c.Body.Type + "/idle/i_" + c.Body.Name);
        head.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/heads/" + c.Head.ToString());
        body.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + c.Body.Type + "/idle/i_" + c.Body.Name);
        // An empty hat name means no hat, so the sprite is cleared instead of loading a path
        // ending in "h_".
        if (c.Hat.Name == "")
        {
            hat.GetComponent<SpriteRenderer>().sprite = null;
        }
        else
        {
            hat.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + c.Hat.Type + "/h_" + c.Hat.Name);
        }
        if (c.Face.Name == "")
        {
            face.GetComponent<SpriteRenderer>().sprite = null;
        }
        else
        {
            face.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + c.Face.Type + "/f_" + c.Face.Name);
        }
        // Speed comes from CharacterBank by ID. Update uses it as units per second.
        moveSpeed = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmemberSpeed(c.ID);

        // Resets the keys to arrows, discarding any keys copied earlier, so reloadControls has to
        // run after this to restore custom keys.
        controls[0] = KeyCode.UpArrow;
        controls[1] = KeyCode.RightArrow;
        controls[2] = KeyCode.DownArrow;
        controls[3] = KeyCode.LeftArrow;
    }
    // Update is called once per frame
    void Update()
    {

    
        // With no direction key held, the run flag is cleared and the animator turned off, so it
        // no longer drives the sprite and the idle sprite can be set.
        if (!Input.GetKey(controls[0]) && !Input.GetKey(controls[1]) && !Input.GetKey(controls[2]) && !(Input.GetKey(controls[3])))
        {
            animator.SetBool("r_" + c.Body.Name, false);
            animator.enabled = false;
            body.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + c.Body.Type + "/idle/i_" + c.Body.Name);
        }
        else
        {
            animator.enabled = true;
            // The run parameter is named per body, "r_<Name>", so each body type needs a matching
            // Animator parameter.
            animator.SetBool("r_" + c.Body.Name, true);
            // If both right and left are held, right wins. The same applies below to up over down.
            if (Input.GetKey(controls[1]))
            {
                input.x = 1;
            }
            else if (Input.GetKey(controls[3]))
            {
                input.x = -1;
            }
            else
            {
                input.x = 0;
            }

            if (Input.GetKey(controls[0]))
            {
                input.y = 1;

            }
            else if (Input.GetKey(controls[2]))
            {
                input.y = -1;
            }
            else
            {
                input.y = 0;
            }


            // This ensures that the player moves in relation to it's
            // current position
            Vector3 targetDestination = transform.position;
            // The target is one unit away along each held axis. MoveTowards caps the step at
            // moveSpeed * deltaTime, so with speed 3 and deltaTime 0.02 the move is 0.06 per
            // frame. A diagonal target about 1.41 away is also stepped 0.06, which makes diagonal
            // speed equal straight speed.
            targetDestination.x += input.x;
            targetDestination.y += input.y;
            transform.position = Vector3.MoveTowards(transform.position, targetDestination, this.moveSpeed * Time.deltaTime);
        }



        // With neither left nor right held, direction keeps its last value. With both held, right
        // is checked last and wins.
        if (Input.GetKey(controls[3])) {
            direction = -1;
        }
        if (Input.GetKey(controls[1])) {
            direction = 1;
        }
        // Runs every frame, including while idle, so the parts stay mirrored and the body stays
        // aligned to the head.
        flipDirection();

        
    }
    /// <summary>
    /// Refreshes head, body, hat and face sprites for every crew object "0" to "n-1" from
    /// CharacterBank. The cached part fields and moveSpeed are used as scratch in the loop. It
    /// needs c to be set by loadCrewmember, since the end of the method looks up c.ID.
    /// </summary>
    public void reloadClothes()
    {
        int numCrewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
        for (int i = 0; i < numCrewmembers; i++)
        {
            parent   = GameObject.Find(i + "");
            hat      = parent.transform.Find("hat").gameObject;
            face     = parent.transform.Find("face").gameObject;
            body     = parent.transform.Find("body").gameObject;
            head     = parent.transform.Find("head").gameObject;
            weapon   = parent.transform.Find("item").gameObject;
            Character thisC = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(i);
            head.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/heads/" + thisC.Head.ToString());
            body.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + thisC.Body.Type + "/idle/i_" + thisC.Body.Name);
            if (thisC.Hat.Name == "")
            {
                hat.GetComponent<SpriteRenderer>().sprite = null;
            }
            else
            {
                hat.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + thisC.Hat.Type + "/h_" + thisC.Hat.Name);
            }
            if (thisC.Face.Name == "")
            {
                face.GetComponent<SpriteRenderer>().sprite = null;
            }
            else
            {
                face.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + thisC.Face.Type + "/f_" + thisC.Face.Name);
            }
            // Overwritten on each pass, so after the loop it holds the last crew member's speed
            // until it is restored below.
            moveSpeed = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmemberSpeed(thisC.ID);
        }
        // Points the cached parts and the speed back at the controlled crew member so that Update
        // and flipDirection act on it again.
        parent   = GameObject.Find(c.ID + "");
        hat      = parent.transform.Find("hat").gameObject;
        face     = parent.transform.Find("face").gameObject;
        body     = parent.transform.Find("body").gameObject;
        head     = parent.transform.Find("head").gameObject;
        weapon   = parent.transform.Find("item").gameObject;
        moveSpeed = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmemberSpeed(c.ID);
    }

    public void flipDirection()
    {
        // Each part's x scale is set to exactly +1 or -1, so any other x scale magnitude on these
        // parts becomes 1.
        Vector3 tempScale = hat.transform.localScale;
        tempScale.x = this.direction;
        hat.transform.localScale = tempScale;

        tempScale = face.transform.localScale;
        tempScale.x = this.direction;
        face.transform.localScale = tempScale;


        tempScale = head.transform.localScale;
        tempScale.x = this.direction;
        head.transform.localScale = tempScale;


        tempScale = body.transform.localScale;
        tempScale.x = this.direction;
        body.transform.localScale   = tempScale;
        Vector2 tempPos = body.transform.position;

        // Body x becomes head x + 0.02 - 0.14 * direction: head x - 0.12 when facing right (1),
        // and head x + 0.16 when facing left (-1). Only x is recomputed.
        tempPos.x = head.transform.position.x + 0.02f + (0.14f * (this.direction * -1));
        // The Vector2 converts to a Vector3 with z = 0, so the body's z is reset.
        body.transform.position = new Vector2(tempPos.x, tempPos.y);
    }

    public int getDirection()
    {
        return direction;
    }

    /// <summary>
    /// A 3D trigger callback that only logs. 2D collisions are handled in OnTriggerEnter2D.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("object touching is: " + other.gameObject.name);
    }

    private void hideText()
    {
        // Hides the whole Health HUD object. The per-member entries below are toggled individually
        // instead.
        GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").gameObject.SetActive(false);
    }
    private void hideCrewmemberHealth()
    {
        int numCrewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
        for (int i = 0; i < numCrewmembers; i++)
        {
            // Hides the children "Health0" to "HealthN-1" one by one and leaves the Health parent
            // active.
            GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("Health" + i).gameObject.SetActive(false);
        }
    }
    private void unhideCrewmemberHealth()
    {
        int numCrewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
        for (int i = 0; i < numCrewmembers; i++)
        {
            GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("Health" + i).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Turns off the HUD and each crew member's five parts, but not the root objects.
    /// GameObject.Find only returns active objects, so the roots stay findable by name for
    /// unhideCrewmembers.
    /// </summary>
    private void hideCrewmembers()
    {
        int numCrewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
        GameObject.Find("cam").transform.Find("HUD").gameObject.SetActive(false);
        for (int i = 0; i < numCrewmembers; i++)
        {
            GameObject crewmember = GameObject.Find(i + "");
            crewmember.transform.Find("head").gameObject.SetActive(false);
            crewmember.transform.Find("face").gameObject.SetActive(false);
            crewmember.transform.Find("body").gameObject.SetActive(false);
            crewmember.transform.Find("hat").gameObject.SetActive(false);
            crewmember.transform.Find("item").gameObject.SetActive(false);
        }
    }
    public void unhideCrewmembers()
    {
        int numCrewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
        GameObject.Find("cam").transform.Find("HUD").gameObject.SetActive(true);
        for (int i = 0; i < numCrewmembers; i++)
        {
            GameObject crewmember = GameObject.Find(i + "");
            crewmember.transform.Find("head").gameObject.SetActive(true);
            crewmember.transform.Find("face").gameObject.SetActive(true);
            crewmember.transform.Find("body").gameObject.SetActive(true);
            crewmember.transform.Find("hat").gameObject.SetActive(true);
            crewmember.transform.Find("item").gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Only the current crew member reacts, so followers touching the same triggers do nothing.
    /// Int32.Parse needs the root's name to be an integer string, as loadCrewmember gives it from
    /// c.ID.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!tempDisable)
        {
            this.currentCrewmember = GameObject.Find("GameController").GetComponent<Inventory>().currentCrewmember;
            if (currentCrewmember == Int32.Parse(parent.name))
            {
                // Switches to shop music, hides the health entries and crew parts, then loads the
                // Shop scene.
                if (collision.gameObject.name == "shop")
                {
                    GameObject.Find("GameController").GetComponent<BackgroundMusic>().PlayShop();
                    hideCrewmemberHealth();
                    hideCrewmembers();
                    SceneManager.LoadScene("Shop");
                }
                if (collision.gameObject.name == "change_room")
                {
                    GameObject.Find("GameController").GetComponent<BackgroundMusic>().PlayCustomizition();
                    // Stores the current member's index and the crew size in PlayerPrefs, which
                    // outlive the scene change.
                    PlayerPrefs.SetInt("passedParent", Int32.Parse(this.parent.name));

                    int numCrewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
                    PlayerPrefs.SetInt("numCrewmembers", numCrewmembers);
                    hideText();
                    hideCrewmembers();
                    SceneManager.LoadScene("CharacterCustomiztion");
                }
                // Opens the ship panels over a grayscale overlay and sets settingsActive.
                // OnTriggerExit2D reverses all of these.
                if (collision.gameObject.name == "shipCollision")
                {
                    hideCrewmemberHealth();
                    GameObject.Find("cam").transform.Find("HUD").transform.Find("grayscale_overlay").gameObject.SetActive(true);
                    GameObject.Find("cam").transform.Find("HUD").transform.Find("ship_inventory").gameObject.SetActive(true);
                    GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").gameObject.SetActive(true);
                    GameObject.Find("cam").transform.Find("HUD").GetComponent<UpdateLeadCrewmember>().settingsActive = true;
                }
                // Room markers come in pairs: touching "1-2" sends the crew to "2-1" and the
                // reverse, and likewise for "2-3" and "3-2". The target marker's localPosition is
                // assigned as each member's world position, so the whole crew lands on one point.
                // The enemy attack bank is cleared as the crew arrives.
                if (collision.gameObject.name == "1-2")
                {
                    Vector3 targetLocation = GameObject.Find("2-1").transform.localPosition;
                    int numCrewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
                    for (int i = 0; i < numCrewmembers; i++)
                    {
                        GameObject.Find(i + "").transform.position = targetLocation;
                        GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank.Clear();

                    }
                }
                if (collision.gameObject.name == "2-1")
                {
                    Vector3 targetLocation = GameObject.Find("1-2").transform.localPosition;
                    int numCrewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
                    for (int i = 0; i < numCrewmembers; i++)
                    {
                        GameObject.Find(i + "").transform.position = targetLocation;
                        GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank.Clear();

                    }

                }
                if (collision.gameObject.name == "2-3")
                {
                    Vector3 targetLocation = GameObject.Find("3-2").transform.localPosition;
                    int numCrewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
                    for (int i = 0; i < numCrewmembers; i++)
                    {
                        GameObject.Find(i + "").transform.position = targetLocation;
                        GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank.Clear();

                    }

                }
                if (collision.gameObject.name == "3-2")
                {
                    Vector3 targetLocation = GameObject.Find("2-3").transform.localPosition;
                    int numCrewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
                    for (int i = 0; i < numCrewmembers; i++)
                    {
                        GameObject.Find(i + "").transform.position = targetLocation;
                        GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank.Clear();

                    }
                }
                // After any marker jump, crew member "0" calls Bail on its Attack, unless the bank
                // holds exactly one crew member.
                if (collision.gameObject.name == "1-2" || collision.gameObject.name == "2-1" || collision.gameObject.name == "2-3" || collision.gameObject.name == "3-2")
                {
                    if (GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count != 1)
                    {
                        GameObject.Find("0").transform.Find("body").GetComponent<Attack>().Bail();
                    }
                }

            }
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        // Like the enter handler, reacts only when the current crew member leaves the ship.
        if (collision.gameObject.name == "shipCollision" && GameObject.Find("GameController").GetComponent<Inventory>().currentCrewmember == Int32.Parse(parent.name))
        {
            // Restores the health entries and closes the panels opened by the shipCollision branch
            // on entry.
            unhideCrewmemberHealth();
            GameObject.Find("cam").transform.Find("HUD").GetComponent<UpdateLeadCrewmember>().settingsActive = false;
            GameObject.Find("cam").transform.Find("HUD").transform.Find("grayscale_overlay").gameObject.SetActive(false);
            GameObject.Find("cam").transform.Find("HUD").transform.Find("ship_inventory").gameObject.SetActive(false);
            GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").gameObject.SetActive(false);
        }
    }
}
