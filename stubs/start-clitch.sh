#!/usr/bin/env bash
# Starts Clitch (built by `dotnet build Clitch.slnx`) with its stand-ins: the Twitch API stand-in
# on 127.0.0.1:8090 (TwitchApiUri in Clitch.exe.config points at it) and the Livestreamer
# stand-in in the Livestreamer folder beside Clitch.exe; the Windows API stand-in (stubs/winapi/bin)
# on LD_LIBRARY_PATH, which the Updater started by Clitch inherits. The API stand-in runs on while a
# Clitch of this installation runs, or an Updater that will restart it. Needs an X display (Xvfb here).
set -eu
stubs=$(cd "$(dirname "$0")" && pwd)
out=${CLITCH_DIR:-$stubs/../Clitch/bin/Debug/net48}
api=http://127.0.0.1:8090/
python3 "$stubs/twitch-api/server.py" 8090 >/dev/null &
trap "while pgrep -f \"\$PWD/Clitch.exe\" >/dev/null; do sleep 1; done; kill $!" EXIT
sed -i "s#<value>https\?://[^<]*/</value>#<value>$api</value>#" "$out/Clitch.exe.config"
mkdir -p "$out/Livestreamer"
cp "$stubs/livestreamer/livestreamer.exe" "$out/Livestreamer/"
cd "$out"
FONTCONFIG_FILE="$stubs/fonts/fonts.conf" CLITCH_TWITCH_API=$api MONO_IOMAP=all LD_LIBRARY_PATH="$stubs/winapi/bin" mono Clitch.exe "$@"
