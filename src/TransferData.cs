/*
 * Turns each crewmember in the CharacterBank on the same object into plain serializable copies and
 * writes each copy to the log as JSON. The nested classes hold field-by-field copies of a
 * character and its three clothing slots, in a shape JsonUtility can write.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

[System.Serializable]
public class TransferData : MonoBehaviour {

    [System.Serializable]
    public class I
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
    }
    /// <summary>
    /// Serializable lets JsonUtility include Cl instances when they appear as fields, as Hat, Face
    /// and Body do in C.
    /// </summary>
    [System.Serializable]
    public class Cl
    {
        public string Type;
        public string Name;
        public bool Unlocked;
        public int Health;
        public int Defense;
        public int Agility;
        public int Attack;
        public int Luck;
    }
    /// <summary>
    /// Holds a character's ID, two flags, five stats and three clothing slots, but not its head or
    /// inventory.
    /// </summary>
    [System.Serializable]
    public class C
    {
        public int ID;
        public bool Active;
        public bool Alive;
        public double Health;
        public double Defense;
        public double Agility;
        public double Luck;
        public double Attack;
        public Cl Hat;
        public Cl Face;
        public Cl Body;
    }

    public List<C> crewmembers;

    /// <summary>
    /// Reads the crew list on each call, so it logs the current state; a crewmember whose Hat, Face
    /// or Body is null stops the loop with a NullReferenceException.
    /// </summary>
    public void transferData()
    {
        var crewmembers = GetComponent<CharacterBank>().crewmembers;
        int charCount = crewmembers.Count;
        for (int i = 0; i < charCount; i += 1)
        {
            var currChar = crewmembers[i];

            var c = new C {
                ID = currChar.ID,
                Active = currChar.Active,
                Alive = currChar.Alive,
                Health = currChar.Health,
                Defense = currChar.Defense,
                Agility = currChar.Agility,
                Luck = currChar.Luck,
                Attack = currChar.Attack
            };
            // Each slot gets a new Cl whose fields are copied one by one, so the logged copy does
            // not share an object with the character's clothing.
            c.Hat = new Cl
            {
                Type = currChar.Hat.Type,
                Name = currChar.Hat.Name,
                Unlocked = currChar.Hat.Unlocked,
                Health = currChar.Hat.Health,
                Defense = currChar.Hat.Defense,
                Agility = currChar.Hat.Agility,
                Attack = currChar.Hat.Attack,
                Luck = currChar.Hat.Luck
            };
            c.Face = new Cl
            {
                Type = currChar.Face.Type,
                Name = currChar.Face.Name,
                Unlocked = currChar.Face.Unlocked,
                Health = currChar.Face.Health,
                Defense = currChar.Face.Defense,
                Agility = currChar.Face.Agility,
                Attack = currChar.Face.Attack,
                Luck = currChar.Face.Luck
            };
            c.Body = new Cl
            {
                Type = currChar.Body.Type,
                Name = currChar.Body.Name,
                Unlocked = currChar.Body.Unlocked,
                Health = currChar.Body.Health,
                Defense = currChar.Body.Defense,
                Agility = currChar.Body.Agility,
                Attack = currChar.Body.Attack,
                Luck = currChar.Body.Luck
            };

            // ToJson writes the public fields, including the nested Cl objects; the string is only
            // logged, one line per crewmember, and not kept.
            Debug.Log(JsonUtility.ToJson(c));
        }
    }
}
