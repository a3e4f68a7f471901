/*
 * Tests mail alerts. One test fills the error template, sends it through the configured SMTP
 * server and checks the sender, recipients, subject and body in the outbox file. The other checks
 * the daily mail cap kept in Webjk.ini.
 */
using System;
using Xunit;
using 网站监控工具.Dll;

namespace 网站监控工具.Tests
{
    /// <summary>
    /// 邮件提醒：经本机 SMTP 替身发送，每日发送封数的限制
    /// </summary>
    public class YouJianTests
    {
        [Fact]
        public void SendMailReachesTheOutbox()
        {
            FaJianXiang.QingKong();
            string conter = ChangYong.GetWEBErConter(ChangYong.RedEmialerconter(), "http://127.0.0.1:1/", "页面不存在");
            Assert.True(ChangYong.SendMailUseGmail(ChangYong.RedEmialmainstr(), ChangYong.RedEmialertitle(), conter, new[] { "a@localhost", "b@localhost" }));
            string mail = Assert.Single(FaJianXiang.DengDai(FaJianXiang.Mail, 1));
            Assert.Contains("MAIL FROM: webjk@localhost\nRCPT TO: a@localhost\nRCPT TO: b@localhost\n", mail);
            Assert.Contains("Subject: 网站访问出错\n", mail);
            Assert.EndsWith("\n\n您监控的网站http://127.0.0.1:1/访问出错：页面不存在", mail);
            Assert.Equal("您监控的网站http://127.0.0.1:1/已恢复正常访问", ChangYong.GetWEBOkConter(ChangYong.RedEmialokconter(), "http://127.0.0.1:1/"));
        }

        [Fact]
        public void MessageNumberCapsTheMailsOfADay()
        {
            Webjkini.SetWebjkOther("EMessageNumber", "2");
            Webjkini.SetWebjkOther("EHavebeentexting", "9");
            // A date from yesterday makes the first call start a new day. The old count of 9 is
            // dropped, so exactly two mails fit under the cap of 2.
            Webjkini.SetWebjkOther("ENowDate", DateTime.Now.Date.AddDays(-1).ToString());
            Assert.True(UserSettings.GetMessageNumber(true));
            Assert.True(UserSettings.GetMessageNumber(true));
            Assert.False(UserSettings.GetMessageNumber(true));
            // With false the answer is also false once the day's cap is used up.
            Assert.False(UserSettings.GetMessageNumber(false));
            Webjkini.SetWebjkOther("EMessageNumber", "20");
        }
    }
}
