/// <summary>
/// Menu screens; each name is the name of the screen prefab MainGameManager.OpeneScene opens.
/// </summary>
public enum SCENE_NAME
{
    InitializeScene,
    SelectSongScene,
    SettingScene,
    ShopScene,
    PlayScene
}
