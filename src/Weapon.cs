using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on a crewmember's item/image object and shows the item in the selected hotbar slot beside
/// the body. Only the lead's is enabled: its attack key swings a melee item, fires a ranged one (no
/// faster than its ReloadTime) or drinks rum.
/// </summary>
public class Weapon : MonoBehaviour
{
    public KeyCode attackButton = KeyCode.Space;
    public GameObject bulletGameObject;
    public float meleeDamage;
    GameObject parent;
    float swingEndTime;
    float nextShotTime;

    /// <summary>
    /// HitBox reads this when the image, tagged "EnemyHazard" mid-swing, touches an enemy.
    /// </summary>
    public float getMeleeDamage
    {
        get { return meleeDamage; }
    }

    public void passParentToWeapon(GameObject p)
    {
        parent = p;
        Item item = heldItem();
        if (item == null)
        {
            GetComponent<SpriteRenderer>().sprite = null;
            return;
        }
        if (item.Type == "melee" || item.Type == "ranged")
            GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Items/Weapons/" + item.Type + "/" + item.Name);
        else
            GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Items/Other/" + item.Name);
        meleeDamage = item.Damage;
        placeBesideBody(item);
    }

    /// <summary>
    /// Takes the attack key from the settings menu; a slot still holding KeyCode.Menu keeps the
    /// current key.
    /// </summary>
    public void reloadControls()
    {
        KeyCode key = GameObject.Find("cam").transform.Find("HUD").transform.Find("Settings_Menu").GetComponent<SettingsMenu>().controls[4];
        if (key != KeyCode.Menu)
            attackButton = key;
    }

    void Update()
    {
        if (Time.time < swingEndTime)
            return;
        Item item = heldItem();
        if (item == null)
            return;
        placeBesideBody(item);
        if (!Input.GetKeyDown(attackButton))
            return;
        if (item.Type == "melee")
        {
            StartCoroutine(swing(item));
        }
        else if (item.Type == "ranged" && Time.time >= nextShotTime)
        {
            nextShotTime = Time.time + item.ReloadTime;
            fire(item);
        }
        else if (item.Name == "rum")
        {
            drink();
        }
    }

    Item heldItem()
    {
        Character c = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(int.Parse(parent.name));
        int slot = GameObject.Find("GameController").GetComponent<Inventory>().getActiveLocationIndex(c.ID);
        return slot < c.Inventory.Count ? c.Inventory[slot] : null;
    }

    // Mirrored with the facing, one unit ahead of the body and 0.25 below, as Follow and Attack
    // place it.
    void placeBesideBody(Item item)
    {
        int direction = parent.GetComponent<CharacterController>().direction;
        Vector3 scale = transform.localScale;
        scale.x = scale.y * direction * item.ScaleX;
        transform.localScale = scale;
        transform.rotation = Quaternion.Euler(0, 0, item.Rotation * direction);
        Vector2 body = parent.transform.Find("body").position;
        transform.position = new Vector2(body.x + direction, body.y - 0.25f);
    }

    // Sweeps round the front of the body over one second, as Attack.CustomMeleeAttack does, and is
    // a hazard to enemies only while it swings.
    IEnumerator swing(Item item)
    {
        float start = Time.time;
        swingEndTime = start + 1f;
        tag = "EnemyHazard";
        while (Time.time < start + 1f)
        {
            float time = Time.time - start;
            int direction = parent.GetComponent<CharacterController>().direction;
            float angle = (90 - time * 190) * Mathf.Deg2Rad;
            Vector3 body = parent.transform.Find("body").position;
            transform.position = new Vector3(body.x + direction + Mathf.Cos(angle) * item.Radius * direction, body.y + Mathf.Sin(angle) * item.Radius, body.z);
            transform.rotation = Quaternion.Euler(0f, 0f, direction * Mathf.Lerp(item.Rotation + 90, item.Rotation - 100, time));
            yield return null;
        }
        // A new swing may have begun this frame already.
        if (Time.time >= swingEndTime)
            tag = "Untagged";
    }

    // NumBullets 0 fires one straight shot and 2 or 3 a spread of that many, as
    // Attack.CustomCreateProjectile does.
    void fire(Item item)
    {
        int shots = item.NumBullets == 0 ? 1 : item.NumBullets == 2 || item.NumBullets == 3 ? item.NumBullets : 0;
        int direction = parent.GetComponent<CharacterController>().direction;
        for (int n = 1; n <= shots; n++)
        {
            GameObject bullet = Instantiate(bulletGameObject, transform.position, Quaternion.identity);
            bullet.SetActive(true);
            bullet.GetComponent<Projectile>().Shoot(item, item.NumBullets == 0 ? 0 : item.NumBullets - 1, n, direction, item.Damage);
        }
    }

    void drink()
    {
        int cid = int.Parse(parent.name);
        GameObject.Find("GameController").GetComponent<Health>().heal(cid);
        GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(cid).Inventory.RemoveAt(GameObject.Find("GameController").GetComponent<Inventory>().getActiveLocationIndex(cid));
        GameObject.Find("GameController").GetComponent<Inventory>().renderInventory();
        passParentToWeapon(parent);
    }
}
