using System;
using System.Windows.Forms;
using YingJian;

namespace 网站监控工具
{
    /// <summary>
    /// 主窗口
    /// </summary>
    public partial class main : Form
    {
        public main()
        {
            Text = "网站监控工具 " + Hadik.GetUser();
            Width = 800;
            Height = 500;
        }
    }
}
