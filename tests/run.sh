#!/usr/bin/env bash
# 安装所缺、编译，并在 stubs/ 的替身服务器与 Xvfb 下运行全部测试。每个测试类在自己的进程里运行：
# 程序的数据库连接与错误码表都是每个进程只读一次的静态变量。
cd "$(dirname "$0")/.." || exit 1
export LANG=zh_CN.UTF-8
if [ "${1:-}" != --classes ]; then
  bash build.sh || exit 1
  exec bash stubs/run.sh xvfb-run -a bash tests/run.sh --classes
fi
exe=tests/bin/Debug/net48/Tests.exe
passed=0 failed=0
for class in $(mono $exe -list classes | grep '\.Tests\.' | tr -d '\r'); do
  out=$(timeout 300 mono $exe -class "$class" -noColor 2>&1)
  rc=$?
  echo "$out" | grep -v -e '^$' -e Gtk-WARNING -e 'fallback .C. locale'
  set -- $(echo "$out" | sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\).*/\1 \2 \3/p') 0 0 0
  passed=$((passed + $1 - $2 - $3))
  failed=$((failed + $2 + $3))
  [ $rc -eq 0 ] || [ $2 -ne 0 ] || [ $3 -ne 0 ] || failed=$((failed + 1))
done
echo "$passed passed, $failed failed"
[ $failed -eq 0 ] && [ $passed -gt 0 ]
