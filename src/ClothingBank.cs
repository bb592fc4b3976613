/*
 * Holds the hat, face and body lists, starting from built-in defaults and replacing each with its
 * saved copy when Awake runs. Callers read clothes by index through the get methods or all
 * together through allClothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every hat, face and body. Index 0 of each list is the starting look; hats[7] (blue toque) and
/// faces[6] (Guy Fawkes mask) are sold in the shop, the others drop in the levels their levelNum
/// lists. The lists saved on quit replace these defaults in Awake.
/// </summary>
public class ClothingBank : MonoBehaviour
{
    public List<Clothing> hats = new List<Clothing>
    {
        new Clothing("hats", "", true, 0, 0, 0, 0, 0, new int[0]),
        new Clothing("hats", "bandana", false, 0, 0, 1, 0, 1, new int[] { 1, 2 }),
        new Clothing("hats", "tricorn", false, 5, 1, 0, 0, 0, new int[] { 2, 3 }),
        new Clothing("hats", "bicorne", false, 5, 2, 0, 1, 0, new int[] { 4, 5 }),
        new Clothing("hats", "skull_cap", false, 0, 3, 0, 1, 0, new int[] { 5, 6 }),
        new Clothing("hats", "straw_hat", false, 0, 0, 2, 0, 2, new int[] { 7, 8 }),
        new Clothing("hats", "captain_hat", false, 10, 2, 0, 2, 1, new int[] { 9, 10 }),
        new Clothing("hats", "blue_toque", false, 5, 1, 1, 0, 1, new int[0]),
    };
    public List<Clothing> faces = new List<Clothing>
    {
        new Clothing("faces", "smile", true, 0, 0, 0, 0, 0, new int[0]),
        new Clothing("faces", "eyepatch", false, 0, 1, 0, 1, 0, new int[] { 1, 2 }),
        new Clothing("faces", "beard", false, 5, 1, 0, 0, 0, new int[] { 3, 4 }),
        new Clothing("faces", "scar", false, 0, 0, 0, 2, 0, new int[] { 5, 6 }),
        new Clothing("faces", "moustache", false, 0, 0, 1, 0, 1, new int[] { 7, 8 }),
        new Clothing("faces", "monocle", false, 0, 0, 0, 0, 3, new int[] { 9, 10 }),
        new Clothing("faces", "guy_fawkes", false, 5, 2, 1, 1, 1, new int[0]),
    };
    public List<Clothing> bodies = new List<Clothing>
    {
        new Clothing("bodies", "pirate", true, 0, 0, 0, 0, 0, new int[0]),
        new Clothing("bodies", "rags", false, 0, 0, 2, 0, 1, new int[] { 2, 3 }),
        new Clothing("bodies", "navy_coat", false, 10, 3, 0, 0, 0, new int[] { 4, 5, 6 }),
        new Clothing("bodies", "captain_coat", false, 15, 3, 1, 2, 1, new int[] { 8, 9, 10 }),
    };

    public List<Clothing> allClothing
    {
        // A new list is built on every read, hats then faces then bodies; with the defaults, hats
        // take 0 to 7, faces 8 to 14 and bodies 15 to 18, and changes to it never reach the three
        // lists.
        get { return hats.Concat(faces).Concat(bodies).ToList(); }
    }

    void Awake()
    {
        // Each load gets the file name and the current list; Awake runs when Scenes activates the
        // GameController, so until then the defaults stand.
        hats = CharacterBank.load("hats.bin", hats);
        faces = CharacterBank.load("faces.bin", faces);
        bodies = CharacterBank.load("bodies.bin", bodies);
    }

    public Clothing getHat(int i)
    {
        // There is no bounds check here: an index past the end throws ArgumentOutOfRangeException
        // from the List.
        return hats[i];
    }

    public Clothing getFace(int i)
    {
        return faces[i];
    }

    public Clothing getBody(int i)
    {
        return bodies[i];
    }
}
