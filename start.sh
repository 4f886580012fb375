#!/usr/bin/env bash
# 启动已生成的程序（先运行 bash .ci/run 生成 out/）：bash start.sh ELLALIX | bash start.sh Update [主程序进程ID] | bash start.sh PrintExample
# 服务器替身没有运行时先在后台启动它（127.0.0.1:1269，输出在 out/server/server.log）
set -e
cd "$(dirname "$0")/out"
mkdir -p "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/internet settings"
# 按中文 Windows 的代码页运行（GBK）
locale -a | grep -qix 'zh_CN.gbk' || localedef -i zh_CN -f GBK zh_CN.GBK
export MONO_IOMAP=all LANG=zh_CN.GBK LC_ALL=zh_CN.GBK
if ! (exec 3<>/dev/tcp/127.0.0.1/1269) 2>/dev/null; then
  nohup mono server/bin/ServerHost.exe > server/server.log 2>&1 &
  for i in $(seq 1 50); do grep -q . server/server.log 2>/dev/null && break; sleep 0.2; done
fi
prog="${1:-ELLALIX}"; shift || true
if [ -n "${DISPLAY:-}" ]; then exec mono "$prog.exe" "$@"; fi
exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$prog.exe" "$@"
