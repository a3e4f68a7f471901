/*
 * Main window: it shows the site list in a grid and, once loaded, ticks every second to count down
 * each enabled site's interval. Sites whose countdown runs out are checked together on a
 * background thread, and no new round starts until that thread clears jianting. A check calls
 * GetHead up to the configured number of times. A failure is logged and sent by mail, if the daily
 * cap allows, and by SMS. The first success after a failure sends a recovery mail. All the arrays
 * are indexed by row position in TableWebUrl as read at load time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using YingJian;
using 网站监控工具.Dll;

namespace 网站监控工具
{
    /// <summary>
    /// 主窗口：网站列表，并按各网站的监控时间监听网站
    /// </summary>
    public partial class main : Form
    {
        private DataGridView dataGridView1 = new DataGridView();
        private System.Windows.Forms.Timer timer1 = new System.Windows.Forms.Timer();
        private DataTable TableWebUrl;//网站列表
        private int[] wJkTime;//各网站的监控时间（秒）
        private bool[] wstat;//各网站是否开启监控
        private int[] shengyu;//各网站距下次监听的秒数
        private bool[] shibai;//各网站上次监听是否失败
        /// <summary>
        /// The UI timer reads this flag and the worker thread clears it, so volatile makes the
        /// cleared value visible to the next tick.
        /// </summary>
        private volatile bool jianting;//是否正在监听

        public main()
        {
            Text = "网站监控工具 " + Hadik.GetUser();
            Width = 800;
            Height = 500;
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.ReadOnly = true;
            dataGridView1.AllowUserToAddRows = false;
            Controls.Add(dataGridView1);
            timer1.Interval = 1000;
            timer1.Tick += timer1_Tick;
            Load += main_Load;
            FormClosed += (s, e) => timer1.Stop();
        }

        /// <summary>
        /// 窗口加载时显示网站列表并开始监控
        /// </summary>
        private void main_Load(object sender, EventArgs e)
        {
            // The grid shows the sorted view, but monitoring uses the rows of GetWebUrl, so the
            // arrays follow table order, not display order.
            dataGridView1.DataSource = Access.GetWebUrlView("wID");
            TableWebUrl = Access.GetWebUrl();
            if (TableWebUrl == null)
            {
                // With no table the timer never starts, and no site is monitored.
                return;
            }
            wJkTime = UserSettings.GetWebUrlwJkTime;
            wstat = UserSettings.GetWebUrlwstat;
            // Countdowns start at 0, so every enabled site is checked on the first tick.
            shengyu = new int[wstat.Length];
            shibai = new bool[wstat.Length];
            timer1.Start();
        }

        /// <summary>
        /// 每秒一次：上一轮监听完成后，在后台监听到时间的网站
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (jianting)
            {
                // While a round runs, ticks are skipped entirely, so countdowns pause instead of
                // piling up.
                return;
            }
            List<int> daoqi = new List<int>();
            for (int i = 0; i < wstat.Length; i++)
            {
                // A disabled site's countdown is left untouched. For example, with wJkTime 60 the
                // countdown is reset to 60 when the site is due, falls by one per running tick,
                // and reaches 0 sixty ticks later.
                if (wstat[i] && --shengyu[i] <= 0)
                {
                    shengyu[i] = wJkTime[i];
                    daoqi.Add(i);
                }
            }
            if (daoqi.Count == 0)
            {
                return;
            }
            // The flag is set on the UI thread before the worker starts, so the next tick cannot
            // start a second round.
            jianting = true;
            Thread thread = new Thread(() =>
            {
                try
                {
                    JianTing(daoqi);
                }
                finally
                {
                    // The flag is cleared even when JianTing throws. Otherwise every later tick
                    // would return early.
                    jianting = false;
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 监听网站：出错时记录日志并发送邮件与短信，出错后恢复正常时发送邮件
        /// </summary>
        private void JianTing(List<int> daoqi)
        {
            //网络未准备好时不监听
            if (!GetDateTime.CacheNetwork(1000))
            {
                // Sites due in this round are not retried later, because their countdowns were
                // already reset in timer1_Tick.
                return;
            }
            int time = ChangYong.RedTime();
            foreach (int i in daoqi)
            {
                string url = TableWebUrl.Rows[i]["wValues"].ToString();
                string head = "";
                // Stops at the first "OK". For example, with time 3, two failures followed by "OK"
                // make three calls, and the site counts as up.
                for (int t = 0; t < time && head != "OK"; t++)
                {
                    head = ChangYong.GetHead(url);
                }
                if (head != "OK")
                {
                    string erreo = GetErreo(head);
                    Access.ADDSystems_LOG("网站错误", url + " " + erreo, 1);
                    string conter = ChangYong.GetWEBErConter(ChangYong.RedEmialerconter(), url, erreo);
                    // GetMessageNumber(true) decides whether another mail fits today's cap. The
                    // SMS is attempted in any case, and DuanXin applies its own switch and cap.
                    if (UserSettings.GetMessageNumber(true))
                    {
                        ChangYong.SendMailUseGmail(ChangYong.RedEmialmainstr(), ChangYong.RedEmialertitle(), conter, ChangYong.GetShuzuStr(ChangYong.RedSendEmiail()));
                    }
                    DuanXin.SendTextMessages(conter, url);
                    // The mark makes the site's next success send one recovery mail and then clear
                    // the mark.
                    shibai[i] = true;
                }
                else if (shibai[i])
                {
                    shibai[i] = false;
                    if (UserSettings.GetMessageNumber(true))
                    {
                        ChangYong.SendMailUseGmail(ChangYong.RedEmialmainstr(), ChangYong.RedEmialoktitle(), ChangYong.GetWEBOkConter(ChangYong.RedEmialokconter(), url), ChangYong.GetShuzuStr(ChangYong.RedSendEmiail()));
                    }
                }
            }
        }

        /// <summary>
        /// 错误描述：GetHead 的返回中含有错误码表的码时为其中文，否则为 GetHead 的返回
        /// </summary>
        private static string GetErreo(string head)
        {
            // The first code in file order that occurs anywhere in head wins. For example, a head
            // containing 404 gives 页面不存在.
            string[] code = SetCodeTxt.GetCodeStr();
            for (int j = 0; j < code.Length; j++)
            {
                if (head.Contains(code[j]))
                {
                    return SetCodeTxt.GetCodeint()[j];
                }
            }
            return head;
        }
    }
}
