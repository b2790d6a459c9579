#!/bin/bash
# Installs what Slingshot needs from Debian, starts MariaDB and lays the database, its user and its tables.
set -e
cd "$(dirname "$0")/.."
packages="mono-complete mariadb-server mono-fastcgi-server4 nginx-light libmono-system-web-mvc3.0-cil"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $packages >/dev/null
fi
service mariadb start >/dev/null
mysql <<SQL
CREATE DATABASE IF NOT EXISTS slingshot;
CREATE USER IF NOT EXISTS 'slingshot'@'localhost' IDENTIFIED BY 'slingshot';
GRANT ALL ON slingshot.* TO 'slingshot'@'localhost';
SQL
cat SlingshotLogging/src/Code/Slingshot/Slingshot.Logging/AXMLog.sql \
    SlingshotKML/src/projects/Slingshot/Slingshot.DB/DeviceReports.sql | mysql slingshot
