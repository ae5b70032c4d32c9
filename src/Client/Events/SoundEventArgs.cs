/*
 * Event data wrapping one EventSoundEffect, which holds the sound, playback rate and delay.
 */
namespace TheInfiniteBlack.Library.Client.Events
{
    public class SoundEventArgs : GameEventArgs
    {
        readonly EventSoundEffect _sound;

        public EventSoundEffect Sound { get { return _sound; } }

        public SoundEventArgs(IGameState state, EventSoundEffect sound)
            : base(state)
        {
            _sound = sound;
        }
    }
}
