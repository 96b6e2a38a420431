#!/usr/bin/env bash
# Starts one program of the installed copy, e.g. ./run.sh WCU launcher
# (WCU, EAP_UserCredentialsPrompt, Logging, MideTix, PritebexExample).
. "$(dirname "$0")/env.sh"
prog="$1"; shift
cd "$ProgramFiles/Honeywell/WCU"
if [ -z "$DISPLAY" ]; then exec xvfb-run -a mono "$prog.exe" "$@"; fi
exec mono "$prog.exe" "$@"
