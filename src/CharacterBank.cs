using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// The crew, indexed by ID (each crewmember's GameObject is named by it): loaded from
/// crewmembers.bin when it exists, else the captain alone. Works out stats with the clothes worn,
/// hands the lead over and handles a death.
/// </summary>
public class CharacterBank : MonoBehaviour
{
    public List<Character> crewmembers;

    void Awake()
    {
        ClothingBank clothingBank = GetComponent<ClothingBank>();
        crewmembers = load("crewmembers.bin", new List<Character> { new Character(0, true, true, 100, 0, 5, 0, 0, clothingBank.getHat(0), clothingBank.getFace(0), clothingBank.getBody(0), 0, new List<Item>()) });
    }

    /// <summary>
    /// Reads a file that GameController.OnApplicationQuit wrote, or gives the defaults when there is
    /// none.
    /// </summary>
    public static T load<T>(string file, T defaults)
    {
        if (!File.Exists(file))
            return defaults;
        using (FileStream stream = new FileStream(file, FileMode.Open))
            return (T)new BinaryFormatter().Deserialize(stream);
    }

    public Character getCrewmember(int i)
    {
        return crewmembers[i];
    }

    public double getCrewmemberHealth(int i)
    {
        Character c = crewmembers[i];
        return c.Health + c.Hat.Health + c.Face.Health + c.Body.Health;
    }

    /// <summary>
    /// Four units a second, and a quarter more for each point of Agility with the clothes'.
    /// </summary>
    public float getCrewmemberSpeed(int i)
    {
        Character c = crewmembers[i];
        return 4f + 0.25f * (float)(c.Agility + c.Hat.Agility + c.Face.Agility + c.Body.Agility);
    }

    /// <summary>
    /// The Damage of the item in the selected hotbar slot, or 0 for an empty slot.
    /// </summary>
    public float getCrewmemberCurrentWeaponDamage(int i)
    {
        Character c = crewmembers[i];
        int slot = GetComponent<Inventory>().getActiveLocationIndex(i);
        return slot < c.Inventory.Count ? c.Inventory[slot].Damage : 0;
    }

    /// <summary>
    /// The living crew's Luck with their clothes', which raises enemies' drop chance.
    /// </summary>
    public int GetLuck()
    {
        double luck = 0;
        foreach (Character c in crewmembers)
        {
            if (c.Alive)
                luck += c.Luck + c.Hat.Luck + c.Face.Luck + c.Body.Luck;
        }
        return (int)luck;
    }

    /// <summary>
    /// Makes id the one Active crewmember and the current one, rebuilds the following order (the lead
    /// follows nobody, the others the one ahead), gives the controls to the lead only, shows the
    /// bouncing marker on its HUD icon only and moves the camera to it.
    /// </summary>
    public void updateLeadCrewmember(int id)
    {
        for (int i = 0; i < crewmembers.Count; i++)
            crewmembers[i].Active = i == id;
        GetComponent<Inventory>().currentCrewmember = id;
        GetComponent<GameController>().updateFollowingOrder();

        Transform hud = GameObject.Find("cam").transform.Find("HUD");
        for (int i = 0; i < crewmembers.Count; i++)
        {
            GameObject crewmember = GameObject.Find(i.ToString());
            Follow follow = crewmember.transform.Find("body").GetComponent<Follow>();
            // determineFollowingID leaves the first of the order as it was, so everyone starts from
            // following nobody.
            follow.followingID = -1;
            follow.passParentToFollow(crewmember);
            hud.Find("playerIcon_" + i).Find("BounceAnimation").gameObject.SetActive(i == id);
        }
        GetComponent<GameController>().updateCamera(id);
    }

    /// <summary>
    /// Marks cid dead, hides its parts (its object stays, so the revive loops find it by name) and
    /// takes it out of the line. A dead lead hands the lead to the next living crewmember; with none
    /// left, the game is over.
    /// </summary>
    public void Die(int cid)
    {
        crewmembers[cid].Alive = false;
        Transform crewmember = GameObject.Find(cid.ToString()).transform;
        foreach (string part in new[] { "head", "face", "body", "hat", "item" })
            crewmember.Find(part).gameObject.SetActive(false);
        GetComponent<GameController>().removeFromFollowingOrder(cid);

        int next = -1;
        for (int k = 1; k <= crewmembers.Count && next == -1; k++)
        {
            if (crewmembers[(cid + k) % crewmembers.Count].Alive)
                next = (cid + k) % crewmembers.Count;
        }
        if (next == -1)
        {
            GetComponent<GameOver>().triggerGameOver();
            return;
        }
        updateLeadCrewmember(crewmembers[cid].Active ? next : GetComponent<Inventory>().currentCrewmember);
    }
}
