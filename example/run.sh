#!/usr/bin/env bash
# 启动: 构建, 后台启动游戏服务器替身 (127.0.0.1:5080), 运行示例 N 秒 (默认 30; 之后的参数: 加载后点购买按钮的次数, 要点的按钮或拖动, 见 README), 然后停止服务器。
# 存档在 GAME_DATA_DIR (默认 example/SaveData), 下一次运行从上次的存档开始。
set -euo pipefail
cd "$(dirname "$0")/.."
PORT="${GAME_SERVER_PORT:-5080}"
export GAME_SERVER="http://127.0.0.1:$PORT"
export GAME_DATA_DIR="${GAME_DATA_DIR:-$PWD/example/SaveData}"
dotnet build stubs/GameServer/GameServer.csproj -nologo -v q
dotnet build example/Example.csproj -nologo -v q
SERVER=$(dotnet msbuild stubs/GameServer/GameServer.csproj -nologo -getProperty:TargetPath)
EXAMPLE=$(dotnet msbuild example/Example.csproj -nologo -getProperty:TargetPath)
mono "$SERVER" "$PORT" &
SERVER_PID=$!
trap 'kill $SERVER_PID 2>/dev/null || true' EXIT
for _ in $(seq 50); do (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break; sleep 0.1; done
[ $# -gt 0 ] || set -- 30
mono "$EXAMPLE" "$@"
