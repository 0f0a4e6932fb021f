#!/usr/bin/env python3
"""Stand-in for the licence activation server: a licence server that always refuses.

Listens on localhost only (port 8765, or the first argument) and answers every POST to its two
gateway paths, /gateways/getAllLicenses.php and /gateways/sendReceipt.php, with 403 and a body
naming the refused ticket. Each request is logged: path, ticket, firm code, context and language."""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs

GATEWAYS = ("/gateways/getAllLicenses.php", "/gateways/sendReceipt.php")


class Gateway(BaseHTTPRequestHandler):
    def do_POST(self):
        if self.path not in GATEWAYS:
            self.send_error(404)
            return
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("ascii", "replace")
        form = {key: values[0] for key, values in parse_qs(body).items()}
        ticket = form.get("ticketidentification", "")
        self.log_message("%s ticket=%r firmcode=%r lang=%r context=%r", self.path, ticket,
                         form.get("firmcode"), form.get("lang"), form.get("context"))
        answer = ("Ticket %s refused: this activation server grants no licence." % ticket).encode()
        self.send_response(403)
        self.send_header("Content-Type", "text/plain; charset=us-ascii")
        self.send_header("Content-Length", str(len(answer)))
        self.end_headers()
        self.wfile.write(answer)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
    HTTPServer(("127.0.0.1", port), Gateway).serve_forever()
