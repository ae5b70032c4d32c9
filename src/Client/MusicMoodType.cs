/*
 * Named music moods: Login, Explore and Invasion.
 */
namespace TheInfiniteBlack.Library.Client
{
    public enum MusicMoodType
    {
        Login,
        Explore,
        Invasion
    }
}
