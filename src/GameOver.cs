/*
 * Runs the losing sequence. triggerGameOver marks it as running, hides the boss display, shows the
 * game over screen over a grayscale overlay and plays the losing music. A coroutine then grows the
 * screen over two seconds. Afterwards it restores health and every crewmember, makes crewmember 0
 * the lead and loads the PirateIsland scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{

    GameObject gameOver;
    /// <summary>
    /// BossOverlay reads this so that a boss defeat during the sequence does not start the victory
    /// sequence. It is true from triggerGameOver until just before the scene load.
    /// </summary>
    public bool currentlyRunning;

    public void triggerGameOver() {
        currentlyRunning = true;

        GameObject.Find("cam").transform.Find("HUD").transform.Find("BossHUD").gameObject.SetActive(false);
        gameOver = GameObject.Find("cam").transform.Find("HUD").transform.Find("game_over_screen").gameObject;
        gameOver.SetActive(true);
        GameObject.Find("cam").transform.Find("HUD").transform.Find("grayscale_overlay").gameObject.SetActive(true);

        // Starting at zero scale lets the coroutine's Lerp grow the screen from nothing.
        gameOver.transform.localScale = Vector3.zero;

        // LOSE MUSIC
        gameObject.GetComponent<BackgroundMusic>().PlayLose();

        StartCoroutine(animateGameOverPopup());
    }



    private IEnumerator animateGameOverPopup() { 

        float duration = 2f;
        float t = 0f;

        Vector3 initialScale = gameOver.transform.localScale;
        
        while (t < duration)
        {
            // Calculate the scale using a logistic curve
            float scale = 1f / (1f + Mathf.Pow(Mathf.Exp(1f), -12f*(t - 0.5f)));
            gameOver.transform.localScale = Vector3.Lerp(initialScale, Vector3.one, scale);
            
            t += Time.deltaTime;
            yield return null;
        }
        
        GameObject.Find("cam").transform.Find("HUD").GetComponent<UpdateLeadCrewmember>().settingsActive = false;
        // Ensure the final scale is exactly 1
        gameOver.transform.localScale = Vector3.one;
        gameOver.SetActive(false);
        GameObject.Find("cam").transform.Find("HUD").transform.Find("grayscale_overlay").gameObject.SetActive(false);


        GameObject.Find("GameController").GetComponent<Health>().resetHealth();

        // re-add crewmembers to the following queue
        int numCrewmembers = gameObject.GetComponent<CharacterBank>().crewmembers.Count;

        GameObject.Find("GameController").gameObject.GetComponent<GameController>().updateFollowingOrder();

        // Each crewmember object, found by its index name, is marked alive, relinked for following
        // and has all its parts shown again.
        for (int i = 0; i < numCrewmembers; i++) {
            GameObject crewmemberObj = GameObject.Find(i.ToString());
            GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers[i].Alive = true;
            crewmemberObj.transform.Find("body").GetComponent<Follow>().passParentToFollow(crewmemberObj);
            crewmemberObj.gameObject.SetActive(true);
            crewmemberObj.transform.Find("item").gameObject.SetActive(true);
            crewmemberObj.transform.Find("body").gameObject.SetActive(true);
            crewmemberObj.transform.Find("head").gameObject.SetActive(true);
            crewmemberObj.transform.Find("hat").gameObject.SetActive(true);
            crewmemberObj.transform.Find("face").gameObject.SetActive(true);
        }

        GameObject.Find("GameController").GetComponent<Health>().redrawIconsAlive();
        // Crewmember 0 becomes the lead, and its controller is enabled below.
        GameObject.Find("GameController").GetComponent<CharacterBank>().updateLeadCrewmember(0);

        GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank.Clear();



        GameObject.Find("cam").transform.Find("HUD").GetComponent<UpdateLeadCrewmember>().settingsActive = false;
        GameObject.Find("0").GetComponent<CharacterController>().enabled = true;


        currentlyRunning = false;


        // TELEPORT BACK TO START LEVEL
        SceneManager.LoadScene("PirateIsland");
    }
}
