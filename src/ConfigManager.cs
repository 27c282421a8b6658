using UnityEngine;
using FileHelpers;
using Evvezo.Utils;

/// <summary>
/// Holds one instance of each config table.
/// </summary>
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
    /// Loads a table only once; each path is appended in order into the same table between
    /// BeginLoadAppend and EndLoadAppend.
    /// </summary>
    void LoadDataConfig<TConfigTable>(ref TConfigTable configTable, params string[] dataPaths) where TConfigTable : IConfigDataTable, new()
    {
        if (configTable == null)
        {
            configTable = new TConfigTable();
            configTable.BeginLoadAppend();
            foreach (var dataPath in dataPaths)
                configTable.LoadFromAssetPath(dataPath);
            configTable.EndLoadAppend();
        }
    }
}
