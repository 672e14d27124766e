/// <summary>
/// Enumerations for area kinds, cost currencies, device fault and effect kinds, and property kinds,
/// each numbered from zero.
/// </summary>
public enum eAreaType
{
    Null,
    Wash,
    SPA,
    Game,
    Dining,
    Hall,
    Office,
}

public enum eCostType
{
    Coin,
    Diamond,
}

public enum eDeviceBrokenType
{
    Dirty,
    Broken,
}

public enum eDeviceEffectType
{
    Income,
    ServiceSpeed,
}

public enum ePropertyType
{
    addIncome,
    minusTime,
    addPerson,
    maintainerSpeed,
    Ridership,
    timeAdd,
}
