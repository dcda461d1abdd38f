#!/usr/bin/env python3
"""Stand-in for the update server that the Updater reads its file list from.

Writes files.xml into FOLDER (a folder of files standing for a newer release): the VersionInfo
that Updater.RetrieveVersionInfo reads, with each file's name, lowercase hex SHA-256 hash and
download path relative to the list, computed from the files. Then serves FOLDER over HTTP on
127.0.0.1.

Usage: serve.py FOLDER VERSION [PORT]   (PORT defaults to 8091, Clitch's UpdateFileListUri;
0 takes a free port; the chosen port is printed on the first line)
"""
import functools
import hashlib
import os
import sys
from http.server import SimpleHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import quote
from xml.sax.saxutils import escape

LIST_NAME = "files.xml"


def write_file_list(folder, version):
    entries = []
    for root, _, names in os.walk(folder):
        for name in sorted(names):
            path = os.path.relpath(os.path.join(root, name), folder).replace(os.sep, "/")
            if path == LIST_NAME:
                continue
            with open(os.path.join(root, name), "rb") as data:
                digest = hashlib.sha256(data.read()).hexdigest()
            entries.append("    <RemoteFile>\n      <Name>%s</Name>\n      <Hash>%s</Hash>\n"
                           "      <DownloadPath>%s</DownloadPath>\n    </RemoteFile>\n"
                           % (escape(path.replace("/", os.sep)), digest, escape(quote(path))))
    with open(os.path.join(folder, LIST_NAME), "w") as out:
        out.write('<?xml version="1.0" encoding="utf-8"?>\n<VersionInfo>\n  <LatestVersion>%s</LatestVersion>\n'
                  '  <Files>\n%s  </Files>\n</VersionInfo>\n' % (escape(version), "".join(entries)))


class QuietHandler(SimpleHTTPRequestHandler):
    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    folder, version = sys.argv[1], sys.argv[2]
    write_file_list(folder, version)
    handler = functools.partial(QuietHandler, directory=folder)
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[3]) if len(sys.argv) > 3 else 8091), handler)
    print(server.server_address[1], flush=True)
    server.serve_forever()
