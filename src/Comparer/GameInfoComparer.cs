/*
 * Treats two game-info objects as the same when their IDs match, with hashing also based only on
 * ID.
 */
using elvitro.NetService.Model;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace elvitro.Comparer
{
    public class GameInfoComparer : IEqualityComparer<OPGameInfo?>
    {
        public bool Equals(OPGameInfo? x, OPGameInfo? y)
        {
            // Two null arguments compare equal, because both sides become null.
            return x?.ID == y?.ID;
        }

        public int GetHashCode([DisallowNull] OPGameInfo obj)
        {
            if (obj == null)
                return 0;
            return obj.ID.GetHashCode();
        }
    }
}
