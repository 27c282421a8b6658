/*
 * Sorts the product IDs from the IAP table into consumable, non-consumable and subscription lists,
 * keeping file order. Each row's type is compared with the PRODUCT_TYPE values.
 */
using FileHelpers;
using System.Collections.Generic;
using UnityEngine;

public class ConfigIAPData : GConfigDataTable<ConfigIAPItem>
{
    /// <summary>
    /// These lists only grow, so an ID listed twice in the file appears twice.
    /// </summary>
    public List<string>     consumableProductIDs    = new List<string>();
    public List<string>     nonConsumableProductIDs = new List<string>();
    public List<string>     subscriptionProductIDs  = new List<string>();

    public ConfigIAPData() : base("ConfigIAPData") { }

    protected override void OnDataLoaded()
    {
		int amount = records.Count;
		for (int i = 0; i < amount; ++i)
		{
			switch (records[i].type)
			{
				case (int)PRODUCT_TYPE.CONSUMABLE:
					consumableProductIDs.Add(records[i].productID);
					break;
				
				case (int)PRODUCT_TYPE.NON_CONSUMABLE:
					nonConsumableProductIDs.Add(records[i].productID);
					break;

				case (int)PRODUCT_TYPE.SUBSCRIPTION:
					subscriptionProductIDs.Add(records[i].productID);
					break;
				// Rows with any other type are logged and left out of all three lists.
				default:
					Debug.LogError("CAN NOT DEFINE TYPE IAP OF PRODUCT ID " + records[i].productID);
					break;
			}
		}
    }
}
