using System.Collections.Generic;

/// <summary>
/// One crewmember. ID is its CharacterBank index and the name of its GameObject; Head picks the
/// "player/heads/" sprite and Inventory is the five-slot hotbar.
/// </summary>
[System.Serializable]
public class Character
{
    public int ID;
    public bool Active;
    public bool Alive;
    public double Health;
    public double Attack;
    public double Defense;
    public double Agility;
    public double Luck;
    public Clothing Hat;
    public Clothing Face;
    public Clothing Body;
    public int Head;
    public List<Item> Inventory;

    public Character(int id, bool active, bool alive, double health, double attack, double defense, double agility, double luck, Clothing hat, Clothing face, Clothing body, int head, List<Item> inventory)
    {
        ID = id;
        Active = active;
        Alive = alive;
        Health = health;
        Attack = attack;
        Defense = defense;
        Agility = agility;
        Luck = luck;
        Hat = hat;
        Face = face;
        Body = body;
        Head = head;
        Inventory = inventory;
    }
}
