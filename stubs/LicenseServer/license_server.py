#!/usr/bin/env python3
# Stand-in for the licence portal that FormLizenzierung (TimeTracker/src) asks at
# <server>/extras/ordering.php (DownloadForm_Load). No machine here reaches the real portal.
# It never hands out an order number or a licence: every request is refused, with the
# reply elements the program reads (<error>, <status>, <best>, <mail>).
#
#   python3 stubs/LicenseServer/license_server.py [port]      (default 5085, on 127.0.0.1)

import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlparse, parse_qs
from xml.sax.saxutils import escape

PRODUCT = "JALSAVAN-TimeTracker"


def answer(query):
    """Reply body for one ordering.php request: always a refusal."""
    product = query.get("product", [""])[0]
    bestnr = query.get("bestnr", [""])[0]
    mail = query.get("mail", [""])[0]
    if product != PRODUCT:
        return "<error>unbekanntes Produkt</error>"
    if bestnr == "":
        # "Bestellnr. anfordern": no orders are taken here.
        return "<error>Bestellungen werden von diesem Server nicht angenommen</error>"
    # An order number was given: no payment is ever confirmed here.
    return ("<status>unpurchased</status><best>%s</best><mail>%s</mail>"
            % (escape(bestnr), escape(mail)))


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        if url.path != "/extras/ordering.php":
            self.send_error(404)
            return
        body = answer(parse_qs(url.query)).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 5085
    server = HTTPServer(("127.0.0.1", port), Handler)
    print("licence server stand-in on http://127.0.0.1:%d" % port, flush=True)
    server.serve_forever()
