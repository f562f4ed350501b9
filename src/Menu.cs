using CnControls;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    //Une icone qui sera afficher pendant la rotation du boton
    public Image[] Icons;

    //Background qui sera afficher pendant la rotation du boton
    public Image[] Backgrounds;

    //Content of the menu (Music, Vibration,...)
    public GameObject SettingContent;

    //Setting Icon
    public GameObject SettingIcon;

    //Indicate if the menu is opened
    private bool _isOpened;


    void Start()
    {
        //On cache le contenu
        SettingContent.SetActive(false);

        //On cache nos icones
        foreach (var icon in Icons)
        {
            // A zero-duration fade hides the icons on the first frame, so they never flash at full
            // alpha before the menu is opened.
            icon.DOFade(0, 0);
        }

        //On render invisible nos background
        foreach (var background in Backgrounds)
        {
            // The backgrounds fade out over half a second instead of at once, unlike the icons
            // above.
            background.DOFade(0, 0.50f);
        }
    }


    /// <summary>
    /// Déclanche l'affichage du menu
    /// </summary>
    public void TriggerMenu()
    {
        // A toggle: each call flips between the two states, so two quick taps open and then close
        // again.
        if (_isOpened)
            HideMenu();
        else
            DeployMenu();
    }


    /// <summary>
    /// Déploie le menu
    /// </summary>
    private void DeployMenu()
    {
        //On affiche le contenu
        SettingContent.SetActive(true);

        //On tourne notre menu
        SettingIcon.transform.DORotate(new Vector3(0, 0, -90), 0.25f);

        //on fait apparaitre nos icons
        foreach (var icon in Icons)
        {
            icon.DOFade(1, 0.50f);
        }

        //on d'masque nos background
        foreach (var background in Backgrounds)
        {
            // Backgrounds stop at partial alpha rather than 1, so they only tint what lies behind
            // them.
            background.DOFade(0.196f, 0.50f);
        }

        _isOpened = true;

    }

    /// <summary>
    /// Cache le menu
    /// </summary>
    private void HideMenu()
    {
        //On tourne notre menu
        SettingIcon.transform.DORotate(new Vector3(0, 0, 0), 0.25f);

        //on fait disparaitre nos icons
        foreach (var icon in Icons)
        {
            icon.DOFade(0, 0.50f);
        }

        //on masque nos background
        foreach (var background in Backgrounds)
        {
            background.DOFade(0, 0.50f);
        }

        //On lance l'invoke pour cacher notre menu après
        Invoke("DelayedHide", 0.50f);

        // The flag flips at once, while the content is only deactivated when DelayedHide runs half
        // a second later, and only if the menu has not been reopened by then.
        _isOpened = false;
    }

    /// <summary>
    /// After a certain delay, if the user hasn't reopened the menu, we want to hide it
    /// </summary>
    private void DelayedHide()
    {
        //On cache le contenu
        if (!_isOpened)
            SettingContent.SetActive(false);
    }

}
