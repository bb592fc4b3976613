/*
 * When any 2D collider enters this trigger, moves every crewmember object, found by its index as
 * its name, to teleportTo's position, and does nothing when no target is set.
 */
using UnityEngine;

public class DropTeleporter : MonoBehaviour
{
    public GameObject teleportTo;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (teleportTo != null)
        {
            var crewmembers = GameObject.Find("GameController").GetComponent<CharacterBank>().crewmembers;
            int charCount = crewmembers.Count;

            var destination = teleportTo.transform.position;
            for (int i = 0; i < charCount; i += 1)
            {
                GameObject.Find(i.ToString()).transform.position = destination;
            }

            // Runs unless exactly one crewmember exists, and then calls Bail on the body of the
            // object named "0".
            if(charCount != 1)
            {
                GameObject.Find("0").transform.Find("body").GetComponent<Attack>().Bail();
            }
        }
    }
}
