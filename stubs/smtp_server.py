#!/usr/bin/python3
"""替身（stand-in）：邮件服务器（Config.ini 的 EmaiHost:EmailPort，原为 Gmail 的 SMTP）。

本机上的 SMTP 服务器（aiosmtpd），提供 STARTTLS（允许 Mono 所用的 TLS 1.0）与 AUTH，
只接受 Config.ini 的 EmailUser/EmailPassword；收到的每封邮件，信封与解码后的内容，写入 OUTBOX 中的一个文件。
用法：smtp_server.py 端口 用户 密码 证书 私钥 OUTBOX
"""
import email, email.policy, logging, os, ssl, sys, threading, time, warnings
from aiosmtpd.controller import Controller
from aiosmtpd.smtp import AuthResult, LoginPassword

port, user, password, cert, key, outbox = sys.argv[1:7]


class Handler:
    async def handle_DATA(self, server, session, envelope):
        message = email.message_from_bytes(envelope.content, policy=email.policy.default)
        text = "MAIL FROM: %s\n" % envelope.mail_from
        text += "".join("RCPT TO: %s\n" % to for to in envelope.rcpt_tos)
        text += "From: %s\nTo: %s\nSubject: %s\n\n" % (message["From"], message["To"], message["Subject"])
        text += message.get_body(("plain",)).get_content()
        name = os.path.join(outbox, "%.6f.txt" % time.time())
        with open(name + ".part", "w", encoding="utf-8") as f:
            f.write(text)
        os.rename(name + ".part", name)
        return "250 OK"


def authenticator(server, session, envelope, mechanism, auth_data):
    ok = isinstance(auth_data, LoginPassword) and auth_data.login.decode() == user and auth_data.password.decode() == password
    return AuthResult(success=ok)


warnings.simplefilter("ignore", DeprecationWarning)
logging.getLogger("mail.log").setLevel(logging.ERROR)
context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.minimum_version = ssl.TLSVersion.TLSv1  # Mono 的 SmtpClient 只用 TLS 1.0
context.set_ciphers("DEFAULT:@SECLEVEL=0")
context.load_cert_chain(cert, key)
controller = Controller(Handler(), hostname="127.0.0.1", port=int(port), tls_context=context,
                        require_starttls=True, auth_required=True, authenticator=authenticator)
controller.start()
threading.Event().wait()
