using System.Text;
namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Base for client objects that are named by building their text into a StringBuilder.
    /// </summary>
    public abstract class NamedClientObject
    {
        readonly IGameState _state;

        int _lastChangeFlagId;
        /// <summary>Gets a value that changes every time a child is added, removed, or replaced.</summary>
        public int LastChangeFlagID { get { return _lastChangeFlagId; } }

        /// <summary>Gets the state that created this object.</summary>
        public IGameState State { get { return _state; } }

        public abstract void AppendName(StringBuilder sb, bool markup);
        /// <summary>
        /// Builds the plain name without markup each time it is read.
        /// </summary>
        public virtual string Name { get { var sb = new StringBuilder(200); AppendName(sb, false); return sb.ToString(); } }

        protected NamedClientObject(IGameState state)
        {
            _state = state;
        }

        /// <summary>
        /// Subclasses call this on each change so that watchers polling LastChangeFlagID notice it.
        /// </summary>
        protected void OnChanged()
        {
            _lastChangeFlagId++;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
