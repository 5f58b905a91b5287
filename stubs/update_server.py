#!/usr/bin/env python3
"""Stand-in for the update server that swCurrentVersion asks.

Usage: update_server.py PORT
Serves on 127.0.0.1 at PORT. A request's ID (its query string) is looked up in versions.txt,
beside this file, and answered with that ID's latest version and update URL in the
<latestVersion>...</latestVersion><updateURL>...</updateURL> form; an unknown ID gets an empty
answer.
"""
import os
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlparse

VERSIONS = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'versions.txt')


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        ids = parse_qs(urlparse(self.path).query).get('ID', [''])
        body = ''
        with open(VERSIONS, encoding='utf-8') as versions:
            for line in versions:
                fields = line.split()
                if len(fields) == 3 and fields[0] == ids[0]:
                    body = '<latestVersion>%s</latestVersion><updateURL>%s</updateURL>' % (fields[1], fields[2])
        data = body.encode('utf-8')
        self.send_response(200)
        self.send_header('Content-Type', 'text/html; charset=utf-8')
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)


HTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
