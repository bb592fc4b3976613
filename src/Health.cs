/*
 * Keeps each crewmember's current and maximum health and mirrors them on the HUD bars and
 * percentage labels. resetHealth reads the maximums from CharacterBank and draws every bar. heal
 * and takeDamage each change one entry, return early for a crewmember the bank reports as not
 * alive, and redraw through renderHealth. A hit that takes health to zero or below grays out the
 * HUD icon, shows its dead marker, calls Die on CharacterBank and pins health at zero.
 * redrawIconsAlive restores the normal look of every icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Health : MonoBehaviour
{    
    //alive health code
    GameObject hud;
    /// <summary>
    /// Indexed by crewmember id with room for four entries. resetHealth fills as many entries as
    /// CharacterBank has crewmembers.
    /// </summary>
    public double[] health = new double[4];
    public double[] initialHealth = new double[4];
    GameObject specificCrewmember;
    GameObject blood;
    GameObject bloodTop;
    public TMP_Text bloodText;

    /// <summary>
    /// Caches the HUD object, then restores every crewmember to full health and redraws each bar.
    /// </summary>
    public void loadHealth(){
        hud = GameObject.Find("cam").transform.Find("HUD").gameObject;
        resetHealth();
    }

    public double getHealth(int cid){
        return health[cid];
    }

    public double getFullHealth(int cid){
        return initialHealth[cid];
    }

    public void resetHealth() {
        //get crewmember max health from character bank
        int numCrewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
        for(int i=0;i<numCrewmembers;i++){
            initialHealth[i] = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmemberHealth(i);
            health[i] = initialHealth[i];
            renderHealth(i);
        }
    }

    /// <summary>
    /// Adds a fixed 50 and clamps to the maximum. With maximum 100 and health 70, the sum 120 is
    /// cut back to 100.
    /// </summary>
    public void heal(int cid) {
        if (!GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(cid).Alive)
            return;
        
        health[cid] = health[cid] + 50;
        if(health[cid] > initialHealth[cid]){
            health[cid] = initialHealth[cid];
        }

        renderHealth(cid);
    }

    public void takeDamage(int cid, double damage) {
        hud = GameObject.Find("cam").transform.Find("HUD").gameObject;
        if (!GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(cid).Alive)
            return;

        // damage is subtracted as given, so a negative value raises health and is not clamped to
        // the maximum here.
        health[cid] = health[cid] - damage;
        // On a lethal hit, the icon parts switch to the Grayscale material and Die is called.
        // Health is then set to 0, so the bar and label show empty instead of a negative value.
        if(health[cid] <= 0){
            hud.transform.Find("playerIcon_" + cid).gameObject.transform.Find("face" + cid).gameObject.GetComponent<SpriteRenderer>().material = Resources.Load("ui/Grayscale", typeof(Material)) as Material;
            hud.transform.Find("playerIcon_" + cid).gameObject.transform.Find("hat" + cid).gameObject.GetComponent<SpriteRenderer>().material = Resources.Load("ui/Grayscale", typeof(Material)) as Material;
            hud.transform.Find("playerIcon_" + cid).gameObject.transform.Find("head" + cid).gameObject.GetComponent<SpriteRenderer>().material = Resources.Load("ui/Grayscale", typeof(Material)) as Material;
            hud.transform.Find("playerIcon_" + cid).gameObject.transform.Find("dead").gameObject.SetActive(true);
            GameObject.Find("GameController").GetComponent<CharacterBank>().Die(cid);
            health[cid] = 0;
        }
        
        // The flash and the redraw also run on the killing hit.
        StartCoroutine(FlashRed(cid));
        renderHealth(cid);
    }

    /// <summary>
    /// Uses the cached hud field, so loadHealth, takeDamage or renderHealth must have run first or
    /// hud is null. It resets materials to def and hides the dead markers but leaves the health
    /// values unchanged.
    /// </summary>
    public void redrawIconsAlive(){
        int numCrewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
        for(int i=0;i<numCrewmembers;i++){
            hud.transform.Find("playerIcon_" + i).gameObject.transform.Find("face" + i).gameObject.GetComponent<SpriteRenderer>().material = Resources.Load("ui/def", typeof(Material)) as Material;
            hud.transform.Find("playerIcon_" + i).gameObject.transform.Find("hat" + i).gameObject.GetComponent<SpriteRenderer>().material = Resources.Load("ui/def", typeof(Material)) as Material;
            hud.transform.Find("playerIcon_" + i).gameObject.transform.Find("head" + i).gameObject.GetComponent<SpriteRenderer>().material = Resources.Load("ui/def", typeof(Material)) as Material;
            hud.transform.Find("playerIcon_" + i).gameObject.transform.Find("dead").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Finds the crewmember's scene object by using its id as the name, for example "2" for cid 2.
    /// It tints face, hat, head and body red, waits 0.1 seconds, then sets them back to white.
    /// </summary>
    IEnumerator FlashRed(int cid){
        GameObject.Find(cid.ToString()).gameObject.transform.Find("face").gameObject.GetComponent<SpriteRenderer>().color = Color.red;
        GameObject.Find(cid.ToString()).gameObject.transform.Find("hat").gameObject.GetComponent<SpriteRenderer>().color = Color.red;
        GameObject.Find(cid.ToString()).gameObject.transform.Find("head").gameObject.GetComponent<SpriteRenderer>().color = Color.red;
        GameObject.Find(cid.ToString()).gameObject.transform.Find("body").gameObject.GetComponent<SpriteRenderer>().color = Color.red;
        yield return new WaitForSeconds(0.1f);
        GameObject.Find(cid.ToString()).gameObject.transform.Find("face").gameObject.GetComponent<SpriteRenderer>().color = Color.white;
        GameObject.Find(cid.ToString()).gameObject.transform.Find("hat").gameObject.GetComponent<SpriteRenderer>().color = Color.white;
        GameObject.Find(cid.ToString()).gameObject.transform.Find("head").gameObject.GetComponent<SpriteRenderer>().color = Color.white;
        GameObject.Find(cid.ToString()).gameObject.transform.Find("body").gameObject.GetComponent<SpriteRenderer>().color = Color.white;
    }

    public void renderHealth(int cid){
        hud = GameObject.Find("cam").transform.Find("HUD").gameObject;
        specificCrewmember = hud.transform.Find("playerIcon_" + cid).gameObject;
        blood = specificCrewmember.transform.Find("blood").gameObject;
        bloodTop = specificCrewmember.transform.Find("blood").transform.Find("blood_top").gameObject;
        // The label shows ceil(health / maximum * 100) followed by %, so 150 of 200 shows 75% and
        // 1 of 200 shows 1%.
        bloodText = hud.transform.Find("Health").transform.Find("Health" + cid).gameObject.GetComponent<TMP_Text>();

        //scale blood details
        float scale = (float)((initialHealth[cid] - health[cid]) / initialHealth[cid]);
        Vector3 temp = blood.transform.localScale;
        temp.y = 2.35f - (2.35f * scale);
        blood.transform.localScale = temp;

        //scale blood top details
        float scale2 = (float)((initialHealth[cid] / (100 - (health[cid] / 10))));
        temp = bloodTop.transform.localScale;
        temp.y = scale2;
        bloodTop.transform.localScale = temp;

        //scale bloodtext
        bloodText.text = Mathf.Ceil((float) (health[cid] / initialHealth[cid]) * 100).ToString() + "%";
    }
}
