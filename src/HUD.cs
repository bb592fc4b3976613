/*
 * Fills in the HUD's crewmember icons from CharacterBank data. Each method finds the HUD under the
 * cam object and loops over the crewmember count given by GameController. For each crewmember it
 * fetches the Character from CharacterBank, activates its playerIcon object, loads its face, hat
 * and head sprites from Resources, hides its dead marker and copies its health into local arrays.
 * loadHUD also activates the matching Health text object. Both methods end by turning on the
 * bounce animation for the crewmember that Inventory marks as current.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HUD : MonoBehaviour
{    
    //This script is responsible for putting face/hat/head sprite information from CharacterBank into the HUD

    //instance vars
    GameObject parent;
    GameObject child;
    GameObject hud;
    [SerializeField]
    public Character c;
    /// <summary>
    /// Indexed by crewmember position and sized for four, so a numCrewmembers above four makes the
    /// load loops index past the end.
    /// </summary>
    double[] health = new double[4];
    double[] initialHealth = new double[4];
    GameObject blood;
    GameObject bloodTop;
    GameObject faceIcon;
    GameObject hatIcon;
    GameObject headIcon;

    //function that given crewmember information from character bank, draws the crewmember during gameplay
    public void loadHUD(){
        hud = GameObject.Find("cam").transform.Find("HUD").gameObject;

        //render hud items
        int numCrewmembers = GameObject.Find("GameController").GetComponent<GameController>().numCrewmembers;
        // Children are found by name with the index appended, so the HUD must hold playerIcon_0,
        // playerIcon_1 and so on. Each of these holds face, hat and head children with the same
        // index, plus a child named dead.
        for(int i=0;i<numCrewmembers;i++){
            c = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(i);
            hud.transform.Find("playerIcon_" + i).gameObject.SetActive(true);
            hud.transform.Find("Health").gameObject.transform.Find("Health" + i).gameObject.SetActive(true);
            // The path is player/<face type>/f_<face name>. Hats use the h_ prefix the same way,
            // and heads load straight from player/heads/<Head>. Resources.Load returns null when
            // no asset matches, which leaves the renderer without a sprite.
            hud.transform.Find("playerIcon_" + i).gameObject.transform.Find("face" + i).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + c.Face.Type +"/f_"+c.Face.Name);
            hud.transform.Find("playerIcon_" + i).gameObject.transform.Find("hat" + i).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + c.Hat.Type +"/h_"+c.Hat.Name);
            hud.transform.Find("playerIcon_" + i).gameObject.transform.Find("head" + i).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/heads/" + c.Head);
            hud.transform.Find("playerIcon_" + i).gameObject.transform.Find("dead").gameObject.SetActive(false);
            // Current health starts equal to the bank's value, so every crewmember begins at full
            // health.
            initialHealth[i] = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmemberHealth(i);
            health[i] = initialHealth[i];
        }
        // After the loop, c points at crewmember 0 rather than at the last one drawn.
        c = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(0);

        //show animated bouncing icon for currentCrewmember
        int currentCrewmember = GameObject.Find("GameController").GetComponent<Inventory>().currentCrewmember;
        // Only the current crewmember's bounce object is switched on. Nothing here switches the
        // others off, so one left active earlier stays active.
        hud.transform.Find("playerIcon_" + currentCrewmember).gameObject.transform.Find("BounceAnimation").gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs the same steps as loadHUD except that the Health text objects are not activated. The
    /// health arrays are still filled.
    /// </summary>
    public void loadHUDwithoutHealth() {
        hud = GameObject.Find("cam").transform.Find("HUD").gameObject;
        
        //render hud items
        int numCrewmembers = GameObject.Find("GameController").GetComponent<GameController>().numCrewmembers;
        for(int i=0;i<numCrewmembers;i++){
            c = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(i);
            hud.transform.Find("playerIcon_" + i).gameObject.SetActive(true);
            hud.transform.Find("playerIcon_" + i).gameObject.transform.Find("face" + i).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + c.Face.Type +"/f_"+c.Face.Name);
            hud.transform.Find("playerIcon_" + i).gameObject.transform.Find("hat" + i).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/" + c.Hat.Type +"/h_"+c.Hat.Name);
            hud.transform.Find("playerIcon_" + i).gameObject.transform.Find("head" + i).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("player/heads/" + c.Head);
            hud.transform.Find("playerIcon_" + i).gameObject.transform.Find("dead").gameObject.SetActive(false);
            initialHealth[i] = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmemberHealth(i);
            health[i] = initialHealth[i];
        }
        c = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(0);

        //show animated bouncing icon for currentCrewmember
        int currentCrewmember = GameObject.Find("GameController").GetComponent<Inventory>().currentCrewmember;
        hud.transform.Find("playerIcon_" + currentCrewmember).gameObject.transform.Find("BounceAnimation").gameObject.SetActive(true);
    }
}
