using UnityEngine;

/// <summary>
/// A track section: LevelManager chains sections by their Size and Offset.
/// </summary>
public class Pattern : MonoBehaviour
{

    public float Size;
    public float Offset;

}
