/*
 * Collects static helpers for a website monitor. They probe a URL with an HTTP HEAD request, read
 * settings from Config.ini beside the executable, fill alert-mail templates and send mail over
 * SMTP with SSL. Every Red* reader re-reads the whole file through Configmaph and cuts its value
 * out with Getstr, so nothing is cached and edits to the file take effect on the next call.
 * SendMailUseGmail takes its sender, password, port and host from RedServerEmail, while
 * GetShuzuStr turns a semicolon-terminated list into an array. Most failures are caught and turned
 * into an empty string, zero, false, null or a default, often after a modal error box.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Net;
using System.Net.Mail;
using System.Management;
using YingJian;
namespace 网站监控工具.Dll
{
    /// <summary>
    /// 常用的方法
    /// </summary>
    public static class ChangYong
    {


        /// <summary>
        /// 获得访问web的响应
        /// </summary>
        /// <returns></returns>
        public static string GetHead(string url)
        {
            // Only the status name is returned, for example "OK" for 200. GetResponse throws
            // WebException for error statuses, so those come back as message text from the catch.
            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                // HEAD asks for headers only, so the check does not download the page body.
                webRequest.Method = "HEAD";
                HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();
                string sta = response.StatusCode.ToString();
                // Closing the response frees the underlying connection for later requests to the
                // same host.
                response.Close();
                return sta;



            }
            catch (Exception ewr)
            {
                // The caller receives the exception message text, such as a timeout, 404 or
                // invalid URI description, in place of a status name.
                return ewr.Message;
            }
        }

        /// <summary>
        /// 使用gmail发送email
        /// </summary>
        /// <param name="names"></param>
        /// <param name="title"></param>
        /// <param name="conter"></param>
        /// <param name="Email"></param>
        /// <returns></returns>
        public static bool SendMailUseGmail(string names, string title, string conter, string[] Email)
        {

            // Any exception while building or starting the message yields false. This includes a
            // malformed address, an empty or non-numeric port, or a bad host.
            try
            {
                // The sender settings come from five separate RedServerEmail calls, and each one
                // re-reads Config.ini. If the file is missing, each call shows error box 013 and
                // returns an empty string, which makes MailAddress or Convert.ToInt32 throw, so
                // the result is false.
                MailMessage macc = new MailMessage();
                //邮件接受者 
                for (int i = 0; i < Email.Length; i++)
                {
                    // Each entry must be a valid address; a malformed one throws FormatException,
                    // which the catch turns into false.
                    macc.To.Add(Email[i]);
                }
                //邮件内容设定 
                macc.From = new MailAddress(RedServerEmail(1), names, System.Text.Encoding.UTF8);
                macc.Subject = title;
                macc.SubjectEncoding = System.Text.Encoding.UTF8;
                macc.Body = conter;
                macc.BodyEncoding = System.Text.Encoding.UTF8;
                macc.IsBodyHtml = false;
                macc.Priority = MailPriority.High;
                //发送邮件客户端设定 
                SmtpClient smtp = new SmtpClient();
                //邮件用户密码 
                smtp.Credentials = new NetworkCredential(RedServerEmail(1), RedServerEmail(2));
                //邮箱端口 
                smtp.Port = Convert.ToInt32(RedServerEmail(3));
                //服务器smtp邮箱网址 
                smtp.Host = RedServerEmail(4);
                // SSL is on for every host, so the configured server must accept encrypted SMTP on
                // the configured port.
                smtp.EnableSsl = true;
                // SendAsync returns once sending has started, so true only means the send was
                // started, not that it was delivered. Later delivery errors are not seen here. The
                // message object itself is passed as the user token.
                smtp.SendAsync(macc, macc);
                return true;


            }
            catch
            {

                return false;
            }
        }


        /// <summary>
        /// 获取config.ini的链接配置
        /// </summary>
        /// <returns></returns>

        public static string RedConnstr()
        {

            try
            {
                // A missing key does not reach the catch, because Getstr returns an empty string
                // for it. Only a file read failure or a throw from Access.Servermaph shows error
                // 003.
                string file = File.ReadAllText(Configmaph);//读文件
                string connstr = Getstr(file, "AccessConnstr=", "\n");//提取通过ini设置的access属性
                // The result joins three pieces in order: the AccessConnstr value, whatever
                // Access.Servermaph() returns, and the Mdbsource value.
                connstr = connstr + Access.Servermaph() + Getstr(file, "Mdbsource=", "\n");
                return connstr;
            }
            catch
            {
                MessageBox.Show("未找到Config.ini文件或丢失AccessConnstr变量", "Error number:003", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// 获取config.ini的链接配置
        /// </summary>
        /// <returns></returns>

        public static string RedConnstr(int type)
        {

            try
            {
                string file = File.ReadAllText(Configmaph);//读文件
                // Type 1 gives the raw AccessConnstr value without the two parts that the
                // parameterless overload appends. Type 2 gives Mdbsource. Any other value gives an
                // empty string without an error box.
                if (type == 1)
                {
                    string connstr = Getstr(file, "AccessConnstr=", "\n");//提取通过ini设置的access属性
                    return connstr;
                }
                else if (type == 2)//数据库的位置
                {
                    return Getstr(file, "Mdbsource=", "\n");//提取mdb数据库存储位置



                }
                else
                {
                    return "";
                }

            }
            catch
            {
                MessageBox.Show("未找到Config.ini文件或丢失变量", "Error number:004", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// 读取ini的方案
        /// </summary>
        /// <returns></returns>
        public static int RedScheme()
        {

            try
            {
                string file = File.ReadAllText(Configmaph);//读文件
                // A missing or non-numeric Scheme value leaves Getstr's text unparseable, so
                // Convert.ToInt32 throws and the caller gets 0 after error box 005.
                int Scheme = Convert.ToInt32(Getstr(file, "Scheme=", "\n"));//提取通过ini设置的Scheme属性
                return Scheme;
            }
            catch
            {
                MessageBox.Show("未找到Config.ini文件或丢失Time变量", "Error number:005", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
        }
        /// <summary>
        /// 读取监测次数
        /// </summary>
        /// <returns></returns>
        public static int RedTime()
        {

            try
            {
                string file = File.ReadAllText(Configmaph);//读文件
                int Time = Convert.ToInt32(Getstr(file, "Time=", "\n"));//提取通过ini设置的time属性

                // For Time=3 the result is 3. Zero or a negative value is replaced by 5 after
                // warning 028. A missing or non-numeric value also gives 5, after error 006.
                if (Time >= 1)
                {
                    return Time;//监测次数
                }
                else
                {
                    MessageBox.Show("您的Times值小于1了哦！", "Error number:028", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 5;//监测次数
                }


            }
            catch
            {
                MessageBox.Show("未找到Config.ini文件或丢失Time变量", "Error number:006", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 5;
            }
        }


        /// <summary>
        /// 读取网络时间服务器的地址，为空时使用内置的时间服务器
        /// </summary>
        /// <returns></returns>
        public static string RedTimeServer()
        {

            try
            {
                string file = File.ReadAllText(Configmaph);//读文件
                // An empty result means the key is absent or blank. GetDateTime treats that as a
                // signal to use its built-in server addresses.
                return Getstr(file, "TimeServer=", "\n");//提取时间服务器地址
            }
            catch
            {
                MessageBox.Show("未找到Config.ini文件或丢失TimeServer变量", "Error number:029", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        ///读取邮件发送的邮件正文
        /// </summary>
        /// <returns></returns>
        public static string RedEmialmainstr()
        {

            try
            {
                string file = File.ReadAllText(Configmaph);//读文件
                // Like the four readers after it, this returns the text between the key and the
                // next line break. A missing key silently gives an empty string. Only a missing or
                // unreadable file shows the numbered error box.
                string Emialmainstr = Getstr(file, "Emialmainstr=", "\n");//提取邮件前缀属性
                return Emialmainstr;


            }
            catch
            {
                MessageBox.Show("未找到Config.ini文件或丢失Emialmainstr变量", "Error number:007", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// 读取发送邮件在服务器资源失效的标题
        /// </summary>
        /// <returns></returns>
        public static string RedEmialertitle()
        {

            try
            {
                string file = File.ReadAllText(Configmaph);//读文件
                string Emialertitle = Getstr(file, "Emialertitle=", "\n");//提取邮件警惕服务器失效邮件标题
                return Emialertitle;


            }
            catch
            {
                MessageBox.Show("未找到Config.ini文件或丢失Emialertitle变量", "Error number:008", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// 读取发送邮件在服务器资源正常的标题
        /// </summary>
        /// <returns></returns>
        public static string RedEmialoktitle()
        {

            try
            {
                string file = File.ReadAllText(Configmaph);//读文件
                string Emialoktitle = Getstr(file, "Emialoktitle=", "\n");//提取服务器正常邮件标题
                return Emialoktitle;


            }
            catch
            {
                MessageBox.Show("未找到Config.ini文件或丢失Emialoktitle变量", "Error number:009", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }
        /// <summary>
        /// 读取发送邮件在服务器资源失效的内容
        /// </summary>
        /// <returns></returns>
        public static string RedEmialerconter()
        {

            try
            {
                string file = File.ReadAllText(Configmaph);//读文件
                string Emialerconter = Getstr(file, "Emialerconter=", "\n");//提取邮件警惕服务器失效邮件内容
                return Emialerconter;


            }
            catch
            {
                MessageBox.Show("未找到Config.ini文件或丢失Emialerconter变量", "Error number:010", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// 读取发送邮件在服务器资源正常的内容
        /// </summary>
        /// <returns></returns>
        public static string RedEmialokconter()
        {

            try
            {
                string file = File.ReadAllText(Configmaph);//读文件
                string Emialokconter = Getstr(file, "Emialokconter=", "\n");//提取服务器正常邮件内容
                return Emialokconter;


            }
            catch
            {
                MessageBox.Show("未找到Config.ini文件或丢失Emialokconter变量", "Error number:011", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return "";
            }
        }


        /// <summary>
        /// 读取一共send集陪的邮箱地址内容
        /// </summary>
        /// <returns></returns>
        public static string RedSendEmiail()
        {

            try
            {
                string file = File.ReadAllText(Configmaph);//读文件
                // This key ends at "##" instead of a line break, so the list may span several
                // lines. Because end.Length is 2, Getstr drops the two characters just before
                // "##". For example, "sendEmail=a@x;b@y;\r\n##" yields "a@x;b@y;".
                string sendEmail = Getstr(file, "sendEmail=", "##");//提取邮箱地址s//##为结束判断符
                // Line breaks inside the list are removed, so entries written one per line join
                // into a single semicolon list.
                sendEmail = sendEmail.Replace("\r\n", "");//去除换行符
                return sendEmail;
            }
            catch
            {
                MessageBox.Show("未找到Config.ini文件或丢失sendEmail变量", "Error number:012", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Failure returns null rather than an empty string, so callers must check for null
                // before splitting the result.
                return null;
            }
        }

        /// <summary>
        /// 把字符串分成字符数组
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string[] GetShuzuStr(string str)
        {

            // The piece after the last ';' is always dropped, so every entry must end with a
            // semicolon. For example, "a@x;b@y;" gives [a@x, b@y], while "a@x;b@y" gives only
            // [a@x]. An empty string gives an empty array, and a null input throws because there
            // is no catch here.
            string[] first = str.Split(';');//要用char数组括起来  
            string[] second = new string[first.Length - 1];
            for (int i = 0; i < first.Length - 1; i++)
            {
                second[i] = first[i];
            }
            return second;
        }


        /// <summary>
        /// 读取发送email的发件人信息
        /// </summary>
        /// <param name="type">读取什么类型</param>
        /// <returns></returns>
        public static string RedServerEmail(int type)
        {

            // The type selects the key: 1 EmailUser, 2 EmailPassword, 3 EmailPort, 4 EmaiHost. Any
            // other type returns an empty string without reading a key.
            try
            {
                string file = File.ReadAllText(Configmaph);//读文件
                if (type == 1)//读发送邮箱的用户
                {
                    return Getstr(file, "EmailUser=", "\n");


                }
                else if (type == 2)//发送邮箱的密码
                {
                    return Getstr(file, "EmailPassword=", "\n");


                }
                else if (type == 3)//发送邮箱的端口
                {
                    return Getstr(file, "EmailPort=", "\n");


                }
                else if (type == 4)//服务器smtp邮箱网址
                {
                    return Getstr(file, "EmaiHost=", "\n");


                }
                else
                {
                    return "";
                }



            }
            catch
            {
                MessageBox.Show("未找到Config.ini文件或ServerEmail配置错误", "Error number:013", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return "";
            }
        }





        /// <summary>
        /// 在字符串中提取变量，以及截取字符串
        /// </summary>
        /// <param name="str">要截取的字符串</param>
        /// <param name="sta">开始截取的标志</param>
        /// <param name="end">结束截取的标志</param>
        /// <returns></returns>
        public static string Getstr(string str, string sta, string end)
        {

            // The result starts right after the first occurrence of sta and stops end.Length
            // characters before the first end found after it. With end "\n" this strips the
            // carriage return of a CRLF line. For "Time=5\r\n", bb is 5, ee is 7 and cnc is
            // 7-5-1=1, giving "5". A missing sta returns an empty string directly. A missing end
            // makes ee -1 and cnc negative, so Substring throws and the catch also returns an
            // empty string.
            try
            {
                if (str.IndexOf(sta) < 0)
                {
                    return "";//没有开始变量
                }
                int bb = str.IndexOf(sta) + sta.Length;//获取开始变量
                int ee = str.IndexOf(end, bb);//获取结束变量的起始位置
                int cnc = ee - bb - end.Length;//变量的长度
                return str.Substring(bb, cnc);//截取变量
            }
            catch
            {

                return "";
            }



        }


        /// <summary>
        /// 用于判断是否所有控件都己经完成监听的方法
        /// </summary>
        /// <returns></returns>
        public static bool ExAllzt(int[] all, int size)
        {
            // The result is true only when the entries add up exactly to size. For example,
            // {1,1,0} with size 3 sums to 2 and gives false, while {1,1,1} gives true. An empty
            // array sums to 0, so it matches only size 0.
            int a = 0;
            for (int i = 0; i < all.Length; i++)
            {
                a = a + all[i];
            }
            if (a == size)
            {
                return true;
            }
            else
            {
                return false;
            }

        }





        /// <summary>
        /// 全局显示窗口的方法支持多线程操作
        /// </summary>
        /// <param name="title">显示窗口的标题</param>
        /// <param name="conten">显示窗口的内容</param>
        /// <param name="type">显示窗口是什么类型的1Warning，2Hand，3Asterisk</param>
        public static void MessaShow(string title, string conten, int type = 1)
        {
            // Any type other than 1, 2 or 3 matches no case, and nothing is shown.
            switch (type)
            {
                case 1:
                    MessageBox.Show(conten, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case 2:
                    MessageBox.Show(conten, title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
                case 3:
                    MessageBox.Show(conten, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    break;
            }

        }

        /// <summary>
        /// 获取包含有网站和响应的邮件内容
        /// </summary>
        /// <param name="str"></param>
        /// <param name="web"></param>
        /// <param name="er"></param>
        /// <returns></returns>
        public static string GetWEBErConter(string str, string web, string er)
        {
            // Every (weburl) is replaced by web and every (weberreo) by er. For example, "(weburl)
            // down: (weberreo)" with siteA and NotFound gives "siteA down: NotFound". If the
            // second replacement throws, the text with only the URL filled in is returned. If the
            // first throws, str comes back unchanged.
            try
            {
                string strma = str.Replace("(weburl)", web);
                try
                {
                    strma = strma.Replace("(weberreo)", er);
                    return strma;
                }
                catch
                {
                    return strma;


                }

            }
            catch
            {
                return str;
            }

        }
        /// <summary>
        /// 获取包含网站的当发送成功响应内容
        /// </summary>
        /// <param name="str"></param>
        /// <param name="web"></param>
        /// <returns></returns>
        public static string GetWEBOkConter(string str, string web)
        {
            // This works like GetWEBErConter but fills only the (weburl) placeholder. If the
            // replacement throws, str is returned unchanged.
            try
            {
                string strma = str.Replace("(weburl)", web);
                return strma;
            }
            catch
            {
                return str;
            }

        }

        /// <summary>
        /// 获取硬盘序列号
        /// </summary>
        /// <returns>硬盘序列号</returns>
        public static string GetHardDiskID()
        {
            try
            {
                // Each Win32_DiskDrive instance overwrites the variable, so the result is the
                // Model text of the last drive enumerated. With no drives the result stays empty,
                // and a WMI exception also returns an empty string.
                string HardDiskID = string.Empty;

                System.Management.ManagementClass mc = new System.Management.ManagementClass("Win32_DiskDrive");

                System.Management.ManagementObjectCollection moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    HardDiskID = (string)mo.Properties["Model"].Value;
                }
                return HardDiskID;
            }
            catch
            {
                return "";
            }

        }



        /// <summary>
        /// 配置文件的路径
        /// </summary>
        public static string Configmaph = Application.StartupPath + "/Config.ini";
        



    }
}
