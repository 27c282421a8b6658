/*
 * Holds scene names as compile-time string constants, so code referring to a scene can share one
 * spelling instead of repeating literals.
 */
using UnityEngine;

public class SceneNameConst
{
    public const string INIT_SCENE = "InitializeScene";
    public const string PLAY_SCENE = "PlayScene";
    public const string SELECT_BALL_SCENE = "SelectBallScene";
    public const string SELECT_ROAD_SCENE = "SelectRoadScene";
    public const string SELECT_SONG_SCENE = "SelectSongScene";
    public const string SETTING_SCENE = "SettingScene";
    public const string SHOP_SCENE = "ShopScene";
}
