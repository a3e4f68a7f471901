/*
 * Checks the Config.ini readers in ChangYong and the Webjk.ini readers against the values shipped
 * with the program, and checks that Getstr returns an empty string when a mark is missing. The
 * test that edits Config.ini saves its text and writes it back in finally.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;
using 网站监控工具.Dll;

namespace 网站监控工具.Tests
{
    /// <summary>
    /// Config.ini 与 Webjk.ini 的读取
    /// </summary>
    public class SheZhiTests
    {
        [Fact]
        public void ConfigIniReadersGiveShippedValues()
        {
            Assert.Equal("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + Application.StartupPath + "/DATA/configdada.mdb", ChangYong.RedConnstr());
            // With argument 2 only the relative database path is returned. Without an argument the
            // provider and StartupPath are added.
            Assert.Equal("DATA/configdada.mdb", ChangYong.RedConnstr(2));
            Assert.Equal(3, ChangYong.RedTime());
            Assert.Equal("网站访问出错", ChangYong.RedEmialertitle());
            Assert.Equal("您监控的网站(weburl)访问出错：(weberreo)", ChangYong.RedEmialerconter());
            Assert.Equal("localhost", ChangYong.RedServerEmail(4));
            Assert.Equal(new[] { "admin@localhost", "webmaster@localhost" }, ChangYong.GetShuzuStr(ChangYong.RedSendEmiail()));
        }

        [Fact]
        public void GetstrWithoutItsMarksGivesEmpty()
        {
            Assert.Equal("xy", ChangYong.Getstr("A=xy\r\nB=z\r\n", "A=", "\n"));
            Assert.Equal("", ChangYong.Getstr("A=xy\r\nB=z\r\n", "C=", "\n"));
            // An end mark that never follows the start mark also gives an empty string.
            Assert.Equal("", ChangYong.Getstr("A=xy", "A=", "\n"));
        }

        [Fact]
        public void RedTimeBelowOneGivesFive()
        {
            string file = File.ReadAllText(ChangYong.Configmaph);
            try
            {
                // The replacement includes \r\n because Config.ini lines end that way. Without it,
                // the text would not match and the file would stay unchanged.
                File.WriteAllText(ChangYong.Configmaph, file.Replace("Time=3\r\n", "Time=0\r\n"));
                int time = 0;
                // A value below one opens exactly one message box, and then RedTime returns 5.
                Assert.Single(GuanBi.Run(() => time = ChangYong.RedTime()));
                Assert.Equal(5, time);
            }
            finally
            {
                File.WriteAllText(ChangYong.Configmaph, file);
            }
        }

        [Fact]
        public void WebjkiniReadsAndWritesItsSections()
        {
            Assert.Equal("webjk", Webjkini.GetWebjkTelUser("user"));
            string old = Webjkini.GetWebjkOther("Havebeentexting");
            Assert.True(Webjkini.SetWebjkOther("Havebeentexting", "7"));
            Assert.Equal("7", Webjkini.GetWebjkOther("Havebeentexting"));
            // user exists only under [TelUser], so looking it up in [Other] gives an empty string.
            // Keys are found only within their own section.
            Assert.Equal("", Webjkini.GetWebjkOther("user"));
            Webjkini.SetWebjkOther("Havebeentexting", old);
        }
    }
}
