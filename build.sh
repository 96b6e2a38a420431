#!/usr/bin/env bash
# Builds the stand-ins and every program into out/; "./build.sh test" also runs the tests.
set -e
. "$(dirname "$0")/env.sh"
cd "$root"
make -s -C stubs
dotnet build WCU.slnx -nologo -v q
if [ "$1" = test ]; then
  # One test project at a time, on one X server: they share the stand-in host.
  set -o pipefail
  log=$(mktemp)
  xvfb-run -a bash -c 'for p in $(dotnet sln WCU.slnx list | grep Tests.csproj); do
    dotnet test "$p" --no-build -nologo || exit 1
  done' | tee "$log"
  # The sum of all projects, as one closing line.
  grep -o '[A-Z][a-z]*: *[0-9]*' "$log" | awk -F': *' '$1=="Passed"{p+=$2} $1=="Failed"{f+=$2} END{print p+0 " passed, " f+0 " failed"}'
  rm -f "$log"
fi
