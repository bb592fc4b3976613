/*
 * Drives a ten-button level selection screen on the HUD and starts the chosen level. Each frame
 * while active, it tints buttons 1 to cl black and the rest faded, with cl read from the
 * GameController as the count of unlocked levels. loadLevel stores the level number, revives and
 * shows every crewmember in CharacterBank, then loads the level's scene and starts its music.
 * increaseCurrentLevel raises cl, which lights the next button on the following redraw.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour
{
    /// <summary>
    /// Redraws the tints every frame, so a change to cl shows without any explicit refresh call.
    /// </summary>
    void Update(){
        // only render level selection while active
        if(gameObject.activeSelf){
            renderLevelSelection();
        }
    }

    /// <summary>
    /// Walks the buttons level1 to level10 under cam/HUD/level_select/levelButtons. For example, cl
    /// = 3 makes level1 to level3 solid black and level4 to level10 half-transparent white. All ten
    /// buttons must exist at that path, since each lookup goes straight to .gameObject.
    /// </summary>
    public void renderLevelSelection(){
        int updatedCl = GameObject.Find("GameController").GetComponent<GameController>().cl;
        for(int i = 0; i < 10; i++){
            GameObject level = GameObject.Find("cam").transform.Find("HUD").transform
                                                        .Find("level_select").transform
                                                        .Find("levelButtons").transform
                                                        .Find("level" + (i + 1).ToString()).gameObject;
            if(i + 1 <= updatedCl){
                level.GetComponent<SpriteRenderer>().color = Color.black;
            }else{
                level.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
            }
        }
    }

    
    /// <summary>
    /// Asks GameController to update the following order first. Then, for each list index i, it
    /// finds the scene object named i ("0", "1", ...), marks that Character Alive, hands the object
    /// to its body's Follow component, and activates the root and its item, body, head, hat and
    /// face children.
    /// </summary>
    public void loadCrewmembers(){
        int crewmembersCounter = GameObject.Find("GameController").gameObject.GetComponent<CharacterBank>().crewmembers.Count;
        GameObject.Find("GameController").gameObject.GetComponent<GameController>().updateFollowingOrder();
        
        for(int i = 0; i < crewmembersCounter; i++){
            GameObject crewmemberToRevive = GameObject.Find((i).ToString());
            GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers[i].Alive = true;
            crewmemberToRevive.transform.Find("body").GetComponent<Follow>().passParentToFollow(crewmemberToRevive);

            crewmemberToRevive.gameObject.SetActive(true);
            crewmemberToRevive.transform.Find("item").gameObject.SetActive(true);
            crewmemberToRevive.transform.Find("body").gameObject.SetActive(true);
            crewmemberToRevive.transform.Find("head").gameObject.SetActive(true);
            crewmemberToRevive.transform.Find("hat").gameObject.SetActive(true);
            crewmemberToRevive.transform.Find("face").gameObject.SetActive(true);        
        }
        // render leadcrewmember borders
        GameObject.Find("GameController").GetComponent<CharacterBank>().updateLeadCrewmember(0);
    }

    /// <summary>
    /// levelNum is stored and the crewmembers are revived before the switch. Both therefore happen
    /// even for a number outside 1 to 10, which loads no scene and starts no music.
    /// </summary>
    public void loadLevel(int level){
        // set current level
        GameObject.Find("GameController").GetComponent<GameController>().levelNum = level;
        // save/load crewmembers
        loadCrewmembers();
        // SceneManager.LoadScene switches scenes at the end of the frame, so each music call runs
        // while the old scene is still loaded.
        switch(level){
            case 1:
            {
                SceneManager.LoadScene("Island");
                GameObject.Find("GameController").GetComponent<BackgroundMusic>().PlayBeachMusic();
                break;
            }
            case 2:
            {
                SceneManager.LoadScene("Jungle");
                GameObject.Find("GameController").GetComponent<BackgroundMusic>().PlayForestMusic();
                break;
            }
            case 3:
            {
                SceneManager.LoadScene("Jungle2");
                GameObject.Find("GameController").GetComponent<BackgroundMusic>().PlayForestMusic();
                break;
            }
            case 4:
            {
                SceneManager.LoadScene("Island2");
                GameObject.Find("GameController").GetComponent<BackgroundMusic>().PlayBeachMusic();
                break;
            }
            case 5:
            {
                SceneManager.LoadScene("Ship");
                GameObject.Find("GameController").GetComponent<BackgroundMusic>().PlayShipMusic();
                break;
            }
            case 6:
            {
                SceneManager.LoadScene("SpookyShores");
                GameObject.Find("GameController").GetComponent<BackgroundMusic>().PlaySpookyForestMusic();
                break;
            }
            case 7:
            {
                SceneManager.LoadScene("SpookyForest");
                GameObject.Find("GameController").GetComponent<BackgroundMusic>().PlaySpookyForestMusic();
                break;
            }
            case 8:
            {
                SceneManager.LoadScene("Cave");
                GameObject.Find("GameController").GetComponent<BackgroundMusic>().PlayCaveMusic();
                break;
            }
            case 9:
            {
                SceneManager.LoadScene("Cave2");
                GameObject.Find("GameController").GetComponent<BackgroundMusic>().PlayCaveMusic();
                break;
            }
            case 10:
            {
                SceneManager.LoadScene("FinalShip");
                GameObject.Find("GameController").GetComponent<BackgroundMusic>().PlayShipMusic();
                break;
            }
        }
    }
    /// <summary>
    /// There is no upper limit; the redraw checks only ten buttons, so any cl of 10 or more leaves
    /// all of them black.
    /// </summary>
    public void increaseCurrentLevel(){
        GameObject.Find("GameController").GetComponent<GameController>().cl += 1;
    }
}
