using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A button of the dressing scene (CharacterCustomiztion). The hat, face and body buttons
/// (clothingType "hats", "faces" or "bodies") put the next unlocked item of that kind on the
/// crewmember who walked into the change room; the leave button (clothingType "") dresses the crew
/// and returns to PirateIsland.
/// </summary>
public class CustomizationMenu : MonoBehaviour
{
    public string clothingType;
    int crewmember;

    void Start()
    {
        // CharacterController stores the crewmember who entered before loading this scene.
        crewmember = PlayerPrefs.GetInt("passedParent");
    }

    void OnMouseDown()
    {
        if (clothingType == "")
            ClickLeave();
        else
            ClickNext();
    }

    /// <summary>
    /// Goes round the list from the item worn, skipping locked ones, and shows the new item on the
    /// button.
    /// </summary>
    public void ClickNext()
    {
        Character c = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(crewmember);
        ClothingBank clothingBank = GameObject.Find("GameController").GetComponent<ClothingBank>();
        List<Clothing> clothes = clothingType == "hats" ? clothingBank.hats : clothingType == "faces" ? clothingBank.faces : clothingBank.bodies;
        Clothing worn = clothingType == "hats" ? c.Hat : clothingType == "faces" ? c.Face : c.Body;
        int i = clothes.FindIndex(clothing => clothing.Name == worn.Name);
        do
        {
            i = (i + 1) % clothes.Count;
        } while (!clothes[i].Unlocked);

        if (clothingType == "hats")
            c.Hat = clothes[i];
        else if (clothingType == "faces")
            c.Face = clothes[i];
        else
            c.Body = clothes[i];
        string prefix = clothingType == "hats" ? "/h_" : clothingType == "faces" ? "/f_" : "/idle/i_";
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + clothingType + prefix + clothes[i].Name);
    }

    public void ClickLeave()
    {
        GameObject crewmemberObject = GameObject.Find(crewmember.ToString());
        crewmemberObject.GetComponent<CharacterController>().reloadClothes();
        crewmemberObject.GetComponent<CharacterController>().unhideCrewmembers();
        GameObject.Find("cam").transform.Find("HUD").GetComponent<HUD>().loadHUD();
        SceneManager.LoadScene("PirateIsland");
    }
}
