#!/usr/bin/env bash
# 启动已生成的程序（先运行 bash .ci/run 生成 out/）：bash start.sh Update [主程序进程ID]
set -e
cd "$(dirname "$0")/out"
mkdir -p "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/internet settings"
export MONO_IOMAP=all
prog="$1"; shift
if [ -n "${DISPLAY:-}" ]; then exec mono "$prog.exe" "$@"; fi
exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$prog.exe" "$@"
