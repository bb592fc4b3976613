/*
 * Builds by hand every scene and the objects that last across scenes. Register gives SceneManager
 * one builder per scene name. Prefabs fills an inactive holder that Instantiate copies from, and
 * GameController builds the captain, camera and HUD once. Host.Start must call Prefabs before
 * GameController and before any level loads, because both read the bullet, enemy, coin and other
 * prefab fields it sets. The helpers Make, Sprite, Button, Trigger and Label give each object the
 * name, tag and components the scripts look up, and Set reaches fields kept private.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity's part for this game: the objects each scene holds and the prefabs, with the component
/// fields the inspector would set. The layout is the plainest one that lets every script find what
/// it looks up; the game's own decisions stay in src/.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Index 0 is empty so a level number indexes its scene directly: Levels[1] is "Island",
    /// Levels[10] is "FinalShip".
    /// </summary>
    public static readonly string[] Levels = { "", "Island", "Jungle", "Jungle2", "Island2", "Ship", "SpookyShores", "SpookyForest", "Cave", "Cave2", "FinalShip" };
    public static GameObject prefabs, enemy, coin, weaponDrop, clothDrop, bullet, bossProjectile, cannonball;
    /// <summary>
    /// Counts the Buttons made since GameController reset it; nothing else resets it, so each
    /// scene's buttons take squares after the HUD's and after those of scenes built before.
    /// </summary>
    static int slot;

    /// <summary>Registers a builder for every scene the scripts load.</summary>
    public static void Register()
    {
        // Keys must match the names the scripts pass to LoadScene exactly, spelling included.
        SceneManager.builders["PirateIsland"] = PirateIsland;
        SceneManager.builders["Shop"] = Shop;
        SceneManager.builders["CharacterCustomiztion"] = CharacterCustomiztion;
        for (int i = 1; i <= 10; i++)
        {
            // The copy gives each lambda its own level; a for variable is shared by all
            // iterations, so capturing i would leave every builder running with 11.
            int level = i;
            SceneManager.builders[Levels[i]] = () => Level(level);
        }
    }

    public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        // With worldPositionStays false, localPosition is left alone, so x and y below are
        // relative to the parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // Active is set last; AddComponent only wakes components on objects active in the
        // hierarchy, so components added to an inactive object wait for Awake until it is switched
        // on.
        go.SetActive(active);
        return go;
    }

    static GameObject Sprite(string name, GameObject parent, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = Make(name, parent, x, y, "Untagged", active);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    // Something to click: each gets a square of its own, so no two can overlap.
    static GameObject Button(string name, GameObject parent, bool active = true)
    {
        // Squares run 16 to a row from (-8, 4): slot 0 sits at (-8, 4), slot 15 at (7, 4), slot 16
        // at (-8, 3), all local to the parent.
        GameObject go = Sprite(name, parent, -8 + slot % 16, 4 - slot / 16, active);
        // A 0.9 box leaves a 0.1 gap between neighbouring squares.
        go.AddComponent<BoxCollider>().size = new Vector3(0.9f, 0.9f, 1);
        slot++;
        return go;
    }

    static T Trigger<T>(GameObject go, float size) where T : Collider2D
    {
        // size is the radius of a circle and the side of a box or capsule; it is set after
        // AddComponent, so it replaces the radius a circle gets beside a sprite.
        T c = go.AddComponent<T>();
        c.isTrigger = true;
        if (c is CircleCollider2D circle) circle.radius = size;
        if (c is BoxCollider2D box) box.size = new Vector2(size, size);
        if (c is CapsuleCollider2D capsule) capsule.size = new Vector2(size, size);
        return c;
    }

    static TMP_Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        // A label always sits at its parent's origin.
        TMP_Text t = Make(name, parent, 0, 0, "Untagged", active).AddComponent<TMP_Text>();
        t.text = text;
        return t;
    }

    // For the fields a script keeps private behind [SerializeField].
    static void Set(object component, string field, object value)
    {
        // A field name that is not found makes GetField return null, and the SetValue call then
        // throws a NullReferenceException.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(component, value);
    }

    /// <summary>Prefabs live under an inactive holder kept across scenes, so they neither run nor
    /// show until Instantiate copies them.</summary>
    public static void Prefabs()
    {
        prefabs = Make("prefabs", null, 0, 0, "Untagged", false);
        Object.DontDestroyOnLoad(prefabs);

        coin = Sprite("coin", prefabs);
        // Each pickup prefab has a 0.3 trigger circle.
        Trigger<CircleCollider2D>(coin, 0.3f);
        coin.AddComponent<Coin>();
        coin.AddComponent<PickUpSound>();
        coin.AddComponent<ArcMotion>();

        weaponDrop = Sprite("weapon_drop", prefabs);
        Trigger<CircleCollider2D>(weaponDrop, 0.3f);
        weaponDrop.AddComponent<WeaponDrop>();
        weaponDrop.AddComponent<PickUpSound>();

        clothDrop = Sprite("clothing_drop", prefabs);
        Trigger<CircleCollider2D>(clothDrop, 0.3f);
        clothDrop.AddComponent<ClothDrop>();
        clothDrop.AddComponent<PickUpSound>();

        bullet = Sprite("bullet", prefabs);
        // The bullet prefab is tagged EnemyHazard; the captain's Attack and Weapon both fire this
        // one prefab.
        bullet.tag = "EnemyHazard";
        Trigger<CircleCollider2D>(bullet, 0.2f);
        bullet.AddComponent<Projectile>();

        bossProjectile = Sprite("boss_projectile", prefabs);
        Trigger<CircleCollider2D>(bossProjectile, 0.2f);
        bossProjectile.AddComponent<BossProjectile>();

        cannonball = Sprite("cannonball", prefabs);
        Trigger<CircleCollider2D>(cannonball, 0.3f);
        // Only the cannonball among the pickups gets a Rigidbody2D and an Animator.
        cannonball.AddComponent<Rigidbody2D>();
        cannonball.AddComponent<Animator>();
        cannonball.AddComponent<CannonBall>();
        cannonball.AddComponent<PickUpSound>();

        // Ordinary enemies get a size 1 capsule; Boss uses 1.5.
        enemy = Foe("enemy", prefabs, 0, "Enemy", 1f);
        EnemyController controller = enemy.AddComponent<EnemyController>();
        // These fields point at other children of the holder; Engine.Clone keeps references
        // outside the copied tree as they are, so every enemy copy drops copies of these same
        // prefabs.
        controller.coinPrefab = coin;
        controller.weaponPrefab = weaponDrop;
        controller.clothingPrefab = clothDrop;
    }

    // An enemy or a boss with the HitBox that takes the crew's blows. Both are built at the crew's
    // size, so the sword's arc reaches one that stands against the lead.
    static GameObject Foe(string name, GameObject parent, float x, string tag, float size)
    {
        GameObject foe = Sprite(name, parent, x);
        foe.tag = tag;
        foe.transform.localScale = new Vector3(3, 3, 1);
        Trigger<CapsuleCollider2D>(foe, size);
        foe.AddComponent<Rigidbody2D>();
        foe.AddComponent<Animator>();
        foe.AddComponent<EnemySounds>();
        // The hitbox is a child with its own 0.5 trigger circle, separate from the capsule on the
        // foe itself.
        Trigger<CircleCollider2D>(Make("hitbox", foe), 0.5f).gameObject.AddComponent<HitBox>();
        return foe;
    }

    /// <summary>The GameController with the captain "0", its camera and the whole HUD; built once
    /// and kept across scenes.</summary>
    public static GameObject GameController()
    {
        // With slot reset, the HUD's 52 buttons take squares 0 to 51 each time GameController is
        // built.
        slot = 0;
        // Built inactive so no component's Awake runs before every child and field below is in
        // place.
        GameObject gc = Make("GameController", null, 0, 0, "Untagged", false);
        gc.AddComponent<ClothingBank>();
        gc.AddComponent<ItemBank>();
        gc.AddComponent<CharacterBank>();
        gc.AddComponent<Health>();
        gc.AddComponent<Inventory>();
        gc.AddComponent<GameOver>();
        gc.AddComponent<Victory>();
        gc.AddComponent<UnlockedNewCrewmember>();
        gc.AddComponent<BackgroundMusic>();
        gc.AddComponent<TransferData>();
        gc.AddComponent<GameController>();

        // The captain is named "0", the name Status and Walk use to find crewmember 0.
        GameObject captain = Make("0", gc, 0, 0, "Crewmember");
        captain.transform.localScale = new Vector3(3, 3, 1);
        captain.AddComponent<Rigidbody2D>();
        Trigger<CircleCollider2D>(captain, 0.15f);
        captain.AddComponent<CharacterController>();
        // Child offsets are scaled by the captain's 3, so the head at local 0.2 sits 0.6 above the
        // captain in the world.
        Sprite("hat", captain, 0, 0.3f);
        Sprite("face", captain, 0, 0.2f);
        GameObject head = Sprite("head", captain, 0, 0.2f);
        head.tag = "Head";
        Trigger<CircleCollider2D>(head, 0.1f);
        GameObject body = Sprite("body", captain);
        body.tag = "Body";
        Trigger<CircleCollider2D>(body, 0.3f);
        body.AddComponent<Animator>();
        body.AddComponent<Follow>();
        Attack attack = body.AddComponent<Attack>();
        attack.bulletGameObject = bullet;
        // Switched on only while a follower attacks.
        attack.enabled = false;
        GameObject image = Sprite("image", Make("item", captain));
        Trigger<CircleCollider2D>(image, 0.1f);
        image.AddComponent<Weapon>().bulletGameObject = bullet;

        // The camera sits 10 units behind the captain, and its 1/3 scale cancels the captain's 3,
        // so its lossyScale is 1.
        GameObject cam = Make("cam", captain, 0, 0, "MainCamera");
        cam.transform.localPosition = new Vector3(0, 0, -10);
        cam.transform.localScale = new Vector3(1f / 3f, 1f / 3f, 1);
        cam.AddComponent<CustomCamera>();
        GameObject hud = Make("HUD", cam);
        // The HUD's z of 10 cancels the camera's -10: it lies at z 0 at the captain's x and y.
        hud.transform.localPosition = new Vector3(0, 0, 10);
        hud.AddComponent<HUD>();
        hud.AddComponent<UpdateLeadCrewmember>();

        GameObject health = Make("Health", hud);
        Label("CoinAmount", health, "x0");
        Label("controlMessage", health, "", false);
        // Labels come in the order UP, RIGHT, DOWN, LEFT, ATTACK, each showing its default key
        // text and hidden at first.
        foreach (string control in new[] { "UP", "RIGHT", "DOWN", "LEFT", "ATTACK" })
            Label(control, health, control == "ATTACK" ? "SPACE" : control == "UP" ? "up" : control == "RIGHT" ? "->" : control == "DOWN" ? "dwn" : "<-", false);
        // Four crew slots, each with a hidden Health label and an icon whose head is a Button.
        for (int i = 0; i < 4; i++)
        {
            Label("Health" + i, health, "", false);
            GameObject icon = Make("playerIcon_" + i, hud, 0, 0, "Untagged", false);
            Sprite("face" + i, icon);
            Sprite("hat" + i, icon);
            Button("head" + i, icon);
            Make("dead", icon, 0, 0, "Untagged", false);
            GameObject blood = Make("blood", icon);
            blood.transform.localScale = new Vector3(1, 2.35f, 1);
            Make("blood_top", blood);
            Make("BounceAnimation", icon, 0, 0, "Untagged", false).AddComponent<BounceAnimation>();
        }

        GameObject inventory = Make("Inventory", hud);
        for (int i = 0; i < 5; i++)
        {
            Sprite("item" + i, inventory);
            // Five hotbar slots, each an item sprite beside a Button.
            Button("inventory" + i, inventory);
        }
        // The same name is made again under ship_inventory; GameObject.Find returns the first
        // active one in creation order, so this one wins while both are active.
        Make("hotbar_inventory_select", inventory);
        Button("settings0", hud);

        GameObject settings = Make("Settings_Menu", hud, 0, 0, "Untagged", false);
        settings.AddComponent<SettingsMenu>();
        Sprite("sfx_icon", settings);
        Make("controls_border_icon", settings, 0, 0, "Untagged", false);
        foreach (string name in new[] { "menu_exit0", "sfx_collider0", "settings_button_UP0", "settings_button_RIGHT0", "settings_button_DOWN0", "settings_button_LEFT0", "settings_button_ATTACK0", "main_menu_btn0" })
            Button(name, settings);

        GameObject boss = Make("BossHUD", hud, 0, 0, "Untagged", false);
        boss.AddComponent<BossOverlay>();
        Sprite("boss_portrait", boss);
        Sprite("health_bar", boss);
        Sprite("background", boss);

        GameObject levelSelect = Make("level_select", hud, 0, 0, "Untagged", false);
        levelSelect.AddComponent<LevelSelect>();
        GameObject levelButtons = Make("levelButtons", levelSelect);
        // Buttons level1 to level10, one for each named entry of Levels.
        for (int i = 1; i <= 10; i++) Button("level" + i, levelButtons);
        foreach (string dead in new[] { "oysterDead", "tikiDead", "crabDead", "nofaceDead", "whaleDead", "spiderDead", "rainbowbeardDead" })
            Make(dead, levelSelect, 0, 0, "Untagged", false);

        GameObject ship = Make("ship_inventory", hud, 0, 0, "Untagged", false);
        ship.AddComponent<ShipInventory>();
        Make("hotbar_inventory_select", ship);
        GameObject slots = Make("ship_inventory_slots", ship), items = Make("ship_inventory_items", ship);
        for (int i = 0; i < 15; i++)
        {
            // The 15 ship slots and their item sprites start inactive.
            Button("ship_inventory_slot" + i, slots, false);
            Sprite("ship_inventory_item" + i, items, 0, 0, false);
        }
        for (int i = 0; i < 4; i++)
        {
            GameObject crewmember = Make("crewmember" + i, ship, 0, 0, "Untagged", false);
            Sprite("face", crewmember);
            Sprite("hat", crewmember);
            Button("ship_inv_head" + i, crewmember);
        }
        for (int i = 0; i < 5; i++)
        {
            Sprite("hotbar_inv_slot" + i, ship);
            Sprite("inventory_item" + i, ship, 0, 0, false);
            Button("shipinv_crewmember_slot" + i, ship);
        }
        // These full-screen panels start inactive.
        foreach (string panel in new[] { "game_over_screen", "victory_screen", "grayscale_overlay", "unlocked_new_crewmember" })
            Make(panel, hud, 0, 0, "Untagged", false);

        // The engine's Awaken now runs Awake on the components in the order they were added,
        // ClothingBank first and GameController last, then on each child tree.
        gc.SetActive(true);
        return gc;
    }

    static void Spawner()
    {
        // Every scene that holds crew gets a root crewmemberSpawner.
        Make("crewmemberSpawner").AddComponent<CrewmemberSpawn>();
    }

    public static void PirateIsland()
    {
        Spawner();
        // The three boxes, each with side 2, stand apart on the island, so "walk shop" heads for
        // (10, 0).
        Trigger<BoxCollider2D>(Make("shop", null, 10, 0), 2);
        Trigger<BoxCollider2D>(Make("change_room", null, -10, 0), 2);
        Trigger<BoxCollider2D>(Make("shipCollision", null, 0, 10), 2);
    }

    public static void Shop()
    {
        // The menu stands 20 units below the origin.
        GameObject menu = Make("ShopMenu", null, 0, -20);
        ShopMenu shop = menu.AddComponent<ShopMenu>();
        shop.confirmBtn = Make("confirm", menu);
        shop.numCoins = Label("coins", menu);
        shop.insufficientFunds = Make("insufficient_funds", menu, 0, 0, "Untagged", false);
        shop.addedToShipInventory = Make("added_to_ship_inventory", menu, 0, 0, "Untagged", false);
        shop.couldntAddToShipInventory = Make("couldnt_add_to_ship_inventory", menu, 0, 0, "Untagged", false);
        shop.flashBackground = Make("flash_background", menu, 0, 0, "Untagged", false);
        shop.BlueToque = Button("blue_toque", menu);
        shop.BlueToquePricetag = Make("blue_toque_price", menu);
        shop.BlueToqueSOLD = Make("blue_toque_sold", menu, 0, 0, "Untagged", false);
        shop.GuyFawkesMask = Button("guy_fawkes_mask", menu);
        shop.GuyFawkesPricetag = Make("guy_fawkes_price", menu);
        shop.GuyFawkesSOLD = Make("guy_fawkes_sold", menu, 0, 0, "Untagged", false);
        shop.purchaseBtn = Button("buy_ship_slot", menu);
        shop.numShipInventory = Label("ship_slots", menu);
        shop.shipInventoryCurrentPrice = Label("ship_slot_price", menu);
        shop.crewmemberObject = Button("buy_crewmember", menu);
        shop.crewmemberPricetag = Make("crewmember_price", menu);
        shop.crewmemberSOLD = Make("crewmember_sold", menu, 0, 0, "Untagged", false);
        // ClickedToque and ClickedGuyFawkes keep sm private, so Set reaches it by reflection; the
        // other click scripts take it directly.
        Set(shop.BlueToque.AddComponent<ClickedToque>(), "sm", shop);
        Set(shop.GuyFawkesMask.AddComponent<ClickedGuyFawkes>(), "sm", shop);
        shop.purchaseBtn.AddComponent<ClickedBuyShipInventory>().sm = shop;
        shop.crewmemberObject.AddComponent<ClickedCrewmember>().sm = shop;
        Button("bomb", menu).AddComponent<ClickedBomb>().sm = shop;
        Button("rum", menu).AddComponent<ClickedRum>().sm = shop;
        Button("exit", menu).AddComponent<ClickedExit>().sm = shop;
    }

    public static void CharacterCustomiztion()
    {
        GameObject menu = Make("customization", null, 0, -20);
        // The empty type builds the "leave" button; each button's CustomizationMenu gets the type
        // string as its clothingType.
        foreach (string type in new[] { "hats", "faces", "bodies", "" })
            Button(type == "" ? "leave" : type, menu).AddComponent<CustomizationMenu>().clothingType = type;
    }

    /// <summary>A level: the spawn point, an enemy spawner and the level's end (a boss, a cage or the
    /// chest and cannon). Island also has the linked rooms and a drop teleporter.</summary>
    public static void Level(int level)
    {
        Spawner();
        GameObject spawner = Make("enemySpawner", null, 6, 3);
        // Every level spawns only the plain enemy prefab.
        spawner.AddComponent<EnemySpawner>().Enemies = new List<GameObject> { enemy };

        // Levels 2, 7 and 9 have no boss; level 3, Jungle2, gets "totem".
        Dictionary<int, string> bosses = new Dictionary<int, string> { { 1, "oyster" }, { 3, "totem" }, { 4, "crab" }, { 5, "noface" }, { 6, "whale" }, { 8, "spider" }, { 10, "rainbowbeard" } };
        if (bosses.ContainsKey(level)) Boss(bosses[level]);
        if (level == 2 || level == 7 || level == 9)
        {
            GameObject key = Sprite("Key", null, 5, -3);
            Trigger<CircleCollider2D>(key, 0.3f);
            key.AddComponent<Key>();
            key.AddComponent<PickUpSound>();
        }
        if (level == 2 || level == 7)
        {
            GameObject cage = Sprite("cage", null, 15, 0);
            Trigger<BoxCollider2D>(cage, 1);
            Sprite("crewmember_purchasable", cage);
            cage.AddComponent<OpenWithKey>().overlayCanvas = Make("canvas", cage).AddComponent<Canvas>();
        }
        // Level 9 gets a cannon loaded with the cannonball prefab, a chest wired to it with hidden
        // text, and a target tagged as it stands.
        if (level == 9)
        {
            GameObject cannon = Sprite("cannon", null, 10, -6);
            Trigger<BoxCollider2D>(cannon, 1);
            cannon.AddComponent<Animator>();
            cannon.AddComponent<Cannon>().cannonballPrefab = cannonball;
            GameObject chest = Sprite("chest", null, 10, 6);
            Trigger<BoxCollider2D>(chest, 1);
            chest.AddComponent<Animator>();
            Chest c = chest.AddComponent<Chest>();
            c.cannon = cannon;
            c.textToShow = Make("chest_text", chest).AddComponent<UnityEngine.UI.Text>();
            c.textToShow.text = "The cannon is loaded!";
            c.textToShow.enabled = false;
            Trigger<BoxCollider2D>(Sprite("target", null, 20, -6), 1).tag = "SomthingToDestroy";
        }
        if (level == 1)
        {
            // Each room trigger's object marks where the crew arrives; its collider sits three units above.
            float[][] rooms = { new float[] { -10, -10 }, new float[] { 40, 0 }, new float[] { 50, 0 }, new float[] { 80, 0 } };
            string[] names = { "1-2", "2-1", "2-3", "3-2" };
            // For "1-2" at (-10, -10), the collider's centre is at (-10, -7).
            for (int i = 0; i < 4; i++)
                Trigger<BoxCollider2D>(Make(names[i], null, rooms[i][0], rooms[i][1]), 1).offset = new Vector2(0, 3);
            // The drop trigger's teleportTo is a separate empty object 22 units below it, at (0,
            // -30).
            Trigger<BoxCollider2D>(Make("drop", null, 0, -8), 1).gameObject.AddComponent<DropTeleporter>().teleportTo = Make("drop_landing", null, 0, -30);
        }
    }

    static void Boss(string name)
    {
        // Bosses stand 15 units right of the origin with tag Boss and a 1.5 capsule.
        GameObject boss = Foe(name, null, 15, "Boss", 1.5f);
        if (name == "oyster" || name == "totem")
        {
            ShootingBossController shooter = boss.AddComponent<ShootingBossController>();
            shooter.bossName = name;
            shooter.coinPrefab = coin;
            // One prefab fills all three projectile fields.
            shooter.topProjectilePrefab = shooter.middleProjectilePrefab = shooter.bottomProjectilePrefab = bossProjectile;
        }
        else
        {
            BossController controller = boss.AddComponent<BossController>();
            controller.bossName = name;
            controller.coinPrefab = coin;
            // Only noface gets CallEnemies, and both of its prefabs are the plain enemy.
            if (name == "noface")
            {
                CallEnemies call = boss.AddComponent<CallEnemies>();
                call.firstEnemyPrefab = call.secondEnemyPrefab = enemy;
            }
        }
    }
}
