/*
 * Reads each monitored site's check interval and on/off flag from the site table returned by
 * Access.GetWebUrl, and keeps a daily counter that limits how many messages may be sent. Both
 * properties query the table again on every read and rebuild their arrays, so index i matches row
 * i of that query. The counter, its limit and the date of the last count live in Webjkini
 * settings, and GetMessageNumber both updates and checks them in one call.
 */
using System;
using System.Data;

namespace 网站监控工具.Dll
{
    class UserSettings
    {
        /// <summary>
        /// Sized once at type initialization, then replaced on each property read; callers receive
        /// this same array object until the next read replaces it.
        /// </summary>
        private static int[] wJkTime = new int[Access.GetWebUrl().Rows.Count];
        private static bool[] wstat = new bool[Access.GetWebUrl().Rows.Count];
        /// <summary>
        /// 获取用户网站监控时间表
        /// </summary>
        public static int[] GetWebUrlwJkTime
        {
            get
            {
                try
                {
                    DataTable TableGetWebUrl = Access.GetWebUrl();   
                    wJkTime = new int[TableGetWebUrl.Rows.Count];//按当前的网站数
                    for (int i = 0; i < TableGetWebUrl.Rows.Count; i++)
                    {
                        // A row whose value is empty or not a whole number throws here and sends
                        // the whole read to the catch.
                        wJkTime[i] = Convert.ToInt32(TableGetWebUrl.Rows[i]["wJkTime"].ToString());
                    }
                    return wJkTime;
                }
                catch
                {
                    Access.ADDSystems_LOG("系统错误", "获取网站列表的监控时间时出错；错误跟踪代码：<int[] GetWebUrlwJkTime>", 2);
                    // On failure the result has one element, 0 (or false below), not one per site.
                    return new int[1];
                }
            }
        }
        /// <summary>
        /// 获取用户网站监控开启表
        /// </summary>
        public static bool[] GetWebUrlwstat
        {
            get
            {
                try
                {
                    DataTable TableGetWebUrl = Access.GetWebUrl();
                    wstat = new bool[TableGetWebUrl.Rows.Count];//按当前的网站数
                    for (int i = 0; i < TableGetWebUrl.Rows.Count; i++)
                    {
                        // Only the exact text "1" enables a site; any other value, including
                        // empty, reads as disabled.
                        if (TableGetWebUrl.Rows[i]["wstat"].ToString() == "1")
                        {
                            wstat[i] = true;
                        }
                        else
                        {
                            wstat[i] = false;
                        }
                    }
                    return wstat;
                }
                catch
                {
                    Access.ADDSystems_LOG("系统错误", "获取网站列表的监控时间时出错；错误跟踪代码：<bool[] GetWebUrlStara>", 2);
                    return new bool[1];
                }
            }
        }
        /// <summary>
        /// 计入今日发送次数，返回是否仍在用户每天可发送条数之内
        /// </summary>
        /// <returns></returns>
        public static bool GetMessageNumber(bool Strat)
        {
            try
            {
                // With Strat false the counter is left untouched and the answer is false.
                if (Strat)
                {
                    int MaxTxt = Convert.ToInt32(Webjkini.GetWebjkOther("EMessageNumber"));
                    int Havebeentextings = Convert.ToInt32(Webjkini.GetWebjkOther("EHavebeentexting"));
                    // A stored date from another day restarts the count at 1; the same day adds
                    // one. Example: limit 5, stored 5 with today's date: the count becomes 6 and
                    // the check below returns false. The count rises even once the limit is
                    // passed.
                    if (Convert.ToDateTime(Webjkini.GetWebjkOther("ENowDate")).Date != DateTime.Now.Date)//如果时间相等代表还是今天
                    {
                        Webjkini.SetWebjkOther("EHavebeentexting", "1");
                    }
                    else
                    {
                        Webjkini.SetWebjkOther("EHavebeentexting", (Havebeentextings + 1).ToString());
                    }
                    Webjkini.SetWebjkOther("ENowDate", DateTime.Now.Date.ToString());
                    if (!(Convert.ToInt32(Webjkini.GetWebjkOther("EHavebeentexting")) > MaxTxt ))
                    {
                        return true;   
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Settings written before a failure, such as an unparsable stored date, are not
                // rolled back.
                Access.ADDSystems_LOG("系统错误", "获取用户设定每日发送次数出错；类=UserSeting 函数=GetMessageNumber", 1);
                return false;
            }
        }
    }
}
