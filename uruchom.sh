#!/usr/bin/env bash
# Uruchamia program pod Xvfb i Mono (LANG=pl_PL.UTF-8) z kasą zastępczą ze stubs/ na łączu
# KASA_PORT (domyślnie /dev/ttyUSB0) i zastępnikiem GUS (stubs/gus.py) na porcie z adresGUS
# w src/App.config:  ./uruchom.sh [melviria|starsza] [plik stanu kasy]
# Ekran Xvfb to :${EKRAN:-99} (zrzut: DISPLAY=:99 import -window root ekran.png).
# Serwer aktualizacji zastępczy (stubs/aktualizacje.py) na porcie z src/App.config podaje wersję
# AKTUALIZACJA (domyślnie 2026.12.14, ta sama co programu).
# Katalog bieżący programu to jego katalog (src/bin/Debug/net48), jak w Windows: tam wymiana danych
# zapisuje pliki elementów i archiwum.
set -euo pipefail
cd "$(dirname "$0")"
MODEL=${1:-melviria}
STAN=${2:-$PWD/kasa.stan}
PORT=${KASA_PORT:-/dev/ttyUSB0}
make -s -C stubs
dotnet build -nologo -v q src/TorbeRa.csproj >/dev/null
bash stubs/kasa.sh "$PORT" "$MODEL" "$STAN" &
KASA=$!
PORT_AKT=$(sed -n 's|.*"adresAktualizacji" value="http://127.0.0.1:\([0-9]*\)/.*|\1|p' src/App.config)
python3 stubs/aktualizacje.py "$PORT_AKT" "${AKTUALIZACJA:-2026.12.14}" &
AKT=$!
GUS_PORT=$(sed -n 's/.*key="adresGUS" value="http:\/\/[^:]*:\([0-9]*\).*/\1/p' src/App.config)
python3 stubs/gus.py "$GUS_PORT" &
GUS=$!
trap 'kill $KASA $AKT $GUS 2>/dev/null' EXIT
for i in $(seq 50); do [ -e "$PORT" ] && break; sleep 0.1; done
REPO=$PWD
cd src/bin/Debug/net48
LD_PRELOAD=$REPO/stubs/bin/ptyioctl.so LANG=pl_PL.UTF-8 MONO_IOMAP=all \
    xvfb-run -n "${EKRAN:-99}" -s "-screen 0 1024x768x24 -ac" mono TorbeRa.exe
