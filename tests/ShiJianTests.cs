using System;
using Xunit;
using 网站监控工具.Dll;

namespace 网站监控工具.Tests
{
    /// <summary>
    /// 网络时间与网络是否准备好：Config.ini 的 TimeServer 指向本机的 daytime 替身
    /// </summary>
    public class ShiJianTests
    {
        [Fact]
        public void NetworkTimeIsUtcPlusEightHours()
        {
            DateTime time = DateTime.MinValue;
            Assert.Empty(GuanBi.Run(() => time = GetDateTime.datastandardtime()));
            Assert.InRange((time - DateTime.UtcNow.AddHours(8)).TotalSeconds, -5, 5);
            Assert.True(GetDateTime.CacheNetwork(1000));
        }
    }
}
