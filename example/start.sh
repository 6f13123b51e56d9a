#!/usr/bin/env bash
# Starts the Xtream Codes server stand-in and the OpenTV host together. The host reads commands from
# standard input (see the README). PORT (default 8080) and DATA (the data folder, default ./data) may be set.
set -e
cd "$(dirname "$0")/.."
port=${PORT:-8080}
dotnet build example/OpenTV.Example.csproj -v q -nologo -clp:NoSummary >&2
dotnet build stubs/XtreamServer/XtreamServer.csproj -v q -nologo -clp:NoSummary >&2
dotnet stubs/XtreamServer/bin/Debug/net10.0/XtreamServer.dll "$port" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null; do sleep 0.2; done
dotnet example/bin/Debug/net10.0/OpenTV.Example.dll --server "http://127.0.0.1:$port" --data "${DATA:-data}"
