/*
 * Drives the game's UI panels: home, game over, tutorial fade, passive-reward popup, debug popup,
 * golden counter, target bar and the sliding skin list. Awake publishes the component through the
 * static instance so other managers can call it. Start caches the reward-button colors, restores
 * the golden counter from PlayerPrefs and applies the compact layout for most cohorts. Rewarded
 * buttons are greyed and disabled while no video is available, and a coroutine keeps re-checking
 * this while the passive popup is open. CanStartGame blocks a new game while the skin list or
 * passive popup is showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIManager: UIManagerBase
{
	/// <summary>
	/// Assigned in Awake; if several instances wake, the last one to do so is the one other classes
	/// reach.
	/// </summary>
	public static UIManager instance;

	[Header("Home")]
	public GameObject Home;
	public Text Gold;
	public Text Score;
	public GameObject PassiveGenerationPopup;
	public Text PassiveGenerationAmount;
	public GameObject DebugPopup;

	[Header("Game")]
	[Space]

	public GameObject HoleInOne;
	public Text       HoleInOneTxt;
	public Text HoleInOnePerfect;
	public Image      Gauje;
	private Color _perfectColor;

	//debug
	private int   _debugTapCount;
	/// <summary>
	/// Time.time at which the current 5-second debug tap window began; used with _debugTapCount by
	/// OpenDebugWindow.
	/// </summary>
	private float _debugTapStart;

	[Header("Tutorial")]
	[Space]

	public GameObject TutoGame;
	public Text       TutoText;
	public Image[]    TutoImages;

	[Header("Rewarded")]
	public GameObject RewardedVideoButton;
	public GameObject noAds;
	public GameObject RewardedPassiveButton;
	public Image      ButtonReward, ButtonRewardBorder, ButtonRewardGO, ButtonRewardGOBorder;
	public Button     PassiveRewardedButton, GameOverRewardedButton;
	/// <summary>
	/// Scene-authored button colors, cached so the grey state can be undone; the game-over buttons
	/// are restored to these same passive-button colors.
	/// </summary>
	private Color _buttonRewardColor, _buttonRewardBorderColor;

	/// <summary>
	/// True while the skin list is slid into view; read by ToggleSkinList and CanStartGame.
	/// </summary>
	private bool _skinOpened;

	public GameObject RewardedGoldenButton;
	public GoldenArrowCounter GoldenCounter;
	public RectTransform MenuContainer;
	public RectTransform GoldContainer;
	public TargetBar TargetBar;

	public GameObject      SkinList;
	public SkinList        SkinListScript;
	public Text            SkinCounter;
	public Text            SkinCounterDescription;
	public TextMeshProUGUI SkinButtonSign;
	public LevelUpPopup    LevelUp;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// Colors must be read here before any Show method greys the buttons, or the grey would be
		// cached as the original color.
		_perfectColor = HoleInOneTxt.color;

		_buttonRewardColor       = ButtonReward.color;
		_buttonRewardBorderColor = ButtonRewardBorder.color;

		RewardedGoldenButton.SetActive(false);

		HideGoldenCounter();

		// The golden counter comes back only when the stored "Golden" flag is 1, with its count
		// defaulting to 0.
		if (PlayerPrefs.GetInt("Golden", 0) == 1)
		{
			ShowGoldenCounter(PlayerPrefs.GetInt("GoldenCount", 0));
		}

		// Only the "SkinProgress" and "ArrowBonusSkins" cohorts keep the target bar; every other
		// cohort gets the layout set in HideTargetBar.
		if (VoodooSauce.GetPlayerCohort() != "SkinProgress" && VoodooSauce.GetPlayerCohort() != "ArrowBonusSkins")
		{
			HideTargetBar();
		}
	}

	public void ShowHome()
	{
		VoodooSauce.HideCrossPromo();
		SkinList.gameObject.SetActive(true);

		gameOver.SetActive(false);
		Home.gameObject.SetActive(true);
		TutoGame.gameObject.SetActive(false);

		// The golden button is only switched on here, never hidden, so it stays as it was while
		// golden mode is active.
		if (!GameManager.instance.IsInGoldenMode())
		{
			RewardedGoldenButton.SetActive(true);
		}
	}

	public void HideHome()
	{
		Home.gameObject.SetActive(false);
		TutoGame.gameObject.SetActive(true);

		// Restores full alpha, because FadeTuto's tweens leave the tutorial at zero alpha and it
		// would stay invisible on the next game.
		TutoText.color = TutoImages[1].color = TutoImages[0].color = Color.white;

		// FadeTuto runs 2 s later and fades over 1 s, so the tutorial is gone about 3 s after the
		// home screen hides.
		Invoke("FadeTuto", 2f);

		HideSkinList();
		SkinList.gameObject.SetActive(false);
	}

	public void ShowGameOver(int golds)
	{
		VoodooSauce.ShowCrossPromo(null);

		gameOver.SetActive(true);
		Home.gameObject.SetActive(false);

		// Without a video the button is disabled and greyed (fill 178/255, border 124/255);
		// otherwise the cached colors return.
		if (!VoodooSauce.IsRewardedVideoAvailable())
		{
			GameOverRewardedButton.interactable = false;
			ButtonRewardGO.color                = new Color(178f / 255f, 178f / 255f, 178f / 255f, 1);
			ButtonRewardGOBorder.color          = new Color(124f / 255f, 124f / 255f, 124f / 255f, 1);
		}
		else
		{
			GameOverRewardedButton.interactable = true;
			ButtonRewardGO.color                = _buttonRewardColor;
			ButtonRewardGOBorder.color          = _buttonRewardBorderColor;
		}

		textScoreGameOver.text = golds.ToString();
	}

	private void FadeTuto()
	{
		TutoText.DOFade(0f, 1f);
		TutoImages[0].DOFade(0f, 1f);
		TutoImages[1].DOFade(0f, 1f);
	}

	public void SetScore(int score)
	{
		Score.text = score.ToString();
	}

	public void SetGold(int nb)
	{
		Gold.text = nb.ToString();
		// Every gold update also refreshes UpgradeManager's buttons, so callers need not do it
		// separately.
		UpgradeManager.instance.MaJButtons();
	}

	public void ShowPassiveReward(int reward)
	{
		if (!VoodooSauce.IsRewardedVideoAvailable())
		{
			PassiveRewardedButton.interactable = false;
			ButtonReward.color                 = new Color(178f / 255f, 178f / 255f, 178f / 255f, 1);
			ButtonRewardBorder.color           = new Color(124f / 255f, 124f / 255f, 124f / 255f, 1);
		}
		else
		{
			PassiveRewardedButton.interactable = true;
			ButtonReward.color                 = _buttonRewardColor;
			ButtonRewardBorder.color           = _buttonRewardBorderColor;
		}

		PassiveGenerationPopup.SetActive(true);
		// Each call starts a separate polling chain, so repeated calls while the popup is open run
		// several in parallel.
		StartCoroutine(CheckForRewarded());
		PassiveGenerationAmount.text = reward.ToString();
	}

	/// <summary>
	/// Re-checks ad availability every 0.5 s by starting itself again while the popup is active.
	/// Hiding the popup stops the polling.
	/// </summary>
	private IEnumerator CheckForRewarded()
	{
		yield return new WaitForSeconds(0.5f);

		if (!VoodooSauce.IsRewardedVideoAvailable())
		{
			PassiveRewardedButton.interactable = false;
			ButtonReward.color                 = new Color(178f / 255f, 178f / 255f, 178f / 255f, 1);
			ButtonRewardBorder.color           = new Color(124f / 255f, 124f / 255f, 124f / 255f, 1);
		}
		else
		{
			PassiveRewardedButton.interactable = true;
			ButtonReward.color                 = _buttonRewardColor;
			ButtonRewardBorder.color           = _buttonRewardBorderColor;
		}

		if (PassiveGenerationPopup.activeInHierarchy)
		{
			StartCoroutine(CheckForRewarded());
		}
	}

	public void HidePassiveReward()
	{
		// StopAllCoroutines ends every coroutine on this component, including any pending 0.5 s
		// wait of the polling chain.
		StopAllCoroutines();
		PassiveGenerationPopup.SetActive(false);
	}

	public void OpenDebugWindow()
	{
		// Example: taps at t=100 through t=104 count 1 to 10 and the tenth opens the popup; a tap
		// at t=106 opens a new window with the count back at 1.
		if (_debugTapStart + 5f < Time.time)
		{
			_debugTapStart = Time.time;
			_debugTapCount = 0;
		}

		_debugTapCount++;

		if (_debugTapCount >= 10)
		{
			ShowDebug();
		}
	}

	public void ShowDebug()
	{
		DebugPopup.SetActive(true);
	}

	public void HideDebug()
	{
		DebugPopup.SetActive(false);
	}

	public void ShowHoleInOne(bool perfect, bool golden)
	{
	}

	public void SetGauje(float ratio)
	{
		// Image.fillAmount is clamped to 0..1, so ratios outside that range show as empty or full.
		Gauje.fillAmount = ratio;
	}

	public void ShowGoldenCounter(int nb)
	{
		GoldenCounter.gameObject.SetActive(true);
		GoldenCounter.SetCounter(nb);
	}

	public void HideGoldenCounter()
	{
		GoldenCounter.gameObject.SetActive(false);
	}

	public void SetScoreGauge()
	{
		TargetBar.SetScoreGauge();
	}

	public void HideTargetBar()
	{
		TargetBar.gameObject.SetActive(false);

		// With the bar gone, score and menu move to y = -28 and the gold container to (-75, -100),
		// and the skin list is enabled.
		Score.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(Score.gameObject.GetComponent<RectTransform>().anchoredPosition.x, -28);
		MenuContainer.anchoredPosition                                  = new Vector2(MenuContainer.anchoredPosition.x, -28);
		GoldContainer.anchoredPosition                                  = new Vector2(-75, -100);
		SkinList.SetActive(true);
	}

	public void ShowSkinList()
	{
		_skinOpened = true;
		RectTransform rt = SkinList.GetComponent<RectTransform>();
		// Slides down to y = -153 over 0.5 s; HideSkinList slides it back up to 117.1.
		rt.DOAnchorPos(new Vector2(0, -153), 0.5f);
		SkinCounter.text            = InventoryManager.instance.GetPlayerSkinList().Count + "/" + InventoryManager.instance.GetSkinList().Count;
		// Integer addition happens before the string join, so level 2 puts "3" in place of "{X}".
		SkinCounterDescription.text = SkinCounterDescription.text.Replace("{X}", SkinProgressManager.instance.GetLevel() + 1 + "");
	}

	public void HideSkinList()
	{
		_skinOpened = false;
		RectTransform rt = SkinList.GetComponent<RectTransform>();
		rt.DOAnchorPos(new Vector2(0, 117.1f), 0.5f);
	}

	public void ToggleSkinList()
	{
		if (_skinOpened)
		{
			HideSkinList();
			// The sign shows what the next tap will do: "-" while open, "+" while closed.
			SkinButtonSign.text = "+";
		}
		else
		{
			ShowSkinList();
			SkinButtonSign.text = "-";
		}
	}

	public bool CanStartGame()
	{
		if (_skinOpened)
		{
			return false;
		}

		if (PassiveGenerationPopup.activeInHierarchy)
		{
			return false;
		}

		return true;
	}

	public void ShowLevelUp()
	{
		LevelUp.gameObject.SetActive(true);
		// The popup is activated before SetDatas fills it.
		LevelUp.SetDatas();
	}
}
