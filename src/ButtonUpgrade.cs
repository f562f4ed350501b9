/*
 * Shows an upgrade's cost and level on a button. It greys the button out when the cost exceeds the
 * player's gold, and otherwise restores the colors set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonUpgrade : MonoBehaviour
{
    public Text Level;
    public Image ButtonImage;
    public Image ButtonImageBorder;
    public Text Amount;

    private int _level;

    public Color _buttonColor;
    public Color _buttonBorderColor;

    public void MaJDatas(int cost, int level)
    {
        Amount.text = cost.ToString();
        Level.text = level.ToString();

        // A cost equal to the current gold counts as affordable.
        if (cost > GameManager.instance.GetGolds())
        {
            ButtonImage.color = new Color(0.69803923f, 0.69803923f, 0.69803923f, 1f);
            ButtonImageBorder.color = new Color(0.48627450f, 0.48627450f, 0.48627450f, 1f);
        }
        else
        {
            ButtonImage.color = _buttonColor;
            ButtonImageBorder.color = _buttonBorderColor;
        }
    }

    private int GetUpgradeCost()
    {
        return UpgradeManager.instance.GetUpgradeCost(_level);
    }
}
