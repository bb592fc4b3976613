/*
 * Forwards a mouse click on this object to ShopMenu's rum handler.
 */
using UnityEngine;

public class ClickedRum : MonoBehaviour
{
    public ShopMenu sm;
    void OnMouseDown() {
        sm.ClickRum();
    }
}
