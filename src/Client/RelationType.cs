namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// How an entity or player stands towards the own player. NULL when either side is unknown.
    /// </summary>
    public enum RelationType
    {
        NULL,
        SELF,
        FRIEND,
        NEUTRAL,
        ENEMY
    }
}
