/*
 * Prepares a level once at startup: shows the camera and health HUD, gives every crewmember with
 * an empty inventory a default sword, links each crewmember object to its weapon and speed, and
 * places all crewmembers at the spawner. Crewmember objects are found by their index as a name,
 * "0", "1" and so on, counted from the CharacterBank list. On the PirateIsland scene it also marks
 * defeated bosses on the level select and starts the background music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CrewmemberSpawn : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // turn on camera/hud
        GameObject.Find("cam").GetComponent<Camera>().enabled = true;
        GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").gameObject.SetActive(true);

        // add sword to any crewmember that doesn't have item
        int numCrewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
        // This loop runs before the weapon links below, so each crewmember already holds an item
        // when its weapon is set up.
        for (int i = 0; i < numCrewmembers; i++) {
            if (GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(i).Inventory.Count == 0) {
                GameObject.Find("GameController").GetComponent<Inventory>().collectItem(i, new Item("melee", "pirate_sword", 5f, 0.45f, false, 0, 1.5f, 1f, 55.701f, -1f, new int[1]));
            }
        }

        // pass parent GameObject to weapon
        for (int i = 0; i < numCrewmembers; i++) {
            // Finds the weapon on the image child under item and hands it the crewmember object.
            GameObject.Find("" + i).transform.Find("item").transform.Find("image").GetComponent<Weapon>().passParentToWeapon(GameObject.Find("" + i));
            // Speed comes from CharacterBank for each index, overwriting whatever the scene object
            // had.
            GameObject.Find("" + i).GetComponent<CharacterController>().moveSpeed = GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmemberSpeed(i);
        }

        // spawn crewmember
        Vector3 spawnPosition = GameObject.Find("crewmemberSpawner").transform.localPosition;
        for (int i = 0; i < numCrewmembers; i++) {
            GameObject.Find("" + i).transform.position = spawnPosition;
        }

        // pirate scene islands
        if (SceneManager.GetActiveScene().name == "PirateIsland") {
            // Marks each level below cl that has a case: with cl at 5, i runs 1 to 4 and shows
            // oysterDead, tikiDead and crabDead; levels 2, 7 and 9 have no marker.
            for (int i = 1; i < GameObject.Find("GameController").GetComponent<GameController>().cl; i++) {
                switch(i) {
                    case 1:
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").transform.Find("oysterDead").gameObject.SetActive(true);
                        break;
                    case 3:
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").transform.Find("tikiDead").gameObject.SetActive(true);
                        break;
                    case 4:
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").transform.Find("crabDead").gameObject.SetActive(true);
                        break;
                    case 5:
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").transform.Find("nofaceDead").gameObject.SetActive(true);
                        break;
                    case 6:
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").transform.Find("whaleDead").gameObject.SetActive(true);
                        break;
                    case 8:
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").transform.Find("spiderDead").gameObject.SetActive(true);
                        break;
                    case 10:
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").transform.Find("rainbowbeardDead").gameObject.SetActive(true);
                        break;
                }
            }

            //background music
            GameObject.Find("GameController").GetComponent<BackgroundMusic>().PlayBackground();
        }
    }
}
