#!/usr/bin/env python3
# -*- coding: utf-8 -*-
"""
gus.py -- a STAND-IN for the GUS register of firms (the REGON search service), which can't be
had here.  It is NOT the GUS service and does not speak its protocol: it answers the program's
daneGUS dialog over plain HTTP from a small file of invented firms.  Python 3, standard library.

    python3 stubs/gus.py [PORT [DATA_FILE]]      (default 18085, stubs/gus_firmy.txt)

Listens on 127.0.0.1:PORT.  GET /?nip=DDDDDDDDDD (digits; other characters are dropped) answers
200, text/plain UTF-8, the firm's block of key=value lines as in the data file (NIP, nazwaPelna,
adresKod, adresMiasto, adresUlica, adresNumer, adresLokal); an unknown NIP answers 404
"nie znaleziono"; a request without nip answers 400.  The data file is read at start.
"""
import http.server
import os
import sys
import urllib.parse


def wczytaj(plik):
    firmy, blok = {}, []
    with open(plik, encoding='utf-8') as f:
        for l in list(f) + ['']:
            l = l.rstrip('\r\n')
            if l.startswith('#'):
                continue
            if l.strip():
                blok.append(l)
            elif blok:
                firmy[blok[0].split('=', 1)[1].strip()] = '\n'.join(blok) + '\n'
                blok = []
    return firmy


class Gus(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        q = urllib.parse.parse_qs(urllib.parse.urlparse(self.path).query)
        if 'nip' not in q:
            self.odpowiedz(400, 'brak nip\n')
            return
        nip = ''.join(c for c in q['nip'][0] if c.isdigit())
        if nip in FIRMY:
            self.odpowiedz(200, FIRMY[nip])
        else:
            self.odpowiedz(404, 'nie znaleziono\n')

    def odpowiedz(self, kod, tekst):
        b = tekst.encode('utf-8')
        self.send_response(kod)
        self.send_header('Content-Type', 'text/plain; charset=utf-8')
        self.send_header('Content-Length', str(len(b)))
        self.end_headers()
        self.wfile.write(b)

    def log_message(self, *a):
        pass


if __name__ == '__main__':
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 18085
    plik = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), 'gus_firmy.txt')
    FIRMY = wczytaj(plik)
    http.server.HTTPServer(('127.0.0.1', port), Gus).serve_forever()
