/*
 * Tests the Access data layer on a freshly rebuilt database with two sites: 甲 is monitored and has
 * two phone numbers, and 乙 is off and has none. The tests cover adding, renaming and deleting
 * sites, the ordered views, adding and deleting log rows and restarting their numbering, and the
 * per-row arrays in UserSettings with phone lookup by URL.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using 网站监控工具.Dll;

namespace 网站监控工具.Tests
{
    /// <summary>
    /// Access：网站列表、日志、各网站的监控设置与短信电话
    /// </summary>
    public class ShuJuKuTests
    {
        public ShuJuKuTests()
        {
            ShuJu.ChongJian();
            ShuJu.TianJia("甲", "http://127.0.0.1:1/a", 30, 1, "13800000001;13800000002;");
            ShuJu.TianJia("乙", "http://127.0.0.1:1/b", 60, 0, "");
        }

        private static string[] Names(DataTable t)
        {
            return t.Rows.Cast<DataRow>().Select(r => r["wName"].ToString()).ToArray();
        }

        [Fact]
        public void SiteListAddUpdateDelete()
        {
            // Adding a site opens one notice box and returns 1.
            Assert.Equal(new[] { "温馨提示：" }, GuanBi.Run(() => Assert.Equal(1, Access.ADDWebUrl("丙", "http://127.0.0.1:1/c"))));
            DataRow c = Access.GetWebUrl().Rows[2];
            Assert.Equal("http://127.0.0.1:1/c", c["wValues"]);
            // A new site starts with monitoring on and a positive interval.
            Assert.Equal("1", c["wstat"].ToString());
            Assert.True(Convert.ToInt32(c["wJkTime"]) > 0);
            int id = Convert.ToInt32(c["wID"]);
            GuanBi.Run(() => Assert.Equal(1, Access.UPWebUrl("丁", "http://127.0.0.1:1/d", id)));
            Assert.Equal(new[] { "甲", "乙", "丁" }, Names(Access.GetWebUrl()));
            // The view is sorted by the named column in descending order, so the newest site comes
            // first. GetWebUrl keeps insertion order.
            Assert.Equal(new[] { "丁", "乙", "甲" }, Names(Access.GetWebUrlView("wID").ToTable()));
            GuanBi.Run(() => Assert.Equal(1, Access.DeleteWebUrl(id)));
            Assert.Equal(new[] { "甲", "乙" }, Names(Access.GetWebUrl()));
            // A sort string that carries extra SQL gives null and is not run.
            Assert.Null(Access.GetWebUrlView("wID desc; drop table WebUrl"));
        }

        [Fact]
        public void LogAddDeleteAndRenumber()
        {
            for (int i = 1; i <= 3; i++)
            {
                Assert.Equal(1, Access.ADDSystems_LOG("系统错误", "内容" + i, 2));
            }
            DataTable log = Access.GetLog("L_ID").ToTable();
            // Log rows also come back newest first.
            Assert.Equal(new[] { "内容3", "内容2", "内容1" }, log.Rows.Cast<DataRow>().Select(r => r["L_Content"].ToString()));
            // An id list containing SQL is refused, and all three rows remain.
            Assert.False(Access.DelLog("1) or (1=1"));
            Assert.Equal(3, Access.GetLog("L_ID").Count);
            // A comma-separated list deletes exactly those ids, which leaves only 内容2.
            Assert.True(Access.DelLog("1, 3"));
            Assert.Equal("内容2", Access.GetLog("L_ID")[0]["L_Content"]);
            // An empty list with 0 as the second argument leaves the log empty.
            Assert.True(Access.DelLog("", 0));
            Assert.Empty(Access.GetLog("L_ID"));
            Assert.True(Access.CzLog());
            Access.ADDSystems_LOG("系统错误", "内容4", 2);
            // After CzLog, numbering starts again, so the next entry gets L_ID 1.
            Assert.Equal(1L, Convert.ToInt64(Access.GetLog("L_ID")[0]["L_ID"]));
        }

        [Fact]
        public void SiteSettingsAndPhonesFollowTheRows()
        {
            // The arrays follow the rows in table order, with wstat 1 read as true and 0 as false.
            Assert.Equal(new[] { 30, 60 }, UserSettings.GetWebUrlwJkTime);
            Assert.Equal(new[] { true, false }, UserSettings.GetWebUrlwstat);
            ShuJu.TianJia("丙", "http://127.0.0.1:1/c", 90, 1, "");
            // A row inserted directly appears on the next read, so these properties read the table
            // on each access.
            Assert.Equal(new[] { 30, 60, 90 }, UserSettings.GetWebUrlwJkTime);
            Assert.Equal(new[] { true, false, true }, UserSettings.GetWebUrlwstat);
            Assert.Equal(new[] { "13800000001", "13800000002" }, Access.GetSendTel("http://127.0.0.1:1/a"));
            // Both an empty phone field and an unknown URL give an empty list.
            Assert.Empty(Access.GetSendTel("http://127.0.0.1:1/b"));
            Assert.Empty(Access.GetSendTel("http://127.0.0.1:1/x"));
        }
    }
}
