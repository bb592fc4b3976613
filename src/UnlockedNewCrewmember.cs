/*
 * Plays the "new crewmember unlocked" sequence. The trigger method may advance the saved level,
 * hides the boss HUD, shows the popup at zero scale over a grayscale overlay, and starts a
 * coroutine. The coroutine grows the popup over two seconds, hides it, restores health, revives
 * the crewmembers, resets the lead and the attack bank, and loads PirateIsland. It must share a
 * GameObject with BackgroundMusic and CharacterBank, since the coroutine reads both from itself.
 * currentlyRunning stays true until just before that load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UnlockedNewCrewmember : MonoBehaviour
{
    GameObject unlocked;
    /// <summary>
    /// Public so other code can see that the sequence is in progress. It is set on trigger and
    /// cleared just before the scene load.
    /// </summary>
    public bool currentlyRunning = false;

    public void triggerUnlockNewCrewmember(){
        currentlyRunning = true;
        int levelNum = GameObject.Find("GameController").GetComponent<GameController>().levelNum;
        int cl = GameObject.Find("GameController").GetComponent<GameController>().cl;
        // The level counter advances only when the finished level equals cl and cl is below 10.
        // Replaying an earlier level, or finishing once cl is 10, leaves it unchanged.
        if (levelNum == cl && cl < 10)
            GameObject.Find("GameController").GetComponent<GameController>().increaseCurrentLevel();
        // disable bosshud
        GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").gameObject.SetActive(false);
        // load and make visible unlockcrewmember popup
        unlocked = GameObject.Find("cam").transform.Find("HUD").transform.Find("unlocked_new_crewmember").gameObject;
        unlocked.SetActive(true);
        // load and make visible grayscale overlay
        GameObject.Find("cam").transform.Find("HUD").transform.Find("grayscale_overlay").gameObject.SetActive(true);
        // Zero scale is the Lerp origin that the coroutine captures as initialScale.
        // StartCoroutine runs the first step at once, so this must come before it.
        unlocked.transform.localScale = Vector3.zero;
        StartCoroutine(animateUnlockNewCrewmemberPopup());
    }
    private IEnumerator animateUnlockNewCrewmemberPopup(){
        gameObject.GetComponent<BackgroundMusic>().PlayWin();
        // animate in
        float transitionTime = 2f;
        float t = 0f;
        Vector3 initialScale = unlocked.transform.localScale;
        while (t < transitionTime){
            // reload unlocked popup and grayscale overlays after settings menu
            unlocked = GameObject.Find("cam").transform.Find("HUD").transform.Find("unlocked_new_crewmember").gameObject;
            unlocked.SetActive(true);
            GameObject.Find("cam").transform.Find("HUD").transform.Find("grayscale_overlay").gameObject.SetActive(true);
            unlocked.transform.localScale = Vector3.zero;
            // change scale with a sigmoid
            unlocked.transform.localScale = Vector3.Lerp(initialScale, Vector3.one, 1/(1 + Mathf.Pow(Mathf.Exp(1), -12 * (t - transitionTime/4))));
            t += Time.deltaTime;
            yield return null;
        }
        GameObject.Find("cam").transform.Find("HUD").GetComponent<UpdateLeadCrewmember>().settingsActive = false;
        // Snapped to exactly one because the loop ends before the sigmoid reaches 1.
        unlocked.transform.localScale = Vector3.one;
        unlocked.SetActive(false);
        GameObject.Find("cam").transform.Find("HUD").transform.Find("grayscale_overlay").gameObject.SetActive(false);
        // REVIVE THE BOTS
        GameObject.Find("GameController").GetComponent<Health>().resetHealth();
        // revive all crewmembers (update isAlive variable and enable game objects for gameplay script)
        int numCrewMembers = GetComponent<CharacterBank>().crewmembers.Count;
        // The crew count comes from this object's own CharacterBank, while the loop writes Alive
        // through GameController's. Each crewmember object is found by its index as its name, so
        // names must run from 0 to count-1.
        GameObject.Find("GameController").gameObject.GetComponent<GameController>().updateFollowingOrder();
        for (int i = 0; i < numCrewMembers; i++){
            GameObject crewmemberToRevive = GameObject.Find(i.ToString());

            GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers[i].Alive = true;
            crewmemberToRevive.transform.Find("body").GetComponent<Follow>().passParentToFollow(crewmemberToRevive); // follow script has to be reset when "revived" in order to not maintain position
            crewmemberToRevive.gameObject.SetActive(true);

            crewmemberToRevive.transform.Find("item").gameObject.SetActive(true);
            crewmemberToRevive.transform.Find("body").gameObject.SetActive(true);
            crewmemberToRevive.transform.Find("head").gameObject.SetActive(true);
            crewmemberToRevive.transform.Find("hat").gameObject.SetActive(true);
            crewmemberToRevive.transform.Find("face").gameObject.SetActive(true);
        }
        // redraw icons
        GameObject.Find("GameController").GetComponent<Health>().redrawIconsAlive();
        // Crewmember 0 becomes lead again, and its CharacterController is re-enabled below.
        GameObject.Find("GameController").GetComponent<CharacterBank>().updateLeadCrewmember(0);
        GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank.Clear();
        GameObject.Find("cam").transform.Find("HUD").GetComponent<UpdateLeadCrewmember>().settingsActive = false;
        GameObject.Find("0").GetComponent<CharacterController>().enabled = true;
        currentlyRunning = false;
        // The reload comes last, after every reset and after the running flag is cleared.
        SceneManager.LoadScene("PirateIsland");
    }
}
