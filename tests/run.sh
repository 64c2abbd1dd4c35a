#!/usr/bin/env bash
# Builds the launcher and starts it in a fresh folder three times; run it on a display (xvfb-run -a).
set -u
cd "$(dirname "$0")/.."
dotnet build src/Launcher.csproj -nologo -v q || exit 1
dir=$(mktemp -d)
cp src/bin/Debug/net48/Launcher.exe "$dir/"
passed=0 failed=0
check() { if eval "$2"; then passed=$((passed+1)); echo "ok: $1"; else failed=$((failed+1)); echo "FAILED: $1"; fi; }
# Under Mono the launcher never sees a process named flow, so each start takes the full 20 s.
start() { mono "$dir/Launcher.exe"; }
flows() { pgrep -f "$dir/app/flow.exe"; }
stop() { kill $(flows) 2>/dev/null; sleep 1; }

start
check "a fresh folder unpacks and starts flow" '[ -f "$dir/app/flow.exe" ] && flows >/dev/null'
stop
touch "$dir/app/kept"
start
check "a present flow.exe is started without a new unpack" '[ -f "$dir/app/kept" ] && flows >/dev/null'
stop
rm -rf "$dir/app" && mkdir "$dir/app" && touch "$dir/app/stray"
start
check "a half-finished app folder is cleared and unpacked" '[ ! -e "$dir/app/stray" ] && [ -f "$dir/app/flow.exe" ]'
stop
rm -rf "$dir"
echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
