#!/usr/bin/env bash
# Installs (where missing) and starts the local MariaDB server, then creates the database and
# user that src/appsettings.json names. Run as root; safe to run again.
set -e
if ! command -v mariadbd >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
mariadb-admin ping >/dev/null 2>&1 || service mariadb start
for i in $(seq 1 30); do
    mariadb-admin ping >/dev/null 2>&1 && break
    sleep 1
done
mariadb <<'SQL'
CREATE DATABASE IF NOT EXISTS tms_sidata;
CREATE USER IF NOT EXISTS 'sidata'@'localhost' IDENTIFIED BY 'sidata';
GRANT ALL PRIVILEGES ON tms_sidata.* TO 'sidata'@'localhost';
SQL
