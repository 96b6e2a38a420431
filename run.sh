#!/usr/bin/env bash
# Starts one program of the installed copy, e.g. ./run.sh WCU launcher
# (WCU, EAP_UserCredentialsPrompt, Logging, MideTix, PritebexExample).
. "$(dirname "$0")/env.sh"
prog="$1"; shift
cd "$ProgramFiles/Honeywell/WCU"
# WCU's XML drop folder C:\SmartSystems\WIFI_config lands here (the path is relative under Mono):
# MONO_IOMAP maps file names in it to C:/SmartSystems/WIFI_config but makes and tests the folder
# under its literal name, so a link joins the two.
if [ "$prog" = WCU ] && [ ! -L 'C:\SmartSystems\WIFI_config' ]; then
  mkdir -p C:/SmartSystems/WIFI_config; rmdir 'C:\SmartSystems\WIFI_config' 2>/dev/null
  ln -s C:/SmartSystems/WIFI_config 'C:\SmartSystems\WIFI_config'
fi
if [ -z "$DISPLAY" ]; then exec xvfb-run -a mono "$prog.exe" "$@"; fi
exec mono "$prog.exe" "$@"
