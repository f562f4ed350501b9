using UnityEngine;

/// <summary>
/// Holds only a Size and an Offset; nothing here reads them.
/// </summary>
public class Pattern : MonoBehaviour
{

    public float Size;
    public float Offset;

}
