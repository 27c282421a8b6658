/*
 * Holds one instance of each config table and fills them when LoadAllConfig runs, each from one or
 * more data files via LoadDataConfig.
 */
using UnityEngine;
using FileHelpers;
using Evvezo.Utils;

public class ConfigManager : Singleton<ConfigManager>
{
    #region DataFields
    public ConfigString            configString;
    public ConfigIAPData           configIAPData;
    public ConfigUserLevel         configUserLevel;
    public ConfigDailyReward       configDailyReward;
    public ConfigRoadData          configRoadData;
    public ConfigSongData          configSongData;
    public ConfigBallData          configBallData;
    public ConfigChallengeData     configChallengeData;
    public ConfigGiftData          configGiftData;
    #endregion

    /// <summary>
    /// Loads every table from its data file in Resources; the song table from its two halves.
    /// </summary>
    public void LoadAllConfig()
    {
        LoadDataConfig(ref configString, GameConst.FILE_NAME_LOCAL_CONFIG_LOCALIZATION);
        LoadDataConfig(ref configIAPData, GameConst.FILE_NAME_LOCAL_CONFIG_IAP_DATA);
        LoadDataConfig(ref configUserLevel, GameConst.FILE_NAME_LOCAL_CONFIG_LEVEL);
        LoadDataConfig(ref configDailyReward, GameConst.FILE_NAME_LOCAL_CONFIG_DAILYREWARD);
        LoadDataConfig(ref configRoadData, "configroad");
        LoadDataConfig(ref configSongData, GameConst.FILE_NAME_LOCAL_CONFIG_SONGDATAA, GameConst.FILE_NAME_LOCAL_CONFIG_SONGDATAB);
        LoadDataConfig(ref configBallData, "configball");
        LoadDataConfig(ref configChallengeData, "configchallenge");
        LoadDataConfig(ref configGiftData, "configgift");
    }

    /// <summary>
    /// Builds and loads a table only when its field is null, so calling LoadAllConfig again keeps
    /// tables already loaded; setting a field to null makes the next call reload it. The ref
    /// parameter stores the new table in the caller's field, and the new() constraint allows
    /// constructing it.
    /// </summary>
    void LoadDataConfig<TConfigTable>(ref TConfigTable configTable, params string[] dataPaths) where TConfigTable : IConfigDataTable, new()
    {
        if (configTable == null)
        {
            configTable = new TConfigTable();
            configTable.BeginLoadAppend();
            // Paths load in the order given, between BeginLoadAppend and EndLoadAppend; this is
            // how the song table takes both of its files.
            foreach (var dataPath in dataPaths)
                configTable.LoadFromAssetPath(dataPath);
            configTable.EndLoadAppend();
        }
    }
}
