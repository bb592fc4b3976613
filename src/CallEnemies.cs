/*
 * Summons enemies once the boss on the same object has lost a third of its health. Update copies
 * BossController's health each frame and, when the call cooldown has run out, starts SpawnEnemies,
 * which spawns after a one second delay and, below half health, adds more enemies and shortens the
 * cooldown.
 */
using UnityEngine;

public class CallEnemies : MonoBehaviour
{
    public float intialHealth = 75f;

    public GameObject firstEnemyPrefab;
    public GameObject secondEnemyPrefab;

    private float timeBetweenCallsInSeconds = 3f;
    private float health;
    private float callCounter;

    private Animator animator;
    private BossController bossController;

    private void Start()
    {
        // Scaled like BossController's health, so with two crewmembers calls start below 100 of
        // 150 and the larger wave below 75.
        intialHealth *= GameObject.Find("GameController").GetComponent<GameController>().numCrewmembers;
        bossController = GetComponent<BossController>();
        animator = GetComponent<Animator>();
        health = bossController.health;
    }

    private void Update()
    {
        callCounter -= Time.deltaTime;
        health = bossController.health;
        if (health < intialHealth * 2f / 3f && callCounter <= 0f)
        {
            gameObject.GetComponent<EnemySounds>().PlayAttack();
            animator.SetBool("IsRunning", false);
            animator.SetBool("IsAttacking", false);
            animator.SetBool("IsCalling", true);
            StartCoroutine(SpawnEnemies());
            callCounter = timeBetweenCallsInSeconds;
        }
    }

    private System.Collections.IEnumerator SpawnEnemies()
    {
        yield return new WaitForSeconds(1f);
        GameObject firstEnemy = Instantiate(firstEnemyPrefab, transform.position, Quaternion.identity);
        firstEnemy.GetComponent<EnemyController>().detectionDistance = 20f;
        // Reads health after the one second wait, by which time Update has refreshed it; the
        // shorter cooldown applies from the next call.
        if (health < intialHealth / 2f)
        {
            timeBetweenCallsInSeconds = 2f;
            Instantiate(secondEnemyPrefab, transform.position, Quaternion.identity);
            GameObject otherFirstEnemy = Instantiate(firstEnemyPrefab, transform.position, Quaternion.identity);
            otherFirstEnemy.GetComponent<EnemyController>().detectionDistance = 20f;
        }
    }
}
