/*
 * Shows the bundled character offer: avatars from position 5 on fill the icons, and a purchase
 * through the IAP service unlocks those characters.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Evvezo.Utils;

public class CharacterItemBuy : MonoBehaviour {
    [SerializeField]private Image[] iconAvatar;
	[SerializeField]private TextMeshProUGUI buyTMP;
	[SerializeField]private Button buyBtn;
	[SerializeField]private Image imageBtnBuy;

	ItemInfo[] itemInfor;

	public void InitContent(Sprite[] avatar, ItemInfo itemInfo = null)
	{
		// Avatar i goes to icon i - 5; with 8 avatars, icons 0 to 2 receive avatars 5 to 7.
		for(int i=5;i<avatar.Length;i++)
		{
			iconAvatar[i-5].sprite = avatar[i];
		}

		buyTMP.text = Singleton<PlayerDataService>.instance.GetPlayerData().gameData.characterUnlock[5].Price.ToString();
	
	}

	void OnDestroy()
	{
	}


	public void OnBuyItem()
	{
		// After a failed purchase, the button stays grey until ResetBuy restores it.
		imageBtnBuy.color = Color.gray;

		IAPService.Instance.BuyItemWithProductID("com.evvezo.ttd.character", (isComplete) =>
		{
			if (isComplete)
			{
				CharacterLayerCtrl.Instance.UnlockCharacterByBuy();
				buyBtn.gameObject.SetActive(false);
			}
		});
	}

	public void ResetBuy()
	{
		imageBtnBuy.color = Color.white;
	}
}
