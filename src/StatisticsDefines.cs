/// <summary>
/// Enumerations for statistics rate kinds and for tracked counters such as ridership, income, game
/// results and ad clicks.
/// </summary>
public enum eStatisticsRateType
{
    Ridership,
    Income,
    Worker,
    MicroGame,
    Star,
}

public enum eStatisticsType
{
    Ridership,
    Income,
    MicroGameScore,
    MicroGameTimes,
    ClickAd_Director,
    ClickAd_Brainwash,
    ClickAd_Gang,
    ClickAd_HideTip,
    WorkerRepairClean,
    LostAndFoundSuccess,
}
