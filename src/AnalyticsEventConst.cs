/*
 * Defines the string names used as analytics event identifiers, grouped by area: ads, an
 * FBQ-prefixed series of funnel steps, gameplay, songs, death, purchases, login and
 * initialization. Every member is a public const string, so callers read them through the type
 * name, and the compiler copies each value into the calling code. A changed value only takes
 * effect in code that is recompiled against it.
 */
using UnityEngine;

/// <summary>
/// The class derives from MonoBehaviour yet holds no instance state or methods, so its constants
/// can be read without attaching it to any GameObject.
/// </summary>
public class AnalyticsEventConst : MonoBehaviour {

	//Interstitial
	public const string InterstitialAds = "Interstitial_Ads";
	
	//Reward Video
	public const string RewardVideoAds = "Reward_Video_Ads";

	//FBQ
	public const string FBQ_InitFiB = "FBQ_InitFiB";
	public const string FBQ_InGameFirstTime = "FBQ_InGameFirstTime";

	/// <summary>
	/// The numbered steps defined here are 2 through 11, 13 and 14, and each value matches its
	/// field name exactly.
	/// </summary>
	public const string FBQ_LG_Step2 = "FBQ_LG_Step2";
	public const string FBQ_LG_Step3 = "FBQ_LG_Step3";
	public const string FBQ_LG_Step4 = "FBQ_LG_Step4";
	public const string FBQ_LG_Step5 = "FBQ_LG_Step5";
	public const string FBQ_LG_Step6 = "FBQ_LG_Step6";
	public const string FBQ_LG_Step7 = "FBQ_LG_Step7";
	public const string FBQ_LG_Step8 = "FBQ_LG_Step8";
	public const string FBQ_LG_Step9 = "FBQ_LG_Step9";
	public const string FBQ_LG_Step10 = "FBQ_LG_Step10";
	public const string FBQ_LG_Step11 = "FBQ_LG_Step11";
	public const string FBQ_LG_Step13 = "FBQ_LG_Step13";
	public const string FBQ_LG_Step14 = "FBQ_LG_Step14";




	/// <summary>
	/// From here several values differ from their field names; for example, FBQ_ShowTutScreen
	/// yields "FBQ_ShowTut" and FBQ_LS_PrepareVideo yields "FBQ_LS_Prepare". Code that compares
	/// event names sees the string value, not the field name.
	/// </summary>
	public const string FBQ_ShowTutScreen = "FBQ_ShowTut";
	public const string FBQ_ClickTutStart = "FBQ_ClickTutStatrt";
	public const string FBQ_TutStart = "FBQ_TutStatrt";
	public const string FBQ_TutFinish = "FBQ_TutFinish";
	public const string FBQ_GoMainMenu = "FBQ_GoMainMenu";

	public const string FBQ_ClickPlay = "FBQ_ClickPlayBtn";
	public const string FBQ_ClickPlaySP = "FBQ_ClickPlaySP";

	public const string FBQ_LS_Start = "FBQ_LS_Start";
	public const string FBQ_LS_Midi = "FBQ_LS_Midi";
	public const string FBQ_LS_Theme = "FBQ_LS_Theme";
	public const string FBQ_LS_PrepareVideo = "FBQ_LS_Prepare";
	public const string FBQ_LS_FinishLoading = "FBQ_LS_FinishLoading";

	public const string FBQ_GP_Start = "FBQ_GP_Start";
	public const string FBQ_GP_FinishCountDown = "FBQ_GP_FinishCD";
	public const string FBQ_GP_FinishSongPlay = "FBQ_GP_FinishSongPlay";
	public const string FBQ_ShowResult = "FBQ_ShowResult";

	/// <summary>
	/// These "First" variants parallel the loading and gameplay events above but use distinct
	/// strings, so the two sets stay separate by value.
	/// </summary>
	public const string FBQ_LS_StartFirst = "FBQ_LS_StartFirst";
	public const string FBQ_GP_FinishCountDownFirst = "FBQ_GP_FinishCDFirst";
	public const string FBQ_GP_FinishSongFirst = "FBQ_GP_FinishSongFirst";


	public const string FBQ_LoginFB = "FBQ_LoginFB";
	public const string FBQ_LoginGG = "FBQ_LoginGG";



	//Control
	public const string Ball_Spin = "Ball_Spin";
	public const string DiamondPersObs = "DiamondPersObs";

	//Start Game
	public const string Game_Start = "Game_Start";
	public const string Loading_GP = "Loading_GP";
	public const string Loading_Tutorial = "Loading_Tutorial";
	public const string Tutorial_Obstacle = "Tutorial_Obstacle";
	public const string Tutorial_Diamond = "Tutorial_Diamond";
	public const string Tutorial_Stamina = "Tutorial_Stamina";
	public const string GP_Obstacle = "GP_Obstacle";
	public const string GP_Diamond = "GP_Diamond";
	
	
	//Play Song
	public const string Play_button = "Play_button";
	public const string Song_start = "Song_start";

	//Over game
	public const string Song_unlock = "Song_unlock";
	public const string Song_finish = "Song_finish";
	
	//Get Diamond
	public const string Song_purchase = "Song_purchase";
	
	//Endless
	public const string EndlessMode = "EndlessMode";
	
	//Levelup
	public const string Levelup_1 = "Levelup_1";
	
	//Login
	public const string Facebook_Login = "Facebook_Login";

	public const string LBAccess = "LBAccess";

	/// <summary>
	/// The Die_ events share the "Die" prefix but are four separate values, so an exact comparison
	/// against Die matches only the plain event.
	/// </summary>
	public const string Die = "Die";
	public const string Die_Continue = "Die_Continue";
	public const string Die_Skip = "Die_Skip";
	public const string Die_GetReward = "Die_GetReward";

	public const string Ball_Total = "Ball_Total";
	public const string Ball_Purchase = "Ball_Purchase";
	

	//Extra
	public const string Challenge_Reached = "Challenge_Reached";
	public const string LB_AvgScore = "LB_AvgScore";
	public const string LB_HighScore = "LB_HighScore";
	public const string DailyReward = "DailyReward";
	public const string FreeGift = "FreeGift";
	public const string RemoveAds = "RemoveAds";

	/// <summary>
	/// The values carry an extra underscore compared with the field names, giving "Buy_50_Lives"
	/// and "Buy_24h_Lives".
	/// </summary>
	public const string Buy50_Lives = "Buy_50_Lives";
	public const string Buy24h_Lives = "Buy_24h_Lives";

	public const string BuyCharacter = "BuyCharacter";
	public const string Unlock_Character = "Unlock_Character";

	/// <summary>
	/// The three Init_ values are distinct strings, one each for game, in-app purchase and gameplay
	/// initialization.
	/// </summary>
	public const string Init_Game = "Init_Game";
	public const string Init_IAP = "Init_IAP";
	public const string Init_GamePlay = "Init_GamePlay";

	//Common Events
	public const string Open_Scene = "Open_Scene";
	public const string End_Game = "End_Game";
	public const string AB_Testing = "AB_Testing";

	//Music Sequencer Events
	public const string Song1Steps  = "Song1Steps";

	//For Custom Song
	public const string Try_Song = "Try_Song";
	
}
