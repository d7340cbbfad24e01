#!/bin/sh
# Stand-in for the maker's updater (found under HKLM\SOFTWARE\alleNor\Updater).
# It appends its arguments to a log file and, for "--update 1|0 -p NAME ...", creates or removes
# the key HKLM\SOFTWARE\alleNor\Update\NAME in Mono's registry, which marks NAME as updatable.
log="${STUB_UPDATER_LOG:-/tmp/stub-updater.log}"
printf '%s\n' "$*" >> "$log"
update= name=
while [ $# -gt 0 ]; do
	case "$1" in
		--update) update="$2"; shift ;;
		-p) name="$2"; shift ;;
	esac
	shift
done
[ -n "$update" ] && [ -n "$name" ] || exit 0
key="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/allenor/update/$(printf '%s' "$name" | tr 'A-Z' 'a-z')"
if [ "$update" = 1 ]; then
	mkdir -p "$key" && [ -f "$key/values.xml" ] || printf '<values>\n</values>\n' > "$key/values.xml"
else
	rm -rf "$key"
fi
