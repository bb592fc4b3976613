/*
 * Shows and updates a boss health display under the HUD of the object named "cam". loadBossHUD is
 * called first. It resets the materials, shows the display, loads the portrait by boss name,
 * stores the starting health on the GameController object and tints the background, then draws a
 * full bar through renderBossHUD(0). Each later renderBossHUD call subtracts damage from the
 * health kept on GameController and rescales the bar. Once health reaches zero it grays the
 * display and may start the victory sequence.
 */
using UnityEngine;

public class BossOverlay : MonoBehaviour
{

    private GameObject boss_portrait;
    private GameObject healthBar;
    private GameObject background;
    /// <summary>
    /// These mirror values held on GameController; renderBossHUD reloads them from there on each
    /// call, so GameController carries the health between calls.
    /// </summary>
    private float currentHealth;
    private float initialHealth;


    public void loadBossHUD(string name, float health) {
        boss_portrait = GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").transform.Find("boss_portrait").gameObject;
        healthBar = GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").transform.Find("health_bar").gameObject;
        background = GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").transform.Find("background").gameObject;

        // Setting "ui/def" undoes the grayscale material that renderBossHUD applies on a defeat,
        // so a new fight does not start grayed; the health bar's material is not touched.
        boss_portrait.GetComponent<SpriteRenderer>().material = Resources.Load<Material>("ui/def");
        background.GetComponent<SpriteRenderer>().material = Resources.Load<Material>("ui/def");

        GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").gameObject.SetActive(true);

        boss_portrait.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("ui/portraits/" + name);

        initialHealth = health;
        currentHealth = health;

        // Written to GameController before the first render, because renderBossHUD reads the
        // starting value and subtracts damage from there.
        GameObject.Find("GameController").GetComponent<GameController>().bossInitialHealth = initialHealth;
        GameObject.Find("GameController").GetComponent<GameController>().bossCurrentHealth = currentHealth;


        // BACKGROUND TRANSPARENT TINT PER BOSS
        switch (name) {
            // Each listed boss gets its own color at half alpha; any other name keeps the
            // background color from before.
            case "oyster":
                background.GetComponent<SpriteRenderer>().color = new Color(1,1,0,0.5f);
                break;
            case "totem":
                background.GetComponent<SpriteRenderer>().color = new Color(0,1,0,0.5f);
                break;
            case "crab":
                background.GetComponent<SpriteRenderer>().color = new Color(1,0,0,0.5f);
                break;
            case "noface":
                background.GetComponent<SpriteRenderer>().color = new Color(1,0.5f,0,0.5f);
                break;
            case "whale":
                background.GetComponent<SpriteRenderer>().color = new Color(0,1,1,0.5f);
                break;
            case "spider":
                background.GetComponent<SpriteRenderer>().color = new Color(0.5f,0,1,0.5f);
                break;
            case "rainbowbeard":
                background.GetComponent<SpriteRenderer>().color = new Color(1,0,0.75f,0.5f);
                break;

        }
        // Zero damage draws a full bar: with current equal to initial the fraction is 1, giving a
        // y scale of 8.477548.
        renderBossHUD(0);
    }

    /// <summary>
    /// Damage is taken from GameController.bossCurrentHealth, so repeated calls add up and a
    /// negative damage raises health.
    /// </summary>
    public void renderBossHUD(float damage) {
        boss_portrait = GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").transform.Find("boss_portrait").gameObject;
        healthBar = GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").transform.Find("health_bar").gameObject;
        background = GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").transform.Find("background").gameObject;

        initialHealth = GameObject.Find("GameController").GetComponent<GameController>().bossInitialHealth;

        GameObject.Find("GameController").GetComponent<GameController>().bossCurrentHealth = GameObject.Find("GameController").GetComponent<GameController>().bossCurrentHealth - damage;
        currentHealth = GameObject.Find("GameController").GetComponent<GameController>().bossCurrentHealth;


        
        
        // IF BOSS IS DEAD
        if (currentHealth <= 0) {
            
            // PORTRAIT GRAY

            boss_portrait.GetComponent<SpriteRenderer>().material = Resources.Load<Material>("ui/Grayscale");
            background.GetComponent<SpriteRenderer>().material = Resources.Load<Material>("ui/Grayscale");

            // SET HEALTH DED: health below zero leaves the bar empty

            float healthPercent = Mathf.Max(0f, 1 - ((initialHealth - currentHealth)/initialHealth));
            Vector3 healthBarLocalScale = healthBar.transform.localScale;
            healthBarLocalScale.y = 8.477548f*healthPercent;
            healthBar.transform.localScale = healthBarLocalScale;

            // Victory is enabled on every call that ends at or below zero, but triggerVictory runs
            // only when neither the crewmember unlock nor the game over sequence reports that it
            // is running.
            GameObject.Find("GameController").GetComponent<Victory>().enabled = true;

            if(!GameObject.Find("GameController").GetComponent<UnlockedNewCrewmember>().currentlyRunning && GameObject.Find("GameController").GetComponent<GameOver>().currentlyRunning == false) {
                GameObject.Find("GameController").GetComponent<Victory>().triggerVictory();
            }
        }

        // ELSE SET HEALTH NOT DED

        else {
            // The fraction equals current/initial. E.g. initial 150 after 10 damage: current 140,
            // 1 - 10/150 ≈ 0.933, y scale ≈ 7.91; the other axes keep their scale.
            float healthPercent = 1 - ((initialHealth - currentHealth)/initialHealth);
            Vector3 healthBarLocalScale = healthBar.transform.localScale;
            healthBarLocalScale.y = 8.477548f*healthPercent;
            healthBar.transform.localScale = healthBarLocalScale;
        }
    }
}
