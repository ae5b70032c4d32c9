using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Client.Events
{
    public class CourseSetEventArgs : GameEventArgs
    {
        readonly List<Sector> _course;

        /// <summary>Next hop first, destination last; empty when the course was cleared.</summary>
        public List<Sector> Course { get { return _course; } }

        public CourseSetEventArgs(IGameState state, List<Sector> course)
            : base(state)
        {
            _course = course;
        }
    }
}
