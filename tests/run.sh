#!/usr/bin/env bash
# The test command: installs what is missing (Mono, PostgreSQL), starts PostgreSQL on 127.0.0.1:5432
# with trust for local connections, creates the databases BRK, OMM and MM from the shipped scripts,
# builds the solution and runs the xunit tests under Mono. Exits non-zero on any failure.
set -euo pipefail
cd "$(dirname "$0")/.."

need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v pg_ctlcluster >/dev/null || need+=(postgresql)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y "${need[@]}"
fi

# PostgreSQL: trust for local connections, so the programs' fixed users connect whatever password they carry.
pgver=$(ls /etc/postgresql | sort -V | tail -1)
sed -i -E 's/(peer|md5|scram-sha-256)[[:space:]]*$/trust/' /etc/postgresql/$pgver/main/pg_hba.conf
pg_ctlcluster $pgver main status >/dev/null 2>&1 && pg_ctlcluster $pgver main reload || pg_ctlcluster $pgver main start
until pg_isready -h 127.0.0.1 -p 5432 -q; do sleep 1; done

# Redis on 127.0.0.1:6379 (005's best-shot monitor reads it), without saving to disk.
command -v redis-server >/dev/null || { apt-get update; DEBIAN_FRONTEND=noninteractive apt-get install -y redis-server; }
redis-cli -h 127.0.0.1 -p 6379 ping >/dev/null 2>&1 || redis-server --bind 127.0.0.1 --port 6379 --save '' --daemonize yes
until redis-cli -h 127.0.0.1 -p 6379 ping >/dev/null 2>&1; do sleep 1; done

# BRK, OMM, MM with their roles, from the scripts in the order 004's InitRdb runs them.
psql() { command psql -h 127.0.0.1 -p 5432 -v ON_ERROR_STOP=1 -q "$@"; }
for db in BRK OMM MM; do
  psql -U postgres -d postgres -c "DROP DATABASE IF EXISTS \"$db\"" \
    -c "DO \$\$ BEGIN CREATE ROLE \"${db}_USER\" LOGIN; EXCEPTION WHEN duplicate_object THEN NULL; END \$\$" \
    -c "CREATE DATABASE \"$db\" OWNER \"${db}_USER\" ENCODING 'UTF8' TEMPLATE template0"
  sed -n "/ ${db}_CREATE_TABLE_SQLS =/,/};/p" 004_TELRARA900Startup/src/Utilities/InitRdb.cs | grep -o '\\script[^"]*' | tr '\\' '/' |
  while read -r script; do
    psql -U "${db}_USER" -d "$db" -f "$(find 004_TELRARA900Startup/script -ipath "004_TELRARA900Startup$script")"
  done
done

dotnet build TELRARA900.slnx -c Release -nologo -v q
runner=$(find "$(dotnet nuget locals global-packages --list | sed 's/^[^:]*: //')/xunit.runner.console/2.9.3" -name xunit.console.exe -path '*net48*' | head -1)
MONO_IOMAP=all mono "$runner" tests/bin/Release/net48/TELRARA900.Tests.dll -noshadow
