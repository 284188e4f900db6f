/*
 * Popup type that adds no members, so all its behaviour comes from LPCommonPopup.
 */
using UnityEngine;

public class PackageItemPopup : LPCommonPopup
{
}
