#!/usr/bin/env bash
# Installs (when missing) and starts the local MariaDB, creates the database mes_sms and its user
# mes, and loads schema.sql. Safe to run again.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mariadbd >/dev/null 2>&1 && [ ! -x /usr/sbin/mariadbd ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
service mariadb start
mariadb -e "CREATE DATABASE IF NOT EXISTS mes_sms CHARACTER SET utf8mb4;
    CREATE USER IF NOT EXISTS 'mes'@'localhost' IDENTIFIED BY 'mes';
    CREATE USER IF NOT EXISTS 'mes'@'127.0.0.1' IDENTIFIED BY 'mes';
    GRANT ALL ON mes_sms.* TO 'mes'@'localhost';
    GRANT ALL ON mes_sms.* TO 'mes'@'127.0.0.1';"
mariadb mes_sms < schema.sql
