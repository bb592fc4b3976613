using System.Collections.Generic;
using UnityEngine;

public class UpdateLeadCrewmember : MonoBehaviour
{
    public bool settingsActive;
    public bool alreadyStartedGaming = false;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            string name = "";
            string trigger_name = "";
            if (Physics.Raycast(ray, out hit))
            {              
                trigger_name = hit.collider.gameObject.name.Substring(0, hit.collider.gameObject.name.Length - 1);
                string alt_trigger_name = hit.collider.gameObject.name.Substring(0, hit.collider.gameObject.name.Length - 2);

                if (trigger_name == "ship_inventory_slot" || alt_trigger_name == "ship_inventory_slot")
                {
                    string inventory_index = hit.collider.gameObject.name.Substring(19);
                    
                    GameObject.Find("cam").transform.Find("HUD").transform.Find("ship_inventory").GetComponent<ShipInventory>().selectFromShipInventory(int.Parse(inventory_index));

                    // loop through each crewmember and reload their item
                    int number_of_crewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
                    for (int i = 0; i < number_of_crewmembers; i++)
                    {
                        string index = i.ToString();
                        GameObject crewmember = GameObject.Find(index).gameObject;
                        crewmember.GetComponent<CharacterController>().direction = crewmember.transform.Find("body").GetComponent<Follow>().direction;
                        crewmember.transform.Find("item").transform.Find("image").GetComponent<Weapon>().passParentToWeapon(crewmember);
                    }

                }
                
                if (trigger_name == "level" || alt_trigger_name == "level")
                {
                    int current_level = GameObject.Find("GameController").GetComponent<GameController>().cl;
                    string input_level = hit.collider.gameObject.name.Substring(5);

                    if (int.Parse(input_level) <= current_level)
                    {
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("level_select").GetComponent<LevelSelect>().loadLevel(int.Parse(input_level));
                    }
                    else
                    {
                        Debug.Log("Cant click");
                    }
                }

                // update crewmember item inventory
                if (trigger_name == "ship_inv_head")
                {
                    string crewmember_index = hit.collider.gameObject.name.Substring(13);
                    GameObject.Find("cam").transform.Find("HUD").transform.Find("ship_inventory").GetComponent<ShipInventory>().selectedCrewmember = int.Parse(crewmember_index);

                    return;
                }

                if (trigger_name == "shipinv_crewmember_slot")
                {
                    string loc = hit.collider.gameObject.name.Substring(23);
                    GameObject.Find("cam").transform.Find("HUD").transform.Find("ship_inventory").GetComponent<ShipInventory>().selectFromCrewmemberInventory(int.Parse(loc));
                }

                if (GameObject.Find("GameController").GetComponent<Inventory>().canSwitchInventory == true)
                {
                    if (trigger_name == "head" && settingsActive == false)
                    {
                        name = hit.collider.gameObject.name.Substring(4);

                        // get new crewmember's collider
                        // check if the other crewmember's collider is touching it
                        int[] following_order = GameObject.Find("GameController").GetComponent<GameController>().followingOrder;
                        List<Character> crewmember_bank = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers;

                        GameObject.Find("GameController").GetComponent<GameController>().crewmemberAttackEnemyBank.Clear();
                        // bail on attacks for all crewmembers
                        for (int i = 0; i < crewmember_bank.Count; i++)
                        {
                            GameObject.Find(i.ToString()).transform.Find("body").GetComponent<Attack>().enabled = true;
                            GameObject.Find(i.ToString()).transform.Find("body").GetComponent<Attack>().Bail();
                            GameObject.Find(i.ToString()).transform.Find("body").GetComponent<Attack>().enabled = false;
                        }

                        for (int i = 0; i < following_order.Length - 1; i++)
                        {
                            GameObject new_lead = GameObject.Find(following_order[i+1].ToString());

                            CircleCollider2D old_collider = GameObject.Find(following_order[i].ToString()).transform.Find("body").GetComponent<CircleCollider2D>();
                            CircleCollider2D new_collider = GameObject.Find(following_order[i+1].ToString()).transform.Find("body").GetComponent<CircleCollider2D>();

                            GameObject.Find(following_order[i+1].ToString()).transform.Find("body").GetComponent<Follow>().checkIfColliding(old_collider, new_collider);

                            // remove temporary collider
                            GameObject.Find(following_order[i+1].ToString()).transform.Find("body").GetComponent<CircleCollider2D>().enabled = false;

                            // reload controls of crewmems in case they were changed
                            GameObject.Find(following_order[i+1].ToString()).GetComponent<CharacterController>().enabled = true;
                            GameObject.Find(following_order[i+1].ToString()).transform.Find("item").transform.Find("image").GetComponent<Weapon>().enabled = true;

                            // update the crewmember with their follow direction value
                            GameObject.Find(following_order[i+1].ToString()).GetComponent<CharacterController>().direction = GameObject.Find(following_order[i+1].ToString()).transform.Find("body").GetComponent<Follow>().direction;
                            GameObject.Find(following_order[i+1].ToString()).transform.Find("item").transform.Find("image").GetComponent<Weapon>().passParentToWeapon(GameObject.Find(following_order[i+1].ToString()));

                            GameObject.Find(following_order[i+1].ToString()).GetComponent<CharacterController>().enabled = false;
                            // update as not attacking
                            GameObject.Find(following_order[i+1].ToString()).transform.Find("body").GetComponent<Follow>().attacking = false;

                            GameObject.Find(following_order[i+1].ToString()).transform.Find("body").GetComponent<Attack>().enabled = false;

                            // turn new collider back on
                            GameObject.Find(following_order[i+1].ToString()).transform.Find("body").GetComponent<CircleCollider2D>().enabled = true;
                        }

                        // update lead crewmember
                        GameObject.Find("GameController").GetComponent<CharacterBank>().updateLeadCrewmember(int.Parse(name));

                        // update current crewmember
                        GameObject.Find("GameController").GetComponent<Inventory>().currentCrewmember = int.Parse(name);
                        GameObject.Find("GameController").gameObject.GetComponent<GameController>().updateFollowingOrder();
                    } else if (trigger_name == "inventory" && settingsActive == false)
                    {
                        name = hit.collider.gameObject.name.Substring(9);
                        GameObject.Find("GameController").GetComponent<Inventory>().updateCurrentCrewmemberByClick(int.Parse(name));
                    } else if (trigger_name == "settings")
                    {
                        // open settings menu
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("Settings_Menu").gameObject.SetActive(true);
                        settingsActive = true;
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("Settings_Menu").gameObject.GetComponent<SettingsMenu>().updateControlTextVisibility(settingsActive);
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("grayscale_overlay").gameObject.SetActive(true);
                        int num_crewmembs_settings = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers.Count;
                        for (int i = 0; i < num_crewmembs_settings; i++)
                        {
                            string index = i.ToString();
                            GameObject.Find(index).GetComponent<CharacterController>().enabled = false;
                            GameObject.Find(index).transform.Find("item").gameObject.SetActive(false);
                            GameObject.Find(index).transform.Find("face").gameObject.SetActive(false);
                            GameObject.Find(index).transform.Find("head").gameObject.SetActive(false);
                            GameObject.Find(index).transform.Find("hat").gameObject.SetActive(false);
                            GameObject.Find(index).transform.Find("body").gameObject.SetActive(false);
                            GameObject.Find("GameController").GetComponent<Inventory>().enabled = false;
                        }
                    } else if (trigger_name == "menu_exit")
                    {
                        // close settings menu
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("Settings_Menu").gameObject.SetActive(false);
                        settingsActive = false;
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("Settings_Menu").gameObject.GetComponent<SettingsMenu>().updateControlTextVisibility(settingsActive);
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("grayscale_overlay").gameObject.SetActive(false);
                        int num_crewmembs_settings = GameObject.Find("GameController").GetComponent<GameController>().numCrewmembers;
                        for (int i = 0; i < num_crewmembs_settings; i++)
                        {
                            string index = i.ToString();
                            int lead_index_settings = GameObject.Find("GameController").GetComponent<GameController>().currentCrewmember;
                            if (GameObject.Find("GameController").GetComponent<CharacterBank>().getCrewmember(i).Alive)
                            {
                                if (lead_index_settings == i)
                                {
                                    GameObject.Find(index).GetComponent<CharacterController>().enabled = true;
                                }
                                GameObject.Find(index).transform.Find("item").gameObject.SetActive(true);
                                GameObject.Find(index).transform.Find("face").gameObject.SetActive(true);
                                GameObject.Find(index).transform.Find("head").gameObject.SetActive(true);
                                GameObject.Find(index).transform.Find("hat").gameObject.SetActive(true);
                                GameObject.Find(index).transform.Find("body").gameObject.SetActive(true);
                            }
                            GameObject.Find("GameController").GetComponent<Inventory>().enabled = true;
                            GameObject.Find(index).GetComponent<CharacterController>().reloadControls();
                            GameObject.Find(index).transform.Find("item").transform.Find("image").GetComponent<Weapon>().reloadControls();
                        }

                    }

                    if (settingsActive == true && trigger_name != "sfx_collider" && trigger_name.Length >= 16)
                    {
                        string control = trigger_name.Substring(16);
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("Settings_Menu").gameObject.GetComponent<SettingsMenu>().updateControl(control);
                    }

                    if (trigger_name == "sfx_collider")
                    {
                        GameObject.Find("cam").transform.Find("HUD").transform.Find("Settings_Menu").gameObject.GetComponent<SettingsMenu>().changeSFX();
                    }

                    GameObject.Find("GameController").GetComponent<Inventory>().renderInventory();
                }

                if (trigger_name == "main_menu_btn")
                {
                    Debug.Log("clicked main menu btn exit");
                    #if UNITY_EDITOR
                    UnityEditor.EditorApplication.isPlaying = false;
                    #else
                        Application.Quit();
                    #endif
                }
            }
        }

        if (Input.GetMouseButtonDown(1))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            string name = "";
            if (Physics.Raycast(ray, out hit))
            {              
                string trigger_name = hit.collider.gameObject.name.Substring(0, hit.collider.gameObject.name.Length - 1);
                int lead_index = GameObject.Find("GameController").GetComponent<Inventory>().currentCrewmember;
                if (trigger_name == "inventory" && settingsActive == false)
                {
                    name = hit.collider.gameObject.name.Substring(9);
                    GameObject.Find("GameController").GetComponent<Inventory>().dropItem(lead_index, int.Parse(name));
                } 

            }
        }
    }
}
