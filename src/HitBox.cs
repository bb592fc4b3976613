using UnityEngine;

/// <summary>
/// Receives hits from "EnemyHazard" colliders and forwards damage to whichever enemy controller is
/// on a parent.
/// </summary>
public class HitBox : MonoBehaviour
{
    private BossController bossController;
    private ShootingBossController shootingBossController;
    private EnemyController enemyController;
    private float damage;
    // Start is called before the first frame update
    void Start()
    {
        bossController = GetComponentInParent<BossController>();
        shootingBossController = GetComponentInParent<ShootingBossController>();
        enemyController = GetComponentInParent<EnemyController>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("EnemyHazard"))
        {
            Weapon weapon = collision.GetComponent<Weapon>();
            Projectile projectile = collision.GetComponent<Projectile>();

            if (weapon != null) //enemy melee
            {
                damage = weapon.getMeleeDamage;
            }
            else if (projectile != null)        //enemy ranged
            {
                damage = projectile.getDamage;

                //delete projectile
                Destroy(collision.gameObject);
            }
            else    //boss hits you with body
            {
                // A hazard without a Weapon or Projectile deals a fixed 15.
                damage = 15;
            }

            //once a hero makes contact with a boss, we want to render info about it on the screen
            if (GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").gameObject.activeSelf){
                if (bossController != null || shootingBossController != null){
                    GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").GetComponent<BossOverlay>().renderBossHUD(damage);
                }
            }


            // Only one controller receives damage, in this order of priority; float damage is
            // truncated to int.
            if (bossController != null)
            {
                bossController.TakeDamage((int)damage);
            }
            else if (shootingBossController != null)
            {
                shootingBossController.TakeDamage((int)damage);
            }
            else if (enemyController != null)
            {
                enemyController.TakeDamage((int)damage);
            }

        }
    }
}
