#!/usr/bin/env bash
# 编译并启动网站监控工具；没有显示器时在 Xvfb 下运行
cd "$(dirname "$0")" && bash build.sh || exit 1
x=
[ -n "${DISPLAY:-}" ] || x="xvfb-run -a"
LANG=zh_CN.UTF-8 exec $x mono 002_part/bin/Debug/net48/网站监控工具.exe
