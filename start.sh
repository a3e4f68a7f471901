#!/usr/bin/env bash
# 编译并启动网站监控工具：stubs/ 的替身服务器在本机运行，短信接口经 http_proxy 访问；没有显示器时在 Xvfb 下运行
cd "$(dirname "$0")" && bash build.sh || exit 1
x=
[ -n "${DISPLAY:-}" ] || x="xvfb-run -a"
LANG=zh_CN.UTF-8 bash stubs/run.sh $x mono 网站监控工具/bin/Debug/net48/网站监控工具.exe
