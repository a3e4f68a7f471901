/*
 * Sends SMS alerts and account queries through an HTTP GET interface and turns the text replies
 * into numbers. Each request goes through GetHtmlFromUrl, which returns the reply body or null,
 * and the caller passes that reply to SendErreo or SendErreoA for parsing. The user name and
 * stored password come from Webjkini; the password sent is the MD5 of the password decrypted with
 * JiaMi.DecryptDES followed by the user name. SendTextMessages also keeps a daily send counter
 * like UserSettings.GetMessageNumber, but under its own setting keys.
 */
using System;
using System.Text;
using System.Web;
using System.Net;
using System.IO;
using System.Windows.Forms;
using 网站监控工具.Dll;

class DuanXin
{
    //让WEB页面变为字符
    public static string GetHtmlFromUrl(string url)
    {
        string strRet = null;
        if (url == null || url.Trim() == "")
            return strRet;

        string targeturl = url.Trim();
        try
        {
            //建一个远程连接
            HttpWebRequest hr = (HttpWebRequest)HttpWebRequest.Create(targeturl);

            //设置为IE6
            hr.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
            hr.Method = "GET";

            //设置访问最长时间为30分钟
            hr.Timeout = 1800000;
            //建一个远程流
            WebResponse wr = hr.GetResponse();
            // The reply is decoded with the system default code page regardless of any charset the
            // server declares.
            Stream s = wr.GetResponseStream();
            //建一个文本读取流，解码方案为系统默认编码
            StreamReader sr = new StreamReader(s, Encoding.Default);

            //将文本读取流的字符给变量strRet
            strRet = sr.ReadToEnd();
            //关闭响应，释放连接（未关闭的响应占住连接，第三次请求就会一直等待）
            wr.Close();

        }
        catch
        {
            // Any failure, including timeouts and error statuses that GetResponse raises as
            // WebException, gives null, which the parsers turn into 0.
            strRet = null;
        }
        return strRet;
    }
    //向相应电话发送短信——功能：发送相应信息，返回发送成功数
    public static int SendTextMessages(string Conter, string Url)
    {
        try
        {
            if (Convert.ToBoolean(Webjkini.GetWebjkTelUser("staTel")))
            {
                string[] SendTel = Access.GetSendTel(Url);
                //获取网站错误时向相应电话发送短信
                string htmlSource = "0";
                //当发送开启时发送短信
                int MaxTxt = Convert.ToInt32(Webjkini.GetWebjkOther("MessageNumber"));
                int Havebeentextings = Convert.ToInt32(Webjkini.GetWebjkOther("Havebeentexting"));
                // The counter is advanced before the limit is checked, so a message refused for
                // the limit or for having no numbers still counts toward today's total.
                if (Convert.ToDateTime(Webjkini.GetWebjkOther("NowDate")).Date != DateTime.Now.Date)//如果时间相等代表还是今天
                {
                    Webjkini.SetWebjkOther("Havebeentexting", "1");
                }
                else
                {
                    Webjkini.SetWebjkOther("Havebeentexting", (Havebeentextings + 1).ToString());
                }
                Webjkini.SetWebjkOther("NowDate", DateTime.Now.Date.ToString());
                if (Convert.ToBoolean(Webjkini.GetWebjkTelUser("staTel")) && SendTel.Length > 0 && Convert.ToInt32(Webjkini.GetWebjkOther("Havebeentexting")) <= MaxTxt)
                {
                    //发送条件：依次满足 发送短信开启，有发送电话，用户设定中发送条数未超出
                    string user = Webjkini.GetWebjkTelUser("user");
                    string password = JiaMi.MD5Encrypt(JiaMi.DecryptDES(Webjkini.GetWebjkTelUser("pass"), "DES_KEY_PLACEHOLDER") + user);
                    string contents = "%A1%BE%CD%F8%D5%BE%BC%E0%BF%D8%A1%BF";
                    //创建强制替换号
                    string mobileids = SendTel[0];
                    string Smobiles = SendTel[0]+"12869461937";
                    for (int i = 1; i < SendTel.Length; i++)
                    {
                        mobileids = mobileids + "," + SendTel[i];
                        Smobiles = Smobiles + "," + SendTel[i] + "12869461937";
                    }
                    // Conter is URL-encoded through JiaMi, while contents is appended as it stands
                    // because it is already percent-encoded.
                    htmlSource = GetHtmlFromUrl("http://api.sms7.com.cn/mt/?uid=" + user + "&pwd=" + password + "&mobile=" + mobileids + "&mobileids=" + Smobiles + "&content=" + JiaMi.UrlEnCode(Conter) + contents);
                }
                return DuanXin.SendErreo(htmlSource);
            }
            else
            {
                return 0;
            }
        }
        catch
        {
            // -88 marks an exception, such as an unparsable setting, apart from 0.
            return -88;
        }
    }
    //向相应电话发送短信——功能：发送相应信息，返回发送成功数
    public static int SendMessages(string Conter, string[] TEL)
    {
        try
        {
            string htmlSource = "0";
            if (TEL.Length > 0)
            {
                string user = Webjkini.GetWebjkTelUser("user");
                string password = JiaMi.MD5Encrypt(JiaMi.DecryptDES(Webjkini.GetWebjkTelUser("pass"), "DES_KEY_PLACEHOLDER") + user);
                //创建强制替换号
                string mobileids = TEL[0];
                string Smobiles = TEL[0] + "12869461937";
                for (int i = 1; i < TEL.Length; i++)
                {
                    mobileids = mobileids + "," + TEL[i];
                    Smobiles = Smobiles + "," + TEL[i] + "12869461937";
                }
                htmlSource = GetHtmlFromUrl("http://api.sms7.com.cn/mt/?uid=" + user + "&pwd=" + password + "&mobile=" + mobileids + "&mobileids=" + Smobiles + "&content=" + JiaMi.UrlEnCode(Conter));
            }
            return DuanXin.SendErreo(htmlSource);
        }
        catch
        {
            return -88;
        }
    }
    //发送返回值——功能：分析返回值
    public static int SendErreo(string errstr)
    {
        try
        {
            string Erreo;
            try
            {
               // For "sms&stat=100&message=...", "&stat=" is at 3 so the value starts at 9, and
               // the length is 12-9=3, giving "100". Missing markers make Substring throw and fall
               // through to the "&remain=" reading.
               Erreo = errstr.Substring(errstr.IndexOf("&stat=") + 6, errstr.IndexOf("&message=") - 9);
            }
            catch
            {
                // Takes everything after "&remain=" to the end, so "...&remain=250" gives 250; a
                // null or marker-less reply throws again and the outer catch returns 0.
                Erreo = errstr.Substring(errstr.IndexOf("&remain=") + 8, errstr.Length - (errstr.IndexOf("&remain=") + 8));
            }
            return Convert.ToInt32(Erreo);
        }
        catch
        {
            return 0;
        }
    }
    public static int SendErreoA(string errstr)
    {
        string Erreo;
        string NumErreo = "0";
        try
        {            
            try
            {
                // When this parse succeeds NumErreo keeps "0" and the result is 0; only a reply on
                // which it throws yields the "&remain=" value.
                Erreo = errstr.Substring(errstr.IndexOf("&stat=") + 6, errstr.IndexOf("&message=") - 9);
            }
            catch
            {
                NumErreo = errstr.Substring(errstr.IndexOf("&remain=") + 8, errstr.Length - (errstr.IndexOf("&remain=") + 8));
            }
            if (Convert.ToInt32(NumErreo) > 0)
            {
                return Convert.ToInt32(NumErreo);
            }
            else
            {
                return 0;
            }
        }
        catch
        {
            return 0;
        }
    }

    //查询可用短信条数
    public static int GetMessagesNumber()
    {
        string user = Webjkini.GetWebjkTelUser("user");
        string password = JiaMi.MD5Encrypt(JiaMi.DecryptDES(Webjkini.GetWebjkTelUser("pass"), "DES_KEY_PLACEHOLDER") + user);
        // The result is the remain count from SendErreoA, or 0 when none can be read or it is not
        // positive.
        string htmlSource=GetHtmlFromUrl("http://api.sms7.com.cn/mm/?uid="+user+"&pwd="+password);
        return SendErreoA(htmlSource);
    }
    //查询用于发送请求的帐号余量 （改接口为一键查询短信测试接口）
    public static int GetSenMesNumber()
    {
        string user = Webjkini.GetWebjkTelUser("user");
        string password = JiaMi.MD5Encrypt(JiaMi.DecryptDES(Webjkini.GetWebjkTelUser("pass"), "DES_KEY_PLACEHOLDER") + user);
        string htmlSource = GetHtmlFromUrl("http://api.sms7.com.cn/mm/?uid=" + user + "&pwd=" + password+"&cmd=send");
        return SendErreoA(htmlSource);
    }
    //设置新密码
    public static bool SetPassWord(string oldPass, string newPass)
    {
        string user = Webjkini.GetWebjkTelUser("user");
        // Here oldPass is hashed as given rather than read from settings and decrypted.
        string password = JiaMi.MD5Encrypt(oldPass + user);
        string htmlSource = GetHtmlFromUrl("http://api.sms7.com.cn/pw/?uid=" + user + "&pwd=" + password + "&newpwd=" + JiaMi.UrlEnCode(newPass));
        // Only this exact reply text counts as success; any other reply, or null from a failed
        // request, gives false.
        if (htmlSource == "sms&stat=100&message=修改成功")
            return true;
        else
            return false;
    }
}
