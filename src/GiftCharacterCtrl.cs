/*
 * Shows a popup for a character gifted to the player, reading the gift ID from the saved profile,
 * and clears the pending gift flag both when shown and when closed. Equip also marks the character
 * as checked before closing.
 */
using Evvezo.Utils;
using TMPro;
using UnityEngine;

public class GiftCharacterCtrl : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI titleTMP;

    [SerializeField] Sprite[] iconCharacter;
    [SerializeField] UnityEngine.UI.Image avatarCharacter;

    [SerializeField] TextMeshProUGUI nameCharacterTMP;
    [SerializeField] TextMeshProUGUI starUnclockTMP;

    public void OnShow()
    {
        int characterID = Singleton<PlayerDataService>.Instance.GetPlayerData().IDCharacterGift;
        gameObject.SetActive(true);

        // characterID indexes both iconCharacter and the profile's characterUnlock list, so both
        // need an entry at that index.
        avatarCharacter.sprite = iconCharacter[characterID];
        nameCharacterTMP.text = Singleton<PlayerDataService>.instance.GetPlayerData().gameData.characterUnlock[characterID].Name.ToString();
        starUnclockTMP.text = "You have unlock new character";
        // Clearing and saving here means the saved flag is already false even if no button is
        // pressed afterwards.
        Singleton<PlayerDataService>.Instance.GetPlayerData().isGiftCharacter = false;
        Singleton<PlayerDataService>.Instance.SavePlayerData();
    }

    public void OnHide()
    {
        Singleton<PlayerDataService>.Instance.GetPlayerData().isGiftCharacter = false;
        Singleton<PlayerDataService>.Instance.SavePlayerData();
        gameObject.SetActive(false);
    }

    public void Equip()
    {
        // isCheck is set before OnHide so the save inside OnHide stores it; randomCharacter in
        // PlayerDataModel only picks characters with isCheck set.
        Singleton<PlayerDataService>.Instance.GetPlayerData().gameData.characterUnlock[Singleton<PlayerDataService>.Instance.GetPlayerData().IDCharacterGift].isCheck = true;
        OnHide();

    }

    public void OnBack()
    {
        OnHide();
    }
}
