/*
 * Holds two 80 by 80 grids of sectors, normal space and rift space, built once and indexed [x, y].
 * OnSecond counts down each sector's status timer, Get and Select read cells with bounds checks,
 * and GetPath runs an A* search over one layer. The search keeps its open and closed sets in
 * fields and its costs and parent links on the sectors, then clears them all. Two searches on one
 * map must therefore not run at the same time.
 */
using System;
using System.Collections.Generic;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client
{
	public class ClientMap
	{
		public const int SIZE = 80;
		public const int CENTER = 39;

		private readonly Sector[,] _normal = new Sector[SIZE, SIZE];
		private readonly Sector[,] _rift = new Sector[SIZE, SIZE];
		private readonly HashSet<Sector> _pathClosed = new HashSet<Sector>();
		private readonly HashSet<Sector> _pathOpen = new HashSet<Sector>();

		public Sector[,] NormalSpace { get { return _normal; } }
		public Sector[,] RiftSpace { get { return _rift; } }
		
		/// <summary>
		/// Sol is the centre cell of normal space, at [39, 39].
		/// </summary>
		public Sector Sol { get { return _normal[CENTER, CENTER]; } }
		
		public ClientMap()
		{
			for (int y = 0; y < ClientMap.SIZE; y++)
			{
				for (int x = 0; x < ClientMap.SIZE; x++)
				{
					_normal[x, y] = new NormalSector(x, y);
					_rift[x, y] = new RiftSector(x, y);
				}
			}
		}

		/// <summary>
		/// Timers stop at 0 rather than going negative.
		/// </summary>
		protected internal void OnSecond()
		{
			for (int iy = 0; iy < ClientMap.SIZE; iy++)
			{
				for (int ix = 0; ix < ClientMap.SIZE; ix++)
				{
					Sector normal = _normal[ix, iy];
					Sector rift = _rift[ix, iy];
					if (normal.StatusTimeSeconds > 0) normal.StatusTimeSeconds--;
					if (rift.StatusTimeSeconds > 0) rift.StatusTimeSeconds--;
				}
			}
		}

		public Sector Get(bool rift, int x, int y)
		{
			// Out-of-range coordinates give null instead of throwing.
			return x >= 0 && x < ClientMap.SIZE && y >= 0 && y < ClientMap.SIZE ? rift ? _rift[x, y] : _normal[x, y] : null;
		}

		/// <summary>
		/// Bounds are inclusive, and an invalid or out-of-range rectangle yields nothing. Cells
		/// come column by column, so (0,0,1,1) yields (0,0), (0,1), (1,0), (1,1).
		/// </summary>
		public IEnumerable<Sector> Select(bool rift, int left, int top, int right, int bottom)
		{
			if (left < 0 || left > right || top < 0 || top > bottom || right >= ClientMap.SIZE || bottom >= ClientMap.SIZE)
				yield break;
			Sector[,] array = rift ? _rift : _normal;
			for (int ix = left; ix <= right; ix++)
				for (int iy = top; iy <= bottom; iy++)
					yield return array[ix, iy];
		}

		/// <summary>
		/// Returns the steps after source up to and including target, or an empty list when either
		/// end is null, they are equal, they lie in different layers or the target is never
		/// reached. Every move, diagonal included, costs 1, and ties on F prefer a sector with an
		/// asteroid.
		/// </summary>
		public List<Sector> GetPath(Sector source, Sector target)
		{
			List<Sector> retval = new List<Sector>(100);
			if (source != null && target != null && source != target && source.Rift == target.Rift)
			{
				try
				{
					_pathOpen.Add(source);
					// The number of sectors in one layer caps the search.
					int iLoop = SIZE * SIZE;
					while (iLoop > 0)
					{
						iLoop--;
						Sector current = null;
						foreach (Sector sector in _pathOpen)
						{
							if (current == null || sector.F < current.F || (sector.F == current.F && sector.Asteroid != AsteroidClass.NULL))
								current = sector;
						}
						if (current == null || current == target)
							break;
						_pathOpen.Remove(current);
						_pathClosed.Add(current);
						if (current.NW != null) Test(current.NW, current, target);
						if (current.N != null) Test(current.N, current, target);
						if (current.NE != null) Test(current.NE, current, target);
						if (current.E != null) Test(current.E, current, target);
						if (current.SE != null) Test(current.SE, current, target);
						if (current.S != null) Test(current.S, current, target);
						if (current.SW != null) Test(current.SW, current, target);
						if (current.W != null) Test(current.W, current, target);
					}
					if (target.Parent != null)
					{
						Sector step = target;
						while (step != source)
						{
							retval.Add(step);
							step = step.Parent;
						}
						retval.Reverse();
					}
				}
				catch (Exception ex)
				{
					Log.E(this, "GetPath", ex);
				}
				// Runs even after a logged exception, so no search state carries over to the next
				// call.
				_pathClosed.Clear();
				_pathOpen.Clear();
				for (int y = 0; y < ClientMap.SIZE; y++)
				{
					for (int x = 0; x < ClientMap.SIZE; x++)
					{
						_normal[x, y].ClearPathfinding();
						_rift[x, y].ClearPathfinding();
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// The heuristic is the Chebyshev distance, matching eight-way moves of cost 1. A neighbour
		/// at (10,5) with target (13,9) and current G of 2 gets h 4, G 3 and F 7. Closed sectors
		/// are skipped.
		/// </summary>
		private void Test(Sector neighbor, Sector current, Sector target)
		{
			if (_pathOpen.Contains(neighbor))
			{
				if (current.G + 1 < neighbor.G)
				{
					int h = Math.Max(Math.Abs(neighbor.X - target.X), Math.Abs(neighbor.Y - target.Y));
					neighbor.G = current.G + 1;
					neighbor.F = h + neighbor.G;
					neighbor.Parent = current;
				}
			}
			else if (!_pathClosed.Contains(neighbor))
			{
				int h = Math.Max(Math.Abs(neighbor.X - target.X), Math.Abs(neighbor.Y - target.Y));
				neighbor.G = current.G + 1;
				neighbor.F = h + neighbor.G;
				neighbor.Parent = current;
				_pathOpen.Add(neighbor);
			}
		}

		private class NormalSector : Sector
		{
			public override bool Rift { get { return false; } }
			public NormalSector(int x, int y) : base(x, y) { }
		}

		private class RiftSector : Sector
		{
			public override bool Rift { get { return true; } }
			public RiftSector(int x, int y) : base(x, y) { }
		}
	}
}
