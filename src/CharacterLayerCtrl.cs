using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// The character layer on the HUD: one CharacterItem per character of the profile and the
/// character pack (CharacterItemBuy) while it is not bought. GameConst.CountCharacterChecked holds
/// the number of checked characters.
/// </summary>
public class CharacterLayerCtrl : MonoBehaviour
{
    public static CharacterLayerCtrl Instance;

    public GameObject layerRoot;
    public Transform content;
    public GameObject itemPrefab;
    public GameObject packPrefab;
    /// <summary>
    /// Avatar of each character, by index; the pack shows those from index 5.
    /// </summary>
    public Sprite[] avatars;

    private List<CharacterItem> items = new List<CharacterItem>();
    private CharacterItemBuy packItem;

    void Awake()
    {
        Instance = this;
    }

    public void OnShow()
    {
        List<ItemInfo> characters = GetCharacters();

        foreach (CharacterItem item in items)
        {
            Destroy(item.gameObject);
        }
        items.Clear();
        for (int i = 0; i < characters.Count; i++)
        {
            CharacterItem item = Instantiate(itemPrefab, content).GetComponent<CharacterItem>();
            item.InitContent(avatars[i], characters[i]);
            items.Add(item);
        }

        if (packItem == null)
        {
            packItem = Instantiate(packPrefab, content).GetComponent<CharacterItemBuy>();
            packItem.InitContent(avatars);
        }
        packItem.transform.SetSiblingIndex(content.childCount - 1);
        packItem.ResetBuy();
        packItem.gameObject.SetActive(!Singleton<PlayerDataService>.Instance.GetPlayerData().isBuyPackage);

        CountChecked(characters);
        layerRoot.SetActive(true);
    }

    /// <summary>
    /// Keeps the checks made on the layer.
    /// </summary>
    public void OnHide()
    {
        layerRoot.SetActive(false);
        Singleton<PlayerDataService>.Instance.SavePlayerData();
    }

    /// <summary>
    /// Called after the pack is bought: grants its characters and refreshes the items.
    /// </summary>
    public void UnlockCharacterByBuy()
    {
        Singleton<PlayerDataService>.Instance.ActiveCharacter();
        CountChecked(GetCharacters());
        foreach (CharacterItem item in items)
        {
            item.ResetInfo();
        }
    }

    /// <summary>
    /// The profile's characters, filled from mainGameConfigs.characterUnclock when empty, as
    /// PlayerDataService does.
    /// </summary>
    private List<ItemInfo> GetCharacters()
    {
        PlayerDataModel playerData = Singleton<PlayerDataService>.Instance.GetPlayerData();
        if (playerData.gameData.characterUnlock.Count == 0)
        {
            playerData.gameData.characterUnlock = SingletonMono<MainGameManager>.Instance.mainGameConfigs.characterUnclock.ConvertAll(item => JsonUtility.FromJson<ItemInfo>(JsonUtility.ToJson(item)));
        }
        return playerData.gameData.characterUnlock;
    }

    private void CountChecked(List<ItemInfo> characters)
    {
        int checkedCount = 0;
        foreach (ItemInfo character in characters)
        {
            if (character.isCheck)
            {
                checkedCount++;
            }
        }
        GameConst.CountCharacterChecked = checkedCount;
    }
}
