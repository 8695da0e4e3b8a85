#!/usr/bin/env bash
# Printer stand-in: starts CUPS (Debian's cups package) with the default queue IxdeZo, whose backend
# (printer-backend beside this file) writes each job to /tmp/ixdezo-prints instead of printing it.
set -e
install -m 0700 "$(dirname "$0")/printer-backend" /usr/lib/cups/backend/ixdezo
pgrep -x cupsd >/dev/null || cupsd
for i in $(seq 50); do lpstat -r | grep -q "is running" && break; sleep 0.2; done
lpadmin -p IxdeZo -E -v ixdezo:/ -m raw
lpadmin -d IxdeZo
