#!/usr/bin/env bash
# 安装所缺的包（Mono、Xvfb、zh_CN.UTF-8 区域设置、邮件替身用的 aiosmtpd），然后编译 YingJian、网站监控工具与测试
set -e
cd "$(dirname "$0")"
if ! dpkg -s mono-complete xvfb locales python3-aiosmtpd >/dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete xvfb locales python3-aiosmtpd
fi
# 程序为中文 Windows 编写：Mono 只有在 C 库有此区域设置时才以 zh-CN 与 UTF-8 运行
if ! locale -a | grep -qx zh_CN.utf8; then
  sed -i 's/^# *zh_CN.UTF-8 UTF-8/zh_CN.UTF-8 UTF-8/' /etc/locale.gen
  grep -q '^zh_CN.UTF-8 UTF-8' /etc/locale.gen || echo 'zh_CN.UTF-8 UTF-8' >> /etc/locale.gen
  locale-gen
fi
dotnet build tests/Tests.csproj
