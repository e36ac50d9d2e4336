/*
 * The store screen's script on the main menu's "Scripts" object: Initialize shows the player's coin
 * total on the store panel, and TransitionIn brings the panel in.
 */
using UnityEngine;

public sealed class SCR_MainMenuScene : MonoBehaviour
{
	private UIPanel storePanel;
	private SpriteText coinsText;

	void Awake()
	{
		storePanel = GameObject.Find("Panel_Store").GetComponent<UIPanel>();
		coinsText = storePanel.transform.Find("Store_SpriteText_Coins").GetComponent<SpriteText>();
	}

	public void Initialize()
	{
		coinsText.Text = Singleton<StoreManager>.Instance.TotalCoins.ToString();
	}

	public void TransitionIn()
	{
		storePanel.BringIn();
	}
}
