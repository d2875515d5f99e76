#!/usr/bin/env bash
# Usage: ./start.sh NAME [args]
# Starts program NAME (Student, ProcMaster, BlockingEntry, DriverInstaller, ...) from the build
# output under Mono; under xvfb-run when there is no display.
root=$(cd "$(dirname "$0")" && pwd)
name=${1:?usage: start.sh NAME [args]}
shift
exe="$root/bin/$name.exe"
[ -f "$exe" ] || { echo "no program $name in $root/bin (build with ./test.sh or dotnet build LanguageLab.sln)" >&2; exit 127; }
export MONO_IOMAP=all
# The classroom server (a stand-in, stubs/ClassroomServer) needs no display; Student gets one in the
# background for as long as it runs.
[ "$name" = ClassroomServer ] && exec mono "$exe" "$@"
if [ "$name" = Student ]; then
  mono "$root/bin/ClassroomServer.exe" & server=$!
  trap 'kill $server 2>/dev/null' EXIT
fi
run=(mono "$exe" "$@")
if [ -z "${DISPLAY:-}" ] && command -v xvfb-run >/dev/null; then
  run=(xvfb-run -a "${run[@]}")
fi
[ -n "${server:-}" ] && { "${run[@]}"; exit; }
exec "${run[@]}"
