#!/usr/bin/env bash
# 启动 stubs/ 的替身服务器（邮件、短信接口、daytime 时间），运行给定的命令，结束时停止它们。
# 第一次运行时生成 localhost 的自签名证书（主题各不相同：Mono 按主题找签发者，同名的旧证书会让验证失败）；
# 每次用 cert-sync 导入 Mono 的证书库。
# 邮件与短信的发件箱在 stubs/run/mail 与 stubs/run/sms（STUBS_RUN）。
# 用法：bash stubs/run.sh 命令 参数…
here=$(cd "$(dirname "$0")" && pwd)
run=$here/run
mkdir -p "$run/mail" "$run/sms"
rm -f "$run/sms_accounts.json"  # 短信帐号每次从头开始
if [ ! -f "$run/cert.pem" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/O=stubs $(date +%s%N)/CN=localhost" -addext subjectAltName=DNS:localhost \
    -keyout "$run/key.pem" -out "$run/cert.pem" 2>/dev/null || exit 1
fi
cert-sync --user "$run/cert.pem" >/dev/null || exit 1
value() { sed -n "s/^$1=\(.*\)\r\$/\1/p" "$here/../网站监控工具/Config.ini"; }
smtp_port=$(value EmailPort) sms_port=8013
/usr/bin/python3 "$here/smtp_server.py" "$smtp_port" "$(value EmailUser)" "$(value EmailPassword)" "$run/cert.pem" "$run/key.pem" "$run/mail" &
pids=$!
/usr/bin/python3 "$here/sms_gateway.py" $sms_port "$run" &
pids="$pids $!"
/usr/bin/python3 "$here/daytime.py" &
pids="$pids $!"
trap 'kill $pids 2>/dev/null' EXIT
for port in $smtp_port $sms_port 13; do
  for i in $(seq 100); do
    (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break
    sleep 0.1
  done
done
export STUBS_RUN=$run http_proxy=http://127.0.0.1:$sms_port no_proxy=localhost,127.0.0.1
"$@"
