#!/bin/sh
# Starts the game server stand-in, then the player on this terminal (device commands on standard input).
cd "$(dirname "$0")" || exit 1
dotnet build stubs/GameServer >&2 && dotnet build stubs/Player >&2 || exit 1
dotnet run --no-build --project stubs/GameServer >&2 &
server=$!
GAME_SERVER=::1 http_proxy=http://127.0.0.1:17480 dotnet run --no-build --project stubs/Player
kill $server
