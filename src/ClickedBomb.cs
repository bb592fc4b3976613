/*
 * Forwards a mouse click on this object to ShopMenu's bomb handler.
 */
using UnityEngine;

public class ClickedBomb : MonoBehaviour
{
    public ShopMenu sm;
    void OnMouseDown() {
        sm.ClickBomb();
    }
}
