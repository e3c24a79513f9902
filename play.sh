#!/usr/bin/env bash
# Starts the stand-in game server and the Player together. Type the Player's commands on standard
# input (show, click PATH, type PATH TEXT, wait SECONDS, quit); its options follow (--data DIR, --fast).
set -e
cd "$(dirname "$0")"
dotnet build Game.slnx -nologo -v q > /dev/null
mkdir -p data
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll 8700 > data/server.log 2>&1 &
server=$!
trap 'kill $server 2> /dev/null' EXIT
sleep 1
dotnet stubs/Player/bin/Debug/net10.0/Player.dll "$@"
