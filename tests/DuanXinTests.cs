/*
 * Tests SMS sending. Each test rebuilds the database with one monitored site that has two phone
 * numbers, resets the daily SMS settings in the [Other] section of Webjk.ini, and empties both
 * outboxes. It then checks what DuanXin sends, counts and refuses. Sent messages are read back as
 * files from the SMS outbox through FaJianXiang.DengDai.
 */
using System;
using System.Linq;
using Xunit;
using 网站监控工具.Dll;

namespace 网站监控工具.Tests
{
    /// <summary>
    /// 短信提醒：经 http_proxy 到本机的短信接口替身
    /// </summary>
    public class DuanXinTests
    {
        private const string Url = "http://127.0.0.1:1/a";

        public DuanXinTests()
        {
            ShuJu.ChongJian();
            ShuJu.TianJia("甲", Url, 30, 1, "13800000001;13800000002;");
            Webjkini.SetWebjkOther("MessageNumber", "20");
            // Today's date and a count of zero, under the cap of 20 set above, give each test a
            // fresh daily quota.
            Webjkini.SetWebjkOther("NowDate", DateTime.Now.Date.ToString());
            Webjkini.SetWebjkOther("Havebeentexting", "0");
            FaJianXiang.QingKong();
        }

        [Fact]
        public void SendTextMessagesTextsEachNumberOfTheSite()
        {
            int remain = DuanXin.GetMessagesNumber();
            Assert.True(remain >= 2);
            Assert.Equal(100, DuanXin.SendTextMessages("网站出错 甲", Url));
            // One message goes to each number in the site's wTel list, and the same suffix is
            // appended to both texts.
            Assert.Equal(new[] { "网站出错 甲【网站监控】", "网站出错 甲【网站监控】" }, FaJianXiang.DengDai(FaJianXiang.Sms, 2));
            // The balance drops by exactly the two messages sent, and GetSenMesNumber reports the
            // same figure.
            Assert.Equal(remain - 2, DuanXin.GetMessagesNumber());
            Assert.Equal(remain - 2, DuanXin.GetSenMesNumber());
            Assert.Equal(100, DuanXin.SendMessages("测试", new[] { "13800000003" }));
            // SendMessages to a third number adds one more file, which makes three in the outbox.
            Assert.Equal(3, FaJianXiang.DengDai(FaJianXiang.Sms, 3).Length);
        }

        [Fact]
        public void NothingIsSentWhenOffOrPastTheDailyCap()
        {
            Webjkini.SetWebjkOther("MessageNumber", "1");
            Webjkini.SetWebjkOther("Havebeentexting", "1");
            // With a cap of one already used up, nothing is sent and 0 is returned.
            Assert.Equal(0, DuanXin.SendTextMessages("网站出错", Url));
            Webjkini.SetWebjkOther("MessageNumber", "20");
            string ini = System.IO.File.ReadAllText(Webjkini.Webjkmaph);
            // Turning staTel off in the ini also blocks sending. The original text is written back
            // right after.
            System.IO.File.WriteAllText(Webjkini.Webjkmaph, ini.Replace("staTel=True", "staTel=False"));
            Assert.Equal(0, DuanXin.SendTextMessages("网站出错", Url));
            System.IO.File.WriteAllText(Webjkini.Webjkmaph, ini);
            // With n at 0, DengDai returns at once, and an empty outbox shows that neither case
            // sent anything.
            Assert.Empty(FaJianXiang.DengDai(FaJianXiang.Sms, 0));
        }

        [Fact]
        public void SetPassWordNeedsTheOldPassword()
        {
            Assert.False(DuanXin.SetPassWord("wrong", "sms&4+5"));
            try
            {
                Assert.True(DuanXin.SetPassWord("sms123", "sms&4+5"));
                // After the password change the balance reads 0. Restoring the old password in
                // finally brings it back above 0.
                Assert.Equal(0, DuanXin.GetMessagesNumber());
            }
            finally
            {
                Assert.True(DuanXin.SetPassWord("sms&4+5", "sms123"));
            }
            Assert.True(DuanXin.GetMessagesNumber() > 0);
        }
    }
}
