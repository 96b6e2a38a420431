#!/usr/bin/env bash
# Builds the stand-ins and every program into out/; "./build.sh test" also runs the tests.
set -e
. "$(dirname "$0")/env.sh"
cd "$root"
make -s -C stubs
dotnet build WCU.slnx -nologo -v q
if [ "$1" = test ]; then
  xvfb-run -a dotnet test WCU.slnx --no-build -nologo
fi
