#!/usr/bin/env bash
# ./run.sh test     builds everything and runs the tests under Xvfb
# ./run.sh example  starts the report window as the host would open it
# Both start the SQL Server stand-in on a loopback port first and stop it at the end.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q
case "${1:-}" in
  test) port=14331 database=memory ;;
  example) port=14330 database=example/raporty.db ;;
  *) echo "usage: $0 test|example"; exit 2 ;;
esac
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll $port $database &
server=$! home=$(mktemp -d)
trap 'kill $server; rm -rf "$home"' EXIT
until (echo > /dev/tcp/127.0.0.1/$port) 2>/dev/null; do sleep 0.2; done
if [ "$1" = test ]; then
  dotnet build tests/Tests.csproj -nologo -v q
  # The tests keep their reports under a home folder of their own.
  DOTNET_CLI_HOME=$HOME HOME=$home xvfb-run -a dotnet test tests/Tests.csproj --no-build
else
  dotnet build example/Example.csproj -nologo -v q
  mono example/bin/Debug/net48/Example.exe
fi
