/*
 * An item-use popup with no behavior beyond UsingItemPopup's non-modal, escape-ignoring setup.
 */
using UnityEngine;

public class UsingHammerPopup : UsingItemPopup
{
}
