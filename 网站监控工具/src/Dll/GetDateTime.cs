/*
 * Fetches the current time over TCP from a daytime server and checks whether such a server answers
 * ping. Both methods first ask ChangYong.RedTimeServer for a configured host; an empty value makes
 * them use built-in public server addresses instead. datastandardtime tries servers in the
 * iSequence order until one is read, parses the date and time fields and shifts the result by
 * eight hours. On any failure it returns the local clock after an error box. CacheNetwork reports
 * true when any probed address replies.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace 网站监控工具.Dll
{
    class GetDateTime
    {
        /// <summary>
        /// 通过socket获取网络服务器的时间
        /// </summary>
        /// <returns></returns>
        public static DateTime datastandardtime()
        {
            try
            {
                // Each row holds a host name and its IPv4 address, and only column 1, the address,
                // is dialled.
                string[,] strServers = new string[14, 2];
                // Rows are visited in this order, starting with row 3.
                int[] iSequence = new int[] { 3, 2, 4, 8, 9, 6, 11, 5, 10, 0, 1, 7, 12 };
                strServers[0, 0] = "time-a.nist.gov";
                strServers[0, 1] = "129.6.15.28";
                strServers[1, 0] = "time-b.nist.gov";
                strServers[1, 1] = "129.6.15.29";
                strServers[2, 0] = "time-a.timefreq.bldrdoc.gov";
                strServers[2, 1] = "132.163.4.101";
                strServers[3, 0] = "time-b.timefreq.bldrdoc.gov";
                strServers[3, 1] = "132.163.4.102";
                strServers[4, 0] = "time-c.timefreq.bldrdoc.gov";
                strServers[4, 1] = "132.163.4.103";
                strServers[5, 0] = "utcnist.colorado.edu";
                strServers[5, 1] = "128.138.140.44";
                strServers[6, 0] = "time.nist.gov";
                strServers[6, 1] = "192.43.244.18";
                strServers[7, 0] = "time-nw.nist.gov";
                strServers[7, 1] = "131.107.1.10";
                strServers[8, 0] = "nist1.symmetricom.com";
                strServers[8, 1] = "69.25.96.13";
                strServers[9, 0] = "nist1-dc.glassey.com";
                strServers[9, 1] = "216.200.93.8";
                strServers[10, 0] = "nist1-ny.glassey.com";
                strServers[10, 1] = "208.184.49.9";
                strServers[11, 0] = "nist1-sj.glassey.com";
                strServers[11, 1] = "207.126.98.204";
                strServers[12, 0] = "nist1.aol-ca.truetime.com";
                strServers[12, 1] = "207.200.81.113";
                strServers[13, 0] = "nist1.aol-va.truetime.com";
                strServers[13, 1] = "64.236.96.53";
                // Port 13 is the TCP daytime service, which sends one line of text holding the
                // date and time.
                int iPort = 13;
                // Config.ini's TimeServer, when set, is asked instead of the table.
                string strTimeServer = ChangYong.RedTimeServer();
                string strHostName;
                ////Using TCP sockets
                Byte[] ReceiveBytes = new Byte[1024];
                int iBytes = 0;
                // Each server is asked with a new client, which is closed when it fails; if all
                // fail, iBytes stays 0 and the parse below throws, which lands in the outer catch.
                for (int index = 0; index < iSequence.Length; index++)
                {
                    // When a TimeServer is configured, every pass dials that same host, so it is
                    // retried once per iSequence entry before giving up.
                    strHostName = strTimeServer != "" ? strTimeServer : strServers[iSequence[index], 1];
                    System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient();
                    try
                    {
                        //Connect to server
                        client.Connect(strHostName, iPort);
                        //Gets data stream
                        System.Net.Sockets.NetworkStream netstream = client.GetStream();
                        //Reads data stream to buffers
                        iBytes = netstream.Read(ReceiveBytes, 0, ReceiveBytes.Length);
                        //Close connection to time server
                        client.Close();
                        // The loop stops at the first server that connects and is read. Only that
                        // single Read, up to 1024 bytes, is parsed.
                        break;
                    }
                    catch
                    {
                        client.Close();
                    }
                }
                char[] charSeparators = new char[] { ' ' };
                DateTime GetDateTime;
                //Returned string
                string ReceiveServerData = System.Text.Encoding.ASCII.GetString(ReceiveBytes, 0, iBytes);
                //Breaks string down into parts: flag, date, time, ...
                string[] strDateTime = ReceiveServerData.Split(charSeparators);
                // Fields 1 and 2 of the space-split reply are taken as the date and time, and a
                // reply with fewer fields throws into the outer catch. The fixed eight-hour shift
                // that follows ignores the machine's time zone, so a parsed 03:04:05 comes back as
                // 11:04:05.
                GetDateTime = DateTime.Parse(strDateTime[1] + ' ' + strDateTime[2]);
                //Add eight hours
                GetDateTime = GetDateTime.AddHours(8);
                return GetDateTime;
            }
            catch
            {

                System.Windows.Forms.MessageBox.Show("获取时间错误", "Erreo number027", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Callers cannot tell this fallback from network time by the return value; only
                // the error box shows that it happened.
                return DateTime.Now;

            }

        }

        /// <summary>
        /// 服务器网络是否已经准备好
        /// </summary>
        /// <param name="timeout">超时事件</param>
        /// <returns></returns>
        public static bool CacheNetwork(int timeout)
        {
            // Any exception, such as a configured host name that cannot be resolved, yields false.
            try
            {
                System.Net.NetworkInformation.Ping myPing = new System.Net.NetworkInformation.Ping();
                // Config.ini's TimeServer, when set, is pinged instead of the three addresses.
                string strTimeServer = ChangYong.RedTimeServer();
                if (strTimeServer != "")
                {
                    // Only the configured host is probed here, and the built-in addresses are not
                    // tried as a fallback.
                    return myPing.Send(strTimeServer, timeout).Status == System.Net.NetworkInformation.IPStatus.Success;
                }
                // The three pings run one after another, so with no replies the call can take
                // about three times timeout milliseconds. One successful reply among the three is
                // enough for true.
                System.Net.NetworkInformation.PingReply reply = myPing.Send("132.163.4.103", timeout);
                System.Net.NetworkInformation.PingReply reply1 = myPing.Send("208.184.49.9", timeout);
                System.Net.NetworkInformation.PingReply reply2 = myPing.Send("64.236.96.53", timeout);
                if ((reply.Status == System.Net.NetworkInformation.IPStatus.Success) || (reply1.Status == System.Net.NetworkInformation.IPStatus.Success) || (reply2.Status == System.Net.NetworkInformation.IPStatus.Success))
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch
            {
                return false;
            }
        }


    }

}
