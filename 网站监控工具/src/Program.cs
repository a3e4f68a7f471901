/*
 * Sets up rendering, then opens the main form only if the GetDateTime date is not later than the
 * date Hadik gives for the startup folder.
 */
using System;
using System.Windows.Forms;
using YingJian;
using 网站监控工具.Dll;

namespace 网站监控工具
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Both settings must come before any window, including the expiry message box, is
            // created.
            Application.SetCompatibleTextRenderingDefault(false);
            //试用期：网络时间超过试用截止日期时提示并退出
            if (GetDateTime.datastandardtime() > Hadik.GetGqDate(Application.StartupPath))
            {
                MessageBox.Show("试用期已过！", "温馨提示：", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Blocks until the main form closes.
            Application.Run(new main());
        }
    }
}
