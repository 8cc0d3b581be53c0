#!/bin/bash
# Plain stand-in for a real set-up: starts VFDSetup on COM1, a socat pty whose other end is the
# device stand-in, which runs in the foreground so you type to it. Ctrl-D or Ctrl-C ends both.
set -e
cd "$(dirname "$0")/.."
[ -n "$DISPLAY" ] || exec xvfb-run -a bash stubs/start.sh
dotnet build src/VFDSetup.csproj -c Release -v q -nologo -clp:ErrorsOnly
dotnet build stubs/Device/Device.csproj -c Release -v q -nologo -clp:ErrorsOnly
gcc -shared -fPIC -o stubs/line.so stubs/line.c -ldl
mkdir -p stubs/run "$HOME/Desktop"    # Mono's file dialogs open in the desktop folder
cd stubs/run
socat pty,link=COM1,raw,echo=0 pty,link=COM1.dev,raw,echo=0 &
trap "kill $! \$APP 2>/dev/null" EXIT
while [ ! -e COM1 ] || [ ! -e COM1.dev ]; do sleep 0.1; done
LD_PRELOAD=$PWD/../line.so mono ../../src/bin/Release/net48/VFDSetup.exe &
APP=$!
mono ../Device/bin/Release/net48/Device.exe COM1.dev
