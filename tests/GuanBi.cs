using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// 程序的设置与数据库是只读一次的静态变量：测试逐个运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace 网站监控工具.Tests
{
    /// <summary>
    /// 运行一段代码，期间弹出的窗口（消息框）被定时关闭，返回被关闭窗口的标题
    /// </summary>
    static class GuanBi
    {
        public static List<string> Run(Action action, int interval = 200)
        {
            List<string> titles = new List<string>();
            Timer timer = new Timer { Interval = interval };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    titles.Add(f.Text);
                    f.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return titles;
        }
    }
}
