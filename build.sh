#!/usr/bin/env bash
# Installs the Debian packages that the build lacks, builds the program, its stand-ins (stubs/)
# and its tests into bin/, and runs the tests under an Xvfb of their own.
set -euo pipefail
cd "$(dirname "$0")"

packages="mono-complete mono-4.0-service nunit-console xvfb xauth gcc"
missing=""
for package in $packages; do
   dpkg -s "$package" >/dev/null 2>&1 || missing="$missing $package"
done
if [ -n "$missing" ]; then
   sudo=""
   [ "$(id -u)" = 0 ] || sudo=sudo
   $sudo apt-get update -q
   DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y -q $missing
fi

xbuild /nologo /v:minimal tests/LockDownSvc.Tests.csproj

# The machine has no sound card: ALSA plays into a file instead (stubs/asound.conf).
export ALSA_CONFIG_PATH=/usr/share/alsa/alsa.conf:$PWD/stubs/asound.conf
# An X server of the tests' own: -displayfd has it pick a free display and name it once it takes
# connections, so the first window of the run never comes before the server.
rm -f bin/display
Xvfb -displayfd 3 -screen 0 1280x1024x24 -nolisten tcp 3>bin/display 2>bin/Xvfb.log &
xvfb=$!
trap 'kill $xvfb' EXIT
while [ ! -s bin/display ] && kill -0 $xvfb; do sleep 0.1; done
export DISPLAY=:$(cat bin/display)
set +e
nunit-console -nologo -noshadow bin/LockDownSvc.Tests.dll -xml=bin/TestResult.xml | tee bin/TestOutput.txt
result=${PIPESTATUS[0]}
set -e
summary=$(grep -o 'Tests run: [0-9]*, Errors: [0-9]*, Failures: [0-9]*' bin/TestOutput.txt | tail -n 1 | tr -dc '0-9 ')
if [ -n "$summary" ]; then
   set -- $summary
   echo "$(($1 - $2 - $3)) passed, $(($2 + $3)) failed"
fi
exit "$result"
