/// <summary>
/// The three states a reward can be in; the names are lowercase.
/// </summary>
public enum RewardState
{
    open,
    locked,
    collected
}
