/*
 * Checks the stage list from StageData.Stagedatas: three stages with 2, 2 and 1 placements in file
 * order, their types and coordinates, including a fractional x of 40.5.
 */
using System.Collections.Generic;
using YuPandemic;
using YuPandemic.Def;
using Xunit;

namespace GameHelper.Tests
{
    public class StageDataTests
    {
        [Fact]
        public void StagesLoadInFileOrderWithTheirPlacements()
        {
            List<StageData> stages = StageData.Stagedatas;

            Assert.Equal(3, stages.Count);
            Assert.Equal(new[] { 2, 2, 1 }, stages.ConvertAll(s => s.data.Count));
            Data first = stages[0].data[0];
            Assert.Equal(YukkuriType.reimu, first.type);
            Assert.Equal(10, first.x);
            Assert.Equal(10, first.y);
            Assert.Equal(YukkuriType.marisa, stages[0].data[1].type);
            Assert.Equal(12, stages[0].data[1].x);
            // "DosMarisa" in the file: the name matches without regard to case.
            Assert.Equal(YukkuriType.dosmarisa, stages[1].data[1].type);
            Assert.Equal(40.5, stages[2].data[0].x);
            // Same instance, not an equal copy: a second read returns the list already loaded.
            Assert.Same(stages, StageData.Stagedatas);
        }
    }
}
