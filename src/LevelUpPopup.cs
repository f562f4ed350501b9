/*
 * Writes SkinProgressManager's current skin level into the Level text when SetDatas is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpPopup : MonoBehaviour
{
    public Text Level;

    public void SetDatas()
    {
        Level.text = SkinProgressManager.instance.GetLevel().ToString();
    }
}
