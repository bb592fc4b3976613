/*
 * Drives a melee enemy that chases the object tagged "Body", attacks crewmembers inside its
 * trigger and drops loot when killed. Start scales health, damage and gold from the current level
 * and reads the luck used for drops. Each Update either moves toward the target, steering around
 * obstacles, or, once a member is in the trigger, starts an attack whose damage lands 0.3 seconds
 * later. The trigger handlers keep memberInAttackRange, which DealDamage reads. TakeDamage lowers
 * health, and the next Update calls Die, which spawns drops and tells each crewmember's Attack
 * component that this enemy is gone.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class EnemyController : MonoBehaviour
{
    public LayerMask obstacleLayer;
    public int minGoldDrop = 3;
    public int minDamage = 3;
    public int minHealth = 7;
    public int maxGoldDrop = 8;
    public int maxDamage = 10;
    public int maxHealth = 38;
    public float detectionDistance = 10f;
    public float moveSpeed = 5f;
    private bool inAttackRange;
    private float attackCounter;
    /// <summary>
    /// Holds the names of the crewmember parent objects inside the trigger. DealDamage parses each
    /// name as an int index, so these names must be numeric.
    /// </summary>
    private List<string> memberInAttackRange;
    private float timeBetweenAttacksInSeconds = 4f;
    /// <summary>
    /// This is multiplied by luckStatus when a drop is rolled, so luck 3 gives 0.3, a 30% chance.
    /// </summary>
    private float baseDropChance = 0.1f;
    private int health;
    private int damage;
    private int goldDrop;
    private int levelNum;
    private int luckStatus;
    private SpriteRenderer spriteRenderer;
    private Color originalColor;
    private Transform target;
    private Animator animator;
    private Rigidbody2D rb;
    private Vector3 initialScale;

    public GameObject coinPrefab;
    public GameObject weaponPrefab;
    public GameObject clothingPrefab;

    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Body").transform;
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        memberInAttackRange = new List<string>();
        levelNum = FindObjectOfType<GameController>().levelNum;
        // With the defaults at level 4, health is RoundToInt(7 + 31 * 3/9) = RoundToInt(17.33) =
        // 17.
        health = AdjustByLevel(minHealth, maxHealth, levelNum);
        damage = AdjustByLevel(minDamage, maxDamage, levelNum);
        goldDrop = AdjustByLevel(minGoldDrop, maxGoldDrop, levelNum);
        initialScale = transform.localScale;
        spriteRenderer = GetComponent<SpriteRenderer>();
        originalColor = spriteRenderer.color;
        luckStatus = FindObjectOfType<CharacterBank>().GetLuck();
        // A luck of 0 would make every drop roll fail, so it is raised to 1, which gives the base
        // 10% chance.
        if (luckStatus == 0)
        {
            luckStatus = 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Die disables this component, so this branch runs only once, and the object is destroyed
        // 0.5 seconds later.
        if (health <= 0)
        {
            this.gameObject.GetComponent<EnemySounds>().PlayDie(); // Play death sound
            animator.SetBool("IsRunning", false);
            animator.SetBool("IsAttacking", false);
            Die();
            return;
        }

        // The counter keeps falling while there is no target, so an attack can start at once after
        // a pause.
        attackCounter -= Time.deltaTime;     //count down until we are able to attack again

        if (GameObject.FindGameObjectWithTag("Body") != null)
        {
            target = GameObject.FindGameObjectWithTag("Body").transform;
            // If the target is out of detection range and not yet in reach, the else branch only
            // sets idle animation. Once a member is in reach, the enemy stops moving and attacks.
            if (Vector2.Distance(transform.position, target.position) <= detectionDistance && !inAttackRange)
            {
                //Head to target
                Vector2 moveDirection = (target.position - transform.position).normalized;

                // Determine if there is a collision in the path of the enemy
                RaycastHit2D hit = Physics2D.Raycast(transform.position, moveDirection, 1f, obstacleLayer);
                // A 1-unit raycast along the direct path decides whether steering is needed.
                if (hit.collider != null)
                {
                    moveDirection = FindNewDirection(moveDirection);
                }

                //Handle flipping sprite to be facing proper direction
                if (moveDirection.x > 0)
                {
                    // Facing right uses the initial scale and facing left mirrors x. A purely
                    // vertical move (x == 0) keeps the last facing.
                    transform.localScale = new Vector3(initialScale.x, initialScale.y, initialScale.z);
                }
                else if (moveDirection.x < 0)
                {
                    transform.localScale = new Vector3(-initialScale.x, initialScale.y, initialScale.z);
                }

                if (Vector2.Distance(transform.position, target.position) > 0.5f)
                {
                    // The step is scaled by deltaTime, so the enemy moves moveSpeed units per
                    // second, 5 by default.
                    rb.MovePosition(rb.position + moveDirection * moveSpeed * Time.deltaTime);
                    animator.SetBool("IsRunning", true);
                    animator.SetBool("IsAttacking", false);
                }
            }
            else
            {
                if (inAttackRange && attackCounter <= 0)
                {
                    this.gameObject.GetComponent<EnemySounds>().PlayAttack(); // Play attack sound
                    animator.SetBool("IsRunning", false);
                    animator.SetBool("IsAttacking", true);
                    // The 4-second cooldown starts when the swing begins, not when the damage
                    // lands.
                    attackCounter = timeBetweenAttacksInSeconds;
                    StartCoroutine(DealDamage());
                }
                else
                {
                    animator.SetBool("IsRunning", false);
                    animator.SetBool("IsAttacking", false);
                }

            }
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Body") || collision.CompareTag("Head"))
        {
            // A member's body and head colliders can both enter the trigger, so the parent name is
            // added only once.
            if (!memberInAttackRange.Contains(collision.transform.parent.name))
            {
                memberInAttackRange.Add(collision.transform.parent.name);

            }
            inAttackRange = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Body") || collision.CompareTag("Head"))
        {
            // A member stays in range while its other collider still touches this trigger.
            Collider2D range = GetComponent<Collider2D>();
            if (!range.IsTouching(collision.transform.parent.Find("body").GetComponent<Collider2D>()) && !range.IsTouching(collision.transform.parent.Find("head").GetComponent<Collider2D>()))
            {
                memberInAttackRange.Remove(collision.transform.parent.name);
            }
            inAttackRange = memberInAttackRange.Count > 0;
        }
    }

    public void TakeDamage(int damageAmount)
    {
        // Health can go below zero. Update checks for <= 0 on the next frame.
        health = health - damageAmount;
        StartCoroutine(FlashRed());
    }

    void Die()
    {
        this.gameObject.AddComponent<AutoScaler>().scaleSpeed = -.7f;

        this.enabled = false;
        // A coin toss decides whether a weapon or a clothing item is rolled, so at most one item
        // drops. Each roll can still fail and drop nothing.
        if (Random.Range(0, 2) == 0)
        {
            Item weaponToDrop = GetWeaponToDrop();
            if (weaponToDrop != null)
            {
                GameObject weapon = Instantiate(weaponPrefab, transform.position + new Vector3(1.0f, 0.0f, 0.0f), Quaternion.identity);
                weapon.GetComponent<WeaponDrop>().SetWeaponItem(weaponToDrop);
            }
        }
        else
        {
            Clothing clothToDrop = GetClothToDrop();
            if (clothToDrop != null)
            {
                GameObject clothing = Instantiate(clothingPrefab, transform.position + new Vector3(1.0f, 0.0f, 0.0f), Quaternion.identity);
                clothing.GetComponent<ClothDrop>().SetClothingItem(clothToDrop);
            }
        }


        // The coin always drops at the enemy's position, while items are placed 1 unit to the
        // right.
        GameObject coin = Instantiate(coinPrefab, transform.position, Quaternion.identity);
        coin.GetComponent<Coin>().SetGoldAmount(goldDrop);


        //Make crewmember look for new target when enemy dies
        int crewCount = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;

        for (int i = 0; i < crewCount; i++)
        {
            // Crewmembers are found by object names "0" up to crewCount - 1, and each needs a
            // "body" child that holds Attack.
            GameObject.Find(i.ToString()).transform.Find("body").GetComponent<Attack>().alertOfDeath(this.gameObject.name);
        }

        Destroy(gameObject, 0.5f);
    }

    private Vector2 FindNewDirection(Vector2 originalDirection)
    {
        // Directions are tried in this order, so up wins when several of them are clear.
        Vector2[] possibleDirections = new Vector2[] { Vector2.up, Vector2.down, Vector2.left, Vector2.right };

        foreach (Vector2 direction in possibleDirections)
        {
            // This probe is 2 units long, longer than the 1-unit check that started the search.
            if (!Physics2D.Raycast(transform.position, direction, 2f, obstacleLayer))
            {
                return direction;
            }
        }

        // If all four directions are blocked, the enemy keeps pushing along the original
        // direction.
        return originalDirection;
    }
    private int AdjustByLevel(int min, int max, int levelNum)
    {
        // The value rises linearly from min at level 1 to max at level 10. Levels above 10 go past
        // max: gold at level 19 is 3 + 5 * 2 = 13.
        return Mathf.RoundToInt(min + (max - min) * ((levelNum - 1) / 9.0f));
    }

    IEnumerator FlashRed()
    {
        spriteRenderer.color = Color.red;
        yield return new WaitForSeconds(0.3f);
        spriteRenderer.color = originalColor;
    }

    private Item GetWeaponToDrop()
    {
        List<Item> possibleWeapons = new List<Item>();
        if (Random.value < baseDropChance * luckStatus)
        {
            foreach (Item weapon in FindObjectOfType<ItemBank>().items)
            {
                // A weapon qualifies when its levelNum contains the current level. Earlier drops
                // are not checked, unlike clothing, which skips unlocked items.
                if (weapon.levelNum.Contains(levelNum))
                {
                    possibleWeapons.Add(weapon);
                }
            }

            if (possibleWeapons.Count == 0)
            {
                return null;
            }
            var randomIndex = Random.Range(0, possibleWeapons.Count);
            return possibleWeapons[randomIndex];
        }

        return null;
    }

    private Clothing GetClothToDrop()
    {
        List<Clothing> possibleCloth = new List<Clothing>();
        if (Random.value < baseDropChance * luckStatus)
        {
            foreach (Clothing cloth in FindObjectOfType<ClothingBank>().allClothing)
            {
                // Clothing that is already unlocked is left out, so a piece that has been claimed
                // does not drop again.
                if (cloth.levelNum.Contains(levelNum) && !cloth.Unlocked)
                {
                    possibleCloth.Add(cloth);
                }
            }

            if (possibleCloth.Count == 0)
            {
                return null;
            }
            var randomIndex = Random.Range(0, possibleCloth.Count);
            return possibleCloth[randomIndex];
        }

        return null;
    }

    IEnumerator DealDamage()
    {

        yield return new WaitForSeconds(0.3f);
        foreach (string member in memberInAttackRange)
        {
            // Members at 0 health are skipped. The list is read when the delay ends, so members
            // who left during those 0.3 seconds are not hit.
            if (GameObject.Find("GameController").GetComponent<Health>().getHealth(int.Parse(member)) > 0)
            {
                GameObject.Find("GameController").GetComponent<Health>().takeDamage(int.Parse(member), this.damage);
            }
        }

    }


}
