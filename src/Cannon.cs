/*
 * Fires a cannonball once the cannon is armed. setCanShoot arms it, and the next crewmember that
 * enters its trigger spawns a ball that moves along the cannon's local right axis.
 */
using UnityEngine;

public class Cannon : MonoBehaviour
{
    public float cannonballSpeed = 10f;
    bool canShoot = false;
    public GameObject cannonballPrefab;
    

    public void setCanShoot(bool canShoot){
        this.canShoot = canShoot;
    }

    private void OnTriggerEnter2D(Collider2D collision) {
       if(collision.CompareTag("Crewmember") && canShoot){
            // The flag is cleared before spawning, so each arming gives exactly one shot until
            // setCanShoot(true) is called again.
            canShoot = false;
            this.GetComponent<Animator>().SetBool("IsShooting", true);
            GameObject cannonball = Instantiate(cannonballPrefab, this.transform.position, Quaternion.identity);
            Rigidbody2D cannonballRb = cannonball.GetComponent<Rigidbody2D>();
            cannonballRb.velocity = this.transform.right * cannonballSpeed;
       }
    }
}
