#!/usr/bin/python3
"""替身（stand-in）：短信接口 api.sms7.com.cn（DuanXin），程序经 http_proxy 访问本机上的它。

帐号（用户、密码、剩余条数）保存在 RUN/sms_accounts.json，第一次启动时建立 webjk 帐号。
pwd 须为 MD5(密码+用户) 的32位小写十六进制（JiaMi.MD5Encrypt）。
  /mt/?uid&pwd&mobile&content  向 mobile 的每个号码发送 content（GB2312 的 URL 编码），
                               每条写入 RUN/sms 中的一个文件，剩余条数减少
  /mm/?uid&pwd[&cmd=send]      回答剩余条数 sms&remain=N
  /pw/?uid&pwd&newpwd          修改密码
回答为 sms&stat=码&message=说明：100 成功，101 用户或密码错误，102 剩余条数不足，103 参数错误。
用法：sms_gateway.py 端口 RUN
"""
import hashlib, http.server, json, os, sys, threading, time
from urllib.parse import parse_qs, urlsplit

port, run = int(sys.argv[1]), sys.argv[2]
accounts_file = os.path.join(run, "sms_accounts.json")
if not os.path.exists(accounts_file):
    with open(accounts_file, "w") as f:
        json.dump({"webjk": {"password": "sms123", "remain": 100}}, f)
lock = threading.Lock()


def reply(stat, message):
    return "sms&stat=%d&message=%s" % (stat, message)


def answer(url):
    query = parse_qs(url.query, encoding="gb2312")
    arg = lambda name: query.get(name, [""])[0]
    with open(accounts_file) as f:
        accounts = json.load(f)
    account = accounts.get(arg("uid"))
    if account is None or arg("pwd") != hashlib.md5((account["password"] + arg("uid")).encode()).hexdigest():
        return reply(101, "用户或密码错误")
    if url.path == "/mm/":
        return "sms&remain=%d" % account["remain"]
    if url.path == "/pw/":
        if not arg("newpwd"):
            return reply(103, "参数错误")
        account["password"] = arg("newpwd")
        text = reply(100, "修改成功")
    else:
        mobiles = [m for m in arg("mobile").split(",") if m]
        if not mobiles or not arg("content"):
            return reply(103, "参数错误")
        if account["remain"] < len(mobiles):
            return reply(102, "剩余条数不足")
        for mobile in mobiles:
            with open(os.path.join(run, "sms", "%.6f-%s.txt" % (time.time(), mobile)), "w", encoding="utf-8") as f:
                f.write(arg("content"))
        account["remain"] -= len(mobiles)
        text = reply(100, "发送成功")
    with open(accounts_file, "w") as f:
        json.dump(accounts, f)
    return text


class Gateway(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        if url.hostname != "api.sms7.com.cn" or url.path not in ("/mt/", "/mm/", "/pw/"):
            self.send_error(404)
            return
        with lock:
            body = answer(url).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        pass


http.server.ThreadingHTTPServer(("127.0.0.1", port), Gateway).serve_forever()
