# Sourced by run.sh and build.sh: what the suite needs on Linux under Mono (see README).
root=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)
export ProgramFiles="$root/out/ProgramFiles"
export MONO_IOMAP=all
# Mono's default file watcher never wakes FileSystemWatcher.WaitForChanged (the XML drop
# folder of WCU waits on it); its polling watcher does.
export MONO_MANAGED_WATCHER=1
export MONO_PATH="$root/out/stubs${MONO_PATH:+:$MONO_PATH}"
export LD_LIBRARY_PATH="$root/out/stubs${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export WINSTUB_DIR="${WINSTUB_DIR:-$root/out/winstub}"
mkdir -p "$WINSTUB_DIR"
