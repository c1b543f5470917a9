/// <summary>
/// Kinds of things a player holds: gold, stats, experience and three colours of key.
/// </summary>
public enum Items
{
    Gold,
    Attack,
    Defence,
    Health,
    Experience,
    GreenKey,
    BlueKey,
    SilverKey
}
