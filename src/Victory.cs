/*
 * Plays the boss-defeated sequence that CannonBall triggers. It may advance the saved level, marks
 * the beaten boss on the level-select screen, hides the boss HUD, and shows a victory popup over a
 * grayscale overlay. The coroutine grows the popup over two seconds, then hides it, restores
 * health, revives all crewmembers, resets the lead and attack bank, and reloads PirateIsland. It
 * must share a GameObject with BackgroundMusic and CharacterBank, which the coroutine fetches from
 * itself. currentlyRunning stays true until just before the reload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Victory : MonoBehaviour
{
    GameObject victory;
    /// <summary>
    /// Public so other code can tell that the victory sequence is under way.
    /// </summary>
    public bool currentlyRunning = false;

    public void triggerVictory(){
        currentlyRunning = true;
        int levelNum = GameObject.Find("GameController").GetComponent<GameController>().levelNum;
        int cl = GameObject.Find("GameController").GetComponent<GameController>().cl;
        // With cl at 3, finishing level 3 raises it. Finishing level 2, or any level once cl has
        // reached 10, does not.
        if (levelNum == cl && cl < 10)
            GameObject.Find("GameController").GetComponent<GameController>().increaseCurrentLevel();
        // Change image on Level Select back to "enemyDead"
        switch(levelNum){
            case 1 :  GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").transform.Find("oysterDead").gameObject.SetActive(true);
                    break;
            case 3 :  GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").transform.Find("tikiDead").gameObject.SetActive(true);
                    break;
            case 4 :  GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").transform.Find("crabDead").gameObject.SetActive(true);
                    break;
            case 5 :  GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").transform.Find("nofaceDead").gameObject.SetActive(true);
                    break;
            case 6 :  GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").transform.Find("whaleDead").gameObject.SetActive(true);
                    break;
            case 8 :  GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").transform.Find("spiderDead").gameObject.SetActive(true);
                    break;
            case 10 :  GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").transform.Find("rainbowbeardDead").gameObject.SetActive(true);
                    break;
        }
        // disable bosshud
        GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").gameObject.SetActive(false);
        // load and make visible victory popup
        victory = GameObject.Find("cam").transform.Find("HUD").transform.Find("victory_screen").gameObject;
        // The popup object is fetched once here and kept in the victory field for the whole
        // coroutine.
        victory.SetActive(true);
        // load and make visible grayscale overlay
        GameObject.Find("cam").transform.Find("HUD").transform.Find("grayscale_overlay").gameObject.SetActive(true);
        // Zero scale is read back by the coroutine as its Lerp origin. StartCoroutine runs that
        // first step immediately, so this line must come first.
        victory.transform.localScale = Vector3.zero;
        StartCoroutine(animateVictoryPopup());
    }
    private IEnumerator animateVictoryPopup(){
        // PlayWin comes from this object's BackgroundMusic, not from GameController.
        gameObject.GetComponent<BackgroundMusic>().PlayWin();
        // animate in
        float transitionTime = 2f;
        float t = 0f;
        Vector3 initialScale = victory.transform.localScale;
        // One step runs per frame, and t grows by each frame's duration. The loop stops on the
        // first frame at or past two seconds.
        while (t < transitionTime){
            // change scale with a sigmoid
            victory.transform.localScale = Vector3.Lerp(initialScale, Vector3.one, 1/(1 + Mathf.Pow(Mathf.Exp(1), -12 * (t - transitionTime/4))));
            t += Time.deltaTime;
            yield return null;
        }
        GameObject.Find("cam").transform.Find("HUD").GetComponent<UpdateLeadCrewmember>().settingsActive = false;
        // Forced to exactly one because the sigmoid never quite reaches 1 inside the loop.
        victory.transform.localScale = Vector3.one;
        victory.SetActive(false);
        GameObject.Find("cam").transform.Find("HUD").transform.Find("grayscale_overlay").gameObject.SetActive(false);
        // REVIVE THE BOTS
        GameObject.Find("GameController").GetComponent<Health>().resetHealth();
        // revive all crewmembers (update isAlive variable and enable game objects for gameplay script)
        int numCrewMembers = GetComponent<CharacterBank>().crewmembers.Count;
        // The following order is refreshed before any crewmember is revived or has its Follow
        // target reset.
        GameObject.Find("GameController").gameObject.GetComponent<GameController>().updateFollowingOrder();
        for (int i = 0; i < numCrewMembers; i++){
            // Crewmember objects are looked up by their index as a name, so they must be named 0
            // through count-1. The count is taken from this object's CharacterBank, while Alive is
            // written through GameController's.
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
        // Crewmember 0 becomes lead again, and its CharacterController is re-enabled just below.
        GameObject.Find("GameController").GetComponent<CharacterBank>().updateLeadCrewmember(0);
        // The attack bank is emptied so no attack target carries over into the reloaded scene.
        GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank.Clear();
        GameObject.Find("cam").transform.Find("HUD").GetComponent<UpdateLeadCrewmember>().settingsActive = false;
        GameObject.Find("0").GetComponent<CharacterController>().enabled = true;
        // Cleared just before the scene load, so the flag reads false once the sequence has
        // finished.
        currentlyRunning = false;
        SceneManager.LoadScene("PirateIsland");
    }
}
