#!/usr/bin/env bash
# Starts this machine's PostgreSQL 15 and, when missing, creates the geekcore role and database
# and loads the data model's schema. Existing data is kept.
set -eu
cd "$(dirname "$0")"
pg_lsclusters -h | grep -q '^15 *main' || pg_createcluster 15 main >/dev/null
pg_ctlcluster 15 main start 2>/dev/null || pg_lsclusters -h | grep -q '^15 *main .*online'
sql() { su postgres -c "psql -qtAX $*"; }
[ "$(sql "-c \"SELECT 1 FROM pg_roles WHERE rolname = 'geekcore'\"")" = 1 ] ||
  sql "-c \"CREATE ROLE geekcore LOGIN PASSWORD 'geekcore'\""
if [ "$(sql "-c \"SELECT 1 FROM pg_database WHERE datname = 'geekcore'\"")" != 1 ]; then
  sql "-c 'CREATE DATABASE geekcore OWNER geekcore'"
  sql "-d geekcore -c 'CREATE EXTENSION IF NOT EXISTS citext'"
  PGPASSWORD=geekcore psql -qX -v ON_ERROR_STOP=1 -h 127.0.0.1 -U geekcore -d geekcore -f Soldato.Nemesis.Events.Data/schema.sql
fi
