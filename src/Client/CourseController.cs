/*
 * Keeps the local ship's planned route as a list of sectors. On each OnUpdate it drops steps that
 * no longer connect and pauses on an empty route; otherwise it sends one move toward the first
 * sector once the move cooldown has ended. Set, Reset, Pause and Resume change the route or its
 * running state and report each change to the UI. LastChangeFlagID rises with every route change
 * so views can tell when to redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Network.Requests;

namespace TheInfiniteBlack.Library.Client {

    public class CourseController {
        private readonly IGameState _state;
        private int _lastChangeFlagId;
        /// <summary>
        /// The first element is the next hop and the last is the destination.
        /// </summary>
        private List<Sector> _values = new List<Sector>();
        private bool _paused;

        public int LastChangeFlagID { get { return _lastChangeFlagId; } }
        public int Count { get { return _values.Count; } }
        public IEnumerable<Sector> Values { get { return _values; } }
        public Sector Destination { get { return _values.LastOrDefault(); } }
        public Sector Next { get { return _values.FirstOrDefault(); } }
        public bool Paused { get { return _paused; } }

        public CourseController(IGameState state) {
            _state = state;
        }

        public bool IsInCourse(Sector sector) {
            return _values.Contains(sector);
        }

        protected internal void OnUpdate() {
            Ship ship = _state.MyShip;
            Sector prev = _state.MyLoc;
            Sector current = prev;
            List<Sector> trimmed = null;
            // Not located yet, as after a reconnect until the login's sector arrives.
            if (prev == null) return;

            // Walks the route from the current sector, keeping each sector only if it borders the
            // last kept one. For example, from S with route A, B, C, where S–A and A–C connect but
            // A–B does not, B is dropped and the course becomes A, C.
            foreach (Sector sector in _values) {
                if (!current.IsConnected(sector)) {
                    if (trimmed == null)
                        trimmed = new List<Sector>(_values);
                    trimmed.Remove(sector);
                } else {
                    current = sector;
                }
            }
            if (trimmed != null) {
                Set(trimmed);
                // A trimmed route is published but not moved along in the same update.
                return;
            }

            if (_values.Count == 0) {
                Pause();
                return;
            }
            // Moves go out only while resumed and after the cooldown set by the previous move has
            // run out.
            if (_paused || !_state.MoveCooldown.IsFinished) return;

            Sector next = _values[0];
            Direction direction = prev.GetDirection(next);
            // None means the first hop does not border the current sector, so the whole route is
            // abandoned.
            if (direction == Direction.None) {
                Reset();
                return;
            }
            int cooldown = ship.MoveSpeedMS;
            // An owned, unsuspended hyperdrive halves the wait, so a ship with 1200 ms move speed
            // waits 600 ms.
            if (_state.Buyables.HyperDrive > 0 && !_state.Buyables.SuspendHyperDrive) cooldown /= 2;
            _state.MoveCooldown.Set(cooldown);
            _state.Net.Send(RequestMove.Create(direction));
        }

        public void Set(Sector target) {
            Sector start = _state.MyLoc;
            if (start != null && target != null) Set(_state.Map.GetPath(start, target));
            else Reset();
            // The click sound plays whether or not a path was found.
            _state.Play(SoundEffectType.ui_button, 0.9f);
        }

        public void Set(int x, int y) {
            Sector start = _state.MyLoc;
            if (start != null) {
                // x and y arrive one-based and are shifted to zero-based map coordinates in the
                // current rift, so (1, 1) asks for sector (0, 0).
                Sector target = _state.Map.Get(start.Rift, x - 1, y - 1);
                Set(target);
            } else Reset();
        }

        public void Reset() {
            // An already empty route is left alone, so no change event or pause follows.
            if (_values.Count > 0)
                Set(new List<Sector>());
        }

        public void Pause() {
            // Repeated calls raise no second event or sound.
            if (_paused) return;
            _paused = true;
            _state.UI.Show(new MovementStatusChangedEventArgs(_state, false));
            _state.Play(SoundEffectType.ui_dialog_collapse, 1.15f);
        }

        public void Resume() {
            // There is nothing to resume without a route, so this falls back to pausing.
            if (_values.Count == 0) {
                Pause();
                return;
            }
            _paused = false;
            _state.UI.Show(new MovementStatusChangedEventArgs(_state, true));
            _state.Play(SoundEffectType.ui_dialog_expand, 1.15f);
        }

        private void Set(List<Sector> course) {
            // The current sector and every sector on both the old and the new route are flagged
            // changed before the swap, so sectors leaving the course and sectors joining it both
            // redraw.
            _state.MyLoc.OnChanged();
            _values.ForEach(s => s.OnChanged());
            course.ForEach(s => s.OnChanged());
            _values = course;
            OnChanged();
            _state.UI.Show(new CourseSetEventArgs(_state, _values));
            // Any cleared route also pauses movement.
            if (_values.Count == 0) Pause();
        }

        protected internal void OnChanged() {
            // Observers compare this counter with the value they last saw; it only ever increases.
            _lastChangeFlagId++;
        }
    }
}
