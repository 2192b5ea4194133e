#!/usr/bin/env bash
# End-to-end tests: starts the site as ./run.sh does and drives tfc.aspx over HTTP as a browser
# would, sending station messages to the station server stand-in.
cd "$(dirname "$0")/.."
log=$(mktemp); page=$(mktemp); pass=0; fail=0
./run.sh > "$log" 2>&1 & run=$!
trap 'kill $run 2>/dev/null; wait $run; rm -f "$log" "$page"' EXIT
trap 'exit 1' INT TERM
url=http://127.0.0.1:8080/tfc.aspx
for i in $(seq 300); do
	curl -sf -o "$page" $url && break
	kill -0 $run 2>/dev/null || break
	sleep 1
done
[ -s "$page" ] || { cat "$log"; echo "0 passed, 1 failed"; exit 1; }

field() { grep -o "id=\"$1\" value=\"[^\"]*\"" "$page" | sed 's/.*value="//;s/"$//'; }
post() { curl -s $url -o "$page" --data-urlencode "$1" --data-urlencode "__VIEWSTATE=$(field __VIEWSTATE)" --data-urlencode "__EVENTVALIDATION=$(field __EVENTVALIDATION)"; }
tick() { sleep 0.3; post '__EVENTTARGET=CtlMota1$tmrMota'; }
click() { post "CtlMota1\$btnAccio$1=$2"; sleep 0.3; }
send() { echo "<lectura estacio=\"${3:-101}\" tipus=\"eQueryAnswer$1\">$2</lectura>" > /dev/tcp/127.0.0.1/8086; }
text() { grep -o "id=\"CtlMota1_$1\">[^<]*" "$page" | sed 's/.*>//'; }
state() {
	grep -q "<input [^>]*disabled=\"disabled\" id=\"CtlMota1_btnAccio$1\"" "$page" && echo -n "disabled " || echo -n "enabled "
	grep -o "id=\"CtlMota1_imgAccio$1\" src=\"[^\"]*\"" "$page" | sed 's/.*src="//;s/"$//'
}
# expect <name> <got> <glob pattern>
expect() {
	if [[ $2 == $3 ]]; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL $1: got '$2', expected '$3'"; fi
}
values() { for f in txtTemperatura txtHoraTemp txtLlum txtHoraLlum txtBateria txtHoraBat lblMsg; do echo -n "$(text $f)|"; done; }
commands() { grep -o 'doAction[0-9]' "$log" | tr '\n' ' '; }

# Sense estació: tot en blanc
tick
expect "no station" "$(text lblId) $(values)" "101 |||||||"

# Accions 1 i 2
click 1 Reixa
expect "action 1" "$(state 1), $(state 2), $(commands)" "disabled img/btnRed.png, enabled img/btnGreen.png, doAction1 "
click 2 Gallineta
expect "action 2" "$(state 2), $(commands)" "disabled img/btnRed.png, doAction1 doAction2 "

# Lectures
send Temperature 2345; send Llum 3; send Bateria 1210
tick
T='[0-3][0-9]-[01][0-9]-20[0-9][0-9] [0-2][0-9]:[0-5][0-9]:[0-5][0-9]'
expect readings "$(values)" "23.45 ºC|$T|Bona|$T|12.10 V|$T|&lt;lectura estacio=&quot;101&quot; tipus=&quot;eQueryAnswerBateria&quot;&gt;1210&lt;/lectura&gt;|"
before=$(values)
send Temperature 9999 102
tick
expect "other station" "$(values)" "$before"

# Lectures il·legibles
send Temperature abc; send Llum 9
tick
expect "unreadable temperature, light out of range" "$(text txtTemperatura)|$(text txtLlum)" "0.00 ºC|"
send Llum x
tick
expect "unreadable light" "$(text txtLlum)" "Nula"

# Estat dels dispositius
send CloseReja; send OpenReja
tick
expect "grille opened" "$(state 1), $(state 2)" "disabled img/btnRed.png, enabled img/btnGreen.png"
send OpenGallineta; send CloseReja
tick
expect "grille closed, gallineta opened" "$(state 1), $(state 2)" "enabled img/btnGreen.png, disabled img/btnRed.png"

echo "$pass passed, $fail failed"
[ $fail = 0 ]
