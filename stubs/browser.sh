#!/bin/sh
# Stand-in for a web browser registered on a Windows host (HKLM\SOFTWARE\Clients\StartMenuInternet).
# It opens nothing: it appends each URL it is started with to a log file, one line each.
log="${STUB_BROWSER_LOG:-/tmp/stub-browser.log}"
for url in "$@"; do
	printf '%s\n' "$url" >> "$log"
done
