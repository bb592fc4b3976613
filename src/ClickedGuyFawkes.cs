/*
 * Forwards a mouse click to ShopMenu's Guy Fawkes mask handler, set in the Inspector.
 */
using UnityEngine;

public class ClickedGuyFawkes : MonoBehaviour
{
    [SerializeField]
    private ShopMenu sm;
    void OnMouseDown() {
        sm.ClickGuyFawkesMask();
    }
}
