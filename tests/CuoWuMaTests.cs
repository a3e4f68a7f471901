/*
 * Checks that SetCodeTxt gives one code per line of its file and that its three arrays stay
 * aligned, so the index of code 404 also finds its English and Chinese text.
 */
using System;
using System.IO;
using Xunit;
using 网站监控工具.Dll;

namespace 网站监控工具.Tests
{
    /// <summary>
    /// WebErreoCode/SetCode.txt 错误码表
    /// </summary>
    public class CuoWuMaTests
    {
        [Fact]
        public void CodeColumnsLineUpWithTheFile()
        {
            string[] lines = File.ReadAllLines(SetCodeTxt.filemaph);
            string[] code = SetCodeTxt.GetCodeStr();
            int i = Array.IndexOf(code, "404");
            Assert.Equal(lines.Length, code.Length);
            Assert.Equal("Not Found", SetCodeTxt.GetCodeEng()[i]);
            Assert.Equal("页面不存在", SetCodeTxt.GetCodeint()[i]);
        }
    }
}
