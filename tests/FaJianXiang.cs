/*
 * Gives tests the mail and SMS outbox folders under the directory named by STUBS_RUN. QingKong
 * deletes every file in both folders. DengDai polls one folder and returns the files' contents in
 * name order.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace 网站监控工具.Tests
{
    /// <summary>
    /// 替身服务器的发件箱：stubs/run/mail 与 stubs/run/sms（stubs/run.sh 设置 STUBS_RUN）
    /// </summary>
    static class FaJianXiang
    {
        public static string Mail = Environment.GetEnvironmentVariable("STUBS_RUN") + "/mail";
        public static string Sms = Environment.GetEnvironmentVariable("STUBS_RUN") + "/sms";

        public static void QingKong()
        {
            foreach (string file in Directory.GetFiles(Mail).Concat(Directory.GetFiles(Sms)))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// 等待发件箱中至少有 n 封（最多 20 秒），返回全部内容
        /// </summary>
        public static string[] DengDai(string dir, int n)
        {
            // 200 tries of 100 ms make the 20-second limit. After that, whatever files exist are
            // returned, even if there are fewer than n.
            for (int i = 0; i < 200 && Directory.GetFiles(dir, "*.txt").Length < n; i++)
            {
                Thread.Sleep(100);
            }
            return Directory.GetFiles(dir, "*.txt").OrderBy(f => f).Select(File.ReadAllText).ToArray();
        }
    }
}
