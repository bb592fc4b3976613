/*
 * Forwards a mouse click on this object to ShopMenu's exit handler.
 */
using UnityEngine;

public class ClickedExit : MonoBehaviour
{
    public ShopMenu sm;
    void OnMouseDown() {
        sm.ClickExit();
    }
}
