using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the host does, in a fresh working directory (the save files and
/// PlayerPrefs live there), and plays it with the host's typed commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string home = Directory.GetCurrentDirectory();
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "pirates-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(dir);
        Directory.SetCurrentDirectory(dir);
        Host.Start();
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.SetCurrentDirectory(home);
        Directory.Delete(dir, true);
    }

    protected static string Run(params string[] commands)
    {
        string status = null;
        foreach (string c in commands) status = Host.Run(c);
        return status;
    }

    protected static GameObject Find(string name) { return GameObject.Find(name); }
    protected static Transform Hud { get { return Find("cam").transform.Find("HUD"); } }
    protected static GameController Game { get { return Find("GameController").GetComponent<GameController>(); } }
    protected static CharacterBank Bank { get { return Find("GameController").GetComponent<CharacterBank>(); } }
    protected static Inventory Hotbar { get { return Find("GameController").GetComponent<Inventory>(); } }
    protected static Health Health { get { return Find("GameController").GetComponent<Health>(); } }
    protected static Item Item(string name) { return Find("GameController").GetComponent<ItemBank>().items.Find(i => i.Name == name); }
    protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

    // 300 gold from the test key, then the shop's crewmember: the crew is two, and the new one leads.
    protected static void BuyCrewmember()
    {
        Run("hold J", "hold J", "hold J", "walk shop", "click buy_crewmember", "click exit", "wait 2");
    }

    // Level progress up to n with the test key O, then the level from the ship's menu.
    protected static void PlayLevel(int n)
    {
        for (int i = 1; i < n; i++) Run("hold O");
        Run("walk shipCollision", "click level" + n, "wait 2");
    }

    // A bought crewmember follows the captain into level n and breaks off to attack the enemy there.
    protected static void FollowerAttacks(int level)
    {
        BuyCrewmember();
        Run("click head0");
        PlayLevel(level);
        Run("walk " + GameObject.FindGameObjectWithTag("Enemy").name, "hold RightArrow 30");
        for (int i = 0; i < 40 && !Game.crewmemberAttackEnemyBank.ContainsKey(1); i++) Run("wait 5");
    }

    // A crewmember as the shop makes one, joined through GameController.reloadCrewmembers; it leads.
    protected static Character AddCrewmember()
    {
        ClothingBank clothes = Find("GameController").GetComponent<ClothingBank>();
        Character c = new Character(Bank.crewmembers.Count, false, true, 100, 0, 5, 0, 0, clothes.getHat(0), clothes.getFace(0), clothes.getBody(0), 0, new System.Collections.Generic.List<Item> { Item("pirate_sword") });
        Bank.crewmembers.Add(c);
        Game.reloadCrewmembers(c);
        return c;
    }

    protected static int Count(string name)
    {
        return Engine.Roots().Count(r => r.name == name);
    }

    protected static float Distance(string a, string b)
    {
        return Vector2.Distance(Find(a).transform.position, Find(b).transform.position);
    }
}
