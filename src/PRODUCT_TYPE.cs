/// <summary>
/// Store product kind; the int value is the type column of the IAP config.
/// </summary>
public enum PRODUCT_TYPE
{
    CONSUMABLE = 0,
    NON_CONSUMABLE = 1,
    SUBSCRIPTION = 2
}
