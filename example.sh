#!/bin/bash
# 构建并启动示例；没有显示时在 Xvfb 下运行
set -e
cd "$(dirname "$0")"
. ./start.sh
dotnet build example/Example.csproj
if [ -n "$DISPLAY" ]; then
	mono example/bin/Debug/net48/Example.exe
else
	xvfb-run -a mono example/bin/Debug/net48/Example.exe
fi
