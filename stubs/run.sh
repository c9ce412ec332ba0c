#!/usr/bin/env bash
# Builds, starts the stand-in servers on 127.0.0.1:5087 and runs the stand-in POS host, with the
# plug-in, on a script: bash stubs/run.sh stubs/FrontHost/example.txt
set -e
root="$(cd "$(dirname "$0")/.." && pwd)"
script="$(realpath "${1:-$root/stubs/FrontHost/example.txt}")"
dotnet build "$root/PelnoLorPlugin.slnx" -nologo -v q
rm -rf "$root/run/Data" "$root/run/Logs"
mkdir -p "$root/run/Configs"
cp "$root/stubs/FrontHost/norvimex_config.json" "$root/run/Configs/"
mono "$root/stubs/Servers/bin/Debug/net48/Servers.exe" 5087 "$root/stubs/Servers/data.json" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/5087) 2>/dev/null && break; sleep 0.2; done
cd "$root/run"
mono "$root/stubs/FrontHost/bin/Debug/net48/FrontHost.exe" "$script"
