#!/usr/bin/env python3
# -*- coding: utf-8 -*-
r"""
kasa.py -- a STAND-IN for the cash register device, for tests. It is NOT the real register and
not its firmware: it is written from the callers in src/ (comm.cs and the older-register readers)
and answers the way they expect.  Python 3, standard library only.

    python3 -u stubs/kasa.py --model melviria|starsza --stan STATEFILE
    (or KASA_MODEL / KASA_STAN in the environment instead of the two options; kasa.sh uses these)

The serial line is stdin/stdout (binary, unbuffered); stubs/kasa.sh runs this under socat's EXEC
on the far end of a pty.  Nothing but replies goes to stdout.  Set KASA_LOG=/path to get a debug
log of every exchange (nothing is logged otherwise).

--model melviria : the STX protocol (Melviria E) as src/comm.cs speaks it, and the 'W' link
                   probe.  ESC bytes are ignored (no reply).
--model starsza  : the older ESC protocol as src/comm.cs speaks it, plus the reads fixed below.
                   STX frames and the 'W' probe get no reply (so a caller can tell the two kinds
                   apart).

OLDER-REGISTER READ COMMANDS (not in src/; fixed here, the C# side uses exactly these).
"Reply" is what the register writes, each reply in ONE write.  ACK = 06, NAK = 15.

| command | host sends             | register answers                                                     |
|---------|------------------------|----------------------------------------------------------------------|
| 1A      | ESC 1A                 | ACK, n (taximeters in use 1..8), then 8 x (10 registration + 6 side  |
|         |                        | number + 10 taximeter name), cp852, space-padded  (210 bytes)        |
| 13      | ESC 13                 | ACK + the 17 bytes ESC 12 writes: A..G, R as big-endian 16-bit,      |
|         |                        | nrStR  (18 bytes)                                                    |
| 15      | ESC 15                 | ACK + the 10 discounts ESC 14 writes  (11 bytes)                     |
| B4      | ESC B4                 | ACK + flags (bit0 discount, bit1 contract price), byte2, byte3 as    |
|         |                        | ESC B3 writes them  (4 bytes)                                        |
| 89 22   | ESC 89, then 22        | ACK at once (to ESC 89); then, to 22: YY MM DD (BCD) h h m m         |
|         |                        | (digit values) 3 letters 00 -- as sub-command 21 writes them (11 b.) |
| 89 24   | ESC 89, then 24        | ACK at once; then, to 24: flag, number -- as sub-command 23 writes   |
| 16      | ESC 16 k1 k2 n1 n2     | ACK (k = operator code, n = register number, 2 bytes each)           |
| 17      | ESC 17                 | ACK k1 k2 n1 n2                                                      |
| 58      | ESC 58                 | ACK + 11 characters of the unique number                            |
| 59      | ESC 59                 | ACK + one byte: the program version (state, default 3)              |
| 1F      | ESC 1F                 | fiscalisation: ACK 00 and the register becomes fiscal (status byte 0 |
|         |                        | bit3); already fiscal: ACK 01, nothing changes                       |
(ESC 89 and its sub-command may come in one write or two; if both are there at once, the ACK and
the sub-command's reply go out together in one write.)

Other older-register behaviour chosen here: ESC 9C (header write) and ESC 33 (control print) are
refused with NAK on a fiscal register ("header only from the keyboard"), ESC 33 also while
printing or without paper; ESC 9D of a row outside 1..4 and ESC 11 of an item outside 1..12 get
NAK; ESC 9C answers 01 for a bad row; ESC 12 answers 01 for a rate outside 0..9983/16384/32768
or nrStR > 7; ESC 10 answers 02 (and stores nothing) if a rate is outside 1..8; ESC 89 2F with
rate 0 clears that currency; 89 30 answers one byte 01 when no rate is stored; unknown commands
get NAK, and so do the commands listed in the state key `odmowa` (hex codes, comma-separated, e.g.
odmowa=1A).  Status bytes are built from the state (below).

STX model notes: every request's CRC (CRC-16/ARC, 4 uppercase hex digits) is checked; a bad one
gets error 1.  Replies echo the request id.  Error codes and their YER texts: see ERRORS below.
Clock writes (XCW) need the service jumper, or RAM cleared, or a non-fiscal register (else 11).
Writing a different periodic-inspection date (YYW c key B) or legalisation date (BTW b key E)
needs the service jumper (else 11); writing the same value again is allowed.  A print (RRP, VMT
A1, LPC, DPC; older ESC 33) sets the printing flag for `czas_wydruku` seconds; while printing,
RRP answers 12, with no paper 13, printer fault 14.  FFM on a fiscal register answers 10, with an
A field different from FTR's 20.  CDR of an empty slot answers 400.

STATE FILE: plain text, UTF-8, one `key=value` a line; `#` lines and blank lines are ignored.
Keys and values are escaped: a backslash is written `\\`, control characters (below 0x20, 0x7F)
as `\xNN` (so the RS separator is `\x1e`), and `=` inside a key as `\x3d`.  Everything else is
written as it is (Polish letters as UTF-8).  Read at start (a missing file or key = the default of
a new, non-fiscal register), and rewritten in full (all defaults included) at start and after
every change.  A test can set the register up by writing any of these keys before the start:

  status / flags (0/1 unless said):
    fiskalna               fiscal mode (STX YSR R6 bit3 is its inverse; older status 0 bit3)
    zwora                  service jumper (STX R3 bit3; older status 3 bit6)
    ram_skasowany          RAM cleared (STX R3 bit0; older status 1 bit4)
    drukuje                printing now (STX R2 bit0; older status 2 bit0)
    czas_wydruku           seconds a print lasts (default 1.5; -1 = never ends). drukuje=1 in
                           the file at start lasts this long from the start
    brak_papieru           no paper (R2 bit1; older 2 bit1)
    awaria_drukarki        printer fault (R2 bit2; older 2 bit2)
    dokument_w_pamieci     document pending (R2 bit3; older 1 bit1)
    raport_zalegly         daily report due (R3 bit19; older 1 bit3)
    akumulator             working on battery (R3 bit2; older 5F bit0)
    niskie_napiecie        low battery (R3 bit6 cleared; older 2 bit3)
    tylko_odczyt           read-only mode (R6 bit2 cleared; older 0 bit2)
    dane_producenta        maker data present (default 1; R6 bit0 = its inverse; older 0 bit0)
    dane_uzytkownika       user data present (older 0 bit1; set by fiscalisation)
    uklad_pamieci          older status 0 high nibble (0..15, default 0)
    status.r1 status.r2 status.r3 status.r6   extra STX status bits, ORed in (ints, default 0)
    status.b0 .. status.b4                    extra older status bits, ORed in (ints)
  identity: kasa.typ (XTR B, "Melviria E"), kasa.model (XTR C, 259), kasa.firmware (XTR E, 110),
    wersja_programu (older ESC 59, 3), numer_unikatowy (FNR B / ESC 58, 11 chars),
    identyfikator (YNR/YNW F), kasa.numer / operator.kod (ESC 16/17, 2 chars each)
  counters: raporty_dobowe (daily reports made: older D9; STX RNR A = this + 1; a daily report
    RRP I1 on a fiscal register adds one), paragon.ostatni (SER J), ostatni_rekord (older E4),
    lpc.kod (LPC B, "0" = OK), test_pamieci (VMT A0 B text)
  clock: zegar.przesuniecie  seconds (may have decimals) added to the machine clock (XCR, older
    ESC 40; XCW sets it)
  power (older 5E raw bytes): bateria.temperatura, bateria.napiecie, zasilanie.napiecie
  header/footer: naglowek.N (N 1..6; older uses 1..4, 40 chars), naglowek.N.szeroki,
    naglowek.N.wysoki, naglowek.N.srodek (STX C, D, E: "1"/"0"); stopka.N and the same suffixes
  VAT: stawka.A .. stawka.O ("23,00" / "=" exempt / "?" unused); older also stawka.R (same form)
    and stawka.nrR (nrStR, int)
  items: towar.N.nazwa, towar.N.stawka (N 1..99; a number, "-" none, or a flat-rate name)
  discounts: rabat.N (N 1..10; STX BDR uses 1..5)
  older options: opcje.flagi, opcje.bajt2, opcje.bajt3 (ESC B3/B4); wprowadzanie.a,
    wprowadzanie.zwiekszczas, wprowadzanie.wypr (ESC C2/C3); dodatki = 9 ints comma-separated
  taximeters: taksometry.ilosc (older n, 1..8); taksometr.N.rejestracja, taksometr.N.boczny,
    taksometr.N.nazwa (older N 1..8), taksometr.N.typ, taksometr.N.podlaczony (STX BLR D, E;
    STX N 1..200)
  currencies: waluta.N.nazwa, waluta.N.kurs ("4,1234"; STX YCR O 1..8 P/Q; older 89 2F/30 N 1..2);
    older: waluta.zmiana.data ("YYMMDDhhmm"), waluta.zmiana.nazwa (3 letters),
    rownowartosc.drukuj (0/1), rownowartosc.waluta (1 character)
  settings groups (STX): ustawienia.<xh|yy|ya|bs>.<group letter> = items joined by RS, each item
    a key character then its value, e.g. ustawienia.xh.b=A30\x1eC8\x1eE1...  (XHR/XHW -> xh,
    YYR/YYW -> yy, YAR/YAW -> ya, BTR/BTW -> bs; bs.b also holds E legalisation date, F its note;
    yy.c holds B periodic-inspection date, C its note, D logo number)
  screens: ekran.I.J.K = field kind (1..17), ekran.I.J.K.plik = file name (kind 16)
    (I taximeter type, J screen 1..3, K slot 1..16; absent = factory setting)
  payments: platnosc.N (N 1..7)
  drivers: kierowca.N.nazwa, kierowca.N.haslo, kierowca.N.rodzaj (N 1..10; absent = empty slot)
  driver kinds: rodzaj.N.nazwa, rodzaj.N.uprawnienia (as sent, items joined by RS), rodzaj.N.rabat
  file system: katalog.<path>=1 (taxi and printer exist by default),
    plik.<path>=<hex of the contents>, e.g. plik.taxi/logo.bmp=424D...; pliki.pojemnosc (bytes)
"""
import argparse
import datetime
import os
import re
import select
import sys
import time

ESC, ACK, NAK = 0x1B, 0x06, 0x15
STX, ETX, FS, GS, RS = 0x02, 0x03, 0x1C, 0x1D, 0x1E
CP = 'cp852'
R = '\x1e'

ERRORS = {
    1: 'Błąd sumy kontrolnej ramki',
    2: 'Nieznany rozkaz',
    3: 'Błędny format danych',
    4: 'Brak wymaganego pola',
    5: 'Wartość poza zakresem',
    10: 'Kasa jest już w trybie fiskalnym',
    11: 'Zwora serwisowa w położeniu normalnym',
    12: 'Trwa wydruk',
    13: 'Brak papieru',
    14: 'Awaria drukarki',
    20: 'Stawki VAT niezgodne z zapisanymi w kasie',
    21: 'Nieznana grupa ustawień',
    30: 'Plik nie istnieje',
    31: 'Katalog nie istnieje',
    32: 'Nieprawidłowy uchwyt pliku',
    33: 'Brak miejsca w pamięci plików',
    34: 'Plik już istnieje',
    35: 'Plik nie jest otwarty w tym trybie',
    400: 'Brak kierowcy o podanym numerze',
}

_logf = None


def log(msg):
    global _logf
    path = os.environ.get('KASA_LOG')
    if not path:
        return
    if _logf is None:
        _logf = open(path, 'a', encoding='utf-8')
    _logf.write('%s %s\n' % (datetime.datetime.now().strftime('%H:%M:%S.%f')[:-3], msg))
    _logf.flush()


# ------------------------------------------------------------------ state file
def esc(s, extra=''):
    out = []
    for ch in s:
        o = ord(ch)
        if ch == '\\':
            out.append('\\\\')
        elif o < 0x20 or o == 0x7F or ch in extra:
            out.append('\\x%02x' % o)
        else:
            out.append(ch)
    return ''.join(out)


def unesc(s):
    return re.sub(r'\\(\\|x[0-9a-fA-F]{2})',
                  lambda m: '\\' if m.group(1) == '\\' else chr(int(m.group(1)[1:], 16)), s)


TOWARY = ['TARYFA %d' % i for i in range(1, 10)] + ['OPŁATA POCZĄTKOWA', 'DOPŁATA',
                                                    'CENA UMOWNA ZA PRZEJAZD']
PLATNOSCI = ['GOTÓWKA', 'KARTA', 'CZEK', 'BON', 'KREDYT', 'PRZELEW', 'INNA']
UPRAWNIENIA = ' !"#$0123:;FIJKNOPRSTUVWXYZ'
GRUPY = {  # settings groups of a new register: (prefix, letter) -> items
    ('xh', 'a'): [('"', '1')],
    ('xh', 'b'): [('A', '30'), ('C', '8'), ('E', '1'), ('G', '2048'), ('H', '50'), ('I', '1024'),
                  ('J', '50')],
    ('xh', 'f'): [('E', '900'), ('F', '14400')],
    ('xh', 'g'): [(' ', '1'), ('!', '1'), ('"', '1'), ('#', '1')],
    ('xh', 'k'): [(' ', '0')],
    ('xh', 'D'): [('A', '1')],
    ('yy', 'a'): [(' ', '0'), ('!', '0'), ('+', '0'), ('.', '1'), ('/', '1'), ('1', '0')],
    ('yy', 'b'): [('A', 'EUR'), ('C', '0000000000')],
    ('yy', 'c'): [('B', '000000'), ('C', ''), ('D', '0')],
    ('ya', 'a'): [(' ', '0'), ('!', '0'), ('$', '0')],
    ('ya', 'b'): [('A', '0'), ('D', '1'), ('H', '1')],
    ('bs', 'a'): [(' ', '1'), ('!', '1'), ('"', '0')],
    ('bs', 'b'): [('A', '0,00'), ('B', '0,00'), ('C', '0'), ('G', ''), ('H', '0'), ('E', '000000'),
                  ('F', '')],
}
EKRANY_FABRYCZNE = {1: [2, 3, 8], 2: [2, 3, 4, 5, 6, 7], 3: [2, 3, 4, 6, 7, 9, 10]}


def defaults():
    d = {}
    for k, v in [('fiskalna', 0), ('zwora', 0), ('ram_skasowany', 0), ('drukuje', 0),
                 ('czas_wydruku', 1.5), ('brak_papieru', 0), ('awaria_drukarki', 0),
                 ('dokument_w_pamieci', 0), ('raport_zalegly', 0), ('akumulator', 0),
                 ('niskie_napiecie', 0), ('tylko_odczyt', 0), ('dane_producenta', 1),
                 ('dane_uzytkownika', 0), ('uklad_pamieci', 0),
                 ('status.r1', 0), ('status.r2', 0), ('status.r3', 0), ('status.r6', 0),
                 ('status.b0', 0), ('status.b1', 0), ('status.b2', 0), ('status.b3', 0),
                 ('status.b4', 0),
                 ('kasa.typ', 'Melviria E'), ('kasa.model', 259), ('kasa.firmware', 110),
                 ('wersja_programu', 3), ('numer_unikatowy', 'ABC12345678'), ('identyfikator', ''),
                 ('kasa.numer', '01'), ('operator.kod', '01'),
                 ('raporty_dobowe', 0), ('paragon.ostatni', 0), ('ostatni_rekord', 0),
                 ('lpc.kod', '0'), ('test_pamieci', 'RAM OK, FLASH OK, PAMIĘĆ FISKALNA OK'),
                 ('zegar.przesuniecie', 0),
                 ('bateria.temperatura', 128), ('bateria.napiecie', 200),
                 ('zasilanie.napiecie', 200)]:
        d[k] = str(v)
    for p in ('naglowek', 'stopka'):
        for n in range(1, 7):
            d['%s.%d' % (p, n)] = ''
            for s in ('szeroki', 'wysoki', 'srodek'):
                d['%s.%d.%s' % (p, n, s)] = '0'
    for L, v in zip('ABCDEFGHIJKLMNO', ['23,00', '8,00', '5,00', '0,00', '='] + ['?'] * 10):
        d['stawka.' + L] = v
    d['stawka.R'] = '?'
    d['stawka.nrR'] = '0'
    for n, name in enumerate(TOWARY, 1):
        d['towar.%d.nazwa' % n] = name
        d['towar.%d.stawka' % n] = '1'
    for n in range(1, 11):
        d['rabat.%d' % n] = '0'
    d.update({'opcje.flagi': '3', 'opcje.bajt2': '0', 'opcje.bajt3': '0', 'wprowadzanie.a': '0',
              'wprowadzanie.zwiekszczas': '0', 'wprowadzanie.wypr': '0',
              'dodatki': ','.join(['0'] * 9), 'taksometry.ilosc': '1'})
    for n in range(1, 9):
        d['taksometr.%d.rejestracja' % n] = ''
        d['taksometr.%d.boczny' % n] = ''
        d['taksometr.%d.nazwa' % n] = 'TAKSOMETR 1' if n == 1 else ''
    d.update({'waluta.zmiana.data': '0000000000', 'waluta.zmiana.nazwa': 'EUR',
              'rownowartosc.drukuj': '0', 'rownowartosc.waluta': '1'})
    for (p, g), items in GRUPY.items():
        d['ustawienia.%s.%s' % (p, g)] = R.join(k + v for k, v in items)
    for n, name in enumerate(PLATNOSCI, 1):
        d['platnosc.%d' % n] = name
    for n in range(1, 9):
        d['rodzaj.%d.nazwa' % n] = 'RODZAJ %d' % n
        d['rodzaj.%d.uprawnienia' % n] = R.join(c + ('1' if n == 1 else '0') for c in UPRAWNIENIA)
        d['rodzaj.%d.rabat' % n] = '0'
    d['katalog.taxi'] = '1'
    d['katalog.printer'] = '1'
    d['pliki.pojemnosc'] = str(2 * 1024 * 1024)
    return d


class State:
    def __init__(self, path):
        self.path = path
        self.d = defaults()
        if os.path.exists(path):
            with open(path, encoding='utf-8', errors='replace') as f:
                for line in f:
                    line = line.rstrip('\n').rstrip('\r')
                    if not line.strip() or line.lstrip().startswith('#') or '=' not in line:
                        continue
                    k, v = line.split('=', 1)
                    self.d[unesc(k.strip())] = unesc(v)
        self.dirty = True
        self.save()

    def get(self, k, dflt=''):
        return self.d.get(k, dflt)

    def num(self, k, dflt=0):
        try:
            v = float(self.d.get(k, dflt))
            return int(v) if v == int(v) else v
        except (ValueError, OverflowError):
            return dflt

    def flag(self, k):
        return 1 if self.num(k) else 0

    def set(self, k, v):
        v = str(v)
        if self.d.get(k) != v:
            self.d[k] = v
            self.dirty = True

    def delete(self, k):
        if k in self.d:
            del self.d[k]
            self.dirty = True

    def keys(self, prefix):
        return [k for k in self.d if k.startswith(prefix)]

    def save(self):
        if not self.dirty:
            return
        tmp = self.path + '.tmp'
        with open(tmp, 'w', encoding='utf-8') as f:
            f.write('# kasa.py state (stand-in register); key=value, \\xNN escapes, see kasa.py\n')
            for k, v in self.d.items():
                f.write('%s=%s\n' % (esc(k, '='), esc(v)))
        os.replace(tmp, self.path)
        self.dirty = False


# ------------------------------------------------------------------ serial line
class Link:
    """stdin/stdout as the serial line: input buffer, output collected and flushed in one write
    whenever the register waits for more input (so each reply leaves in one piece)."""

    def __init__(self):
        self.buf = bytearray()
        self.out = bytearray()

    def fill(self, timeout):
        """Wait up to timeout s (None = for ever) for more input; False on timeout."""
        self.flush()
        r, _, _ = select.select([0], [], [], timeout)
        if not r:
            return False
        d = os.read(0, 65536)
        if not d:
            raise EOFError
        log('<< ' + d.hex(' '))
        self.buf += d
        return True

    def get(self, n, first=3.0, gap=0.5):
        """n bytes, or None after `first` s without input / `gap` s between bytes (the partial
        input is then dropped to resynchronise)."""
        t = first
        while len(self.buf) < n:
            if not self.fill(t):
                if self.buf:
                    log('timeout, dropping ' + self.buf.hex(' '))
                self.buf.clear()
                return None
            t = gap
        d = bytes(self.buf[:n])
        del self.buf[:n]
        return d

    def send(self, b):
        self.out += bytes(b)

    def flush(self):
        if not self.out:
            return
        data = bytes(self.out)
        self.out.clear()
        log('>> ' + data.hex(' '))
        while data:
            n = os.write(1, data)
            data = data[n:]


# ------------------------------------------------------------------ shared helpers
class Err(Exception):
    def __init__(self, code):
        Exception.__init__(self, code)
        self.code = code


def crc16(data):
    """CRC-16/ARC: reflected poly 0xA001, init 0, no final xor; as 4 uppercase hex ASCII."""
    c = 0
    for b in data:
        c ^= b
        for _ in range(8):
            c = (c >> 1) ^ 0xA001 if c & 1 else c >> 1
    return b'%04X' % c


def rate_to_int(s):
    """VAT rate text -> older 16-bit value (hundredths, 16384 exempt, 32768 unused)."""
    if s == '=':
        return 16384
    if s == '?' or s == '':
        return 32768
    try:
        return int(round(float(s.replace(',', '.')) * 100))
    except ValueError:
        return 32768


def int_to_rate(v):
    if v == 16384:
        return '='
    if v == 32768:
        return '?'
    return '%d,%02d' % (v // 100, v % 100)


def kurs_to_str(n, dec):
    s = str(n)
    if dec <= 0:
        return s
    s = s.rjust(dec + 1, '0')
    return s[:-dec] + ',' + s[-dec:]


def str_to_kurs(s):
    s = s.strip().replace('.', ',')
    if ',' in s:
        a, b = s.split(',', 1)
        return int((a + b) or '0'), len(b)
    return int(s or '0'), 0


class Register:
    def __init__(self, st, link):
        self.st = st
        self.link = link
        self.print_end = None
        if st.flag('drukuje'):
            self.start_print()

    def now(self):
        return datetime.datetime.now() + datetime.timedelta(seconds=self.st.num('zegar.przesuniecie'))

    def tick(self):
        if self.st.flag('drukuje') and self.print_end is not None and time.time() >= self.print_end:
            self.st.set('drukuje', 0)
            self.print_end = None

    def start_print(self):
        self.st.set('drukuje', 1)
        t = self.st.num('czas_wydruku', 1.5)
        self.print_end = None if t < 0 else time.time() + t

    def printer_ready(self):
        self.tick()
        if self.st.flag('brak_papieru'):
            raise Err(13)
        if self.st.flag('awaria_drukarki'):
            raise Err(14)
        if self.st.flag('drukuje'):
            raise Err(12)

    def enc(self, s, n=None):
        b = s.encode(CP, 'replace')
        if n is not None:
            b = b[:n].ljust(n, b' ')
        return b


# ------------------------------------------------------------------ STX model (Melviria E)
class Melviria(Register):
    def run(self):
        buf = self.link.buf
        while True:
            self.tick()
            self.st.save()
            i = buf.find(b'\x02')
            if i < 0:
                if buf:
                    log('ignored ' + buf.hex(' '))
                buf.clear()
                self.link.fill(None)
                continue
            del buf[:i]
            if len(buf) < 2:
                if not self.link.fill(1.0):
                    buf.clear()
                continue
            if buf[1] == ord('W'):
                if len(buf) < 13:
                    if not self.link.fill(1.0):
                        buf.clear()
                    continue
                frame = bytes(buf[:13])
                del buf[:13]
                if frame[12] == ETX:
                    self.probe(frame)
                continue
            j = buf.find(b'\x03')
            if j < 0:
                if not self.link.fill(1.0):
                    log('incomplete frame dropped ' + buf.hex(' '))
                    del buf[:1]
                continue
            frame = bytes(buf[:j + 1])
            del buf[:j + 1]
            k = frame.rfind(b'\x02')
            self.frame(frame[k:])

    def probe(self, req):
        """'W' link probe: 16 bytes: 02 'w' <the 8 hex digits echoed> 'M' 'E' '1' <xor of bytes
        0..12 as 2 hex digits, low nibble first> 03."""
        r = bytearray(b'\x02w' + req[2:10] + b'ME1')
        x = 0
        for b in r:
            x ^= b
        r += b'%X%X' % (x & 15, x >> 4)
        r += b'\x03'
        self.link.send(r)
        self.link.flush()

    def reply(self, idb, fields):
        clean = []
        for f in fields:
            f = str(f)
            for c in '\x02\x03\x1c\x1d':
                f = f.replace(c, '?')
            clean.append(f)
        content = idb + b'\x1c' + '\x1d'.join(clean).encode(CP, 'replace')
        return b'\x02' + content + crc16(content) + b'\x03'

    def frame(self, frame):
        body = frame[1:-1]
        if len(body) < 5 or b'\x1c' not in body:
            log('bad frame ' + frame.hex(' '))
            return
        content, crc = body[:-4], body[-4:]
        idb = content.partition(b'\x1c')[0]
        data = content.partition(b'\x1c')[2]
        if crc.upper() != crc16(content):
            self.link.send(self.reply(idb, ['1']))
            self.link.flush()
            return
        fields = data.decode(CP, 'replace').split('\x1d')
        cmd, args = fields[0], fields[1:]
        log('STX %s %r' % (cmd, args))
        tags = {}
        for a in args:
            if a and a[0] not in tags:
                tags[a[0]] = a[1:]
        h = getattr(self, 'c_' + cmd, None)
        try:
            if h is None:
                raise Err(2)
            out = h(tags, args, idb)
            if out is None:       # the handler sent its own frames
                return
            out = self.reply(idb, [''] + out)
        except Err as e:
            out = self.reply(idb, [str(e.code)])
        self.st.save()            # the state is on disk before the reply leaves
        self.link.send(out)
        self.link.flush()

    # -- helpers
    def need(self, tags, t):
        if t not in tags:
            raise Err(4)
        return tags[t]

    def num(self, tags, t, lo, hi):
        v = self.need(tags, t)
        if not re.fullmatch(r'\d+', v):
            raise Err(3)
        v = int(v)
        if not lo <= v <= hi:
            raise Err(5)
        return v

    # -- identity, status, clock
    def c_XTR(self, t, a, i):
        return ['B' + self.st.get('kasa.typ'), 'C' + self.st.get('kasa.model'),
                'E' + self.st.get('kasa.firmware')]

    def c_FNR(self, t, a, i):
        return ['B' + self.st.get('numer_unikatowy')]

    def status(self, n):
        s, f = self.st, self.st.flag
        self.tick()
        if n == 1:
            v = 0
        elif n == 2:
            v = f('drukuje') | f('brak_papieru') << 1 | f('awaria_drukarki') << 2 | \
                f('dokument_w_pamieci') << 3
        elif n == 3:
            v = f('ram_skasowany') | f('akumulator') << 2 | f('zwora') << 3 | \
                (0 if f('niskie_napiecie') else 1 << 6) | f('raport_zalegly') << 19
        elif n == 6:
            v = (0 if f('dane_producenta') else 1) | (0 if f('tylko_odczyt') else 4) | \
                (0 if f('fiskalna') else 8)
        else:
            v = 0
        return v | s.num('status.r%d' % n)

    def c_YSR(self, t, a, i):
        return ['SB%04X' % self.status(self.num(t, 'R', 0, 99))]

    def c_XCR(self, t, a, i):
        return ['A' + self.now().strftime('%y%m%d%H%M%S')]

    def c_XCW(self, t, a, i):
        v = self.need(t, 'A')
        try:
            d = datetime.datetime.strptime(v, '%y%m%d%H%M%S')
        except ValueError:
            raise Err(3)
        if not (self.st.flag('zwora') or self.st.flag('ram_skasowany') or not self.st.flag('fiskalna')):
            raise Err(11)
        self.st.set('zegar.przesuniecie', '%.3f' % (d - datetime.datetime.now()).total_seconds())
        return []

    def c_YER(self, t, a, i):
        c = self.need(t, 'T')
        try:
            return ['U' + ERRORS[int(c)]]
        except (ValueError, KeyError):
            return ['UNieznany błąd nr ' + c]

    def c_RNR(self, t, a, i):
        return ['A%d' % (self.st.num('raporty_dobowe') + 1)]

    def c_SER(self, t, a, i):
        return ['J%d' % self.st.num('paragon.ostatni')]

    def c_YNR(self, t, a, i):
        return ['F' + self.st.get('identyfikator')]

    def c_YNW(self, t, a, i):
        self.st.set('identyfikator', self.need(t, 'F'))
        return []

    # -- printing
    def c_RRP(self, t, a, i):
        typ = self.num(t, 'I', 0, 99)
        self.printer_ready()
        if typ == 1 and self.st.flag('fiskalna'):
            self.st.set('raporty_dobowe', self.st.num('raporty_dobowe') + 1)
            self.st.set('raport_zalegly', 0)
        self.start_print()
        return []

    def c_VMT(self, t, a, i):
        typ = self.num(t, 'A', 0, 1)
        if typ == 0:
            return ['B' + self.st.get('test_pamieci')]
        self.printer_ready()
        self.start_print()
        return []

    def c_LPC(self, t, a, i):
        self.printer_ready()
        self.start_print()
        return ['B' + self.st.get('lpc.kod', '0')]

    def c_DPC(self, t, a, i):
        self.printer_ready()
        self.start_print()
        return []

    def c_VDO(self, t, a, i):
        return []

    def c_RPR(self, t, a, idb):
        typ = self.need(t, 'E')
        f = self.need(t, 'F')
        items = {x[0]: x[1:] for x in f.split(R) if x}
        if 'E' in items and 'F' in items and all(re.fullmatch(r'\d{6}', items[k]) for k in 'EF'):
            zakres = 'OD 20%s-%s-%s DO 20%s-%s-%s' % (items['E'][:2], items['E'][2:4], items['E'][4:],
                                                       items['F'][:2], items['F'][2:4], items['F'][4:])
            tytul = 'RAPORT OKRESOWY'
        elif 'C' in items and 'D' in items and all(re.fullmatch(r'\d{1,4}', items[k]) for k in 'CD'):
            zakres = 'OD RAPORTU %s DO RAPORTU %s' % (items['C'], items['D'])
            tytul = 'RAPORT OKRESOWY'
        elif 'B' in items and re.fullmatch(r'\d{4}', items['B']):
            zakres = 'MIESIĄC 20%s-%s' % (items['B'][:2], items['B'][2:])
            tytul = 'RAPORT MIESIĘCZNY'
        else:
            self.link.send(self.reply(idb, ['3', 'E' + typ, '1', '1', 'H']))
            self.link.flush()
            return None
        lines = [self.st.get('naglowek.%d' % n) for n in range(1, 7)]
        lines = [l for l in lines if l.strip()] + ['', tytul,
                 'SZCZEGÓŁOWY' if typ == '1' else 'SKRÓCONY', zakres]
        if not self.st.flag('fiskalna'):
            lines.append('TRYB SZKOLENIOWY - NIEFISKALNY')
        lines.append('LICZBA RAPORTÓW DOBOWYCH: %d' % self.st.num('raporty_dobowe'))
        for L in 'ABCDEFG':
            lines.append('STAWKA PTU %s: %s' % (L, self.st.get('stawka.' + L)))
        lines += ['SPRZEDAŻ OPODATKOWANA %s: 0,00' % L for L in 'ABCDEFG']
        lines += ['NUMER UNIKATOWY: ' + self.st.get('numer_unikatowy'), 'KONIEC RAPORTU']
        self.st.save()
        data = '\n'.join(lines).encode(CP, 'replace') + b'\n'
        chunks = [data[p:p + 200] for p in range(0, len(data), 200)]
        if len(chunks) > 1 and len(chunks[-1]) < 25:   # every data frame stays over 50 bytes
            chunks[-2] += chunks.pop()
        n = len(chunks) + 1
        for k, c in enumerate(chunks, 1):
            self.link.send(self.reply(idb, ['', 'E' + typ, str(k), str(n), 'H' + c.hex().upper()]))
            self.link.flush()
            time.sleep(0.02)
        self.link.send(self.reply(idb, ['', 'E' + typ, str(n), str(n), 'H']))  # the last, short
        self.link.flush()
        return None

    # -- header / footer
    def line_read(self, p, t):
        n = self.num(t, 'A', 1, 6)
        k = '%s.%d' % (p, n)
        return ['A%d' % n, 'B' + self.st.get(k), 'C' + self.st.get(k + '.szeroki', '0'),
                'D' + self.st.get(k + '.wysoki', '0'), 'E' + self.st.get(k + '.srodek', '0')]

    def line_write(self, p, t):
        n = self.num(t, 'A', 1, 6)
        k = '%s.%d' % (p, n)
        for tag, suf in (('B', ''), ('C', '.szeroki'), ('D', '.wysoki'), ('E', '.srodek')):
            if tag in t:
                self.st.set(k + suf, t[tag])
        return []

    def c_YHR(self, t, a, i):
        return self.line_read('naglowek', t)

    def c_YHW(self, t, a, i):
        return self.line_write('naglowek', t)

    def c_YFR(self, t, a, i):
        return self.line_read('stopka', t)

    def c_YFW(self, t, a, i):
        return self.line_write('stopka', t)

    # -- VAT, fiscalisation
    def ftr(self):
        return R.join(L + self.st.get('stawka.' + L, '?') for L in 'ABCDEFGHIJKLMNO')

    def c_FTR(self, t, a, i):
        return ['A' + self.ftr()]

    def c_FTW(self, t, a, i):
        v = self.need(t, 'A')
        new = {}
        for it in v.split(R):
            if not it:
                continue
            if it[0] not in 'ABCDEFGHIJKLMNO':
                raise Err(3)
            r = it[1:]
            if r not in ('=', '?') and not re.fullmatch(r'\d{1,2},\d{2}', r):
                raise Err(3)
            new[it[0]] = r
        for L, r in new.items():
            self.st.set('stawka.' + L, r)
        return []

    def c_FFM(self, t, a, i):
        v = self.need(t, 'A')
        if self.st.flag('fiskalna'):
            raise Err(10)
        if v != self.ftr() or all(self.st.get('stawka.' + L) == '?' for L in 'ABCDEFG'):
            raise Err(20)
        self.st.set('fiskalna', 1)
        self.st.set('dane_uzytkownika', 1)
        return []

    # -- items, discounts
    def c_ADR(self, t, a, i):
        n = self.num(t, 'A', 1, 99)
        return ['B' + self.st.get('towar.%d.nazwa' % n), 'C' + self.st.get('towar.%d.stawka' % n, '-')]

    def c_ADW(self, t, a, i):
        n = self.num(t, 'A', 1, 99)
        c = self.need(t, 'C')
        if c == '':
            raise Err(3)
        if 'B' in t:
            self.st.set('towar.%d.nazwa' % n, t['B'])
        elif ('towar.%d.nazwa' % n) not in self.st.d:
            self.st.set('towar.%d.nazwa' % n, '')
        self.st.set('towar.%d.stawka' % n, c)
        return []

    def c_ADD(self, t, a, i):
        n = self.num(t, 'A', 1, 99)
        self.st.set('towar.%d.nazwa' % n, '')
        self.st.set('towar.%d.stawka' % n, '-')
        return []

    def c_BDR(self, t, a, i):
        n = self.num(t, 'G', 1, 5)
        return ['H' + self.st.get('rabat.%d' % n, '0')]

    def c_BDW(self, t, a, i):
        n = self.num(t, 'G', 1, 5)
        self.st.set('rabat.%d' % n, self.num(t, 'H', 0, 99))
        return []

    # -- settings groups
    def group_get(self, p, g):
        k = 'ustawienia.%s.%s' % (p, g)
        if k not in self.st.d:
            raise Err(21)
        return [(x[0], x[1:]) for x in self.st.get(k).split(R) if x]

    def group_merge(self, p, field):
        if not field:
            raise Err(4)
        g, items = field[0], field[1:]
        k = 'ustawienia.%s.%s' % (p, g)
        cur = [(x[0], x[1:]) for x in self.st.get(k).split(R) if x] if k in self.st.d else []
        keys = [c for c, _ in cur]
        vals = dict(cur)
        new = [(x[0], x[1:]) for x in items.split(R) if x]
        if p == 'yy' and g == 'c' or p == 'bs' and g == 'b':   # dates that need the jumper
            dk = 'B' if p == 'yy' else 'E'
            for c, v in new:
                if c == dk and v != vals.get(c) and not self.st.flag('zwora'):
                    raise Err(11)
        for c, v in new:
            if c not in vals:
                keys.append(c)
            vals[c] = v
        self.st.set(k, R.join(c + vals[c] for c in keys))

    def group_read(self, p, a):
        if not a or not a[0]:
            raise Err(4)
        g = a[0][0]
        return [g + R.join(c + v for c, v in self.group_get(p, g))]

    def group_write(self, p, a):
        if not a:
            raise Err(4)
        for f in a:
            self.group_merge(p, f)
        return []

    def c_XHR(self, t, a, i):
        return self.group_read('xh', a)

    def c_XHW(self, t, a, i):
        return self.group_write('xh', a)

    def c_YYR(self, t, a, i):
        return self.group_read('yy', a)

    def c_YYW(self, t, a, i):
        return self.group_write('yy', a)

    def c_YAR(self, t, a, i):
        return self.group_read('ya', a)

    def c_YAW(self, t, a, i):
        return self.group_write('ya', a)

    def c_BTR(self, t, a, i):
        if not a or not a[0]:
            raise Err(4)
        g = a[0][0]
        items = self.group_get('bs', g)
        if g != 'b':
            return [g + R.join(c + v for c, v in items)]
        d = dict(items)
        return ['b' + R.join(c + v for c, v in items if c not in 'EF'),
                'E' + d.get('E', '000000'), 'F' + d.get('F', '')]

    def c_BTW(self, t, a, i):
        return self.group_write('bs', a)

    # -- taximeters, currencies, payments
    def c_BLR(self, t, a, i):
        n = self.num(t, 'A', 1, 200)
        k = 'taksometr.%d.' % n
        return ['B' + self.st.get(k + 'boczny'), 'C' + self.st.get(k + 'rejestracja'),
                'D' + self.st.get(k + 'typ', '0'), 'E' + self.st.get(k + 'podlaczony', '0')]

    def c_BLW(self, t, a, i):
        n = self.num(t, 'A', 1, 200)
        k = 'taksometr.%d.' % n
        if 'B' in t:
            self.st.set(k + 'boczny', t['B'])
        if 'C' in t:
            self.st.set(k + 'rejestracja', t['C'])
        return []

    def c_YCR(self, t, a, i):
        n = self.num(t, 'O', 1, 8)
        return ['P' + self.st.get('waluta.%d.nazwa' % n), 'Q' + self.st.get('waluta.%d.kurs' % n, '0')]

    def c_YCW(self, t, a, i):
        n = self.num(t, 'O', 1, 8)
        if 'Q' in t:
            if not re.fullmatch(r'\d{1,9}([,.]\d{0,9})?', t['Q']):
                raise Err(3)
            self.st.set('waluta.%d.kurs' % n, t['Q'])
        if 'P' in t:
            self.st.set('waluta.%d.nazwa' % n, t['P'])
        return []

    def c_YPR(self, t, a, i):
        return ['N' + self.st.get('platnosc.%d' % self.num(t, 'M', 1, 7))]

    def c_YPW(self, t, a, i):
        self.st.set('platnosc.%d' % self.num(t, 'M', 1, 7), self.need(t, 'N'))
        return []

    # -- screens
    def screen_key(self, t):
        return 'ekran.%d.%d.%d' % (self.num(t, 'I', 0, 99), self.num(t, 'J', 1, 3),
                                   self.num(t, 'K', 1, 16))

    def c_BFR(self, t, a, i):
        k = self.screen_key(t)
        j, s = int(k.split('.')[2]), int(k.split('.')[3])
        fab = EKRANY_FABRYCZNE[j]
        kind = self.st.get(k, str(fab[s - 1] if s <= len(fab) else 1))
        return ['L' + kind, 'M' + self.st.get(k + '.plik')]

    def c_BFW(self, t, a, i):
        k = self.screen_key(t)
        kind = self.num(t, 'L', 1, 17)
        if kind == 16 and not t.get('M'):
            raise Err(4)
        self.st.set(k, kind)
        if kind == 16:
            self.st.set(k + '.plik', t['M'])
        else:
            self.st.delete(k + '.plik')
        return []

    def screen_fill(self, t, factory):
        I, J = self.num(t, 'I', 0, 99), self.num(t, 'J', 1, 3)
        fab = EKRANY_FABRYCZNE[J] if factory else []
        for s in range(1, 17):
            k = 'ekran.%d.%d.%d' % (I, J, s)
            self.st.set(k, fab[s - 1] if s <= len(fab) else 1)
            self.st.delete(k + '.plik')
        return []

    def c_BSD(self, t, a, i):
        return self.screen_fill(t, False)

    def c_BSF(self, t, a, i):
        return self.screen_fill(t, True)

    # -- drivers and their kinds
    def c_CDR(self, t, a, i):
        k = 'kierowca.%d.' % self.num(t, 'A', 1, 10)
        if k + 'nazwa' not in self.st.d:
            raise Err(400)
        return ['B' + self.st.get(k + 'nazwa'), 'C' + self.st.get(k + 'haslo'),
                'D' + self.st.get(k + 'rodzaj', '1')]

    def c_CDW(self, t, a, i):
        k = 'kierowca.%d.' % self.num(t, 'A', 1, 10)
        rodzaj = self.num(t, 'D', 1, 8) if 'D' in t else int(self.st.get(k + 'rodzaj', '1'))
        self.st.set(k + 'nazwa', t.get('B', self.st.get(k + 'nazwa')))
        self.st.set(k + 'haslo', t.get('C', self.st.get(k + 'haslo')))
        self.st.set(k + 'rodzaj', rodzaj)
        return []

    def c_CDD(self, t, a, i):
        k = 'kierowca.%d.' % self.num(t, 'A', 1, 10)
        for s in ('nazwa', 'haslo', 'rodzaj'):
            self.st.delete(k + s)
        return []

    def c_CKR(self, t, a, i):
        k = 'rodzaj.%d.' % self.num(t, 'D', 1, 8)
        return ['F' + self.st.get(k + 'nazwa'), 'G' + self.st.get(k + 'uprawnienia'),
                'J' + self.st.get(k + 'rabat', '0')]

    def c_CKW(self, t, a, i):
        k = 'rodzaj.%d.' % self.num(t, 'D', 1, 8)
        if 'J' in t:
            self.num(t, 'J', 0, 99)
        for tag, s in (('F', 'nazwa'), ('G', 'uprawnienia'), ('J', 'rabat')):
            if tag in t:
                self.st.set(k + s, t[tag])
        return []

    # -- file system (taxi/, printer/)
    handles = {}
    next_handle = 1

    @staticmethod
    def path(p):
        return '/'.join(x for x in p.split('/') if x)

    def is_dir(self, p):
        return p == '' or ('katalog.' + p) in self.st.d

    def parent_ok(self, p):
        return self.is_dir(p.rpartition('/')[0])

    def fdata(self, p):
        return bytes.fromhex(self.st.get('plik.' + p))

    def used(self):
        return sum(len(self.st.d[k]) // 2 for k in self.st.keys('plik.'))

    def handle(self, t, kind=None):
        try:
            h = self.handles[int(self.need(t, 'E'))]
        except (ValueError, KeyError):
            raise Err(32)
        if kind and h['kind'] != kind:
            raise Err(32)
        return h

    def new_handle(self, h):
        n = Melviria.next_handle
        Melviria.next_handle += 1
        self.handles[n] = h
        return ['E%d' % n]

    def c_fMO(self, t, a, i):
        return []

    def c_fUM(self, t, a, i):
        return []

    def c_fFS(self, t, a, i):
        return ['B%d' % max(0, self.st.num('pliki.pojemnosc') - self.used())]

    def c_fMD(self, t, a, i):
        p = self.path(self.need(t, 'C'))
        if not p or ('plik.' + p) in self.st.d:
            raise Err(34)
        if not self.parent_ok(p):
            raise Err(31)
        self.st.set('katalog.' + p, 1)
        return []

    def c_fCH(self, t, a, i):
        if not self.is_dir(self.path(self.need(t, 'C'))):
            raise Err(31)
        return []

    def c_fOD(self, t, a, i):
        p = self.path(self.need(t, 'C'))
        if not self.is_dir(p):
            raise Err(31)
        pre = p + '/' if p else ''
        ents = []
        for k in list(self.st.d):
            for typ in ('plik.', 'katalog.'):
                if k.startswith(typ + pre):
                    rest = k[len(typ + pre):]
                    if rest and '/' not in rest:
                        ents.append((rest, len(self.st.d[k]) // 2 if typ == 'plik.' else 0))
        return self.new_handle({'kind': 'dir', 'ents': ents, 'pos': 0})

    def c_fRD(self, t, a, i):
        h = self.handle(t, 'dir')
        if h['pos'] >= len(h['ents']):
            return ['K00000000']
        name, size = h['ents'][h['pos']]
        h['pos'] += 1
        return ['K%08X%s' % (size, name)]

    def c_fCD(self, t, a, i):
        try:
            self.handles.pop(int(t.get('E', '-1')), None)
        except ValueError:
            pass
        return []

    c_fCL = c_fCD

    def c_fST(self, t, a, i):
        p = self.path(self.need(t, 'C'))
        name = p.rpartition('/')[2]
        if ('plik.' + p) in self.st.d:
            return ['K%08X%s' % (len(self.fdata(p)), name)]
        if p and self.is_dir(p):
            return ['K00000000' + name]
        raise Err(30)

    def c_fUL(self, t, a, i):
        p = self.path(self.need(t, 'C'))
        if ('plik.' + p) not in self.st.d:
            raise Err(30)
        self.st.delete('plik.' + p)
        return []

    def c_fRN(self, t, a, i):
        p, q = self.path(self.need(t, 'C')), self.path(self.need(t, 'J'))
        if ('plik.' + p) not in self.st.d:
            raise Err(30)
        if ('plik.' + q) in self.st.d or self.is_dir(q):
            raise Err(34)
        if not self.parent_ok(q):
            raise Err(31)
        self.st.set('plik.' + q, self.st.get('plik.' + p))
        self.st.delete('plik.' + p)
        return []

    def c_fOP(self, t, a, i):
        p = self.path(self.need(t, 'C'))
        try:
            mode = int(self.need(t, 'D'), 16)
        except ValueError:
            raise Err(3)
        k = 'plik.' + p
        exists = k in self.st.d
        if not p or self.is_dir(p):
            raise Err(34)
        if exists and mode & 0x04:
            raise Err(34)
        if not exists:
            if not mode & 0x1C:
                raise Err(30)
            if not self.parent_ok(p):
                raise Err(31)
            self.st.set(k, '')
        elif mode & 0x08:
            self.st.set(k, '')
        return self.new_handle({'kind': 'file', 'path': p, 'pos': 0,
                                'r': bool(mode & 1) or not mode & 2, 'w': bool(mode & 2)})

    def c_fRE(self, t, a, i):
        h = self.handle(t, 'file')
        if not h['r']:
            raise Err(35)
        n = min(450, int(t['F'])) if re.fullmatch(r'\d+', t.get('F', '')) else 450
        d = self.fdata(h['path'])[h['pos']:h['pos'] + n]
        h['pos'] += len(d)
        return ['G' + d.hex().upper()]

    def c_fWR(self, t, a, i):
        h = self.handle(t, 'file')
        if not h['w']:
            raise Err(35)
        g = self.need(t, 'G')
        if len(g) > 900 or len(g) % 2 or not re.fullmatch(r'[0-9A-Fa-f]*', g):
            raise Err(3)
        new = bytes.fromhex(g)
        d = bytearray(self.fdata(h['path']))
        if self.used() - len(d) + max(len(d), h['pos'] + len(new)) > self.st.num('pliki.pojemnosc'):
            raise Err(33)
        d[h['pos']:h['pos'] + len(new)] = new
        h['pos'] += len(new)
        self.st.set('plik.' + h['path'], d.hex().upper())
        return ['F%d' % len(new)]

    def c_fSY(self, t, a, i):
        self.st.save()
        return []


# ------------------------------------------------------------------ older model (raw ESC)
class Starsza(Register):
    def run(self):
        L = self.link
        while True:
            self.tick()
            self.st.save()
            b = L.get(1, first=None)
            if b is None or b[0] != ESC:
                if b is not None:
                    log('ignored %02x' % b[0])
                continue
            c = L.get(1, first=0.5)
            if c is None:
                continue
            c = c[0]
            h = getattr(self, 'e_%02X' % c, None)
            log('ESC %02X' % c)
            if h is None or '%02X' % c in self.st.get('odmowa').split(','):
                L.send([NAK])
            else:
                h()

    def ack(self, data=b''):
        self.link.send(bytes([ACK]) + bytes(data))

    # status
    def sbyte(self, n):
        f = self.st.flag
        self.tick()
        if n == 0:
            v = f('dane_producenta') | f('dane_uzytkownika') << 1 | f('tylko_odczyt') << 2 | \
                f('fiskalna') << 3 | (self.st.num('uklad_pamieci') & 15) << 4
        elif n == 1:
            v = f('dokument_w_pamieci') << 1 | f('raport_zalegly') << 3 | f('ram_skasowany') << 4
        elif n == 2:
            v = f('drukuje') | f('brak_papieru') << 1 | f('awaria_drukarki') << 2 | \
                f('niskie_napiecie') << 3
        elif n == 3:
            v = f('zwora') << 6
        else:
            v = 0
        return (v | self.st.num('status.b%d' % n)) & 0xFF

    def e_5B(self):
        self.ack([self.sbyte(0)])

    def e_54(self):
        self.ack([self.sbyte(1)])

    def e_55(self):
        self.ack([self.sbyte(2)])

    def e_56(self):
        self.ack([self.sbyte(3)])

    def e_57(self):
        self.ack([self.sbyte(4)])

    def e_5E(self):
        self.ack([self.st.num(k) & 0xFF for k in
                  ('bateria.temperatura', 'bateria.napiecie', 'zasilanie.napiecie')])

    def e_5F(self):
        self.ack([self.st.flag('akumulator'), 0, 0])

    def e_D9(self):
        v = self.st.num('raporty_dobowe') & 0xFFFF
        self.ack([v & 255, v >> 8])

    def e_E4(self):
        v = self.st.num('ostatni_rekord') & 0xFFFF
        self.ack([v & 255, v >> 8])

    def e_40(self):
        self.ack([int(ch) for ch in self.now().strftime('%y%m%d%H%M%S')])

    # header
    def e_9D(self):
        self.ack()
        r = self.link.get(1)
        if r is None:
            return
        n = r[0]
        if not 1 <= n <= 4:
            self.link.send([NAK])
            return
        self.link.send(bytes([n, 0]) + self.enc(self.st.get('naglowek.%d' % n), 40))

    def e_9C(self):
        if self.st.flag('fiskalna'):
            self.link.send([NAK])
            return
        self.ack()
        d = self.link.get(42)
        if d is None:
            return
        if not 1 <= d[0] <= 4 or d[1] != 0:
            self.link.send([1])
            return
        self.st.set('naglowek.%d' % d[0], d[2:].decode(CP))
        self.link.send([0])

    def e_33(self):
        if self.st.flag('fiskalna') or self.st.flag('drukuje') or self.st.flag('brak_papieru'):
            self.link.send([NAK])
            return
        self.ack()
        for _ in range(4):
            if self.link.get(41) is None:
                return
        self.start_print()

    # taximeters
    def e_19(self):
        self.ack()
        d = self.link.get(128)
        if d is None:
            return
        for n in range(8):
            rec = d[n * 16:n * 16 + 16]
            self.st.set('taksometr.%d.rejestracja' % (n + 1), rec[:10].decode(CP))
            self.st.set('taksometr.%d.boczny' % (n + 1), rec[10:].decode(CP))

    def e_1A(self):
        n = min(8, max(1, self.st.num('taksometry.ilosc', 1)))
        out = bytearray([n])
        for k in range(1, 9):
            p = 'taksometr.%d.' % k
            out += self.enc(self.st.get(p + 'rejestracja'), 10) + self.enc(self.st.get(p + 'boczny'), 6) \
                + self.enc(self.st.get(p + 'nazwa'), 10)
        self.ack(out)

    # VAT rates
    def rates17(self):
        out = bytearray()
        for L in 'ABCDEFGR':
            v = rate_to_int(self.st.get('stawka.' + L, '?')) & 0xFFFF
            out += bytes([v >> 8, v & 255])
        out.append(self.st.num('stawka.nrR') & 0xFF)
        return out

    def e_12(self):
        self.ack()
        d = self.link.get(17)
        if d is None:
            return
        vals = [d[k] << 8 | d[k + 1] for k in range(0, 16, 2)]
        if any(not (0 <= v <= 9983 or v in (16384, 32768)) for v in vals) or d[16] > 7:
            self.link.send([1])
            return
        for L, v in zip('ABCDEFGR', vals):
            self.st.set('stawka.' + L, int_to_rate(v))
        self.st.set('stawka.nrR', d[16])
        self.link.send([0])

    def e_13(self):
        self.ack(self.rates17())

    # items
    def item_rate(self, n):
        s = self.st.get('towar.%d.stawka' % n, '-')
        if s == '-':
            return 0
        return int(s) if s.isdigit() else 8

    def e_11(self):
        r = self.link.get(1)
        if r is None:
            return
        n = r[0]
        if not 1 <= n <= 12:
            self.link.send([NAK])
            return
        self.ack(self.enc(self.st.get('towar.%d.nazwa' % n), 28) + bytes([self.item_rate(n) & 255]))

    def e_10(self):
        self.ack()
        recs = []
        for _ in range(12):
            d = self.link.get(29)
            if d is None:
                return
            recs.append(d)
        if any(not 1 <= d[28] <= 8 for d in recs):
            self.link.send([2])
            return
        for n, d in enumerate(recs, 1):
            self.st.set('towar.%d.nazwa' % n, d[:28].decode(CP))
            self.st.set('towar.%d.stawka' % n, d[28])
        self.link.send([0])

    # discounts and options
    def e_14(self):
        self.ack()
        d = self.link.get(10)
        if d is not None:
            for n in range(10):
                self.st.set('rabat.%d' % (n + 1), d[n])

    def e_15(self):
        self.ack([self.st.num('rabat.%d' % n) & 255 for n in range(1, 11)])

    def e_B3(self):
        self.ack()
        d = self.link.get(3)
        if d is not None:
            for k, v in zip(('opcje.flagi', 'opcje.bajt2', 'opcje.bajt3'), d):
                self.st.set(k, v)

    def e_B4(self):
        self.ack([self.st.num(k) & 255 for k in ('opcje.flagi', 'opcje.bajt2', 'opcje.bajt3')])

    WPR = ('wprowadzanie.a', 'wprowadzanie.zwiekszczas', 'wprowadzanie.wypr')

    def e_C2(self):
        self.ack()
        d = self.link.get(3)
        if d is not None:
            for k, v in zip(self.WPR, d):
                self.st.set(k, v)

    def e_C3(self):
        self.ack([self.st.num(k) & 255 for k in self.WPR])

    def e_85(self):
        v = [int(x) & 255 if x.strip().isdigit() else 0 for x in self.st.get('dodatki').split(',')]
        self.ack((v + [0] * 9)[:9])

    def e_86(self):
        d = self.link.get(9)
        if d is not None:
            self.st.set('dodatki', ','.join(str(x) for x in d))
            self.ack()

    # register number, operator code, unique number, version, fiscalisation
    def e_16(self):
        d = self.link.get(4)
        if d is not None:
            self.st.set('operator.kod', d[:2].decode(CP))
            self.st.set('kasa.numer', d[2:].decode(CP))
            self.ack()

    def e_17(self):
        self.ack(self.enc(self.st.get('operator.kod'), 2) + self.enc(self.st.get('kasa.numer'), 2))

    def e_58(self):
        self.ack(self.enc(self.st.get('numer_unikatowy'), 11))

    def e_59(self):
        self.ack([self.st.num('wersja_programu', 3) & 255])

    def e_1F(self):
        if self.st.flag('fiskalna'):
            self.ack([1])
            return
        self.st.set('fiskalna', 1)
        self.st.set('dane_uzytkownika', 1)
        self.ack([0])

    # currencies
    def e_89(self):
        self.ack()
        s = self.link.get(1)
        if s is None:
            return
        s = s[0]
        L = self.link
        if s == 0x21:
            d = L.get(11)
            if d is None:
                return
            bcd = '%02X%02X%02X' % (d[0], d[1], d[2])
            if not bcd.isdigit() or any(x > 9 for x in d[3:7]):
                L.send([NAK])
                return
            self.st.set('waluta.zmiana.data', bcd + ''.join(str(x) for x in d[3:7]))
            self.st.set('waluta.zmiana.nazwa', d[7:10].decode(CP))
            L.send([ACK])
        elif s == 0x22:
            dt = self.st.get('waluta.zmiana.data').ljust(10, '0')
            try:
                out = bytes([int(dt[0:2], 16), int(dt[2:4], 16), int(dt[4:6], 16)]
                            + [int(x) for x in dt[6:10]])
            except ValueError:
                out = bytes(7)
            L.send(out + self.enc(self.st.get('waluta.zmiana.nazwa'), 3) + b'\x00')
        elif s == 0x23:
            d = L.get(2)
            if d is None:
                return
            self.st.set('rownowartosc.drukuj', d[0])
            self.st.set('rownowartosc.waluta', d[1:2].decode(CP))
            L.send([ACK])
        elif s == 0x24:
            L.send(bytes([self.st.num('rownowartosc.drukuj') & 255])
                   + self.enc(self.st.get('rownowartosc.waluta', '1'), 1))
        elif s == 0x2F:
            d = L.get(9)
            if d is None:
                return
            n = d[0]
            if not 1 <= n <= 8:
                L.send([1])
                return
            v = int.from_bytes(d[1:5], 'little')
            if v == 0:
                self.st.delete('waluta.%d.kurs' % n)
                self.st.delete('waluta.%d.nazwa' % n)
            else:
                self.st.set('waluta.%d.kurs' % n, kurs_to_str(v, d[5]))
                self.st.set('waluta.%d.nazwa' % n, d[6:9].decode(CP))
            L.send([0])
        elif s == 0x30:
            d = L.get(1)
            if d is None:
                return
            n = d[0]
            k = 'waluta.%d.kurs' % n
            try:
                v, dec = str_to_kurs(self.st.get(k))
            except ValueError:
                v = 0
            if k not in self.st.d or v == 0:
                L.send([1])
                return
            L.send(bytes([0]) + (v & 0xFFFFFFFF).to_bytes(4, 'little') + bytes([dec & 255])
                   + self.enc(self.st.get('waluta.%d.nazwa' % n), 3))
        else:
            L.send([NAK])


def main():
    ap = argparse.ArgumentParser(description='Stand-in for the cash register (not the real one).')
    ap.add_argument('--model', choices=('melviria', 'starsza'), default=os.environ.get('KASA_MODEL'),
                    help='default: $KASA_MODEL')
    ap.add_argument('--stan', default=os.environ.get('KASA_STAN'),
                    help='state file (key=value lines); default: $KASA_STAN')
    o = ap.parse_args()
    if o.model not in ('melviria', 'starsza') or not o.stan:
        ap.error('--model melviria|starsza and --stan STATEFILE are needed')
    st = State(o.stan)
    link = Link()
    reg = (Melviria if o.model == 'melviria' else Starsza)(st, link)
    log('start model=%s state=%s' % (o.model, o.stan))
    try:
        reg.run()
    except (EOFError, BrokenPipeError, KeyboardInterrupt):
        pass
    finally:
        try:
            st.save()
        except OSError:
            pass


if __name__ == '__main__':
    main()
