"""Stand-in for the update server, which is outside this project: Python's http.server serving
stubs/server/ on 127.0.0.1. DorriRel keeps its fixed address and reaches this through
http_proxy=http://127.0.0.1:PORT, so a request comes in proxy form (GET http://host/path) and is
served by its path. Usage: python3 stubs/server.py [PORT] (8000 by default)."""
import functools
import http.server
import os
import sys
import urllib.parse


class ProxyFormHandler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8000
    folder = os.path.join(os.path.dirname(os.path.abspath(__file__)), "server")
    handler = functools.partial(ProxyFormHandler, directory=folder)
    http.server.ThreadingHTTPServer(("127.0.0.1", port), handler).serve_forever()
