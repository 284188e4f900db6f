/*
 * Empty MonoBehaviour that only makes the type attachable as a component.
 */
using UnityEngine;

public class PackageItem : MonoBehaviour
{
}
