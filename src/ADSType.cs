/// <summary>
/// Enumerates two ad kinds, with RewardVideo fixed at 0 and Interstitial at 1.
/// </summary>
internal enum ADSType
{
    RewardVideo    = 0,
    Interstitial   = 1
}
