#!/bin/sh
# Registers the stand-ins of this folder in Mono's registry (HKLM), as a Windows host would have
# them: browser.sh as a browser under SOFTWARE\Clients\StartMenuInternet, updater.sh as the
# maker's updater under SOFTWARE\alleNor\Updater.
here="$(cd "$(dirname "$0")" && pwd)"
hklm="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software"
chmod +x "$here/browser.sh" "$here/updater.sh"
value() { # key folder, default value
	mkdir -p "$1" && printf '<values>\n<value name="" type="string">%s</value>\n</values>\n' "$2" > "$1/values.xml"
}
value "$hklm/clients/startmenuinternet/stubbrowser" "Stub-Browser"
value "$hklm/clients/startmenuinternet/stubbrowser/shell/open/command" "$here/browser.sh"
value "$hklm/allenor/updater" "$here/updater.sh"
