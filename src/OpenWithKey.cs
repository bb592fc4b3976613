/*
 * Handles a key-locked cage in the Jungle and SpookyForest scenes, with PlayerPrefs remembering
 * the unlock across sessions. On start, if that scene's unlock is already saved, it hides the key
 * and the purchasable crewmember and marks the reward claimed. When a Crewmember-tagged collider
 * enters, it searches crewmember inventories for an item named key and removes it. It then shows
 * the overlay, adds a new Character if there are fewer than four, shows the unlock screen and
 * saves the unlock. From then on, any such touch triggers Victory unless the unlock screen or game
 * over is running.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpenWithKey : MonoBehaviour
{
    public Canvas overlayCanvas;
    /// <summary>
    /// Set to true when a key is removed from an inventory.
    /// </summary>
    private bool keyFound = false;
    /// <summary>
    /// Once true, touches no longer search for a key. It is set in Start from saved PlayerPrefs, or
    /// right after a key is used.
    /// </summary>
    private bool alreadyClaimed = false;
    // Start is called before the first frame update
    void Start()
    {
        // The overlay stays hidden until a key is used.
        overlayCanvas.enabled = false;
        // Each scene has its own saved flag: crewmember1Unlocked for Jungle and
        // crewmember2Unlocked for SpookyForest. Any other scene skips both checks.
        if(SceneManager.GetActiveScene().name == "Jungle"){
            if(PlayerPrefs.GetInt("crewmember1Unlocked") == 1){
                alreadyClaimed = true;
                GameObject.Find("Key").gameObject.SetActive(false);
                GameObject.Find("cage").transform.Find("crewmember_purchasable").gameObject.SetActive(false);
            }
        }
        if(SceneManager.GetActiveScene().name == "SpookyForest"){
             if(PlayerPrefs.GetInt("crewmember2Unlocked") == 1){
                alreadyClaimed = true;
                GameObject.Find("Key").gameObject.SetActive(false);
                GameObject.Find("cage").transform.Find("crewmember_purchasable").gameObject.SetActive(false);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision){
        if(collision.CompareTag("Crewmember")){
            if(!alreadyClaimed){
                // Only the first numCrewmembers entries of CharacterBank are searched, and the
                // outer loop stops as soon as a key is used.
                int numCrewmembers = GameObject.Find("GameController").GetComponent<GameController>().numCrewmembers;
                for(int i = 0; i < numCrewmembers && !alreadyClaimed; i++){
                    for(int j = 0; j < GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers[i].Inventory.Count; j++){
                        // Names are compared in lower case, so "Key" or "KEY" also match. Only the
                        // first match is removed.
                        if(GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers[i].Inventory[j].Name.ToLower() == "key"){
                            overlayCanvas.enabled = true;
                            GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers[i].Inventory.RemoveAt(j);
                            keyFound = true;

                            // add special crewmember to holding area
                            // get clothing and item from banks for the new crewmember
                            ClothingBank clothingBank = GameObject.Find("GameController").GetComponent<ClothingBank>();
                            ItemBank itemBank = GameObject.Find("GameController").GetComponent<ItemBank>();
                            // With four or more crewmembers nobody is added, but the key is still
                            // consumed, and the unlock screen and saved flag still follow.
                            if(numCrewmembers < 4){
                                // The index is the current list length, which is the position the
                                // Character takes after Add; with three crewmembers it gets index
                                // 3.
                                int newCrewmemberIndex = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
                                // then add to character bank crewmembers
                                bool isLead = false;
                                bool isAlive = true;
                                double currentHealth = 100;
                                double attack = 0;
                                double defense = 5;
                                double agility = 0;
                                double luck = 0;
                                Clothing hat = clothingBank.getHat(0);
                                Clothing face = clothingBank.getFace(0);
                                Clothing body = clothingBank.getBody(1);
                                int head = 0;
                                List<Item> inv = new List<Item>();
                                inv.Add(itemBank.getItem(0));

                                Character newCrewmember = new Character(newCrewmemberIndex, isLead, isAlive, currentHealth, attack, defense, agility, luck, 
                                                                    hat, face, body, head, inv);
                                GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Add(newCrewmember);
                                GameObject.Find("GameController").GetComponent<GameController>().reloadCrewmembers(newCrewmember);
                            }

                            alreadyClaimed = true;
                            // check for game over + unlocking new crewmember
                            if(!GameObject.Find("GameController").GetComponent<GameOver>().currentlyRunning && !GameObject.Find("GameController").GetComponent<Victory>().currentlyRunning){
                                GameObject.Find("GameController").GetComponent<UnlockedNewCrewmember>().triggerUnlockNewCrewmember();
                            }
                            if(SceneManager.GetActiveScene().name == "Jungle"){
                                PlayerPrefs.SetInt("crewmember1Unlocked", 1);
                            }
                            if(SceneManager.GetActiveScene().name == "SpookyForest"){
                                PlayerPrefs.SetInt("crewmember2Unlocked", 1);
                            }
                            // Leaves the inner loop; the outer loop stops on alreadyClaimed.
                            break;
                        }
                    }
                }
            }
            // Logs the saved Jungle flag on every Crewmember contact, in any scene.
            Debug.Log("playprefs.getint(crewmember1unlocked): " + PlayerPrefs.GetInt("crewmember1Unlocked").ToString());
            Debug.Log("bool: " + (PlayerPrefs.GetInt("crewmember1Unlocked") == 1).ToString());
            
            // after it is claimed, anytime crewmember touches chest, victory is triggered
            // unless the unlock new crewmember screen or game over is running
            if(SceneManager.GetActiveScene().name == "Jungle"){
                if(PlayerPrefs.GetInt("crewmember1Unlocked") == 1){
                    alreadyClaimed = true;
                    // check for running new crewmember prefab or game over
                    if(!GameObject.Find("GameController").GetComponent<UnlockedNewCrewmember>().currentlyRunning && !GameObject.Find("GameController").GetComponent<GameOver>().currentlyRunning){
                        GameObject.Find("GameController").GetComponent<Victory>().triggerVictory();
                    }
                }
            }else if(SceneManager.GetActiveScene().name == "SpookyForest"){
                if(PlayerPrefs.GetInt("crewmember2Unlocked") == 1){
                    alreadyClaimed = true;
                    // check for running new crewmember prefab or game over
                    if(!GameObject.Find("GameController").GetComponent<UnlockedNewCrewmember>().currentlyRunning && !GameObject.Find("GameController").GetComponent<GameOver>().currentlyRunning){
                        GameObject.Find("GameController").GetComponent<Victory>().triggerVictory();
                    }
                }
            }
        }
    }
}
