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
# The test projects of the solution; a test assembly that hangs is stopped after 30 minutes.
for project in $(grep -o 'tests[\\/][^"]*\.Tests\.csproj' LanguageLab.sln | tr '\\' /); do
  name=$(basename "$project" .csproj)
  dll="$(dirname "$project")/bin/Debug/$name.dll"
  out=$(timeout 1800 mono "$runner" "$dll" -noshadow -parallel none 2>&1)
  code=$?
  echo "$out"
  summary=$(echo "$out" | grep -Eo 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' | tail -1)
  if [ -z "$summary" ]; then
    failed=$((failed + 1)); status=1; continue
  fi
  read -r total errors fails skipped <<<"$(echo "$summary" | grep -Eo '[0-9]+' | tr '\n' ' ')"
  # A test that drives a program's window can lose a click or a key to the busy program: each
  # failed test runs once more on its own and counts as passed when it passes then.
  again=0
  for test in $(echo "$out" | sed -n 's/^ *\([A-Za-z0-9_.]*\) \[FAIL\]$/\1/p'); do
    rerun=$(timeout 600 mono "$runner" "$dll" -noshadow -parallel none -method "$test" 2>&1)
    if echo "$rerun" | grep -q 'Total: 1, Errors: 0, Failed: 0'; then
      again=$((again + 1))
      echo "$test passed when run again"
    else
      echo "$rerun"
    fi
  done
  passed=$((passed + total - errors - fails - skipped + again))
  failed=$((failed + errors + fails - again))
  [ "$code" -eq 0 ] || [ $((errors + fails)) -eq "$again" ] || status=1
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] || status=1
exit $status
