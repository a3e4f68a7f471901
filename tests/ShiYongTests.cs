/*
 * Checks Hadik.GetGqDate on a temporary folder: an empty YingJian.dll last written at 23:59 gives
 * midnight five days later, so the time of day is dropped.
 */
using System;
using System.IO;
using Xunit;
using YingJian;

namespace 网站监控工具.Tests
{
    /// <summary>
    /// YingJian.dll 的试用日期
    /// </summary>
    public class ShiYongTests
    {
        [Fact]
        public void GqDateIsMidnightFiveDaysAfterTheDll()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "/YingJian.dll", "");
            File.SetLastWriteTime(dir + "/YingJian.dll", new DateTime(2026, 12, 1, 23, 59, 0));
            Assert.Equal(new DateTime(2026, 12, 6), Hadik.GetGqDate(dir));
            Directory.Delete(dir, true);
        }
    }
}
