/*
 * Drives one character entry in the selection list. InitContent binds a record and avatar,
 * ToggleCheckItem flips the record's selection while keeping a shared count in GameConst, and
 * ResetInfo repaints the avatar, tick and star label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class CharacterItem : MonoBehaviour
{
    [SerializeField]private Image iconAvatar;
	[SerializeField]private TextMeshProUGUI nameTMP;
	[SerializeField]private TextMeshProUGUI buyTMP;
	[SerializeField]private TextMeshProUGUI starTMP;
	[SerializeField]private Button buyBtn;
	[SerializeField]private Image imageBtnBuy;
	public Image imgTick;

	public CharacterStatus eCharacterStatus = CharacterStatus.UnCheck;
	private int idCharacter;
	public ItemInfo itemInfor;

  	public enum CharacterStatus
    {
        UnCheck,
        Check
    }

	public void InitContent(Sprite avatar, ItemInfo itemInfo = null)
	{
		itemInfor = itemInfo;
		idCharacter = itemInfor.Id;
		iconAvatar.sprite = avatar;
		nameTMP.text = itemInfor.Name.ToString();
		gameObject.name = itemInfor.Id.ToString() + "_" + itemInfor.Name;
		ResetInfo();
	}

	void OnDestroy()
	{
	}


	public void OnBuyItem()
	{
	}

	/// <summary>
	/// Locked items ignore the toggle. A checked item is unchecked only while more than one
	/// character is checked, so at least one stays selected; with the count at 1, it stays checked
	/// and the count is unchanged.
	/// </summary>
	public void ToggleCheckItem()
	{
		if(!itemInfor.isUnlock)
		{
			return;
		}

		if(itemInfor.isCheck)
		{
			if(GameConst.CountCharacterChecked > 1)
			{
				itemInfor.isCheck = false;
				GameConst.CountCharacterChecked--;
			}
			else
			{
				itemInfor.isCheck = true;
			}
		}
		else
		{
			itemInfor.isCheck = true;
			GameConst.CountCharacterChecked++;
		}
		ResetInfo();
	}

	public void ResetInfo()
	{
		if(itemInfor.isUnlock)
		{
			iconAvatar.color = Color.white;
			if(itemInfor.isCheck)
			{
				imgTick.color = Color.white;
			}else
			{
				imgTick.color = Color.clear;
			}
		}else
		{
			iconAvatar.color = new Color(0,0,0,0.4f);
			imgTick.color = Color.clear;
		}

		// The star label stays empty for unlocked items and for type 0 items needing no stars.
		// Locked type 0 items show the localized text with Star, and other types show the premium
		// text.
		if(itemInfor.isUnlock || (itemInfor.Star == 0 && itemInfor.Type == 0))
		{
			starTMP.text = string.Empty;
		}
		else
		{
			if (itemInfor.Type == 0)
			{
				starTMP.text = string.Format(CyraraLocalization.Instance.GetString(6002, false), itemInfor.Star);
			}
			else
			{
				starTMP.text = "Unlock by Premium Package";
			}
		}
	}

	public void OnClicked(){
	}
}
