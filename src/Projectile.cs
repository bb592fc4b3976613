/*
 * Moves a spawned bullet along a straight or angled path once Shoot has given it its pattern,
 * direction and damage; until then Update leaves the transform alone.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    Vector2 newPosition;
    bool shootIsCalled;
    Item weapon;
    int bulletOrder;
    int bulletNum;

    int direction;

    float damage;
    public float getDamage
    {
        get { return damage;}
    }
    /// <summary>
    /// degree selects the spread pattern and num selects this bullet's place in it. direction
    /// multiplies the horizontal speed, so 1 or -1 sets the side.
    /// </summary>
    public void Shoot(Item weapon, int degree, int num, int direction, float damage)
    {
        this.weapon = weapon;
        bulletOrder = degree;
        bulletNum = num;
        // The start point is copied so that Update can advance it and write it back each frame.
        newPosition = transform.position;
        shootIsCalled = true;
        this.direction = direction;
        this.damage = damage;
    }
    

    private void Update()
    {
        if (shootIsCalled)
        {
            // Horizontal speed is 10 units per second in every pattern. Pattern 1 sends bullet 1
            // up and the others down at 3.5 per second; pattern 2 sends bullet 1 up and bullet 2
            // down at 2.5, and the others fly straight. Any other value leaves newPosition
            // unchanged.
            switch (bulletOrder)
            {
                case 0:
                    newPosition.x += 10f * Time.deltaTime * direction;
                    break;
                case 1:
                    if (bulletNum == 1)
                    {
                        newPosition.x += 10f * Time.deltaTime * direction;
                        newPosition.y += 3.5f * Time.deltaTime;
                    }
                    else
                    {
                        newPosition.x += 10f * Time.deltaTime * direction;
                        newPosition.y -= 3.5f * Time.deltaTime;
                    }
                    break;
                case 2:
                    if (bulletNum == 1)
                    {
                        newPosition.x += 10f * Time.deltaTime * direction;
                        newPosition.y += 2.5f * Time.deltaTime;
                    }
                    else if (bulletNum == 2)
                    {
                        newPosition.x += 10f * Time.deltaTime * direction;
                        newPosition.y -= 2.5f * Time.deltaTime;
                    }
                    else
                    {
                        newPosition.x += 10f * Time.deltaTime * direction;
                    }
                    break;
            }
            // The position is written every frame, so any other movement of this transform is
            // overwritten.
            transform.position = newPosition;
        }
        
        
    }
}
