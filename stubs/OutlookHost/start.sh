#!/usr/bin/env bash
# Stand-in for starting Outlook with the add-in installed: builds what is needed, starts the archive
# server replacement on a free loopback port, points the add-in's settings (Mono's registry) at it
# and runs the host (Outlook's stand-in, which loads TelveZa.dll) on the current X display. The
# server stops when the host exits.
# Usage: stubs/OutlookHost/start.sh [DATA]   DATA: mailbox, archive, cache (default ~/.telveza-demo)
set -euo pipefail
repo="$(cd "$(dirname "$0")/../.." && pwd)"
data="${1:-$HOME/.telveza-demo}"
if [ -z "${DISPLAY:-}" ]; then
    echo "DISPLAY is not set: run this in a desktop session (or under xvfb-run -a)." >&2
    exit 1
fi
mkdir -p "$data/temp" "$data/cache"
data="$(cd "$data" && pwd)"
cd "$repo"

dotnet build TelveZa.sln -c Release -nologo -v q
for project in stubs/OutlookHost/OutlookHost.csproj stubs/ArchiveServer/ArchiveServer.csproj; do
    grep -q "$(basename "$project")" TelveZa.sln || dotnet build "$project" -c Release -nologo -v q
done

port="$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')"
server="http://127.0.0.1:$port"
dotnet stubs/ArchiveServer/bin/Release/net10.0/ArchiveServer.dll --urls "$server" --store "$data/archive" \
    --mailstore "$data/mailstore" >"$data/archive-server.log" 2>&1 &
server_pid=$!
trap 'kill "$server_pid" 2>/dev/null || true' EXIT
for _ in $(seq 60); do
    curl -sf -o /dev/null "$server/exchangePAMWS/exchangePAMWS.asmx" && break
    kill -0 "$server_pid" 2>/dev/null || { cat "$data/archive-server.log" >&2; exit 1; }
    sleep 0.5
done
curl -sf -o /dev/null "$server/exchangePAMWS/exchangePAMWS.asmx" || { echo "The archive server did not answer at $server" >&2; exit 1; }
echo "Archive server: $server (log: $data/archive-server.log)"

# The add-in reads these from HKEY_CURRENT_USER (Config.ReadBasicConfiguration) and compares the
# servers with the machine's (HKEY_LOCAL_MACHINE), as the installer sets them; Mono keeps the
# registry in ~/.mono/registry and /etc/mono/registry. MENUENABLED and TOOLBARENABLED (DWORD 1) are the installer's
# defaults; without them the add-in hides its menu, ribbon groups and toolbar.
SERVER="127.0.0.1:$port" CACHE="$data/cache" csharp -e '
    string key = @"HKEY_CURRENT_USER\SOFTWARE\Brabefen\PAM4Exchange Outlook Addin";
    foreach (string k in new[] { key, key.Replace("HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE") }) {
        Microsoft.Win32.Registry.SetValue(k, "RETRIEVESERVER", Environment.GetEnvironmentVariable("SERVER"));
        Microsoft.Win32.Registry.SetValue(k, "ARCHIVESERVER", Environment.GetEnvironmentVariable("SERVER"));
        Microsoft.Win32.Registry.SetValue(k, "PROTOCOL", "http");
    }
    Microsoft.Win32.Registry.SetValue(key, "ADDINCACHE", Environment.GetEnvironmentVariable("CACHE"));
    Microsoft.Win32.Registry.SetValue(key, "MENUENABLED", 1);
    Microsoft.Win32.Registry.SetValue(key, "TOOLBARENABLED", 1);'

# Windows gives every process %TEMP%; the add-in reads it as "temp".
export temp="$data/temp"
MONO_IOMAP=all mono stubs/OutlookHost/bin/Release/net48/OutlookHost.exe --mailstore "$data/mailstore"
