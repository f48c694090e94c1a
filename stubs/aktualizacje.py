#!/usr/bin/env python3
# -*- coding: utf-8 -*-
"""
aktualizacje.py -- a STAND-IN for the maker's update server, for tests and hand runs. It is NOT
the real server: it answers every GET with one line, the version date it is given ("yyyy.MM.dd",
compared by the program with tetasw.wersjaZDnia).  Python 3, standard library only.

    python3 stubs/aktualizacje.py PORT VERSION      e.g.  python3 stubs/aktualizacje.py 18086 2027.01.15

Listens on 127.0.0.1:PORT until killed; the program's address is adresAktualizacji in
src/App.config (tests: tests/TorbeRa.Tests/App.config).
"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

PORT, WERSJA = int(sys.argv[1]), sys.argv[2]


class Odpowiedz(BaseHTTPRequestHandler):
    def do_GET(self):
        tresc = (WERSJA + "\n").encode("ascii")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(tresc)))
        self.end_headers()
        self.wfile.write(tresc)

    def log_message(self, *a):
        pass


HTTPServer(("127.0.0.1", PORT), Odpowiedz).serve_forever()
