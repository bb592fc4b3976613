/*
 * Flies in a straight line toward where the Body-tagged crewmember was at spawn, damages the first
 * crewmember body or head it touches, then removes itself.
 */
using UnityEngine;

public class BossProjectile : MonoBehaviour
{
    public float speed = 5f;
    public float damage = 3f;
    private Transform target; // Reference to the target object
    private Vector3 direction;

    private void Start()
    {
        GameObject body = GameObject.FindGameObjectWithTag("Body");
        // Without a Body object, direction stays zero and the projectile never moves.
        if (body != null)
        {
            target = body.transform;
            // Calculate the direction towards the target
            direction = (target.position - transform.position).normalized;
        }
    }

    private void Update()
    {
        // Move the projectile towards the target
        transform.Translate(direction * speed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Body") || collision.CompareTag("Head"))
        {
            // The parent's name is the crewmember index that Health takes.
            GameObject.Find("GameController").GetComponent<Health>().takeDamage(int.Parse(collision.transform.parent.name), damage);
            Destroy(gameObject);
        }
    }
}
