#!/usr/bin/env python3
"""Stand-in for the update server that s2cc's Check for updates asks for scorm2cc/version.inf.

Serves the files of a folder over HTTP on 127.0.0.1, by the path of the request; a missing file
gives 404. It also takes requests in proxy form (the request line holds the absolute URL), so s2cc
reaches it with http_proxy=http://127.0.0.1:PORT in its environment.

Usage: python3 stubs/update_server.py FOLDER [PORT]   (PORT defaults to 8080)
"""
import http.server
import os
import sys
import urllib.parse


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        path = urllib.parse.urlsplit(self.path).path
        file = os.path.realpath(os.path.join(ROOT, path.lstrip("/")))
        if not file.startswith(ROOT + os.sep) or not os.path.isfile(file):
            self.send_error(404)
            return
        with open(file, "rb") as f:
            data = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


ROOT = os.path.realpath(sys.argv[1])
PORT = int(sys.argv[2]) if len(sys.argv) > 2 else 8080
http.server.HTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
