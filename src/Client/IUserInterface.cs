using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Implemented by the host; everything the player should see arrives through Show.
    /// </summary>
    public interface IUserInterface
    {
        void Show(GameEventArgs e);
    }
}
