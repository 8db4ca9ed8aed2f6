/*
 * Distinct with GameInfoComparer keeps the first game of each ID in input order, so the later
 * "again" entry is dropped. The two nulls count as one.
 */
using elvitro.Comparer;
using elvitro.NetService.Model;
using System.Linq;
using Xunit;

namespace elvitro.Tests
{
    public class GameInfoComparerTests
    {
        [Fact]
        public void DistinctKeepsTheFirstGameOfEachId()
        {
            var games = new[]
            {
                new OPGameInfo() { ID = "1", Name = "first" },
                new OPGameInfo() { ID = "2", Name = "other" },
                new OPGameInfo() { ID = "1", Name = "again" },
                null,
                null,
            };

            var distinct = games.Distinct(new GameInfoComparer()).ToList();

            Assert.Equal(new[] { "first", "other", null }, distinct.Select(x => x?.Name));
        }
    }
}
