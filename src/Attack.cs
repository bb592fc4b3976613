/*
 * Drives one crewmember's attack on an enemy. Each frame, Update looks up the member's target name
 * in the GameController's crewmemberAttackEnemyBank, keyed by the member's ID, which is also its
 * GameObject name. It then turns the member's parts to face the target, walks the member to a spot
 * 1.5 units beside it and switches the run animation by distance. RenderAttack starts a melee
 * swing or ranged shot coroutine, which restarts itself after a pause while stillAttacking holds.
 * passParentToAttack must run first, since most methods read parent; Bail ends the attack, puts
 * the member back in the following chain and disables the component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Attack : MonoBehaviour
{
    /// <summary>
    /// Root object of the crewmember; its name is the member's integer ID and is parsed with
    /// Int32.Parse throughout, so a non-numeric name throws FormatException.
    /// </summary>
    GameObject parent;
    GameObject target;
    Vector3 crewmemberPosition;
    Vector3 targetPosition;
    /// <summary>
    /// Active inventory item, re-read by RenderAttack before each attack starts;
    /// CustomCreateProjectile reads its NumBullets and Damage, and the coroutines read ScaleX,
    /// Rotation and Radius.
    /// </summary>
    Item itemHeldByParent;
    /// <summary>
    /// In the shown code this is only compared with the member's inventory size in
    /// passParentToAttack; the item itself is picked with Inventory.getActiveLocationIndex.
    /// </summary>
    public int activeLocationIndex;
    bool crewmemberOutsideOfTargetRange = false;
    public GameObject bulletGameObject;
    GameObject bullet;
    Vector2 bodyPosition;
    Vector2 weaponPosition;
    Vector2 weaponPos;
    /// <summary>
    /// Hand offset from the body: element 0 is multiplied by the facing direction and added to x,
    /// and element 1 is added to y, so the default puts the weapon 1 unit ahead of the body and
    /// 0.25 below it.
    /// </summary>
    public double[] offset = {1, -.25};
    int direction = 1;
    /// <summary>
    /// Handles of the running coroutines, kept so Bail and bailAllCoroutines can stop them; they
    /// are not set back to null after stopping.
    /// </summary>
    Coroutine attackTimer;
    Coroutine meleeAttack;
    Coroutine rangedAttack;
    /// <summary>
    /// Checked at the end of each attack cycle; the coroutines restart themselves only while this
    /// is true, and Bail and alertOfDeath set it to false.
    /// </summary>
    public bool stillAttacking = true;

    /// <summary>
    /// If activeLocationIndex is not below the inventory count, the component is disabled, but
    /// parent and crewmemberPosition are still set. Otherwise the held item is read at the index
    /// Inventory reports, not at activeLocationIndex.
    /// </summary>
    public void passParentToAttack(GameObject p){
        parent = p;
        CharacterBank crewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>();
        int inventoryCount = crewmembers.crewmembers[Int32.Parse(p.gameObject.name)].Inventory.Count;
        if(activeLocationIndex >= inventoryCount){
            this.enabled = false;
        }else{
            Inventory inventory = GameObject.Find("GameController").gameObject.GetComponent<Inventory>();
            int activeIndex = inventory.getActiveLocationIndex(Int32.Parse(p.gameObject.name));
            itemHeldByParent = crewmembers.crewmembers[Int32.Parse(p.gameObject.name)].Inventory[activeIndex];
        }
        crewmemberPosition = parent.transform.position;
    }

    /// <summary>
    /// A null target ends the attack at once through Bail, which needs parent to be set already.
    /// Otherwise the target and its position are stored, though Update finds the target again by
    /// name every frame.
    /// </summary>
    public void passTargetToAttack(GameObject t){
        if(t == null){
            Bail();
            return;
        }
        target = t;
        targetPosition = target.transform.position;
        crewmemberOutsideOfTargetRange = true;
    }

    /// <summary>
    /// Stops the melee, ranged and timer coroutines of every crewmember, not just this one. It
    /// finds objects named 0 up to the bank count minus one and takes the Attack on each one's
    /// body, so a missing object makes it throw. Orders in the bank and following links are left as
    /// they are.
    /// </summary>
    public void bailAllCoroutines(){
        int amountOfCrewmember = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
        for(int i = 0; i < amountOfCrewmember; i++){
            if(GameObject.Find(i.ToString()).transform.Find("body").GetComponent<Attack>().meleeAttack != null){
                GameObject.Find(i.ToString()).transform.Find("body").GetComponent<Attack>().StopCoroutine(GameObject.Find(i.ToString()).transform.Find("body").GetComponent<Attack>().meleeAttack);
            }
            if(GameObject.Find(i.ToString()).transform.Find("body").GetComponent<Attack>().rangedAttack != null){
                GameObject.Find(i.ToString()).transform.Find("body").GetComponent<Attack>().StopCoroutine(GameObject.Find(i.ToString()).transform.Find("body").GetComponent<Attack>().rangedAttack);
            }
            if(GameObject.Find(i.ToString()).transform.Find("body").GetComponent<Attack>().attackTimer != null){
                GameObject.Find(i.ToString()).transform.Find("body").GetComponent<Attack>().StopCoroutine(GameObject.Find(i.ToString()).transform.Find("body").GetComponent<Attack>().attackTimer);
            }
        }
    }

    /// <summary>
    /// Tests range against the target's own position, not the standing spot. Farther than 1.5 units
    /// enables the Animator and sets the bool named r_ plus the body name; within range it sets the
    /// same bool, then disables the Animator, which freezes the current pose. Example: (0,0,0) and
    /// (2,0,0) are 2 apart, so the member counts as outside and animates.
    /// </summary>
    public void checkIfOutside(Vector3 pos1, Vector3 pos2){
        float targetRange = 1.5f;
        if(Vector3.Distance(pos1, pos2) > targetRange) 
        {
            crewmemberOutsideOfTargetRange = true;
            int crewID = Int32.Parse(parent.gameObject.name);
            Animator anim = GameObject.Find(crewID.ToString()).transform.Find("body").GetComponent<Animator>();
            Character crew = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers[crewID];
            anim.enabled = true;
            anim.SetBool("r_"+crew.Body.Name, true);
        }
        else
        {
            crewmemberOutsideOfTargetRange = false;
            int crewID = Int32.Parse(parent.gameObject.name);
            Animator anim = GameObject.Find(crewID.ToString()).transform.Find("body").GetComponent<Animator>();
            Character crew = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers[crewID];
            anim.SetBool("r_"+crew.Body.Name, true);
            anim.enabled = false;
        }
    }
    
    /// <summary>
    /// Moves a fixed distance per frame, speed times deltaTime, along the unit vector toward pos2;
    /// Translate works in the parent's local space by default. Equal positions normalize to a zero
    /// vector, which is the only case with no movement.
    /// </summary>
    public void moveCrewmemberToTargetPosition(Vector3 pos1, Vector3 pos2){
        int crewID = Int32.Parse(parent.gameObject.name);
        CharacterBank crewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>();
        Vector3 diff = (pos2 - pos1).normalized;
        parent.transform.Translate(diff * Time.deltaTime * crewmembers.getCrewmemberSpeed(crewID));
    }
    
    void Update()
    {
        Dictionary<int, string> crewAttackEnemy = GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank;
        // An empty bank, or one with no order for this member, means it has no target, so it
        // returns to following.
        if(crewAttackEnemy.Count==0 || !crewAttackEnemy.ContainsKey(Int32.Parse(parent.gameObject.name))){
            Bail();
            return;
        }
        // Bank values are GameObject names; an enemy that has been destroyed or renamed makes Find
        // return null, which ends the attack.
        target = GameObject.Find(crewAttackEnemy[Int32.Parse(parent.gameObject.name)]);
        if(target == null){
            Bail();
            return;
        }
        Vector3 pos1 = parent.transform.position;
        Vector3 pos2 = target.transform.position;

        // The standing spot below is 1.5 units from the target, equal to checkIfOutside's range,
        // so a member that arrives at the target's height ends about 1.5 away and its Animator is
        // switched off.
        checkIfOutside(pos1, pos2);

        targetPosition = target.transform.position;
        // Picks the facing and a spot 1.5 units beside the target, with a 0.3 dead zone on x.
        // Example: member x 2 and target x 5 give direction 1 and spot x 3.5, while member x 6
        // gives direction -1 and spot x 6.5. Inside the dead zone the direction is random every
        // frame, since Random.Range(0, 2) returns 0 or 1, which maps to -1 or 1; the spot stays on
        // the left.
        if(parent.transform.position.x < targetPosition.x - 0.3f){
            parent.transform.Find("body").GetComponent<Follow>().direction = 1;
            targetPosition = new Vector3(targetPosition.x - 1.5f, targetPosition.y, targetPosition.z);
        }else if(parent.transform.position.x >= targetPosition.x + 0.3f){
            parent.transform.Find("body").GetComponent<Follow>().direction = -1;
            targetPosition = new Vector3(targetPosition.x + 1.5f, targetPosition.y, targetPosition.z);
        }else if(parent.transform.position.x >= targetPosition.x - 0.3f && parent.transform.position.x < targetPosition.x + 0.3f){
            parent.transform.Find("body").GetComponent<Follow>().direction = UnityEngine.Random.Range(0, 2) * 2 - 1;
            targetPosition = new Vector3(targetPosition.x - 1.5f, targetPosition.y, targetPosition.z);
        }

        int direction = parent.transform.Find("body").GetComponent<Follow>().direction;

        // Sets the x scale of the hat, face, head and body to exactly 1 or -1 to mirror them,
        // which overwrites any other x scale these parts had.
        Vector3 transformLocalScale;
        transformLocalScale = parent.transform.Find("hat").transform.localScale;
        transformLocalScale.x = direction;
        parent.transform.Find("hat").transform.localScale = transformLocalScale;

        transformLocalScale = parent.transform.Find("face").transform.localScale;
        transformLocalScale.x = direction;
        parent.transform.Find("face").transform.localScale = transformLocalScale;

        transformLocalScale = parent.transform.Find("head").transform.localScale;
        transformLocalScale.x = direction;
        parent.transform.Find("head").transform.localScale = transformLocalScale;

        transformLocalScale = parent.transform.Find("body").transform.localScale;
        transformLocalScale.x = direction;
        parent.transform.Find("body").transform.localScale = transformLocalScale;

        // Places the body against the head at head.x + 0.02 - 0.14 * direction, so facing right
        // puts it 0.12 left of the head and facing left puts it 0.16 right of it.
        Vector2 position = parent.transform.Find("body").transform.position;
        position.x = parent.transform.Find("head").transform.position.x + 0.02f + 0.14f * direction * -1;
        parent.transform.Find("body").transform.position = new Vector2(position.x, position.y);

        // The weapon image mirrors with the member: its x scale is its y scale times direction
        // times the item's ScaleX, and its z rotation flips sign with direction.
        GameObject weaponVisual = parent.transform.Find("item").transform.Find("image").gameObject;
        Character crewmember = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(Int32.Parse(parent.gameObject.name));
        Inventory inventory = GameObject.Find("GameController").gameObject.GetComponent<Inventory>();
        int activeIndex = inventory.getActiveLocationIndex(crewmember.ID);
        transformLocalScale = weaponVisual.transform.localScale;

        transformLocalScale.x = transformLocalScale.y * direction * crewmember.Inventory[activeIndex].ScaleX;
        weaponVisual.transform.localScale = transformLocalScale;

        weaponVisual.transform.rotation = Quaternion.Euler(0, 0, crewmember.Inventory[activeIndex].Rotation * direction);

        // Holds the weapon 1 unit ahead of the body and 0.25 below it. Coroutines resumed by yield
        // return null run after Update in Unity's frame, so while a swing or recoil runs, their
        // position for the same image wins.
        Vector2 bodyPosition = parent.transform.Find("body").gameObject.transform.position;
        weaponPos = new Vector2(bodyPosition.x + direction, bodyPosition.y - .25f);
        parent.transform.Find("item").transform.Find("image").transform.position = new Vector2(weaponPos.x, weaponPos.y);
        moveCrewmemberToTargetPosition(parent.transform.position , targetPosition);
    }

    /// <summary>
    /// Tears down the attack in order. It resets the image tag that CustomMeleeAttack sets, stops
    /// all three coroutines, removes this member's order from the bank and adds the member back to
    /// the following order only if it is alive. Remove on a missing key does nothing, so an order
    /// that is already gone does not stop the rest.
    /// </summary>
    public void Bail(){
        GameObject.Find(parent.gameObject.name).transform.Find("item").transform.Find("image").gameObject.tag = "Untagged";
        if (meleeAttack != null){
            StopCoroutine(meleeAttack);
        }
        if(rangedAttack != null){
            StopCoroutine(rangedAttack);
        }
        if(attackTimer != null){
            StopCoroutine(attackTimer);
        }
        crewmemberOutsideOfTargetRange = false;
        Dictionary<int, string> crewAttackEnemy = GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank;
        crewAttackEnemy.Remove(Int32.Parse(parent.gameObject.name));
        if(GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(Int32.Parse(parent.gameObject.name)).Alive){
            GameObject.Find("GameController").GetComponent<GameController>().addToFollowingOrder(Int32.Parse(parent.gameObject.name));
        }
        int[] followingOrder = GameObject.Find("GameController").GetComponent<GameController>().followingOrder;
        // Relinks the chain so each entry follows the one before it: followingOrder [3, 0, 2]
        // makes member 0 follow 3 and member 2 follow 0, and leaves the first entry's link
        // unchanged.
        for(int i = 0; i < followingOrder.Length-1; i++){
            GameObject.Find(followingOrder[i+1].ToString()).transform.Find("body").GetComponent<Follow>().followingID = followingOrder[i];
            GameObject.Find(followingOrder[i+1].ToString()).transform.Find("body").GetComponent<Follow>().followingName = followingOrder[i].ToString();
        }
        // For each adjacent pair, runs Follow.checkIfColliding on their body colliders, then
        // switches the follower's body collider off and on and its CharacterController on and off,
        // leaving the collider enabled and the controller disabled.
        for(int i = 0; i < followingOrder.Length-1; i++){
            CircleCollider2D c1 = GameObject.Find(followingOrder[i].ToString()).transform.Find("body").GetComponent<CircleCollider2D>();
            CircleCollider2D c2 = GameObject.Find(followingOrder[i+1].ToString()).transform.Find("body").GetComponent<CircleCollider2D>();
            GameObject.Find(followingOrder[i+1].ToString()).transform.Find("body").GetComponent<Follow>().checkIfColliding(c1, c2);
            GameObject.Find(followingOrder[i+1].ToString()).transform.Find("body").GetComponent<CircleCollider2D>().enabled = false;
            GameObject.Find(followingOrder[i+1].ToString()).GetComponent<CharacterController>().enabled = true;
            GameObject.Find(followingOrder[i+1].ToString()).GetComponent<CharacterController>().enabled = false;
            GameObject.Find(followingOrder[i+1].ToString()).transform.Find("body").GetComponent<CircleCollider2D>().enabled = true;
        }
        // Disabling the component stops Update, but disabling alone does not stop coroutines
        // started on it, which is why they are stopped above.
        parent.transform.Find("body").GetComponent<Follow>().attacking = false;
        stillAttacking = false;
        this.enabled = false;
    }

    /// <summary>
    /// Scans every order in the bank, so this member bails if any member, itself or another, was
    /// targeting the enemy with that name, even when its own order names a different enemy.
    /// </summary>
    public void alertOfDeath(string enemyName){
        Dictionary<int, string> crewAttackEnemy = GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank;
        bool targetingSameEnemy = false;
        foreach(string enemy in crewAttackEnemy.Values){
            if(enemy == enemyName){
                targetingSameEnemy = true;
            }
        }
        if(targetingSameEnemy){
            stillAttacking = false;
            Bail();
        }
    }

    /// <summary>
    /// Starts one attack cycle for the item in the active slot, which is read again first so a
    /// weapon switch takes effect; types other than ranged and melee start nothing. Melee first
    /// copies the item's Damage onto the image's Weapon. Each cycle reschedules itself, so calling
    /// this while one runs starts a second loop, and only the newest handle is kept.
    /// </summary>
    public void RenderAttack(){
        Weapon weapon = parent.transform.Find("item").transform.Find("image").GetComponent<Weapon>();
        Inventory inventory = GameObject.Find("GameController").gameObject.GetComponent<Inventory>();
        int activeIndex = inventory.getActiveLocationIndex(Int32.Parse(parent.gameObject.name));
        itemHeldByParent = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers[Int32.Parse(parent.gameObject.name)].Inventory[activeIndex];
        if(itemHeldByParent.Type == "ranged"){
            rangedAttack = StartCoroutine(CustomRangeAttack());
        }else if(itemHeldByParent.Type == "melee"){
            weapon.meleeDamage = itemHeldByParent.Damage;
            meleeAttack = StartCoroutine(CustomMeleeAttack());
        }
    }

    /// <summary>
    /// Spawns active clones of bulletGameObject at pos and calls Shoot with the item, two index
    /// values, the facing and Damage. NumBullets 0 fires one shot with (0, 1); 2 fires (1, 1) and
    /// (1, 2); 3 fires (2, 1), (2, 2) and (2, 3); 1 and any other count fire nothing. The bullet
    /// field keeps only the last clone.
    /// </summary>
    public void CustomCreateProjectile(Vector2 pos){
        int dir = parent.transform.Find("body").GetComponent<Follow>().direction;
        weaponPosition = new Vector2(pos.x, pos.y);
        switch (itemHeldByParent.NumBullets) {
            case 0:
                bullet = Instantiate(bulletGameObject,weaponPosition, Quaternion.identity);
                bullet.SetActive(true);
                bullet.GetComponent<Projectile>().Shoot(itemHeldByParent, 0, 1, dir, itemHeldByParent.Damage);
                break;
            case 1:
                break;
            case 2:
                bullet = Instantiate(bulletGameObject,weaponPosition, Quaternion.identity);
                bullet.SetActive(true);
                bullet.GetComponent<Projectile>().Shoot(itemHeldByParent, 1, 1, dir, itemHeldByParent.Damage);
                bullet = Instantiate(bulletGameObject,weaponPosition, Quaternion.identity);
                bullet.SetActive(true);
                bullet.GetComponent<Projectile>().Shoot(itemHeldByParent, 1, 2, dir, itemHeldByParent.Damage);
                break;
            case 3:
                bullet = Instantiate(bulletGameObject,weaponPosition, Quaternion.identity);
                bullet.SetActive(true);
                bullet.GetComponent<Projectile>().Shoot(itemHeldByParent, 2, 1, dir, itemHeldByParent.Damage);
                bullet = Instantiate(bulletGameObject,weaponPosition, Quaternion.identity);
                bullet.SetActive(true);
                bullet.GetComponent<Projectile>().Shoot(itemHeldByParent, 2, 2, dir, itemHeldByParent.Damage);
                bullet = Instantiate(bulletGameObject,weaponPosition, Quaternion.identity);
                bullet.SetActive(true);
                bullet.GetComponent<Projectile>().Shoot(itemHeldByParent, 2, 3, dir, itemHeldByParent.Damage);
                break;
            default: 
                break;
        }
    }
    /// <summary>
    /// Fires from the image's current position, then animates recoil: over 0.5 s the image slides
    /// one unit back from dropPos, then forward over another 0.5 s. With the default offset and
    /// facing right, dropPos is body.x + 1.5 at body.y - 0.25, and the image slides back to body.x
    /// + 0.5. The direction and body position are read again every frame, so the recoil follows the
    /// member.
    /// </summary>
    public IEnumerator CustomRangeAttack(){ 
        GameObject root = GameObject.Find(parent.gameObject.name).transform.Find("item").transform.Find("image").gameObject;
        int direction0 = parent.transform.Find("body").GetComponent<Follow>().direction;
        CustomCreateProjectile(parent.transform.Find("item").transform.Find("image").transform.position);
        Vector2 start = weaponPos;
        float timer = 0;
        while (timer < 0.5f)
        {
            direction0 = parent.transform.Find("body").GetComponent<Follow>().direction;
            Vector2 dropPos = new Vector2(parent.transform.Find("body").transform.position.x+(float)offset[0]*direction0*1.5f, parent.transform.Find("body").transform.position.y+(float)offset[1]);
            root.transform.position = Vector2.Lerp(dropPos, dropPos - Vector2.right*direction0 , timer / 0.5f);
            timer += Time.deltaTime;
            yield return null;
        }
        timer = 0;
        while (timer < 0.5f)
        {
            direction0 = parent.transform.Find("body").GetComponent<Follow>().direction;
            Vector2 dropPos2 = new Vector2(parent.transform.Find("body").transform.position.x+(float)offset[0]*direction0*1.5f, parent.transform.Find("body").transform.position.y+(float)offset[1]);
            root.transform.position = Vector2.Lerp(dropPos2 - Vector2.right*direction0, dropPos2, timer / 0.5f);
            timer += Time.deltaTime;
            yield return null;
        }
        Vector2 bodyPosition = parent.transform.Find("body").gameObject.transform.position;
        // Parks the image at the hand position before the 3 second pause, so one cycle takes about
        // 4 seconds.
        weaponPosition = new Vector2(bodyPosition.x + direction0*(float)(offset[0]), bodyPosition.y + (float)(offset[1]));
        root.transform.position = weaponPosition;
        if(stillAttacking){
            yield return new WaitForSeconds(3f);
            // The restarted coroutine's handle is stored, so Bail and bailAllCoroutines stop
            // whichever run is current, in its shot or in this wait.
            rangedAttack = StartCoroutine(CustomRangeAttack());
        }
    }

    /// <summary>
    /// Sets up the swing at the hand position, with the item's scale and rotation mirrored by
    /// facing, and tags the image EnemyHazard. Nothing in this coroutine clears that tag; Bail and
    /// ChangeWeaponTag set it back to Untagged.
    /// </summary>
    public IEnumerator CustomMeleeAttack() {
        GameObject root = GameObject.Find(parent.gameObject.name).transform.Find("item").transform.Find("image").gameObject;
        int direction0 = parent.transform.Find("body").GetComponent<Follow>().direction;
        Vector2 bodyPosition = parent.transform.Find("body").gameObject.transform.position;
        weaponPosition = new Vector2(bodyPosition.x + direction0*(float)(offset[0]), bodyPosition.y + (float)(offset[1]));
        root.transform.position = weaponPosition;

        Vector3 transformLocalScale = root.transform.localScale;
        transformLocalScale.x = transformLocalScale.y * direction0 * itemHeldByParent.ScaleX;
        root.transform.localScale = transformLocalScale;

        root.transform.rotation = Quaternion.Euler(0f, 0f, itemHeldByParent.Rotation * direction0);
        root.tag = "EnemyHazard";

        GameObject graphicsObj = GameObject.Find(parent.gameObject.name).transform.Find("body").gameObject;
        
        // get things started
        float initialRotation = itemHeldByParent.Rotation + 90;
        // The swing sweeps 190 degrees over one second, from Rotation + 90 down to Rotation - 100;
        // for example, Rotation 0 sweeps from 90 to -100.
        float targetRotation = itemHeldByParent.Rotation - 100;

        float time = 0;
        while (time < 1)
        {
            // cache the current direction the player is facing
            direction0 = parent.transform.Find("body").GetComponent<Follow>().direction;

            // calculate the inbetween state (both for rotating and moving)
            float rot = Mathf.Lerp(initialRotation, targetRotation, (time / 1));

            // Each frame the image sits on a circle of the item's Radius. The circle's center is
            // offset[0] * direction ahead of the body at body height, and the angle t runs from 90
            // to -100 degrees, with x mirrored by direction. Example, Radius 1, facing right, body
            // at (0, 0): time 0 gives (1, 1), time 0.5 gives about (2.0, -0.09), and the end gives
            // about (0.83, -0.98).
            graphicsObj = GameObject.Find(parent.gameObject.name).transform.Find("body").gameObject;
            float t = 90 - time / 1 * 190;
            float x = Mathf.Cos(t * Mathf.Deg2Rad) * itemHeldByParent.Radius;
            float y = Mathf.Sin(t * Mathf.Deg2Rad) * itemHeldByParent.Radius;
            root.transform.position = new Vector3(graphicsObj.transform.position.x + (float)(offset[0]*direction0) + x*direction0, graphicsObj.transform.position.y + y, graphicsObj.transform.position.z);

            root.transform.rotation = Quaternion.Euler(0f, 0f, direction0 * rot);

            time += Time.deltaTime;

            yield return null;
        }

        // The resting rotation depends on the last facing read. Facing right restores Rotation;
        // facing left gives Rotation + 90 when Rotation is negative and -Rotation - 90 otherwise.
        // Example: Rotation 30 facing left gives -120, and Rotation -30 gives 60.
        if (direction0 == 1) {
            root.transform.rotation = Quaternion.Euler(0f, 0f, itemHeldByParent.Rotation);
        } else if (itemHeldByParent.Rotation < 0) {
            root.transform.rotation = Quaternion.Euler(0f, 0f, itemHeldByParent.Rotation + 90);
        } else {
            root.transform.rotation = Quaternion.Euler(0f, 0f, -itemHeldByParent.Rotation - 90);
        }

        // Uses bodyPosition read before the swing, so the image goes back to where the hand was
        // when the swing began; Update moves it to the current body on the next frame.
        weaponPosition = new Vector2(bodyPosition.x + direction0*(float)(offset[0]), bodyPosition.y + (float)(offset[1]));
        root.transform.position = weaponPosition;
        if(stillAttacking){
            yield return new WaitForSeconds(3);
            // The restarted coroutine's handle is stored, so Bail and bailAllCoroutines stop
            // whichever run is current; the 3 second wait runs after the swing, so a full cycle
            // takes about 4 seconds.
            meleeAttack = StartCoroutine(CustomMeleeAttack());
        }
    }
    
    /// <summary>
    /// Waits one second, then resets the weapon image tag to Untagged.
    /// </summary>
    public IEnumerator ChangeWeaponTag(){
        yield return new WaitForSeconds(1f);
        GameObject.Find(parent.gameObject.name).transform.Find("item").transform.Find("image").gameObject.tag = "Untagged";
    }
}
