#!/bin/bash
# 构建全部，并在 Xvfb 下用 Mono 运行全部测试
set -e
cd "$(dirname "$0")"
. ./start.sh
dotnet build example/Example.csproj
dotnet build tests/Tests.csproj
PACKAGES=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
xvfb-run -a mono "$PACKAGES/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Tests.dll -noappdomain -parallel none
