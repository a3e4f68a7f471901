/*
 * Tests start-up and the main window's monitoring. The constructor rebuilds the database with a
 * site that answers 200 and is checked every second, and a site that answers 404 and is checked
 * every 60 seconds. It also resets the daily mail and SMS counters and empties the outboxes.
 * QiDong invokes the program's entry point directly. The monitoring test serves both URLs from an
 * HttpListener on port 18080 and runs the main window until the failing site has produced its
 * alerts.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using 网站监控工具.Dll;

namespace 网站监控工具.Tests
{
    /// <summary>
    /// 启动（试用期检查后打开主窗口）与主窗口的监控
    /// </summary>
    public class QiDongTests
    {
        private const string Ok = "http://127.0.0.1:18080/ok";
        private const string Bad = "http://127.0.0.1:18080/bad";

        public QiDongTests()
        {
            ShuJu.ChongJian();
            ShuJu.TianJia("正常", Ok, 1, 1, "13800000009;");
            ShuJu.TianJia("出错", Bad, 60, 1, "13800000001;13800000002;");
            Webjkini.SetWebjkOther("NowDate", DateTime.Now.Date.ToString());
            Webjkini.SetWebjkOther("Havebeentexting", "0");
            Webjkini.SetWebjkOther("ENowDate", DateTime.Now.Date.ToString());
            Webjkini.SetWebjkOther("EHavebeentexting", "0");
            FaJianXiang.QingKong();
        }

        private static void QiDong()
        {
            typeof(main).Assembly.EntryPoint.Invoke(null, null);
        }

        [Fact]
        public void StartOpensTheMainWindowWithinTheTrial()
        {
            // Within the trial the only window is the main one, whose title is built from
            // Hadik.GetUser.
            Assert.Equal(new[] { "网站监控工具 试用版" }, GuanBi.Run(QiDong));
        }

        [Fact]
        public void StartEndsWhenTheTrialIsOver()
        {
            string dll = Application.StartupPath + "/YingJian.dll";
            DateTime date = File.GetLastWriteTime(dll);
            try
            {
                // ShiYongTests shows that the trial ends five days after the dll's write time, so
                // a file dated six days back is past it. Only a notice box appears, and the date
                // is restored in finally.
                File.SetLastWriteTime(dll, DateTime.Now.AddDays(-6));
                Assert.Equal(new[] { "温馨提示：" }, GuanBi.Run(QiDong));
            }
            finally
            {
                File.SetLastWriteTime(dll, date);
            }
        }

        [Fact]
        public void MainWindowAlertsTheFailingSiteOnly()
        {
            HttpListener sites = new HttpListener();
            sites.Prefixes.Add("http://127.0.0.1:18080/");
            sites.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext c = sites.GetContext();
                        // /ok answers 200 and every other path answers 404, which the program
                        // reports as 页面不存在.
                        c.Response.StatusCode = c.Request.Url.AbsolutePath == "/ok" ? 200 : 404;
                        c.Response.Close();
                    }
                }
                catch (HttpListenerException)
                {
                }
            }) { IsBackground = true }.Start();
            // The windows stay open until one mail and two SMS files exist, or until 30 seconds
            // pass.
            GuanBi.Run(() => Application.Run(new main()),
                () => Directory.GetFiles(FaJianXiang.Mail).Length >= 1 && Directory.GetFiles(FaJianXiang.Sms).Length >= 2);
            sites.Stop();
            // Countdowns start at 0, so the failing site is checked on the first tick and then not
            // again for 60 seconds. This gives exactly one log entry. The working site, checked
            // every second, logs nothing.
            string log = Assert.Single(Access.GetLog("L_ID").ToTable().Rows.Cast<System.Data.DataRow>().Select(r => r["L_Content"].ToString()));
            Assert.Equal(Bad + " 页面不存在", log);
            Assert.Contains("您监控的网站" + Bad + "访问出错：页面不存在", Assert.Single(FaJianXiang.DengDai(FaJianXiang.Mail, 1)));
            // Two texts go out, one for each number of the failing site, and none goes to the
            // working site's number.
            Assert.Equal(2, FaJianXiang.DengDai(FaJianXiang.Sms, 2).Length);
            // 未写 http:// 的网址也是访问出错，而不是让监听的线程崩溃
            Assert.StartsWith("Invalid URI", ChangYong.GetHead("127.0.0.1:18080/ok"));
        }
    }
}
