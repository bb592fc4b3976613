/*
 * Drives a boss that stays in place, turns toward the object tagged "Body" and attacks according
 * to bossName. The first time the target comes within detection distance, it fills the boss HUD.
 * While the target is in that range and no crewmember is inside the trigger, an "oyster" fires one
 * projectile and a "totem" fires three stacked ones, each on a one-second cooldown. Only the
 * oyster also strikes members inside the trigger, and that damage lands 0.3 seconds after the
 * swing. HitBox reports hits through TakeDamage, and on the next Update Die drops a coin, hides
 * the boss HUD and destroys the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShootingBossController : MonoBehaviour
{
    /// <summary>
    /// Health is a float, but TakeDamage takes whole amounts. This value is also what the boss HUD
    /// is loaded with.
    /// </summary>
    public float health = 75;
    public float damage = 15;
    public int goldDrop = 45;
    public float detectionDistance = 10f;
    public float timeBetweenAttacksInSeconds = 2;
    /// <summary>
    /// The cooldown between volleys is kept apart from the melee cooldown, so shooting and striking
    /// each run on their own timer.
    /// </summary>
    public float timeBetweenShootssInSeconds = 1;
    /// <summary>
    /// Only "oyster" and "totem" are checked. Any other name neither shoots nor strikes.
    /// </summary>
    public string bossName = "noface";
    public GameObject topProjectilePrefab;
    public GameObject middleProjectilePrefab;
    public GameObject bottomProjectilePrefab;
    public GameObject coinPrefab;
    /// <summary>
    /// This is set to false after the first HUD load, so later approaches do not load the HUD
    /// again.
    /// </summary>
    private bool firstTimeInRange = true;
    private float attackCounter;
    private float shootCounter;
    private Transform target;
    private Animator animator;
    private Animator[] childAnimators;
    private SpriteRenderer spriteRenderer;
    private SpriteRenderer[] childSpriteRenderer;
    private bool inAttackRange;
    private Color originalColor;
    private List<string> memberInAttackRange;
    private Vector3 initialScale;

    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Body").transform;
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        originalColor = spriteRenderer.color;
        memberInAttackRange = new List<string>();
        initialScale = transform.localScale;
        // GetComponentsInChildren also returns the components on this object itself, so both
        // arrays include the root.
        childAnimators = GetComponentsInChildren<Animator>();
        childSpriteRenderer = GetComponentsInChildren<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Die disables this component, so this branch runs at most once, and this frame ends with
        // it.
        if (health <= 0)
        {
            this.gameObject.GetComponent<EnemySounds>().PlayDie(); // Play death sound
            // Only the oyster uses IsAttacking. The totem's animators are never given that flag.
            if (bossName == "oyster"){
                animator.SetBool("IsAttacking", false);
            }
            animator.SetBool("IsShooting", false);
            Die();
            return;
        }

        attackCounter -= Time.deltaTime;     //count down until we are able to attack again
        shootCounter -= Time.deltaTime;
        if (GameObject.FindGameObjectWithTag("Body") != null)
        {
            target = GameObject.FindGameObjectWithTag("Body").transform;
            // Unlike EnemyController, this branch does not move the boss. It only flips the sprite
            // and shoots.
            if (Vector2.Distance(transform.position, target.position) <= detectionDistance && !inAttackRange)
            {
                // render boss hud for the first time the boss is in proper range
                if (firstTimeInRange){
                    // The HUD is given the boss name and current health once. Later health changes
                    // reach it through HitBox, not from here.
                    GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").GetComponent<BossOverlay>().loadBossHUD(bossName, health);
                    firstTimeInRange = false;
                }
                
                //Head to target
                Vector2 moveDirection = (target.position - transform.position).normalized;

                //Handle flipping sprite to be facing proper direction
                if (moveDirection.x > 0)
                {
                    transform.localScale = new Vector3(initialScale.x , initialScale.y, initialScale.z);
                }
                else if (moveDirection.x < 0)
                {
                    transform.localScale = new Vector3(-initialScale.x, initialScale.y, initialScale.z);
                }

                // With the default 1-second cooldown, an oyster fires once per second while the
                // target is in detection range but outside the trigger.
                if (shootCounter <= 0 && bossName == "oyster")     //If we can attack, launch attack based on boss name
                {
                    this.gameObject.GetComponent<EnemySounds>().PlayAttack(); // Play attack sound

                    animator.SetBool("IsAttacking", false);
                    animator.SetBool("IsShooting", true);
                    Instantiate(topProjectilePrefab, transform.position + new Vector3(0.0f, -0.25f, 0.0f), Quaternion.identity);

                    shootCounter = timeBetweenShootssInSeconds;
                } else if (shootCounter <= 0 && bossName == "totem"){
                    this.gameObject.GetComponent<EnemySounds>().PlayAttack(); // Play attack sound

                    
                    foreach(Animator childAnimator in childAnimators){
                        // The totem's shooting flag is set on every animator in its hierarchy, the
                        // root included.
                        childAnimator.SetBool("IsShooting", true);
                    }
                    Instantiate(topProjectilePrefab, transform.position + new Vector3(0.0f, -0.25f, 0.0f), Quaternion.identity);
                    // The three projectiles are spaced 1 unit apart, at 0.25, 1.25 and 2.25 units
                    // below the boss.
                    Instantiate(middleProjectilePrefab, transform.position + new Vector3(0.0f, -1.25f, 0.0f), Quaternion.identity);
                    Instantiate(bottomProjectilePrefab, transform.position + new Vector3(0.0f, -2.25f, 0.0f), Quaternion.identity);
                    
                    shootCounter = timeBetweenShootssInSeconds;
                }

            }
            else
            {
                // Melee fires only for the oyster, every 2 seconds by default, while any member
                // stays in the trigger.
                if (inAttackRange && attackCounter <= 0 && bossName == "oyster")
                {
                    this.gameObject.GetComponent<EnemySounds>().PlayAttack(); // Play attack sound

                    animator.SetBool("IsAttacking", true);
                    animator.SetBool("IsShooting", false);
                    attackCounter = timeBetweenAttacksInSeconds;
                    StartCoroutine(DealDamage());
                }
                else
                {
                    if (bossName == "oyster"){
                        animator.SetBool("IsAttacking", false);
                    }
                    animator.SetBool("IsShooting", false);
                }

            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Body") || collision.CompareTag("Head"))
        {
            if (!memberInAttackRange.Contains(collision.transform.parent.name))
            {
                // The parent name is stored once, even though a member's body and head can both
                // enter this trigger.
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
            // Cleared only when no member is left inside the trigger.
            inAttackRange = memberInAttackRange.Count > 0;
        }
    }

    public void TakeDamage(int damageAmount)
    {
        // Health may drop below zero. Update sees <= 0 on the next frame and calls Die.
        health = health - damageAmount;
        StartCoroutine(FlashRed());
    }

    void Die(){
        this.gameObject.AddComponent<AutoScaler>().scaleSpeed = -2f;

        this.enabled = false;

        // Unlike EnemyController, only a coin drops here, with the fixed goldDrop amount.
        GameObject coin = Instantiate(coinPrefab, transform.position, Quaternion.identity);
        coin.GetComponent<Coin>().SetGoldAmount(goldDrop);

        // hide the boss HUD
        GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").gameObject.SetActive(false);

        Destroy(gameObject, 0.5f);
    }

    IEnumerator FlashRed()
    {
        spriteRenderer.color = Color.red;
        // For the totem, every child renderer, the root included, turns red. After 0.3 seconds
        // they all take back the root's original color.
        if (bossName == "totem"){
            foreach (SpriteRenderer sr in childSpriteRenderer){
                sr.color = Color.red;
            }
        }
        yield return new WaitForSeconds(0.3f);
        spriteRenderer.color = originalColor;
        if (bossName == "totem"){
            foreach (SpriteRenderer sr in childSpriteRenderer){
                sr.color = originalColor;
            }
        }
    }

    IEnumerator DealDamage()
    {

        // After the 0.3-second wind-up, each listed member whose health is above 0 takes the float
        // damage. Member names are parsed as int indices.
        yield return new WaitForSeconds(0.3f);
        foreach (string member in memberInAttackRange)
        {
            if (GameObject.Find("GameController").GetComponent<Health>().getHealth(int.Parse(member)) > 0)
            {
                GameObject.Find("GameController").GetComponent<Health>().takeDamage(int.Parse(member), this.damage);
            }
        }


    }
}
