#!/usr/bin/env bash
# Builds the stand-ins and every program into out/; "./build.sh test" also runs the tests.
set -e
. "$(dirname "$0")/env.sh"
cd "$root"
make -s -C stubs
dotnet build WCU.slnx -nologo -v q
if [ "$1" = test ]; then
  # One test project at a time: they share the stand-in host.
  for p in $(dotnet sln WCU.slnx list | grep Tests.csproj); do
    xvfb-run -a dotnet test "$p" --no-build -nologo
  done
fi
