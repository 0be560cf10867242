/*
 * Shop popup with no behavior of its own beyond DGPopup.
 */
using UnityEngine;

public class ShopPopup : DGPopup
{
}
