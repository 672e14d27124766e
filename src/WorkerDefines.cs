/// <summary>
/// Worker movement modes and worker nature kinds; Normal and Null are the zero defaults.
/// </summary>
public enum eWorkerMoveType
{
    Normal,
    Clean,
    Repair,
}

public enum eWorkerNatureType
{
    Null,
    Cleaner,
    ServiceMan,
    Moneygrubber,
    GlassHeart,
    SaltedFish,
    Timid,
    Sophisticate,
    SocialButterfly,
    MovieKing,
}
