/*
 * Drives a boss that chases the crewmember tagged Body, attacks crewmembers touching its trigger,
 * and dies when its health runs out. Each Update picks death, chase, attack or idle, while the
 * trigger callbacks keep memberInAttackRange and inAttackRange in step. An attack resets the
 * cooldown and starts DealDamage, which parses each listed name as a crewmember index for the
 * Health component on GameController. TakeDamage lowers health from outside, and the next Update
 * that sees it at zero or below runs the death path.
 */
using UnityEngine;

public class BossController : MonoBehaviour
{
    public float health = 75f;
    public float damage = 15f;
    public int goldDrop = 45;
    public float detectionDistance = 10f; // The distance at which the enemy will start chasing the player
    public float moveSpeed = 7f;
    public float timeBetweenAttacksInSeconds = 4f;
    public string bossName = "noface";
    private bool firstTimeInRange = true;

    private SpriteRenderer spriteRenderer;
    private Color originalColor;

    private bool inAttackRange = false;
    /// <summary>
    /// Starts at zero, so the first attack in range happens at once.
    /// </summary>
    private float attackCounter;
    public GameObject coinPrefab;

    /// <summary>
    /// Parent names of crewmembers touching the trigger, each held once; DealDamage parses them as
    /// crewmember indices.
    /// </summary>
    private System.Collections.Generic.List<string> memberInAttackRange;
    private Transform target;
    private Animator animator;
    private Rigidbody2D rb;

    private Vector3 initialScale;

    private void Start()
    {
        // Scales with crew size: 75 with three crewmembers becomes 225.
        health *= GameObject.Find("GameController").GetComponent<GameController>().numCrewmembers;
        target = GameObject.FindGameObjectWithTag("Body").transform;
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        initialScale = transform.localScale;  
        memberInAttackRange = new System.Collections.Generic.List<string>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        originalColor = spriteRenderer.color;
    }

    private void Update()
    {
        if (health <= 0f) {
            gameObject.GetComponent<EnemySounds>().PlayDie();
            animator.SetBool("IsRunning", false);
            animator.SetBool("IsAttacking", false);
            // Only the noface boss has IsCalling cleared here; CallEnemies is what sets it.
            if (bossName == "noface") {
                animator.SetBool("IsCalling", false);
            }
            // Die disables this component, so the death branch runs only once, and this frame
            // ends here.
            Die();
            return;
        }

        // Counts down every living frame, even out of range, so the cooldown may already be spent
        // when a crewmember arrives.
        attackCounter -= Time.deltaTime;

        // Find the player (assuming it has the tag "Body")
        if (GameObject.FindGameObjectWithTag("Body") != null)
        {
            // While any crewmember is in attack range the chase branch is skipped, and the else
            // branch attacks or idles.
            target = GameObject.FindGameObjectWithTag("Body").transform;

            // Check if the player is within detection distance
            if (Vector2.Distance(transform.position, target.position) <= detectionDistance && !inAttackRange)
            {
                // call once
                if (firstTimeInRange) {
                    GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").GetComponent<BossOverlay>().loadBossHUD(bossName, health);
                    firstTimeInRange = false;
                }

                if (target != null)
                {

                    Vector2 direction = (target.position - transform.position).normalized;
                    if (direction.x > 0f)
                    {
                        // Moving right
                        transform.localScale = new Vector3(initialScale.x, initialScale.y, initialScale.z);
                    }
                    else if (direction.x < 0f)
                    {
                        // Moving left
                        transform.localScale = new Vector3(-initialScale.x, initialScale.y, initialScale.z);
                    }

                    // Within one unit the boss holds still and leaves the animator flags
                    // unchanged.
                    if (Vector2.Distance(transform.position, target.position) > 1f)
                    {
                        rb.MovePosition(rb.position + direction * moveSpeed * Time.deltaTime);
                        animator.SetBool("IsRunning", true);
                        animator.SetBool("IsAttacking", false);
                        if (bossName == "noface") {
                            animator.SetBool("IsCalling", false);
                        }
                    }
                }
            }
            else
            {
                // With the default 4 second cooldown, a crewmember staying in the trigger is hit
                // about every 4 seconds, 0.3 seconds after the attack starts.
                if (inAttackRange && attackCounter <= 0f)
                {
                    gameObject.GetComponent<EnemySounds>().PlayAttack();
                    animator.SetBool("IsRunning", false);
                    animator.SetBool("IsAttacking", true);
                    if (bossName == "noface") {
                        animator.SetBool("IsCalling", false);
                    }
                    attackCounter = timeBetweenAttacksInSeconds;
                    StartCoroutine(DealDamage());
                } else
                {
                    animator.SetBool("IsRunning", false);
                    animator.SetBool("IsAttacking", false);
                    if (bossName == "noface") {
                        animator.SetBool("IsCalling", false);
                    }
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Body") || collision.CompareTag("Head"))
        {
            // A crewmember's body and head colliders may both enter, so its name is added only
            // once.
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
            // Taken from the list, so one crewmember leaving does not end attacks while another is
            // still inside.
            inAttackRange = memberInAttackRange.Count > 0;
        }
    }

    // Method to handle taking damage from an item
    public void TakeDamage(int damageAmount)
    {
        health -= damageAmount;
        // Each hit starts its own 0.3 second red flash, which ends by restoring originalColor.
        StartCoroutine(FlashRed());
    }

    // Die
    private void Die() {
        // AutoScaler shrinks x and y by 2 units per second, so a scale of 1 reaches zero in 0.5
        // seconds, the same delay as the Destroy below.
        gameObject.AddComponent<AutoScaler>().scaleSpeed = -2f;
        // A DealDamage already started keeps running after this until the object is destroyed.
        this.enabled = false;
        GameObject coin = Instantiate(coinPrefab, transform.position, Quaternion.identity);
        coin.GetComponent<Coin>().SetGoldAmount(goldDrop);
        Destroy(gameObject, 0.5f);
    }

    private System.Collections.IEnumerator FlashRed()
    {
        spriteRenderer.color = Color.red;
        yield return new WaitForSeconds(0.3f);
        spriteRenderer.color = originalColor;
    }

    private System.Collections.IEnumerator DealDamage()
    {
        // Delay before damage dealt
        yield return new WaitForSeconds(0.3f);

        // The list is read after the delay, so members that left during it are spared and
        // newcomers are hit; crewmembers at zero health or below are skipped.
        foreach(string name in memberInAttackRange) {
            // deal damage to character
            if (GameObject.Find("GameController").GetComponent<Health>().getHealth(int.Parse(name)) > 0d) {
                GameObject.Find("GameController").GetComponent<Health>().takeDamage(int.Parse(name), damage);
            }
        }
    }
}
