/*
 * Forwards a mouse click on this object to ShopMenu's ship inventory handler.
 */
using UnityEngine;

public class ClickedBuyShipInventory : MonoBehaviour
{
    public ShopMenu sm;
    void OnMouseDown() {
        sm.ClickBuyShipInventory();
    }
}
