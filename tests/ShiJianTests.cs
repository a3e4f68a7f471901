using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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
            // The result must be UTC plus eight hours, within five seconds of the local clock.
            Assert.InRange((time - DateTime.UtcNow.AddHours(8)).TotalSeconds, -5, 5);
            Assert.True(GetDateTime.CacheNetwork(1000));
        }

        [Fact]
        public void NetworkTimeAsksAgainAfterAFailedRead()
        {
            // 127.0.0.2:13 上的时间服务器：第一次连接被重置，第二次回答
            TcpListener server = new TcpListener(IPAddress.Parse("127.0.0.2"), 13);
            server.Start();
            new Thread(() =>
            {
                Socket first = server.AcceptSocket();
                // Lingering on with a zero timeout makes Close send a reset instead of a normal
                // close, so the program's first read fails.
                first.LingerState = new LingerOption(true, 0);
                first.Close();
                Socket second = server.AcceptSocket();
                // The expected value below is the date and time on this line plus eight hours,
                // which shows that the program parses the second answer.
                second.Send(Encoding.ASCII.GetBytes("\n61387 26-12-13 13:34:00 00 0 0   0.0 UTC(NIST) * \n"));
                second.Close();
            }) { IsBackground = true }.Start();
            string file = File.ReadAllText(ChangYong.Configmaph);
            try
            {
                File.WriteAllText(ChangYong.Configmaph, file.Replace("TimeServer=127.0.0.1\r\n", "TimeServer=127.0.0.2\r\n"));
                DateTime time = DateTime.MinValue;
                Assert.Empty(GuanBi.Run(() => time = GetDateTime.datastandardtime()));
                Assert.Equal(new DateTime(2026, 12, 13, 21, 34, 0), time);
            }
            finally
            {
                File.WriteAllText(ChangYong.Configmaph, file);
                server.Stop();
            }
        }
    }
}
