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
# The page engine of WinForms' WebBrowser under Mono: the stand-in in stubs/mono-webkit.
export MONO_BROWSER_ENGINE=webkit
display=()
if [ -z "${DISPLAY:-}" ] && command -v xvfb-run >/dev/null; then
  display=(xvfb-run -a)
fi
# Student gets the classroom server (a stand-in, stubs/ClassroomServer) in the background, in a
# process group of its own, for as long as it runs.
if [ "$name" = Student ]; then
  setsid "${display[@]}" mono "$root/bin/ClassroomServer.exe" & server=$!
  trap 'kill -- -$server 2>/dev/null' EXIT
  "${display[@]}" mono "$exe" "$@"
  exit
fi
exec "${display[@]}" mono "$exe" "$@"
