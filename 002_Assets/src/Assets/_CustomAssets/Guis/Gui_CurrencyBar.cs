/*
 * Shows the current profile's coin and diamond balances each frame with thousands separators. When
 * the coin balance rises, it flies one coin sprite from a registered source object to the coin
 * label.
 */
using UnityEngine;

public class Gui_CurrencyBar : Gui
{
	public UILabel coinsLabel;
	public UILabel diamondsLabel;
	public GameObject coinTemplate;
	public float coinFlightTime = 0.5f;

	private ulong shownCoins;
	private GameObject coinSource;

	public void SetCoinSource(GameObject source)
	{
		coinSource = source;
	}

	protected override void localUpdate()
	{
		if(myProfileManager.currentProfile == null)
		{
			return;
		}

		ulong coins = myProfileManager.currentProfile.NCurrency;
		// One flight per SetCoinSource call, since the source is cleared after spawning;
		// shownCoins tracks the last seen value, so decreases never animate.
		if(coins > shownCoins && coinSource != null)
		{
			GameObject coin = NGUITools.AddChild(gameObject, coinTemplate);
			coin.transform.position = coinSource.transform.position;
			TweenPosition.Begin(coin, coinFlightTime, coinsLabel.transform.localPosition);
			Destroy(coin, coinFlightTime);
			coinSource = null;
		}
		shownCoins = coins;

		coinsLabel.text = coins.ToString("#,##0");
		diamondsLabel.text = myProfileManager.currentProfile.PCurrency.ToString("#,##0");
	}
}
