/*
 * Sets up the test assembly and provides GuanBi.Run, which lets code that blocks on windows
 * finish. A timer closes every open form while the action runs and records the forms' titles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// 程序的设置与数据库是只读一次的静态变量：测试逐个运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: AssemblyFixture(typeof(网站监控工具.Tests.JiShiQi))]

namespace 网站监控工具.Tests
{
    /// <summary>
    /// 运行一段代码，期间弹出的窗口（消息框）被定时关闭，返回被关闭窗口的标题；
    /// 给了 until 时，等到它为真（最多 30 秒）才关闭
    /// </summary>
    static class GuanBi
    {
        public static List<string> Run(Action action, Func<bool> until = null)
        {
            List<string> titles = new List<string>();
            // A Windows Forms timer ticks only while a message loop runs on this thread. A modal
            // message box or Application.Run inside the action provides that loop.
            Timer timer = new Timer { Interval = 200 };
            DateTime end = DateTime.Now.AddSeconds(30);
            timer.Tick += (s, e) =>
            {
                // Once the 30-second deadline passes, the forms are closed even if until is still
                // false.
                if (until != null && !until() && DateTime.Now < end)
                {
                    return;
                }
                // The list is copied first, because closing a form removes it from
                // Application.OpenForms.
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

    /// <summary>
    /// Mono 下，xunit 运行器在测试全部结束后才第一次用 Task.Delay 的计时器；进程这时退出，
    /// Mono 常会中止（SIGABRT）。测试开始前先用一次
    /// </summary>
    public class JiShiQi
    {
        public JiShiQi()
        {
            System.Threading.Tasks.Task.Delay(1).Wait();
        }
    }
}
