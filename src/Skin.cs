/*
 * Holds the stingAttach transform of a skin, set in the Inspector.
 */
using UnityEngine;

public class Skin : MonoBehaviour
{
    public Transform stingAttach;
}
