#!/usr/bin/env bash
# Starts this machine's PostgreSQL when it is down, sets the password that
# src/appsettings.json uses and creates the database when it is missing.
# The tables are made by the app itself at start-up (src/Data/schema.sql).
set -e
pg_lsclusters -h 15 main | grep -q online || pg_ctlcluster 15 main start
for i in $(seq 1 30); do su postgres -c "pg_isready -q" && break; sleep 1; done
su postgres -c "psql -q -c \"ALTER USER postgres PASSWORD 'postgres'\""
su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname='coactivos'\"" | grep -q 1 \
  || su postgres -c "createdb coactivos"
