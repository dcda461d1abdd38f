#!/usr/bin/env python3
"""Stand-in for the Twitch API (kraken) that Clitch calls, which no longer answers.

Serves, on 127.0.0.1, the answers Clitch's Twitch classes read, computed from the channels in
data.json beside this file: games/top, streams (all, by game, by name), search/streams and users,
plus generated PNG images of any asked size and plain pages for the channel addresses.

Usage: server.py [PORT]   (PORT 0 takes a free port; the chosen port is printed on the first line)
"""
import json
import os
import struct
import sys
import zlib
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, quote, unquote, urlparse

DATA = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "data.json")))
CHANNELS = DATA["channels"]


def png(width, height, seed):
    """A single-coloured PNG of the given size; the colour is derived from the seed."""
    colour = bytes((zlib.crc32(seed.encode()) >> shift) & 0xFF for shift in (0, 8, 16)) + b"\xff"
    raw = b"".join(b"\x00" + colour * width for _ in range(height))

    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))

    header = struct.pack(">IIBBBBB", width, height, 8, 6, 0, 0, 0)
    return b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", header) + chunk(b"IDAT", zlib.compress(raw)) + chunk(b"IEND", b"")


def live():
    return sorted((c for c in CHANNELS if c["online"]), key=lambda c: -c["viewers"])


def page(items, query):
    limit = int(query.get("limit", ["25"])[0])
    offset = int(query.get("offset", ["0"])[0])
    return items[offset:offset + limit]


class Handler(BaseHTTPRequestHandler):
    def base(self):
        return "http://%s/" % self.headers.get("Host", "127.0.0.1")

    def preview(self, kind, name, sizes):
        address = self.base() + "img/%s/%s/{width}x{height}.png" % (kind, quote(name))
        result = {"template": address}
        for key, (width, height) in zip(("small", "medium", "large"), sizes):
            result[key] = address.replace("{width}", str(width)).replace("{height}", str(height))
        return result

    def channel(self, c):
        result = {
            "_id": CHANNELS.index(c) + 1, "name": c["name"], "display_name": c["display_name"],
            "status": c["status"], "game": c["game"], "views": c["views"], "followers": c["followers"],
            "partner": c["partner"], "language": c["language"],
            "broadcaster_language": c["broadcaster_language"], "delay": c["delay"],
            "logo": self.base() + "img/logo/%s/300x300.png" % c["name"], "url": self.base() + c["name"],
        }
        if "mature" in c:
            result["mature"] = c["mature"]
        return result

    def stream(self, c):
        return {
            "_id": 1000 + CHANNELS.index(c), "game": c["game"], "viewers": c["viewers"],
            "created_at": c["started_at"], "video_height": c["video_height"],
            "average_fps": c["average_fps"], "channel": self.channel(c),
            "preview": self.preview("preview", c["name"], ((80, 45), (320, 180), (640, 360))),
        }

    def streams(self, matches, query):
        return {"_total": len(matches), "streams": [self.stream(c) for c in page(matches, query)]}

    def games(self, query):
        games = {}
        for c in live():
            entry = games.setdefault(c["game"], {"channels": 0, "viewers": 0})
            entry["channels"] += 1
            entry["viewers"] += c["viewers"]
        ordered = sorted(games.items(), key=lambda item: -item[1]["viewers"])
        top = [{"game": {"name": name, "box": self.preview("box", name, ((52, 72), (136, 190), (272, 380)))},
                "channels": entry["channels"], "viewers": entry["viewers"]} for name, entry in ordered]
        return {"_total": len(top), "top": page(top, query)}

    def answer(self, path, query):
        """Returns (status, content type, body) for a request."""
        parts = [unquote(p) for p in path.strip("/").split("/")]
        if parts[:1] == ["img"] and len(parts) == 4:
            width, height = (int(n) for n in parts[3][:-len(".png")].split("x"))
            return 200, "image/png", png(width, height, parts[1] + parts[2])
        if parts[:1] != ["kraken"]:
            return 200, "text/html", b"<html><body>Channel page of the Twitch API stand-in</body></html>"
        if parts[1:] == ["games", "top"]:
            return 200, "application/json", self.games(query)
        if parts[1:] == ["streams"]:
            matches = live()
            if "game" in query:
                matches = [c for c in matches if c["game"] == query["game"][0]]
            return 200, "application/json", self.streams(matches, query)
        if parts[1:] == ["search", "streams"]:
            text = query.get("query", [""])[0].lower()
            matches = [c for c in live() if any(text in c[k].lower() for k in ("name", "status", "game"))]
            return 200, "application/json", self.streams(matches, query)
        named = {c["name"]: c for c in CHANNELS}
        if len(parts) == 3 and parts[1] in ("streams", "users") and parts[2] in named:
            c = named[parts[2]]
            if parts[1] == "streams":
                return 200, "application/json", {"stream": self.stream(c) if c["online"] else None}
            return 200, "application/json", {
                "type": "user", "name": c["name"], "display_name": c["display_name"], "bio": c["bio"],
                "logo": self.base() + "img/logo/%s/300x300.png" % c["name"], "_id": CHANNELS.index(c) + 1,
                "created_at": c["created_at"], "updated_at": c["started_at"]}
        return 404, "application/json", {"error": "Not Found", "status": 404}

    def do_GET(self):
        url = urlparse(self.path)
        status, kind, body = self.answer(url.path, parse_qs(url.query))
        if not isinstance(body, bytes):
            body = json.dumps(body).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8090), Handler)
    print(server.server_address[1], flush=True)
    server.serve_forever()
