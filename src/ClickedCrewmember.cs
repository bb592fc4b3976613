/*
 * Forwards a mouse click on this object to ShopMenu's crewmember handler.
 */
using UnityEngine;

public class ClickedCrewmember : MonoBehaviour
{
    public ShopMenu sm;
    void OnMouseDown() {
        sm.ClickCrewmember();
    }
}
