#!/usr/bin/python3
"""替身（stand-in）：NIST 的 daytime 时间服务器（GetDateTime.datastandardtime，端口 13）。

在 127.0.0.1:13 上，对每个连接回答一行 NIST 格式的当前 UTC 时间
（"JJJJJ YY-MM-DD HH:MM:SS TT L H msADV UTC(NIST) *"，JJJJJ 为修正儒略日），然后关闭连接。
"""
import datetime, socketserver


class Daytime(socketserver.StreamRequestHandler):
    def handle(self):
        now = datetime.datetime.now(datetime.timezone.utc)
        mjd = (now.date() - datetime.date(1858, 11, 17)).days
        line = "\n%05d %s 00 0 0   0.0 UTC(NIST) * \n" % (mjd, now.strftime("%y-%m-%d %H:%M:%S"))
        self.wfile.write(line.encode("ascii"))


socketserver.ThreadingTCPServer.allow_reuse_address = True
socketserver.ThreadingTCPServer(("127.0.0.1", 13), Daytime).serve_forever()
