/// <summary>
/// One hotbar or ship-hold item. Type is "melee", "ranged", "other", or "" for the empty "nothing"
/// placeholder; levelNum lists the levels where it can drop.
/// </summary>
[System.Serializable]
public class Item
{
    public string Type;
    public string Name;
    public float Damage;
    public float ReloadTime;
    public bool MultiShot;
    public int NumBullets;
    public float Radius;
    public float Circumference;
    public float Rotation;
    public float ScaleX;
    public int[] levelNum;

    public Item(string type, string name, float damage, float reloadTime, bool multiShot, int numBullets, float radius, float circumference, float rotation, float scaleX, int[] levelNum)
    {
        Type = type;
        Name = name;
        Damage = damage;
        ReloadTime = reloadTime;
        MultiShot = multiShot;
        NumBullets = numBullets;
        Radius = radius;
        Circumference = circumference;
        Rotation = rotation;
        ScaleX = scaleX;
        this.levelNum = levelNum;
    }
}
