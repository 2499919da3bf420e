#!/usr/bin/env bash
# Installs what is missing (Debian packages), starts PostgreSQL with a fresh database, builds,
# starts the services host and runs each test assembly with nunit-console under Mono.
# Exits non-zero when an install, the build or a test fails.
set -euo pipefail
cd "$(dirname "$0")"

need=()
command -v mono >/dev/null || need+=(mono-devel)
command -v nunit-console >/dev/null || need+=(nunit-console)
[ -f /usr/lib/mono/gac/System.Web.Mvc/3.0.0.0__31bf3856ad364e35/System.Web.Mvc.dll ] || need+=(libmono-system-web-mvc3.0-cil)
ls -d /etc/postgresql/*/main >/dev/null 2>&1 || need+=(postgresql)
if [ ${#need[@]} -gt 0 ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${need[@]}"
fi

# PostgreSQL: start the cluster, then make the role and a fresh database with schema and test data.
version=$(ls /etc/postgresql | sort -n | tail -n 1)
pg_ctlcluster "$version" main start 2>/dev/null || true
for _ in $(seq 30); do pg_isready -q -h localhost && break; sleep 1; done
su postgres -c "psql -q -v ON_ERROR_STOP=1" <<'SQL'
DROP DATABASE IF EXISTS alnedex;
DO $$ BEGIN
    IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'alnedex') THEN
        CREATE ROLE alnedex LOGIN PASSWORD 'alnedex';
    END IF;
END $$;
CREATE DATABASE alnedex OWNER alnedex;
SQL
PGPASSWORD=alnedex psql -q -v ON_ERROR_STOP=1 -h localhost -U alnedex -d alnedex \
    -f db/schema.sql -f src/BusinessLine/Tests/Data/seed.sql

dotnet build AlneDex.sln -c Release -nologo -v q

# The services host, in the background until the tests end.
mono src/AlneDex.Services.Host/bin/Release/net48/AlneDex.Services.Host.exe > host.log 2>&1 &
host_pid=$!
trap 'kill "$host_pid" 2>/dev/null || true' EXIT
for _ in $(seq 60); do
    [ "$(grep -c 'listens on' host.log)" -ge 4 ] && break
    kill -0 "$host_pid" 2>/dev/null || { cat host.log; exit 1; }
    sleep 1
done
cat host.log

status=0
for assembly in src/BusinessLine/Tests/bin/Release/net48/AlneDex.BusinessLine.Tests.dll \
                src/Tests/BusinessLayer/Test/bin/Release/net48/AlneDex.Tests.BusinessLayer.Test.dll; do
    nunit-console -nologo -noresult "$assembly" || status=1
done
exit "$status"
