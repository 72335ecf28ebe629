#!/usr/bin/env bash
# Installs the Debian packages that the build lacks, builds the program, its stand-ins (stubs/)
# and its tests into bin/, and runs the tests under Xvfb.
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
set +e
xvfb-run -a nunit-console -nologo -noshadow bin/LockDownSvc.Tests.dll -xml=bin/TestResult.xml | tee bin/TestOutput.txt
result=${PIPESTATUS[0]}
set -e
summary=$(grep -o 'Tests run: [0-9]*, Errors: [0-9]*, Failures: [0-9]*' bin/TestOutput.txt | tail -n 1 | tr -dc '0-9 ')
if [ -n "$summary" ]; then
   set -- $summary
   echo "$(($1 - $2 - $3)) passed, $(($2 + $3)) failed"
fi
exit "$result"
