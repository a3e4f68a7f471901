/*
 * Provides fixed strings and a cutoff date derived from a file's last write time; the static
 * methods share no state and can be called in any order.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace YingJian
{
    public class Hadik
    {
        public static string ShouQuan()
        {
            #region 
            string time = "ShiYong201314";
            return time;


        }
        #endregion ====
        //试用时间为5天
        #region
        public static DateTime GetGqDate(string path)
        {
            // Date drops the time of day, so a file written at 14:30 on the 3rd yields midnight on
            // the 8th.
            return new FileInfo(path + "/YingJian.dll").LastWriteTime.Date.AddDays(5);
        }
        #endregion
        public static string GetUser()
        {
            string user = "试用版";
            return user;
        }

    }

}
