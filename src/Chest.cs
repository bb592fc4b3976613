/*
 * Opens the chest when a crewmember touches it and some crew inventory holds an item whose name is
 * key, in any letter case. The first key found is removed, the inventory display is redrawn, the
 * linked cannon is armed and a message is shown, which the FadeOut coroutine then fades away. The
 * alreadyClaimed flag limits all of this to one success per chest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Chest : MonoBehaviour
{
    bool keyFound = false;
    private float fadeOutTime = 2f;
    bool alreadyClaimed = false;
    public GameObject cannon;
    public Text textToShow;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.CompareTag("Crewmember") && !alreadyClaimed){
            // do a for loop of inventory to find the key
            int numCrewmembers = GameObject.Find("GameController").GetComponent<GameController>().numCrewmembers;
            // The !alreadyClaimed test stops the outer loop after the inner break, so only one key
            // is used even if several crewmembers carry one.
            for(int i = 0; i < numCrewmembers && !alreadyClaimed; i++){
                int inventorySize = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers[i].Inventory.Count;

                for(int j = 0; j < inventorySize; j++){
                    if(GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers[i].Inventory[j].Name.ToLower() == "key"){
                        // The loop breaks right after this removal, so the shifted indices and the
                        // now stale inventorySize are never read.
                        GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers[i].Inventory.RemoveAt(j);
                        GameObject.Find("GameController").GetComponent<Inventory>().renderInventory();
                        keyFound = true;
                        this.GetComponent<Animator>().SetBool("IsOpened", true);
                        cannon.GetComponent<Cannon>().setCanShoot(true);
                        textToShow.enabled = true;
                        StartCoroutine(FadeOut());
                        alreadyClaimed = true;

                        break;
                    }
                
                }
            }
        
        }
    }

    IEnumerator FadeOut()
    {
        // The text stays fully visible for fadeOutTime seconds, then its alpha falls linearly over
        // another fadeOutTime. With 2 seconds, at 3 seconds overall elapsedTime is 1 and alpha is
        // 0.5.
        yield return new WaitForSeconds(fadeOutTime);
        float elapsedTime = 0f;
        while (elapsedTime < fadeOutTime)
        {
            elapsedTime += Time.deltaTime;
            float alpha = Mathf.Lerp(1f, 0f, elapsedTime / fadeOutTime);
            textToShow.color = new Color(textToShow.color.r, textToShow.color.g, textToShow.color.b, alpha);
            yield return null;
        }
        // Disabled once alpha reaches zero, so the text is hidden even though its color stays
        // transparent.
        textToShow.enabled = false;
    }
}
