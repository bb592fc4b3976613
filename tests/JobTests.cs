/*
 * Plays each job of the game from a fresh start and checks what the player would see. Every test
 * inherits GameTest and drives play through Run with scripted steps such as hold, click, rclick,
 * walk, type and wait. It then reads the scene, HUD and game state through helpers like Find, Hud,
 * Bank, Game, Hotbar and Health. Tests that need a level call PlayLevel first, and shop tests
 * first add gold with the J key. Exact numbers for positions, health and gold depend on the frame
 * counts given to those steps.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>One test for each job in DESIGN.md, played from the start.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// A fresh start is one crewmember holding only the pirate sword, no coins and full health,
    /// with the sword drawn in hand and the background track playing.
    /// </summary>
    [Fact]
    public void Start_OpensPirateIslandWithTheDefaultCrew()
    {
        Assert.Equal("PirateIsland", Scene);
        Assert.Single(Bank.crewmembers);
        Assert.Equal("pirate_sword", Bank.getCrewmember(0).Inventory.Single().Name);
        Assert.Equal("x0", Hud.Find("Health").Find("CoinAmount").GetComponent<TMP_Text>().text);
        Assert.Equal("100%", Hud.Find("Health").Find("Health0").GetComponent<TMP_Text>().text);
        Assert.Equal("Items/Weapons/melee/pirate_sword", Find("0").transform.Find("item").Find("image").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Music/background", Find("GameController").GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void Walk_LeadMovesAndFacesItsWayAndTheOtherFollows()
    {
        BuyCrewmember();
        Run("click head0", "hold LeftArrow 40");
        // Walking left flips direction to -1 and mirrors the body through a negative x scale; 40
        // frames of LeftArrow take the lead to x = -3.2.
        Assert.Equal(-1, Find("0").GetComponent<CharacterController>().direction);
        Assert.Equal(-1, Find("0").transform.Find("body").localScale.x);
        Assert.Equal(-3.2f, Find("0").transform.position.x, 2);
        float gap = Distance("0", "1");
        // The follower is measured again after standing still, so a smaller gap shows that it
        // walks after the lead rather than keeping its place.
        Run("wait 100");
        Assert.True(Distance("0", "1") < gap);
        Assert.Equal(0, Find("1").transform.Find("body").GetComponent<Follow>().followingID);
    }

    [Fact]
    public void ChangeLead_ClickingAHeadMovesCameraControlsAndMarker()
    {
        BuyCrewmember();
        // Buying a crewmember makes the new one (ID 1) current, so this shows the click really
        // moves the lead.
        Assert.Equal(1, Hotbar.currentCrewmember);
        Run("click head0", "wait 1");
        Assert.Equal(0, Hotbar.currentCrewmember);
        // The camera is reparented under the lead, only the lead's CharacterController stays
        // enabled, and only its HUD icon bounces.
        Assert.Equal("0", Find("cam").transform.parent.name);
        Assert.True(Find("0").GetComponent<CharacterController>().enabled);
        Assert.False(Find("1").GetComponent<CharacterController>().enabled);
        Assert.True(Hud.Find("playerIcon_0").Find("BounceAnimation").gameObject.activeSelf);
        Assert.False(Hud.Find("playerIcon_1").Find("BounceAnimation").gameObject.activeSelf);
    }

    [Fact]
    public void Hotbar_KeysAndClicksPickASlotAndARightClickDropsItsItem()
    {
        Hotbar.collectItem(0, Item("cutlass"));
        // Alpha2 picks hotbar slot index 1, which also swaps the sprite shown in the lead's hand
        // to the cutlass.
        Run("hold Alpha2");
        Assert.Equal(1, Hotbar.activeLocations[0]);
        Assert.Equal("Items/Weapons/melee/cutlass", Find("0").transform.Find("item").Find("image").GetComponent<SpriteRenderer>().sprite.name);
        Run("click inventory0");
        Assert.Equal(0, Hotbar.activeLocations[0]);

        // A right click on slot 1 drops the cutlass into the world as a pickup, leaving only the
        // sword in the inventory.
        Run("rclick inventory1", "wait 40");
        Assert.Single(Bank.getCrewmember(0).Inventory);
        GameObject dropped = Find("cutlass");
        Assert.NotNull(dropped.GetComponent<PickupDroppedItem>());
        // Walking onto the dropped cutlass puts it back into slot 1 and removes the world object.
        Run("walk cutlass", "wait 1");
        Assert.Equal("cutlass", Bank.getCrewmember(0).Inventory[1].Name);
        Assert.Null(Find("cutlass"));
    }

    [Fact]
    public void LeadFights_MeleeRangedAndRum()
    {
        // The enemy comes up against the lead from behind; the lead turns and swings the sword.
        PlayLevel(1);
        // Health falls from 100 to 97, so the enemy's hit costs 3.
        Run("hold LeftArrow 10", "wait 100");
        GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
        Assert.Equal(97, Health.getHealth(0));
        // One frame of RightArrow turns the lead back toward the enemy; up to six swings are
        // tried, and the loop stops as soon as the enemy object is destroyed.
        Run("hold RightArrow 1");
        for (int i = 0; i < 6 && enemy != null; i++) Run("hold Space", "wait 50");
        Assert.True(enemy == null);
        Assert.NotNull(Find("coin(Clone)"));

        Hotbar.collectItem(0, Item("flintlock"));
        // With the flintlock selected, one Space fires a bullet; a second Space 5 frames later
        // adds no bullet, so the gun is still reloading, while the first bullet keeps moving
        // right.
        Run("hold Alpha2", "hold Space");
        GameObject bullet = Find("bullet(Clone)");
        float x = bullet.transform.position.x;
        Run("hold Space", "wait 5");
        Assert.Single(Engine.Roots(), r => r.name == "bullet(Clone)");
        Assert.True(bullet.transform.position.x > x);

        // Two G presses take health from 100 to 80; the rum brings it back to 100 and is used up,
        // so the inventory drops from three items (sword, flintlock, rum) back to two.
        Run("hold G", "hold G");
        Hotbar.collectItem(0, Item("rum"));
        Run("hold Alpha3", "hold Space");
        Assert.Equal(100, Health.getHealth(0));
        Assert.Equal(2, Bank.getCrewmember(0).Inventory.Count);
    }

    [Fact]
    public void Followers_AttackAnEnemyTheyTouchAndGoBackIntoLine()
    {
        // While crewmember 1 fights it is listed in crewmemberAttackEnemyBank and taken out of
        // followingOrder.
        FollowerAttacks(1);
        Assert.True(Game.crewmemberAttackEnemyBank.ContainsKey(1));
        Assert.DoesNotContain(1, Game.followingOrder);
        // Waits in 10-frame steps for at most 600 frames until no enemy is left, then two more
        // frames so the follower can rejoin behind the lead.
        for (int i = 0; i < 60 && GameObject.FindGameObjectWithTag("Enemy") != null; i++) Run("wait 10");
        Run("wait 2");
        Assert.Empty(Game.crewmemberAttackEnemyBank);
        Assert.Equal(new[] { 0, 1 }, Game.followingOrder);
    }

    [Fact]
    public void Enemies_SpawnChaseHurtAndDropGold()
    {
        PlayLevel(1);
        // Starting the level leaves no enemySpawner object behind, and the spawned enemy is tagged
        // Enemy.
        Assert.Null(Find("enemySpawner"));
        GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
        float start = Distance(enemy.name, "0");
        Run("wait 20");
        // The distance to the lead shrinks within 20 frames, so the enemy is chasing; by 100
        // frames it has bitten once for 3 damage.
        Assert.True(Distance(enemy.name, "0") < start);
        Run("wait 80");
        Assert.Equal(97, Health.getHealth(0));
        // Seven damage kills a level 1 enemy, and the coin it drops is worth 3 gold.
        enemy.GetComponent<EnemyController>().TakeDamage(7);
        Run("wait 30");
        Assert.True(enemy == null);
        Run("walk coin(Clone)", "wait 5");
        Assert.Equal(3, Game.Gold);
    }

    [Fact]
    public void Bosses_HudShowsHealthAndItsDeathWinsTheLevel()
    {
        PlayLevel(1);
        // Walking right for 80 frames brings the lead into the oyster boss's room, which shows the
        // boss HUD with its portrait and starts its projectiles.
        Run("hold RightArrow 80", "wait 10");
        Assert.True(Hud.Find("BossHUD").gameObject.activeSelf);
        Assert.Equal("ui/portraits/oyster", Hud.Find("BossHUD").Find("boss_portrait").GetComponent<SpriteRenderer>().sprite.name);
        Assert.NotNull(Find("boss_projectile(Clone)"));

        // The sword hurts the oyster standing against the lead; the flintlock finishes it from further off.
        Run("walk oyster");
        Run("hold Space", "wait 55");
        // Sword hits within 55 frames take the oyster to 70, and the health bar's y scale drops
        // below 8.4.
        Assert.Equal(70, Game.bossCurrentHealth);
        Assert.True(Hud.Find("BossHUD").Find("health_bar").localScale.y < 8.4f);
        Hotbar.collectItem(0, Item("flintlock"));
        // Backs off to the left, turns to face right and switches to the flintlock, then fires for
        // up to 20 rounds of 50 frames until the victory screen appears.
        Run("hold LeftArrow 30", "hold RightArrow 1", "hold Alpha2");
        for (int i = 0; i < 20 && !Hud.Find("victory_screen").gameObject.activeSelf; i++) Run("hold Space", "wait 50");
        Assert.True(Hud.Find("victory_screen").gameObject.activeSelf);
        // Winning level 1 raises cl to 2 and, 120 frames later, returns to PirateIsland with the
        // oyster marked dead on the level select.
        Assert.Equal(2, Game.cl);
        Run("wait 120");
        Assert.Equal("PirateIsland", Scene);
        Assert.True(Hud.Find("level_select").Find("oysterDead").gameObject.activeSelf);
    }

    [Fact]
    public void CrewDamageAndDeath_BarFallsTheDeadLeaveAndGameOverRevives()
    {
        BuyCrewmember();
        // G hurts the current crewmember, which is crewmember 1 here, by 10, giving 90% on the bar
        // and a red face.
        Run("hold G");
        Assert.Equal("90%", Hud.Find("Health").Find("Health1").GetComponent<TMP_Text>().text);
        Assert.Equal(Color.red, Find("1").transform.Find("face").GetComponent<SpriteRenderer>().color);
        // Nine more hits take crewmember 1 from 90 to 0. Its body is hidden, its icon shows dead,
        // the lead passes to 0 and it leaves followingOrder.
        for (int i = 0; i < 9; i++) Run("hold G");
        Assert.False(Bank.getCrewmember(1).Alive);
        Assert.False(Find("1").transform.Find("body").gameObject.activeSelf);
        Assert.True(Hud.Find("playerIcon_1").Find("dead").gameObject.activeSelf);
        Assert.Equal(0, Hotbar.currentCrewmember);
        Assert.Equal(new[] { 0 }, Game.followingOrder);

        // Ten hits then kill crewmember 0 as well, which shows the game over screen; after 110
        // frames the island reloads with every crewmember alive and at 100.
        for (int i = 0; i < 10; i++) Run("hold G");
        Assert.True(Hud.Find("game_over_screen").gameObject.activeSelf);
        Run("wait 110");
        Assert.Equal("PirateIsland", Scene);
        Assert.True(Bank.crewmembers.All(c => c.Alive));
        Assert.Equal(100, Health.getHealth(1));
    }

    [Fact]
    public void Pickups_CoinsWeaponsClothesAndTheKey()
    {
        // Drops a musket, a bandana hat and a 12-gold coin around the lead, then walks to each of
        // them in turn.
        GameObject weapon = UnityEngine.Object.Instantiate(Scenes.weaponDrop, new Vector3(3, 0, 0), Quaternion.identity);
        weapon.GetComponent<WeaponDrop>().SetWeaponItem(Item("musket"));
        GameObject cloth = UnityEngine.Object.Instantiate(Scenes.clothDrop, new Vector3(-3, 0, 0), Quaternion.identity);
        Clothing bandana = Find("GameController").GetComponent<ClothingBank>().hats[1];
        cloth.GetComponent<ClothDrop>().SetClothingItem(bandana);
        GameObject coin = UnityEngine.Object.Instantiate(Scenes.coin, new Vector3(0, 3, 0), Quaternion.identity);
        coin.GetComponent<Coin>().SetGoldAmount(12);
        Run("wait 60", "walk weapon_drop(Clone)", "walk clothing_drop(Clone)", "walk coin(Clone)", "wait 60");
        Assert.Equal("musket", Bank.getCrewmember(0).Inventory[1].Name);
        Assert.True(bandana.Unlocked);
        Assert.Equal(12, Game.Gold);
        // AudioSource.played records clip names, so this shows a pickup sound was played at least
        // once.
        Assert.Contains("Sounds/pickup", AudioSource.played);

        PlayLevel(2);
        // Level 2 has a key; it goes into the next free inventory slot (index 2, after sword and
        // musket) and its world object is removed.
        Run("walk Key", "wait 60");
        Assert.Equal("key", Bank.getCrewmember(0).Inventory[2].Name);
        Assert.Null(Find("Key"));
    }

    [Fact]
    public void Chest_TheKeyArmsTheCannonWhoseBallWinsTheLevel()
    {
        PlayLevel(9);
        // Using the key on the chest takes it out of the inventory and shows the chest text.
        Run("walk Key", "walk chest");
        Assert.DoesNotContain(Bank.getCrewmember(0).Inventory, i => i.Name == "key");
        Assert.True(Find("chest_text").GetComponent<UnityEngine.UI.Text>().enabled);
        // The cannon's ball destroys the target, which wins level 9 and raises cl to 10.
        Run("walk cannon", "wait 100");
        Assert.True(Find("target") == null);
        Assert.True(Hud.Find("victory_screen").gameObject.activeSelf);
        Assert.Equal(10, Game.cl);
    }

    [Fact]
    public void Cage_TheKeyFreesACrewmateWhoIsRemembered()
    {
        PlayLevel(2);
        // The key opens the cage, which adds a second crewmember wearing rags, shows the unlock
        // popup and stores crewmember1Unlocked = 1 in PlayerPrefs.
        Run("walk Key", "walk cage");
        Assert.Equal(2, Bank.crewmembers.Count);
        Assert.Equal("rags", Bank.getCrewmember(1).Body.Name);
        Assert.True(Hud.Find("unlocked_new_crewmember").gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("crewmember1Unlocked"));
        Run("wait 120");
        Assert.Equal("PirateIsland", Scene);
        Assert.NotNull(Find("1"));
    }

    [Fact]
    public void Shop_BuysEachThingAndWarnsWhenItCannot()
    {
        // 200 gold from two J presses less the blue toque leaves 50, so the toque costs 150, and a
        // sold marker appears.
        Run("hold J", "hold J", "walk shop", "click blue_toque");
        Assert.True(Find("GameController").GetComponent<ClothingBank>().hats[7].Unlocked);
        Assert.Equal(50, Game.Gold);
        Assert.True(Find("blue_toque_sold").activeSelf);
        // The mask costs more than the 50 left, so only the warning shows; rum is refused while
        // the ship hold has no slot.
        Run("click guy_fawkes_mask");
        Assert.True(Find("insufficient_funds").activeSelf);
        Run("click rum");
        Assert.True(Find("couldnt_add_to_ship_inventory").activeSelf);
        // The first ship slot and then the rum take 50 down to 10, and the next slot's price shows
        // 30, so each slot costs 15 times its number.
        Run("click buy_ship_slot", "click rum");
        Assert.Equal("rum", Game.shipInventory[0].Name);
        Assert.Equal(10, Game.Gold);
        Assert.Equal("Price: 30", Find("ship_slot_price").GetComponent<TMP_Text>().text);
        // Leaving the shop returns to the island with the lead's body visible again.
        Run("click exit", "wait 1");
        Assert.Equal("PirateIsland", Scene);
        Assert.True(Find("0").transform.Find("body").gameObject.activeSelf);
    }

    [Fact]
    public void ShipHold_MovesAndSwapsItemsWithTheHotbar()
    {
        // Buys one ship slot holding a bomb, then walks to the ship to open the hold.
        Run("hold J", "walk shop", "click buy_ship_slot", "click bomb", "click exit", "wait 2");
        Run("walk shipCollision");
        Assert.True(Hud.Find("ship_inventory").gameObject.activeSelf);
        // Picking the empty crew slot 1 and then the bomb's ship slot moves the bomb to the
        // crewmember and leaves "nothing" in the hold.
        Run("click shipinv_crewmember_slot1", "click ship_inventory_slot0");
        Assert.Equal("bomb", Bank.getCrewmember(0).Inventory[1].Name);
        Assert.Equal("nothing", Game.shipInventory[0].Name);
        // Picking the sword's slot and the now-empty ship slot moves the sword into the hold, so
        // the bomb is the only item left in the inventory.
        Run("click shipinv_crewmember_slot0", "click ship_inventory_slot0");
        Assert.Equal("pirate_sword", Game.shipInventory[0].Name);
        Assert.Equal("bomb", Bank.getCrewmember(0).Inventory.Single().Name);
        // A second click on the ship slot alone swaps the two again, putting the bomb back in the
        // hold and the sword back in the inventory.
        Run("click ship_inventory_slot0");
        Assert.Equal("bomb", Game.shipInventory[0].Name);
        Assert.Equal("pirate_sword", Bank.getCrewmember(0).Inventory.Single().Name);
    }

    [Fact]
    public void LevelSelect_LoadsAnUnlockedLevelWithItsMusicOnly()
    {
        // level2 is still locked (cl is 1), so the click keeps the game on PirateIsland.
        Run("walk shipCollision", "click level2", "wait 1");
        Assert.Equal("PirateIsland", Scene);
        Run("click level1", "wait 1");
        // level1 loads the Island scene, sets levelNum to 1 and plays the beach track instead of
        // the background one.
        Assert.Equal("Island", Scene);
        Assert.Equal(1, Game.levelNum);
        Assert.Equal("Music/beach", Find("GameController").GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void Settings_RebindsKeysAndCyclesTheVolume()
    {
        // Rebinding UP to the digit 5 is refused with a message; W is then accepted.
        Run("click settings0", "click settings_button_UP0", "type 5", "wait 1");
        Assert.Equal("try a different key.", Hud.Find("Health").Find("controlMessage").GetComponent<TMP_Text>().text);
        Run("type w");
        Assert.Equal("selected 'W' for UP", Hud.Find("Health").Find("controlMessage").GetComponent<TMP_Text>().text);
        // ATTACK is rebound to LeftArrow, and the first press of the SFX button mutes the
        // listener.
        Run("click settings_button_ATTACK0", "hold LeftArrow");
        Run("click sfx_collider0");
        Assert.Equal(0, AudioListener.volume);
        Run("click menu_exit0", "hold W 10");
        // Once the menu is closed, W moves the lead up to y = 0.8 and the weapon fires on
        // LeftArrow.
        Assert.Equal(0.8f, Find("0").transform.position.y, 2);
        Assert.Equal(KeyCode.LeftArrow, Find("0").transform.Find("item").Find("image").GetComponent<Weapon>().attackButton);
    }

    [Fact]
    public void Teleports_LinkedRoomsAndTheDropMoveTheCrew()
    {
        PlayLevel(1);
        // Each door moves the lead to a fixed spot: 1-2 to x 40, 2-3 to x 80, 3-2 back to x 50,
        // and the drop lands it near (0, -30).
        Run("walk 1-2");
        Assert.Equal(new Vector2(40, 0), (Vector2)Find("0").transform.position);
        Run("walk 2-3");
        Assert.Equal(new Vector2(80, 0), (Vector2)Find("0").transform.position);
        Run("walk 3-2");
        Assert.Equal(new Vector2(50, 0), (Vector2)Find("0").transform.position);
        Run("walk 2-1", "walk drop");
        Assert.True(Vector2.Distance(new Vector2(0, -30), Find("0").transform.position) < 0.1f);
    }

    [Fact]
    public void SaveAndRestore_TheNextStartHasWhatTheLastOneKept()
    {
        BuyCrewmember();
        // Buys a hat, a ship slot and a bomb, then quits; Host.Start begins again from what the
        // quit saved.
        Run("hold J", "hold J", "walk shop", "click blue_toque", "click buy_ship_slot", "click bomb", "click exit", "wait 2", "quit");
        Host.Start();
        Assert.Equal(2, Bank.crewmembers.Count);
        Assert.Equal(10, Game.Gold);
        Assert.True(Game.CrewmemberPurchased);
        Assert.True(Find("GameController").GetComponent<ClothingBank>().hats[7].Unlocked);
        // The restart keeps both crewmembers, 10 gold, the purchase flag, the unlocked hat and the
        // one-slot hold with the bomb, and crewmember 0 leads.
        Assert.Equal("bomb", Game.shipInventory.Single().Name);
        Assert.Equal(1, Game.numShipInventory);
        Assert.Equal(0, Hotbar.currentCrewmember);
    }

    [Fact]
    public void TestKeys_EachDoesItsJob()
    {
        // J adds 100 gold, O raises cl to 2, H adds an inventory item, G costs 10 health and K
        // opens the boss HUD.
        Run("hold J", "hold O", "hold H", "hold G", "hold K");
        Assert.Equal(100, Game.Gold);
        Assert.Equal(2, Game.cl);
        Assert.Equal(2, Bank.getCrewmember(0).Inventory.Count);
        Assert.Equal(90, Health.getHealth(0));
        Assert.True(Hud.Find("BossHUD").gameObject.activeSelf);
        // L and Y leave the boss at 140, and P wins the level.
        Run("hold L", "hold Y");
        Assert.Equal(140, Game.bossCurrentHealth);
        Run("hold P");
        Assert.True(Hud.Find("victory_screen").gameObject.activeSelf);
    }

    [Fact]
    public void TransferData_LogsEachCrewmemberAsJson()
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is redirected to capture the log and is always restored in finally, even
        // when transferData throws.
        Console.SetOut(log);
        try { Find("GameController").GetComponent<TransferData>().transferData(); }
        finally { Console.SetOut(console); }
        // The first record is crewmember 0 as JSON, including its face as a nested object.
        Assert.StartsWith("{\"ID\":0,\"Active\":true,\"Alive\":true,\"Health\":100,", log.ToString());
        Assert.Contains("\"Face\":{\"Type\":\"faces\",\"Name\":\"smile\",\"Unlocked\":true", log.ToString());
    }

    [Fact]
    public void WindowRatio_WindowAndCameraKeepTheRatio()
    {
        // Asking for a 1000 by 1000 window keeps the width and changes the height to 468, while
        // the camera rect still fills the whole window.
        Run("screen 1000 1000", "wait 2");
        Assert.Equal(1000, Screen.width);
        Assert.Equal(468, Screen.height);
        Rect rect = Find("cam").GetComponent<Camera>().rect;
        Assert.Equal(1f, rect.width, 2);
        Assert.Equal(1f, rect.height, 2);
    }

    [Fact]
    public void Quit_TheMenuButtonSavesAndQuits()
    {
        // The main menu button in settings sets Application.quitting and writes crewmembers.bin.
        Run("click settings0", "click main_menu_btn0");
        Assert.True(Application.quitting);
        Assert.True(File.Exists("crewmembers.bin"));
    }

    [Fact]
    public void ChangeRoom_PutsOnAnUnlockedHatAndComesBackDressed()
    {
        // Buys the blue toque and walks into the change room, where the lead's body is hidden.
        Run("hold J", "hold J", "walk shop", "click blue_toque", "click exit", "wait 2", "walk change_room", "wait 1");
        Assert.Equal("CharacterCustomiztion", Scene);
        Assert.False(Find("0").transform.Find("body").gameObject.activeSelf);
        // The first hat click puts on the toque, the only unlocked hat besides none.
        Run("click hats");
        Assert.Equal("blue_toque", Bank.getCrewmember(0).Hat.Name);
        Run("click leave", "wait 2");
        Assert.Equal("PirateIsland", Scene);
        // Back on the island, both the lead's hat and its HUD icon use the toque sprite, and the
        // health HUD is shown again.
        Assert.Equal("player/hats/h_blue_toque", Find("0").transform.Find("hat").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("player/hats/h_blue_toque", Hud.Find("playerIcon_0").Find("hat0").GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Hud.Find("Health").gameObject.activeSelf);
    }
}
