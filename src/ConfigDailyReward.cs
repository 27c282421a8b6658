/*
 * Daily reward table. After loading, it indexes rows by their day column, so GetRewardByDay finds
 * a row by its day value.
 */
using FileHelpers;

public class ConfigDailyReward : GConfigDataTable<ConfigDailyRewardItem>
{
	public ConfigDailyReward() : base("ConfigDailyReward")
    {
    }

    protected override void OnDataLoaded()
    {
        RebuildIndexField<int>("day");
    }

    public ConfigDailyRewardItem GetRewardByDay(int day)
    {
        return FindRecordByIndex<int>("day", day);
    }
}
