#!/usr/bin/env bash
# Usage: ./start.sh NAME [args]
# Starts program NAME (Student, ClassroomServer, ProcMaster, BlockingEntry, DriverInstaller, ...)
# from the build output under Mono; under xvfb-run when there is no display.
root=$(cd "$(dirname "$0")" && pwd)
name=${1:?usage: start.sh NAME [args]}
shift
exe="$root/bin/$name.exe"
[ -f "$exe" ] || { echo "no program $name in $root/bin (build with ./test.sh or dotnet build LanguageLab.sln)" >&2; exit 127; }
export MONO_IOMAP=all
# Windows always sets TMP, and the programs read it (Student's transfer folder).
export TMP=${TMP:-${TMPDIR:-/tmp}}
# The page engine of WinForms' WebBrowser under Mono: the stand-in in stubs/mono-webkit.
export MONO_BROWSER_ENGINE=webkit
display=()
if [ -z "${DISPLAY:-}" ] && command -v xvfb-run >/dev/null; then
  display=(xvfb-run -a)
fi
# Student gets the classroom server (a stand-in, stubs/ClassroomServer) and the helper service of
# its computer (a stand-in, stubs/HelperService) in the background, each in a process group of its
# own, for as long as it runs; the server is named after Student's default setting ServerName,
# "localhost".
if [ "$name" = Student ]; then
  # Both under one display: two xvfb-run -a started at once can pick the same server number.
  [ ${#display[@]} -gt 0 ] && exec "${display[@]}" "$0" "$name" "$@"
  setsid "${display[@]}" mono "$root/bin/ClassroomServer.exe" localhost & server=$!
  setsid mono "$root/bin/HelperService.exe" & helper=$!
  trap 'kill -- -$server -$helper 2>/dev/null' EXIT
  "${display[@]}" mono "$exe" "$@"
  exit
fi
exec "${display[@]}" mono "$exe" "$@"
