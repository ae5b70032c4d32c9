namespace TheInfiniteBlack.Library.Client.Events
{
    /// <summary>
    /// A sound to play at the given playback rate after the given delay in seconds.
    /// </summary>
    public class EventSoundEffect
    {
        readonly SoundEffectType _sound;
        readonly float _rate;
        readonly float _delay;

        public SoundEffectType Sound { get { return _sound; } }
        public float Rate { get { return _rate; } }
        public float Delay { get { return _delay; } }

        public EventSoundEffect(SoundEffectType sound, float rate, float delay)
        {
            _sound = sound;
            _rate = rate;
            _delay = delay;
        }
    }
}
