/*
 * Checks two ChangYong helpers: ExAllzt, given arrays whose sum does or does not reach the size,
 * and MessaShow, run inside GuanBi.Run so that any message box it opens is closed and its title
 * collected.
 */
using Xunit;
using 网站监控工具.Dll;

namespace 网站监控工具.Tests
{
    /// <summary>
    /// ChangYong 的 ExAllzt 与 MessaShow
    /// </summary>
    public class BangZhuTests
    {
        [Fact]
        public void ExAllztIsTrueOnlyWhenTheSumIsSize()
        {
            Assert.True(ChangYong.ExAllzt(new[] { 1, 1, 1 }, 3));
            Assert.False(ChangYong.ExAllzt(new[] { 1, 0, 1 }, 3));
        }

        [Fact]
        public void MessaShowShowsABoxForTypesOneToThree()
        {
            for (int type = 1; type <= 3; type++)
            {
                Assert.Equal(new[] { "标题" }, GuanBi.Run(() => ChangYong.MessaShow("标题", "内容", type)));
            }
            // Type 4 opens no window at all, so GuanBi.Run returns no titles.
            Assert.Empty(GuanBi.Run(() => ChangYong.MessaShow("标题", "内容", 4)));
        }
    }
}
