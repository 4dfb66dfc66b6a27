#!/bin/bash
# Starts PostgreSQL, creates the role and database of Web.config's connection string, and loads the schema.
set -e
cd "$(dirname "$0")"
service postgresql start
su postgres -c "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname = 'security'\"" | grep -q 1 || su postgres -c "psql -c \"CREATE ROLE security LOGIN PASSWORD 'security'\""
su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname = 'webadmin'\"" | grep -q 1 || su postgres -c "createdb -O security webadmin"
PGOPTIONS="-c client_min_messages=warning" PGPASSWORD=security psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U security -d webadmin -f WebAdmin.sql
