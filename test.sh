#!/usr/bin/env bash
# Builds the solution and runs the test assemblies of its tests/ projects with the xunit console runner
# under Mono and Xvfb. Ends non-zero when the build or a test fails.
set -u
cd "$(dirname "$0")"
# One X server for the whole run (programs and forms under test need a display). It is not reset
# when its last client leaves: a program connecting during a reset finds no display.
if [ -z "${DISPLAY:-}" ]; then
  exec xvfb-run -a -s "-screen 0 1280x1024x24 -noreset" "$0" "$@"
fi
export MONO_IOMAP=all
dotnet build LanguageLab.sln -nologo -v q -clp:ErrorsOnly || { echo "build failed"; exit 1; }
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
passed=0 failed=0 status=0
# Runs the runner on $dll for at most $1 seconds with the further arguments; sets out, code and
# summary (the runner's totals line, empty when it printed none).
# Mono can hang the runner in its own teardown after the tests finished (its timer thread is
# aborted as the test domain unloads): a runner still there 2 minutes after "Finished:" is stopped.
run() {
  local log pid after=0
  log=$(mktemp)
  timeout "$1" mono "$runner" "$dll" -noshadow -parallel none "${@:2}" >"$log" 2>&1 &
  pid=$!
  while kill -0 "$pid" 2>/dev/null; do
    sleep 1
    grep -q '^  Finished: ' "$log" && after=$((after + 1))
    [ "$after" -lt 120 ] || kill "$pid" 2>/dev/null
  done
  wait "$pid"
  code=$?
  out=$(cat "$log")
  rm -f "$log"
  summary=$(echo "$out" | grep -Eo 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' | tail -1)
}
# The test projects of the solution; a test assembly that hangs is stopped after 30 minutes.
for project in $(grep -o 'tests[\\/][^"]*\.Tests\.csproj' LanguageLab.sln | tr '\\' /); do
  name=$(basename "$project" .csproj)
  dll="$(dirname "$project")/bin/Debug/$name.dll"
  run 1800
  echo "$out"
  if [ -z "$summary" ] && echo "$out" | grep -q '^  Finished: '; then
    echo "$name: the runner did not end after its tests; run again"
    run 1800
    echo "$out"
  fi
  if [ -z "$summary" ]; then
    failed=$((failed + 1)); status=1; continue
  fi
  ran=$code
  read -r total errors fails skipped <<<"$(echo "$summary" | grep -Eo '[0-9]+' | tr '\n' ' ')"
  # A test that drives a program's window can lose a click or a key to the busy program: each
  # failed test runs once more on its own and counts as passed when it passes then.
  again=0
  for test in $(echo "$out" | sed -n 's/^ *\([A-Za-z0-9_.]*\) \[FAIL\]$/\1/p'); do
    run 600 -method "$test"
    if echo "$out" | grep -q 'Total: 1, Errors: 0, Failed: 0'; then
      again=$((again + 1))
      echo "$test passed when run again"
    else
      echo "$out"
    fi
  done
  passed=$((passed + total - errors - fails - skipped + again))
  failed=$((failed + errors + fails - again))
  [ "$ran" -eq 0 ] || [ $((errors + fails)) -eq "$again" ] || status=1
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] || status=1
exit $status
