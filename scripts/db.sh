#!/usr/bin/env bash
# Installs MariaDB when missing, starts it, and creates the database "pms" from db/pms.sql when it is
# missing; "scripts/db.sh fresh" drops it first (the test command does).
# Database, user and password match the ConnectionString in src/PMS.Server/Settings.xml.
set -euo pipefail
cd "$(dirname "$0")/.."
if [ ! -x /usr/sbin/mariadbd ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
if ! mariadb-admin ping --silent >/dev/null 2>&1; then
  service mariadb start >/dev/null 2>&1 || (mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld && (mysqld_safe >/dev/null 2>&1 &))
  for i in $(seq 1 30); do mariadb-admin ping --silent >/dev/null 2>&1 && break; sleep 1; done
fi
[ "${1:-}" = fresh ] && mariadb -e "DROP DATABASE IF EXISTS pms"
mariadb -e "USE pms" 2>/dev/null && exit 0
mariadb -e "CREATE DATABASE pms CHARACTER SET utf8mb4;
  CREATE USER IF NOT EXISTS 'pms'@'127.0.0.1' IDENTIFIED BY 'pms';
  CREATE USER IF NOT EXISTS 'pms'@'localhost' IDENTIFIED BY 'pms';
  GRANT ALL ON pms.* TO 'pms'@'127.0.0.1'; GRANT ALL ON pms.* TO 'pms'@'localhost';"
mariadb pms < db/pms.sql
