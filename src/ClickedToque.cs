/*
 * Forwards a mouse click to ShopMenu's toque handler, set in the Inspector.
 */
using UnityEngine;

public class ClickedToque : MonoBehaviour
{
    [SerializeField]
    private ShopMenu sm;
    void OnMouseDown() {
        sm.ClickToque();
    }
}
