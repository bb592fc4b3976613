/// <summary>
/// A hat, face or body (Type "hats", "faces" or "bodies"); Name "" means nothing is worn. Its stats
/// add to the wearer's, and levelNum lists the levels where a locked one can drop.
/// </summary>
[System.Serializable]
public class Clothing
{
    public string Type;
    public string Name;
    public bool Unlocked;
    public int Health;
    public int Defense;
    public int Agility;
    public int Attack;
    public int Luck;
    public int[] levelNum;

    public Clothing(string type, string name, bool unlocked, int health, int defense, int agility, int attack, int luck, int[] levelNum)
    {
        Type = type;
        Name = name;
        Unlocked = unlocked;
        Health = health;
        Defense = defense;
        Agility = agility;
        Attack = attack;
        Luck = luck;
        this.levelNum = levelNum;
    }
}
