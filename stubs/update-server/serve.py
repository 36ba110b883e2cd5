#!/usr/bin/env python3
"""Replacement for the maker's update server, which can't be had here.

Builds the updater stand-in (updater.cs) as m_update<Rj_id>.exe with Mono's mcs, zips it into
update-<version>.zip, writes the answer file answer.txt ("newest version|zip URL") and serves
that folder on 127.0.0.1 with Python's http.server (which sends Content-Length, so the
download window shows its progress). Point the program at it with UpdateUrl=<base>/answer.txt
and Rj_id=<rj-id> in its Config.ini.
"""
import argparse
import functools
import http.server
import os
import subprocess
import tempfile
import zipfile

parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
parser.add_argument("--port", type=int, default=8090)
parser.add_argument("--version", default="1.0.6", help="the newest version offered")
parser.add_argument("--rj-id", default="1", help="the program's Rj_id")
parser.add_argument("--dir", default=None, help="the folder to build in and serve (default: a new temporary one)")
args = parser.parse_args()

folder = args.dir or tempfile.mkdtemp(prefix="update-server-")
os.makedirs(folder, exist_ok=True)
exe = os.path.join(folder, "m_update%s.exe" % args.rj_id)
subprocess.run(["mcs", "-out:" + exe, os.path.join(os.path.dirname(os.path.abspath(__file__)), "updater.cs")], check=True)
zip_name = "update-%s.zip" % args.version
with zipfile.ZipFile(os.path.join(folder, zip_name), "w") as archive:
    archive.write(exe, os.path.basename(exe))
os.remove(exe)
base = "http://127.0.0.1:%d" % args.port
with open(os.path.join(folder, "answer.txt"), "w") as answer:
    answer.write("%s|%s/%s" % (args.version, base, zip_name))

print("serving %s at %s/answer.txt" % (folder, base), flush=True)
handler = functools.partial(http.server.SimpleHTTPRequestHandler, directory=folder)
http.server.ThreadingHTTPServer(("127.0.0.1", args.port), handler).serve_forever()
