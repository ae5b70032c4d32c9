/*
 * Reads one map sector update and applies it to that sector in GameState: neighbour links,
 * starport flag, status with an optional timer, asteroid class, and capture-point owner. Whether
 * the timer and owner fields are present depends on values read earlier, so the constructor must
 * keep this exact order. Execute finds each neighbour from eight link flags taken in clockwise
 * order starting at NW.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands
{
    public class UpdateSector : Command
    {
        private readonly bool _rift;
        private readonly sbyte _x;
        private readonly sbyte _y;
        private readonly sbyte _linkConfig;
        private readonly bool _starPort;
        private readonly int _statusTimeMS;
        private readonly SectorStatus _status;
        private readonly AsteroidClass _asteroid;

        private readonly bool _capturePoint;
        private readonly short _capturePointOwner;

        protected internal UpdateSector(IByteBuffer input)
        {
            _x = input.Get();
            _y = input.Get();
            _linkConfig = input.Get();
            // statusByte packs status with a +100 rift flag; asteroidByte packs asteroid class
            // with a +100 starport flag or a negative marker.
            sbyte statusByte = input.Get();
            sbyte asteroidByte = input.Get();
            // For example, a status byte of 103 means rift with status 3, while 3 means normal
            // space with status 3.
            if(statusByte >= 100)
            {
                _rift = true;
                statusByte -= 100;
            }
            else _rift = false;
            // Any negative asteroidByte other than -128 means a starport with no asteroid, so
            // asteroidByte is set to -128.
            if(asteroidByte < 0)
            {
                if(asteroidByte == -128)
                {
                    _starPort = false;
                }
                else
                {
                    asteroidByte = -128;
                    _starPort = true;
                }
            }
            else if(asteroidByte >= 100)
            {
                // For example, an asteroid byte of 102 means a starport with asteroid class 2.
                _starPort = true;
                asteroidByte -= 100;
            }
            else
            {
                // Values from 0 to 99 mean no starport, and the byte is the asteroid class as it
                // stands.
                _starPort = false;
            }
            _status = (SectorStatus)statusByte;
            _asteroid = (AsteroidClass)asteroidByte;
            // The timer int is present on the wire only when the status reports HasStatusTimer;
            // otherwise the timer is 0 and nothing is read.
            _statusTimeMS = (_status.HasStatusTimer() ? input.GetInt() : 0);
            
            // A capture point is marked by the byte 127. For any other value no owner short
            // follows, and the owner is set to −32768.
            _capturePoint = input.Get() == 127;
            _capturePointOwner = _capturePoint ? input.GetShort() : (short)-32768;
        }
        public override void Execute(GameState state)
        {
            // Neighbours are looked up with the same rift flag, so links always stay within the
            // same map layer.
            var sector = state.Map.Get(_rift, _x, _y);
            // Indexes 0 to 7 are NW, N, NE, E, SE, S, SW and W. A false flag sets that direction
            // to null.
            var adjacent = SectorLink.Get(_linkConfig);
            sector.NW = adjacent[0] ? state.Map.Get(_rift, _x - 1, _y - 1) : null;
            sector.N = adjacent[1] ? state.Map.Get(_rift, _x, _y - 1) : null;
            sector.NE = adjacent[2] ? state.Map.Get(_rift, _x + 1, _y - 1) : null;
            sector.E = adjacent[3] ? state.Map.Get(_rift, _x + 1, _y) : null;
            sector.SE = adjacent[4] ? state.Map.Get(_rift, _x + 1, _y + 1) : null;
            sector.S = adjacent[5] ? state.Map.Get(_rift, _x, _y + 1) : null;
            sector.SW = adjacent[6] ? state.Map.Get(_rift, _x - 1, _y + 1) : null;
            sector.W = adjacent[7] ? state.Map.Get(_rift, _x - 1, _y) : null;
            sector.StarPort = _starPort;
            // Integer division truncates, so 2500 ms becomes 2 seconds.
            sector.StatusTimeSeconds = _statusTimeMS / 1000;
            sector.Status = _status;
            sector.Asteroid = _asteroid;
            sector.CapturePoint = _capturePoint;
            sector.CapturePointOwner = state.Alliances.Get(_capturePointOwner);
        }
    }
}
