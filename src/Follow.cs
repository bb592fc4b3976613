/*
 * Moves a crew member that is not under player control along a chain, where each member chases the
 * one ahead of it in GameController's followingOrder, found by GameObject name. It also turns that
 * member into an attacker of an enemy or boss it touches. passParentToFollow must run first: it
 * caches the member's Character, sprite parts, Rigidbody2D and speed, which the trigger and
 * physics callbacks use. Trigger enter and exit toggle isOutside against the followed member, and
 * FixedUpdate reads it to either run toward that member with mirrored sprites or stand idle. An
 * entry in crewmemberAttackEnemyBank takes the member out of followingOrder, and the rest of the
 * chain is then relinked.
 */
using System.Collections.Generic;
using UnityEngine;

public class Follow : MonoBehaviour
{
    private GameObject parent;
    private Character c;
    public string followingName;
    private Rigidbody2D rb;

    /// <summary>
    /// -1 means no target; the trigger callbacks, checkIfColliding and FixedUpdate do nothing while
    /// it stays -1. determineFollowingID leaves it unchanged for the front of the order or for an
    /// ID missing from it.
    /// </summary>
    public int followingID = -1;

    /// <summary>
    /// True while the member is out of contact with the one it follows, so FixedUpdate moves it.
    /// Entering that member's trigger clears it; leaving it or a failed checkIfColliding sets it.
    /// </summary>
    public bool isOutside;

    private float speed;

    /// <summary>
    /// 1 faces right and -1 faces left; it is used as the x scale of the sprite parts and as a sign
    /// for offsets and weapon rotation.
    /// </summary>
    public int direction = 1;
    /// <summary>
    /// Set only when updateDisabledScripts resumes an attack; while true, FixedUpdate neither moves
    /// nor animates this member.
    /// </summary>
    public bool attacking;
    GameObject hat;
    GameObject face;
    GameObject body;
    GameObject head;
    GameObject weapon;
    Animator animator;

    public void passParentToFollow(GameObject p)
    {
        parent = p;
        // The parent's name is parsed as the crew member ID, so a non-numeric name throws
        // FormatException here.
        c = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(int.Parse(parent.name));
        determineFollowingID();
        rb = parent.GetComponent<Rigidbody2D>();
        hat = parent.transform.Find("hat").gameObject;
        face = parent.transform.Find("face").gameObject;
        body = parent.transform.Find("body").gameObject;
        head = parent.transform.Find("head").gameObject;
        weapon = parent.transform.Find("item").transform.Find("image").gameObject;
        animator = parent.transform.Find("body").gameObject.GetComponent<Animator>();
        // The parts and the animator are set first, since a member already attacking uses them.
        updateDisabledScripts();
        animator.enabled = false;
        // speed later scales the Lerp step in FixedUpdate.
        speed = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmemberSpeed(c.ID);
    }
    

    /// <summary>
    /// Picks the ID just ahead of this member in followingOrder: order [3,7,5] with c.ID 5 gives
    /// idx 2, so it follows 7. With a one-element order the member follows that element, which can
    /// be itself.
    /// </summary>
    public void determineFollowingID()
    {
        int[] followingOrder = GameObject.Find("GameController").GetComponent<GameController>().followingOrder;
        int idx = System.Array.IndexOf(followingOrder, c.ID);

        if (idx>0)
        {
            followingID = followingOrder[idx - 1];
            followingName = followingID.ToString();
        }
        if (followingOrder.Length==1)
        {
            followingID = followingOrder[0];
            followingName = followingID.ToString();
        }
    }

    /// <summary>
    /// Sets which control scripts run from the member's state. Dead members lose
    /// CharacterController, Weapon and Attack; inactive ones lose CharacterController and Weapon
    /// and, if they hold an attack entry, restart that attack; active ones get CharacterController
    /// and Weapon back.
    /// </summary>
    public void updateDisabledScripts()
    {
        if (!c.Alive)
        {
            GameObject.Find(c.ID.ToString()).GetComponent<CharacterController>().enabled = false;
            GameObject.Find(c.ID.ToString()).transform.Find("item").transform.Find("image").gameObject.GetComponent<Weapon>().enabled = false;
            GameObject.Find(c.ID.ToString()).transform.Find("body").gameObject.GetComponent<Attack>().enabled = false;
        }
        else if (!c.Active)
        {
            parent.GetComponent<CharacterController>().enabled = false;

            parent.transform.Find("item").transform.Find("image").gameObject.GetComponent<Weapon>().enabled = false;
            
            //if crewmember already attacking, keep them attacking and animated
            Dictionary<int, string> attackBank = GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank;
            // The entry's value is the enemy's GameObject name, which is looked up below to hand
            // Attack its target.
            if (attackBank.ContainsKey(c.ID))
            {
                //keep attack animation running

                GameObject.Find(c.ID.ToString()).GetComponent<CharacterController>().enabled = false;
                GameObject.Find(c.ID.ToString()).transform.Find("body").gameObject.GetComponent<Attack>().enabled = true;
                GameObject.Find(c.ID.ToString()).transform.Find("body").gameObject.GetComponent<Attack>().stillAttacking = true;
                GameObject.Find(c.ID.ToString()).transform.Find("body").gameObject.GetComponent<Attack>().RenderAttack();
                animator.enabled = false;
                attacking = true;

                body.GetComponent<Attack>().activeLocationIndex = GameObject.Find("GameController").GetComponent<Inventory>().getActiveLocationIndex(c.ID);
                body.GetComponent<Attack>().passParentToAttack(parent);
                body.GetComponent<Attack>().passTargetToAttack(GameObject.Find(attackBank[c.ID]));
                
            }
        }
        else
        {
            parent.GetComponent<CharacterController>().enabled = true;
            parent.transform.Find("item").transform.Find("image").gameObject.GetComponent<Weapon>().enabled = true;
        }
    }

    /// <summary>
    /// Logs a separator line followed by one key/value line per entry in the attack bank.
    /// </summary>
    public void printCrewmemberAttackEnemyBank()
    {
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        foreach (KeyValuePair<int, string> kvp in GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank)
        {
            Debug.Log("key: " + kvp.Key.ToString() + ", value: " + kvp.Value);
        }
    }

    /// <summary>
    /// True when this member already has an attack entry or the enemy name is already some member's
    /// target, so this path gives an enemy at most one attacker. The key tested is c.ID.
    /// </summary>
    private bool checkCrewmemberAttackEnemyBank(int crewmemberID, string enemyName)
    {
        Dictionary<int, string> attackBank = GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank;
        if (attackBank.ContainsKey(c.ID))
        {
            return true;
        }
        if (attackBank.ContainsValue(enemyName))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false when followingOrder is empty or cid is at its front. Otherwise it returns true
    /// if the active slot holds a melee or ranged item, or after switching the active slot to cid's
    /// first such item; it returns false if there is none.
    /// </summary>
    public bool checkCrewmemberHasWeapon(int cid)
    {
        //1 - Current inventory weapon
        //2 - Each crewmember slot for first available weapon
        List<Item> inventory = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(cid).Inventory;

        if (GameObject.Find("GameController").GetComponent<GameController>().followingOrder.Length > 0)
        {
            int gameControllerFollowingOrder0 = GameObject.Find("GameController").GetComponent<GameController>().followingOrder[0];
            if (cid != gameControllerFollowingOrder0)
            {
                //1 - is current inventory weapon? -> true
                int idx = GameObject.Find("GameController").gameObject.GetComponent<Inventory>().getActiveLocationIndex(c.ID);
                // The index comes from c while the fallback scan reads cid's inventory, so both
                // refer to the same member only when cid equals c.ID. An empty active slot goes
                // to the scan.
                if (idx < c.Inventory.Count && (c.Inventory[idx].Type == "melee" || c.Inventory[idx].Type == "ranged"))
                {
                    return true;
                }
                else
                {
                    //otherwise update current inventory and return true
                    for (int i = 0; i < inventory.Count; i++)
                    {
                        if (inventory[i].Type == "melee" || inventory[i].Type == "ranged")
                        {
                            // The active slot stays switched even when the caller then declines to
                            // attack.
                            GameObject.Find("GameController").GetComponent<Inventory>().activeLocations[cid] = i;
                            GameObject.Find("GameController").GetComponent<Inventory>().updateFollowCrewmemberItem(cid);

                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Only acts for members with a follow target. Touching the followed member stops movement;
    /// touching an enemy or boss may turn this member into an attacker.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (followingID!=-1)
        {
            if (collision.gameObject.name == followingName) //Collided with crewmember to follow
            {
                isOutside = false; //crewmember should stay idle
            }

            if (collision.CompareTag("Enemy")) //Collided with enemy
            {
                string enemyName = collision.gameObject.name;
                // Both checks run before the conditions below, so checkCrewmemberHasWeapon may
                // already have changed the active slot.
                bool inAttackBank = checkCrewmemberAttackEnemyBank(c.ID, enemyName);
                bool inventoryCheck = checkCrewmemberHasWeapon(c.ID);
                
                determineFollowingID();
                // An attack starts only if the member has a weapon, neither it nor the enemy is in
                // the bank, it is not the player's current crew member, and its inventory is not
                // empty.
                if (inventoryCheck && inAttackBank==false && c.ID != GameObject.Find("GameController").GetComponent<Inventory>().currentCrewmember && c.Inventory.Count != 0)
                {   
                    //if that enemy isn't already being attacked
                    Dictionary<int, string> attackBank = GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank;
                    attackBank.Add(c.ID, enemyName); //add crewmember and enemy-to-attack to bank

                    // The bank entry is added before updateDisabledScripts runs, so for an
                    // inactive member that call finds the entry and starts the attack.
                    GameObject.Find("GameController").GetComponent<GameController>().removeFromFollowingOrder(c.ID); //remove from following order
                    determineFollowingID(); //update following order
                    updateDisabledScripts();

                    //update following order
                    int[] followingOrder = GameObject.Find("GameController").GetComponent<GameController>().followingOrder;
                        
                    
                    // Relinks the chain pairwise in Length-1 steps: remaining order [2,4,6] makes
                    // 4 follow 2 and 6 follow 4. A relinked member gets no trigger event for its
                    // new predecessor, so checkIfColliding sets isOutside when their colliders are
                    // not touching.
                    for (int i = 0; i < followingOrder.Length-1; i++)
                    {
                        GameObject.Find(followingOrder[i + 1].ToString()).transform.Find("body").GetComponent<Follow>().followingID = followingOrder[i];
                        GameObject.Find(followingOrder[i + 1].ToString()).transform.Find("body").GetComponent<Follow>().followingName = followingOrder[i].ToString();
                        if (attackBank.ContainsKey(followingOrder[i + 1]) == false) //if they will not be attacking, then recheck their collsiers
                        {
                            CircleCollider2D b = GameObject.Find(followingOrder[i].ToString()).transform.Find("body").GetComponent<CircleCollider2D>();
                            CircleCollider2D b2 = GameObject.Find(followingOrder[i + 1].ToString()).transform.Find("body").GetComponent<CircleCollider2D>();
                            GameObject.Find(followingOrder[i + 1].ToString()).transform.Find("body").GetComponent<Follow>().checkIfColliding(b, b2);
                        }
                    }
                }
            } //Collided with enemy

            // Unlike the enemy path, the boss is not checked against other attackers, so several
            // members can attack the same boss. Only a member that already holds an entry returns
            // early.
            if (collision.CompareTag("Boss")) //Collided with boss
            {
                string enemyName = collision.gameObject.name;
                determineFollowingID();
                bool inventoryCheck = checkCrewmemberHasWeapon(c.ID);
                
                if (inventoryCheck && c.ID!=GameObject.Find("GameController").GetComponent<Inventory>().currentCrewmember 
                && c.Inventory.Count!=0)
                {
                    Dictionary<int, string> attackBank = GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank;
                    if (attackBank.ContainsKey(c.ID))
                    {
                        return;
                    }
                    attackBank.Add(c.ID, enemyName); //add crewmember and boss-to-attack to bank

                    GameObject.Find("GameController").GetComponent<GameController>().removeFromFollowingOrder(c.ID); //remove from following order
                    determineFollowingID(); //update following order
                    updateDisabledScripts();

                    //update following order
                    int[] followingOrder = GameObject.Find("GameController").GetComponent<GameController>().followingOrder;
                        
                    
                    for (int i = 0; i < followingOrder.Length-1; i++)
                    {
                        GameObject.Find(followingOrder[i + 1].ToString()).transform.Find("body").GetComponent<Follow>().followingID = followingOrder[i];
                        GameObject.Find(followingOrder[i + 1].ToString()).transform.Find("body").GetComponent<Follow>().followingName = followingOrder[i].ToString();
                        if (attackBank.ContainsKey(followingOrder[i + 1]) == false) //if they will not be attacking, then recheck their collsiers
                        {
                            CircleCollider2D b = GameObject.Find(followingOrder[i].ToString()).transform.Find("body").GetComponent<CircleCollider2D>();
                            CircleCollider2D b2 = GameObject.Find(followingOrder[i + 1].ToString()).transform.Find("body").GetComponent<CircleCollider2D>();
                            GameObject.Find(followingOrder[i + 1].ToString()).transform.Find("body").GetComponent<Follow>().checkIfColliding(b, b2);
                        }
                    }
                }
            } //Collided with boss
        }
    } //Collisions
    
    /// <summary>
    /// Only ever sets isOutside to true; touching leaves it as it was.
    /// </summary>
    public void checkIfColliding(CircleCollider2D collider1, CircleCollider2D collider2)
    {
        if (followingID!=-1 && collider1.IsTouching(collider2)==false)
        {
            isOutside = true;
        }
    }

    /// <summary>
    /// Leaving the followed member's trigger starts the chase in FixedUpdate.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    { //Decollisions

        if (followingID!=-1 && collision.gameObject.name == followingName)
        {
            isOutside = true;
        }
    }

    /// <summary>
    /// Runs only when not attacking and a target exists. With isOutside set it faces and moves
    /// toward the target; otherwise it shows the idle sprite.
    /// </summary>
    private void FixedUpdate()
    {
        if (!attacking && followingID!=-1)
        {
            if (isOutside)
            {
                Vector3 followedPosition = GameObject.Find(followingName).transform.position;
                Vector3 position = parent.transform.position;

                // A horizontal distance of exactly zero counts as facing right.
                if (followedPosition.x-position.x < 0)
                {
                    direction = -1; //face left
                }
                else
                {
                    direction = 1; //face right
                }

                //face following direction
                Vector2 vec = body.transform.position;

                // Places the body relative to the head by facing: direction 1 gives head.x - 0.12,
                // and direction -1 gives head.x + 0.16.
                vec.x = head.transform.position.x + 0.02f + 0.14f*(direction*-1);
                body.transform.position = new Vector2(vec.x, vec.y);
                
                // Holds the weapon one unit ahead in the facing direction and 0.25 below the body.
                weapon.transform.position = new Vector2(vec.x + direction * 1f, vec.y + -0.25f);


                int idx = GameObject.Find("GameController").gameObject.GetComponent<Inventory>().getActiveLocationIndex(c.ID);

                Vector3 ts = hat.transform.localScale;
                ts.x = direction;
                hat.transform.localScale = ts;
                ts = face.transform.localScale;
                ts.x = direction;
                face.transform.localScale = ts;
                ts = head.transform.localScale;
                ts.x = direction;
                head.transform.localScale = ts;
                ts = body.transform.localScale;
                ts.x = direction;
                body.transform.localScale = ts;

                Vector3 ws = weapon.transform.localScale;
                // Count >= idx + 1 means idx is a valid slot; with no item there, the weapon keeps
                // its old scale and rotation.
                if (GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(c.ID).Inventory.Count >= idx + 1)
                {
                    // The x scale is rebuilt from y, so the flip and the item's ScaleX do not
                    // compound across frames.
                    ws.x = ws.y * direction * c.Inventory[idx].ScaleX;
                    weapon.transform.localScale = ws;
                    // The item's rotation is mirrored with the facing.
                    weapon.transform.rotation = Quaternion.Euler(0, 0, c.Inventory[idx].Rotation*direction);
                }

                animator.enabled = true;
                animator.SetBool("r_" + c.Body.Name, true);
                // Moves a fraction Time.deltaTime*speed/2 of the remaining distance each step, so
                // the member slows near its target; speed 4 with a 0.02 step covers 4% of the gap.
                parent.transform.position = Vector3.Lerp(position, followedPosition, Time.deltaTime * (speed / 2));
            }
            else
            {
                animator.SetBool("r_" + c.Body.Name, false);
                animator.enabled = false;
                // While idle, the sprite is loaded from Resources at
                // player/<Body.Type>/idle/i_<Body.Name> on each physics step.
                body.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + c.Body.Type + "/idle/i_" + c.Body.Name);
            }
        }
    }
}
