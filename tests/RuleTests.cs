/*
 * Checks the rules underneath the jobs: following order, follower attacks, shop prices and limits,
 * hotbar capacity, healing, key binding, volume, level progress, scaling, luck and saving. Tests
 * build state directly through helpers such as AddCrewmember, Bank, Health and Game, or by setting
 * component fields, and then step frames with Run. Each test names the rule it pins down, and its
 * numbers trace how that rule turns input into a result.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void FollowingOrder_RotatesFromTheLeadDropsTheDeadAndPassesTheLeadOn()
    {
        // With three crewmembers added, the newest (3) leads and the rest follow in ID order after
        // it.
        AddCrewmember();
        AddCrewmember();
        AddCrewmember();
        Assert.Equal(new[] { 3, 0, 1, 2 }, Game.followingOrder);
        // A new lead rotates the ring so that it comes first while the others keep their cyclic
        // order. The lead follows nobody (-1) and each follower follows the one in front of it.
        Bank.updateLeadCrewmember(2);
        Assert.Equal(new[] { 2, 3, 0, 1 }, Game.followingOrder);
        Assert.Equal(-1, Find("2").transform.Find("body").GetComponent<Follow>().followingID);
        Assert.Equal(3, Find("0").transform.Find("body").GetComponent<Follow>().followingID);

        // Killing crewmember 3 removes it, so 0 now follows 2 directly.
        Health.takeDamage(3, 1000);
        Assert.Equal(new[] { 2, 0, 1 }, Game.followingOrder);
        Assert.Equal(2, Find("0").transform.Find("body").GetComponent<Follow>().followingID);
        Assert.Equal(2, Hotbar.currentCrewmember);

        // Killing the lead passes control to the next one alive (0). The game is not over while
        // anyone lives.
        Health.takeDamage(2, 1000);
        Assert.Equal(0, Hotbar.currentCrewmember);
        Assert.Equal(new[] { 0, 1 }, Game.followingOrder);
        Assert.True(Find("0").GetComponent<CharacterController>().enabled);
        Assert.False(Find("2").GetComponent<CharacterController>().enabled);
        Assert.False(Hud.Find("game_over_screen").gameObject.activeSelf);

        // Adding an ID that is already in the order leaves it unchanged.
        Game.addToFollowingOrder(1);
        Assert.Equal(new[] { 0, 1 }, Game.followingOrder);
    }

    [Fact]
    public void Follow_TheOneBehindAnAttackerClosesTheGap()
    {
        AddCrewmember();
        AddCrewmember();
        Run("click head0", "hold RightArrow 100", "wait 100");
        // Places an enemy against crewmember 1 so that it stops to attack. Crewmember 2 then
        // follows the lead directly and catches up.
        GameObject enemy = Object.Instantiate(Scenes.enemy, Find("1").transform.Find("body").position + new Vector3(0, -1.2f, 0), Quaternion.identity);
        enemy.GetComponent<EnemyController>().detectionDistance = 0;
        Run("wait 2");
        Assert.Equal(new[] { 0, 2 }, Game.followingOrder);
        Assert.Equal(0, Find("2").transform.Find("body").GetComponent<Follow>().followingID);
        float gap = Distance("0", "2");
        Run("hold UpArrow 20", "wait 50");
        Assert.True(Distance("0", "2") < gap);
    }

    [Fact]
    public void Follow_ALeadChangeEndsAFollowersAttackForGood()
    {
        FollowerAttacks(5);
        Assert.True(Game.crewmemberAttackEnemyBank.ContainsKey(1));
        // Into the second swing's wait, then the lead is chosen again, which ends every attack.
        Run("wait 300", "click head0", "wait 250");
        Assert.Equal("Untagged", Find("1").transform.Find("item").Find("image").tag);
    }

    [Fact]
    public void Follow_AFollowerWithNothingInHandHasNoWeapon()
    {
        BuyCrewmember();
        // Drops the sword while crewmember 1 leads, then hands the lead to 0, so crewmember 1
        // follows with an empty inventory.
        Run("rclick inventory0", "wait 40", "click head0");
        Assert.Empty(Bank.getCrewmember(1).Inventory);
        Assert.False(Find("1").transform.Find("body").GetComponent<Follow>().checkCrewmemberHasWeapon(1));
    }

    [Fact]
    public void Enemy_KeepsBitingTheOneLeftInReachWhenAnotherDies()
    {
        AddCrewmember();
        Object.Instantiate(Scenes.enemy, new Vector3(1.5f, 0, 0), Quaternion.identity);
        Run("wait 50");
        // The enemy at x 1.5 has both crewmembers in reach. After crewmember 0 dies, it keeps
        // damaging crewmember 1.
        Health.takeDamage(0, 1000);
        double health = Health.getHealth(1);
        Run("wait 450");
        Assert.True(Health.getHealth(1) < health);
    }

    [Fact]
    public void ShopSlots_CostFifteenTimesTheSlotAndStopAtFifteen()
    {
        // Twenty-three J presses give 2300 gold. Slot n costs 15n, so fifteen slots cost 15 * (1 +
        // ... + 15) = 15 * 120 = 1800, leaving 500.
        for (int i = 0; i < 23; i++) Run("hold J");
        Run("walk shop");
        for (int i = 0; i < 15; i++) Run("click buy_ship_slot");
        Assert.Equal(2300 - 15 * 120, Game.Gold);
        Assert.Equal(15, Game.numShipInventory);
        Assert.Equal("SOLD OUT", Find("ship_slot_price").GetComponent<TMP_Text>().text);
        Assert.Equal("MAX", Find("ship_slots").GetComponent<TMP_Text>().text);
        // At fifteen slots the price shows SOLD OUT, and a further click takes no gold and adds no
        // slot.
        Run("click buy_ship_slot");
        Assert.Equal(500, Game.Gold);
        Assert.Equal(15, Game.shipInventory.Count);

        // A crewmember costs 300 (500 to 200), and only one can be bought.
        Run("click buy_crewmember");
        Assert.Equal(2, Bank.crewmembers.Count);
        Assert.True(Find("crewmember_sold").activeSelf);
        Run("click buy_crewmember");
        Assert.Equal(2, Bank.crewmembers.Count);
        Assert.Equal(200, Game.Gold);
    }

    [Fact]
    public void Shop_TooLittleGoldKeepsTheGoldAndShowsTheWarningForASecond()
    {
        // 100 gold is less than the 300 a crewmember costs, so nothing is taken and the warning
        // flashes. It is hidden again by 55 frames later.
        Run("hold J", "walk shop", "click buy_crewmember");
        Assert.Equal(100, Game.Gold);
        Assert.Single(Bank.crewmembers);
        Assert.True(Find("insufficient_funds").activeSelf);
        Assert.True(Find("flash_background").activeSelf);
        Run("wait 55");
        Assert.False(Find("ShopMenu").GetComponent<ShopMenu>().insufficientFunds.activeSelf);
    }

    [Fact]
    public void Hotbar_AFullOneReplacesTheSelectedSlotAndTheKeyIsNeverDropped()
    {
        // Fills the inventory to its five items: the sword plus these four.
        foreach (string name in new[] { "cutlass", "machete", "key", "anchor" }) Hotbar.collectItem(0, Item(name));
        Run("hold Alpha3");
        // With index 2 selected, a new item on a full hotbar replaces the machete there.
        Hotbar.collectItem(0, Item("trident"));
        Assert.Equal(new[] { "pirate_sword", "cutlass", "trident", "key", "anchor" }, Bank.getCrewmember(0).Inventory.Select(i => i.Name));

        // Right-clicking the key's slot drops nothing, so all five items stay.
        Run("rclick inventory3", "wait 40");
        Assert.Equal(5, Bank.getCrewmember(0).Inventory.Count);
        Assert.Null(Find("key"));

        GameObject drop = Object.Instantiate(Scenes.weaponDrop, new Vector3(2, 0, 0), Quaternion.identity);
        drop.GetComponent<WeaponDrop>().SetWeaponItem(Item("musket"));
        // A full inventory leaves a walked-over drop lying in the world.
        Run("walk weapon_drop(Clone)", "wait 5");
        Assert.NotNull(Find("weapon_drop(Clone)"));
        Assert.DoesNotContain(Bank.getCrewmember(0).Inventory, i => i.Name == "musket");
    }

    [Fact]
    public void Heal_IsCappedAtFullHealthAndSkipsTheDead()
    {
        Run("hold G");
        // Healing at 90 is capped at 100. After ten more hits the dead crewmember is not healed,
        // and further damage keeps it at 0.
        Health.heal(0);
        Assert.Equal(100, Health.getHealth(0));
        Assert.Equal("100%", Hud.Find("Health").Find("Health0").GetComponent<TMP_Text>().text);
        for (int i = 0; i < 10; i++) Run("hold G");
        Health.heal(0);
        Health.takeDamage(0, 10);
        Assert.Equal(0, Health.getHealth(0));
    }

    [Fact]
    public void KeyBinding_ConvertsLettersAndPunctuationAndRejectsTheRest()
    {
        Run("click settings0", "wait 1");
        SettingsMenu menu = Hud.Find("Settings_Menu").GetComponent<SettingsMenu>();
        // Letters, space and some punctuation convert to their key codes. Digits and unmapped
        // symbols give KeyCode.Menu, which marks them as refused.
        Assert.Equal(KeyCode.A, menu.convertCharacterToKeycode('a'));
        Assert.Equal(KeyCode.Space, menu.convertCharacterToKeycode(' '));
        Assert.Equal(KeyCode.Question, menu.convertCharacterToKeycode('?'));
        Assert.Equal(KeyCode.Menu, menu.convertCharacterToKeycode('5'));
        Assert.Equal(KeyCode.Menu, menu.convertCharacterToKeycode('%'));

        Run("click settings_button_RIGHT0", "hold LeftArrow");
        // controls[1] is RIGHT, and the HUD shows LeftArrow as "<-".
        Assert.Equal(KeyCode.LeftArrow, menu.controls[1]);
        Assert.Equal("<-", Hud.Find("Health").Find("RIGHT").GetComponent<TMP_Text>().text);
        // Slots left at KeyCode.Menu keep their previous key when the menu closes, so UP stays
        // UpArrow and ATTACK stays Space.
        menu.controls[0] = KeyCode.Menu;
        menu.controls[4] = KeyCode.Menu;
        Run("click menu_exit0");
        Assert.Equal(KeyCode.UpArrow, Find("0").GetComponent<CharacterController>().controls[0]);
        Assert.Equal(KeyCode.LeftArrow, Find("0").GetComponent<CharacterController>().controls[1]);
        Assert.Equal(KeyCode.Space, Find("image").GetComponent<Weapon>().attackButton);
    }

    [Fact]
    public void Volume_CyclesMuteLowMediumHigh()
    {
        Run("click settings0");
        float[] volumes = new float[5];
        for (int i = 0; i < 5; i++)
        {
            // Each click steps the volume through 0, 0.25, 0.5 and 1, then wraps back to 0.
            Run("click sfx_collider0");
            volumes[i] = AudioListener.volume;
        }
        Assert.Equal(new[] { 0f, 0.25f, 0.5f, 1f, 0f }, volumes);
    }

    [Fact]
    public void LevelProgress_OnlyFromTheNewestLevelAndNeverPastTen()
    {
        Victory victory = Find("GameController").GetComponent<Victory>();
        Game.levelNum = 1;
        // Winning level 1 while cl is 1 raises cl to 2 and stores it. Winning level 1 again does
        // not, because it is no longer the newest level.
        victory.triggerVictory();
        Assert.Equal(2, Game.cl);
        Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
        victory.triggerVictory();
        Assert.Equal(2, Game.cl);
        Game.levelNum = 10;
        Game.cl = 10;
        // At level 10 with cl already 10, the unlock popup does not raise cl further.
        Find("GameController").GetComponent<UnlockedNewCrewmember>().triggerUnlockNewCrewmember();
        Assert.Equal(10, Game.cl);
    }

    [Fact]
    public void BossHud_WinsOnlyWhenNeitherGameOverNorTheUnlockPopupRuns()
    {
        Run("hold K");
        BossOverlay overlay = Hud.Find("BossHUD").GetComponent<BossOverlay>();
        // renderBossHUD grants victory only when neither GameOver nor UnlockedNewCrewmember has
        // currentlyRunning set.
        Find("GameController").GetComponent<GameOver>().currentlyRunning = true;
        overlay.renderBossHUD(150);
        Assert.False(Hud.Find("victory_screen").gameObject.activeSelf);
        Find("GameController").GetComponent<GameOver>().currentlyRunning = false;
        Find("GameController").GetComponent<UnlockedNewCrewmember>().currentlyRunning = true;
        overlay.renderBossHUD(1);
        Assert.False(Hud.Find("victory_screen").gameObject.activeSelf);
        // The portrait is turned grayscale even while victory is held back by the popup.
        Assert.Equal("ui/Grayscale", Hud.Find("BossHUD").Find("boss_portrait").GetComponent<SpriteRenderer>().material.name);
        Find("GameController").GetComponent<UnlockedNewCrewmember>().currentlyRunning = false;
        overlay.renderBossHUD(1);
        Assert.True(Hud.Find("victory_screen").gameObject.activeSelf);
    }

    [Fact]
    public void Enemies_ScaleWithTheLevel()
    {
        PlayLevel(10);
        GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
        Run("wait 100");
        // Level 10 enemies bite for 10 instead of 3, survive 37 damage and die at 38. Their coin
        // is worth 8 instead of 3.
        Assert.Equal(90, Health.getHealth(0));
        enemy.GetComponent<EnemyController>().TakeDamage(37);
        Run("wait 2");
        Assert.False(enemy == null);
        enemy.GetComponent<EnemyController>().TakeDamage(1);
        Run("wait 30", "walk coin(Clone)", "wait 5");
        Assert.Equal(8, Game.Gold);
    }

    [Fact]
    public void Noface_CallsEnemiesOnceBelowTwoThirdsOfItsHealth()
    {
        PlayLevel(5);
        BossController noface = Find("noface").GetComponent<BossController>();
        // Thirty damage takes noface below two thirds of its health, after which at least two
        // enemies are present.
        noface.TakeDamage(30);
        Run("wait 100");
        Assert.True(Engine.Roots().Count(r => r.CompareTag("Enemy")) >= 2);
    }

    [Fact]
    public void RangedWeapons_WaitForTheirReloadAndFireTheirSpread()
    {
        Hotbar.collectItem(0, Item("blunderbuss"));
        Hotbar.collectItem(0, Item("double_pistol"));
        // The blunderbuss fires three bullets per shot. A second Space during its reload adds
        // nothing, and after 80 frames it fires three more.
        Run("hold Alpha2", "hold Space", "hold Space");
        Assert.Equal(3, Count("bullet(Clone)"));
        Run("wait 80", "hold Space");
        Assert.Equal(6, Count("bullet(Clone)"));
        // Switching to the double pistol and firing at once adds nothing. After 80 frames one shot
        // adds two bullets.
        Run("hold Alpha3", "hold Space");
        Assert.Equal(6, Count("bullet(Clone)"));
        Run("wait 80", "hold Space");
        Assert.Equal(8, Count("bullet(Clone)"));
    }

    [Fact]
    public void Luck_CountsTheLivingCrewWithTheirClothes()
    {
        AddCrewmember();
        Bank.getCrewmember(0).Luck = 2;
        Bank.getCrewmember(0).Hat = Find("GameController").GetComponent<ClothingBank>().hats[1];
        Bank.getCrewmember(1).Luck = 4;
        // Luck adds up over the living crew: 2 + 1 from the bandana + 4 = 7. Once crewmember 1
        // dies, only 2 + 1 = 3 remains.
        Assert.Equal(7, Bank.GetLuck());
        Health.takeDamage(1, 1000);
        Assert.Equal(3, Bank.GetLuck());
    }

    [Fact]
    public void Quitting_SavesEveryoneAliveWithTheCaptainLeadingUnlessDataWasReset()
    {
        BuyCrewmember();
        // The lead dies before the quit. After the restart it is alive again, and the captain (0)
        // is the active one.
        Health.takeDamage(0, 1000);
        Run("quit");
        Host.Start();
        Assert.True(Bank.getCrewmember(0).Alive);
        Assert.True(Bank.getCrewmember(0).Active);
        Assert.False(Bank.getCrewmember(1).Active);

        File.Delete("crewmembers.bin");
        // With resetDataOccurs set, quitting writes no save file.
        Game.resetDataOccurs = true;
        Run("quit");
        Assert.False(File.Exists("crewmembers.bin"));
    }

    [Fact]
    public void ChangeRoom_CyclesOnlyTheUnlockedClothesAndWrapsRound()
    {
        ClothingBank clothes = Find("GameController").GetComponent<ClothingBank>();
        // Unlocks two hats besides the blue toque. Each click moves to the next unlocked hat,
        // skipping locked ones, and wraps round to no hat ("").
        clothes.hats[3].Unlocked = true;
        clothes.hats[7].Unlocked = true;
        Run("walk change_room", "wait 1", "click hats");
        Assert.Equal("bicorne", Bank.getCrewmember(0).Hat.Name);
        Run("click hats");
        Assert.Equal("blue_toque", Bank.getCrewmember(0).Hat.Name);
        Run("click hats");
        Assert.Equal("", Bank.getCrewmember(0).Hat.Name);
        Run("click faces");
        Assert.Equal("smile", Bank.getCrewmember(0).Face.Name);
    }

    [Fact]
    public void ShipHold_AnEmptySlotForAnEmptyPlaceDoesNothing()
    {
        Run("hold J", "walk shop", "click buy_ship_slot", "click exit", "wait 2", "walk shipCollision");
        // Moving from an empty crew slot into a hold slot holding "nothing" changes neither side.
        Run("click shipinv_crewmember_slot3", "click ship_inventory_slot0");
        Assert.Single(Bank.getCrewmember(0).Inventory);
        Assert.Equal("nothing", Game.shipInventory.Single().Name);
        // Walking down for 20 frames leaves the ship and closes the hold.
        Run("hold DownArrow 20");
        Assert.False(Hud.Find("ship_inventory").gameObject.activeSelf);
    }

    [Fact]
    public void Cage_OnceUnlockedStaysEmptyAndTouchingItWinsTheLevel()
    {
        // Marks crewmember 1 as already freed. Level 2 then has no key and an empty cage, and
        // touching the cage wins the level without adding anyone.
        PlayerPrefs.SetInt("crewmember1Unlocked", 1);
        PlayLevel(2);
        Assert.Null(Find("Key"));
        Assert.False(Find("cage").transform.Find("crewmember_purchasable").gameObject.activeSelf);
        Run("walk cage");
        Assert.Single(Bank.crewmembers);
        Assert.True(Hud.Find("victory_screen").gameObject.activeSelf);
    }
}
