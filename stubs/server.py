#!/usr/bin/env python3
"""Stand-in for the market server (market-server.example), which can't be had here.

It answers as an HTTP proxy would: start the programs with http_proxy=http://127.0.0.1:PORT
and they keep their URLs. It reads its JSON data file at each request, so a run can change it.
It serves request.php (the catalog, filtered by channel; ping, task and update for the accounts'
computers, whose state it writes back to the data file; the reports, each written as one line to
requests.log beside the data file), icon<ID>.png (a blank placeholder) and setup<ID>.exe for each
version: the stand-in setup with the soft's name and version appended after its bytes.

Usage: server.py PORT [DATA_FILE] [SETUP_EXE]
"""
import json
import os
import struct
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, urlsplit
from xml.sax.saxutils import escape

HERE = os.path.dirname(os.path.abspath(__file__))
PORT = int(sys.argv[1])
DATA = os.path.abspath(sys.argv[2] if len(sys.argv) > 2 else os.path.join(HERE, 'market-data.json'))
SETUP = sys.argv[3] if len(sys.argv) > 3 else os.path.join(HERE, 'Setup/bin/Debug/net48/StandInSetup.exe')
LOG = os.path.join(os.path.dirname(DATA), 'requests.log')
BASE = 'http://market-server.example/market/'
CHANNELS = {'': [''], 'beta': ['', 'beta'], 'alpha': ['', 'beta', 'alpha']}
lock = threading.Lock()


def element(name, fields):
    values = ''.join('<%s>%s</%s>' % (k, escape(str(v).lower() if isinstance(v, bool) else str(v)), k)
                     for k, v in fields.items())
    return '<%s>%s</%s>' % (name, values, name)


def catalog(data, channel):
    versions = [dict(v, link=BASE + 'setup%d.exe' % v['id'])
                for v in data['versions'] if v['channel'] in CHANNELS.get(channel, [''])]
    return ('<?xml version="1.0" encoding="utf-8"?><market><categories>'
            + ''.join(element('xmlcategorie', c) for c in data['categories'])
            + '</categories><softs>' + ''.join(element('xmlsoft', s) for s in data['softs'])
            + '</softs><versions>' + ''.join(element('xmlversion', v) for v in versions)
            + '</versions></market>')


def setup(data, version_id):
    version = next(v for v in data['versions'] if v['id'] == version_id)
    soft = next(s for s in data['softs'] if s['id'] == version['softid'])
    name = (soft['nom'] + ' ' + version['nomcontains']).strip()
    payload = (name + '\n' + version['numero']).encode('utf-8')
    with open(SETUP, 'rb') as f:
        body = f.read()
    padding = max(0, version['filesize'] - len(body) - len(payload) - 4)
    return body + b'\0' * padding + payload + struct.pack('<i', len(payload))


def ping(data, query, computer):
    if computer is None:
        computer = {'id': max([c['id'] for c in data['computers']], default=0) + 1, 'login': query['login'], 'softs': []}
        data['computers'].append(computer)
    for key in ('computername', 'os', 'channel', 'silent', 'popup'):
        computer[key] = query.get(key, '')
    return 'OK;%d;%s;%s;%s' % (computer['id'], computer['channel'], computer['silent'], computer['popup'])


def task(data, query, computer):
    return 'OK' + ''.join(';%d;%d;%s;%s' % (t['id'], t['softid'], t['action'], t['status'])
                          for t in data['tasks'] if t['computerid'] == computer['id'])


def update(data, query, computer):
    numbers = range(1, 1 + sum(1 for key in query if key.startswith('softid')))
    computer['softs'] = [{'softid': int(query['softid%d' % i]), 'version': query['version%d' % i],
                          'status': query['status%d' % i]} for i in numbers]
    installed = [s['softid'] for s in computer['softs'] if s['status'] == 'installed']
    reported = [s['softid'] for s in computer['softs']]
    for t in data['tasks']:
        if t['computerid'] == computer['id'] and t['status'] in ('todo', 'installing') and (
                t['softid'] in installed if t['action'] == 'install' else t['softid'] not in reported):
            t['status'] = 'done'
    return 'OK'


def request(data, query):
    kind = query.get('request', '')
    if kind == 'list':
        return catalog(data, query.get('channel', ''))
    if kind in ('ping', 'task', 'update'):
        login = query.get('login')
        if not any(a['login'] == login and a['pass'] == query.get('pass') for a in data['accounts']):
            return 'NO'
        computer = next((c for c in data['computers']
                         if c['id'] == int(query.get('computerid') or 0) and c['login'] == login), None)
        if computer is None and kind != 'ping':
            return 'NO'
        answer = {'ping': ping, 'task': task, 'update': update}[kind](data, query, computer)
        with open(DATA, 'w') as f:
            json.dump(data, f, indent=1)
        return answer
    with open(LOG, 'a') as log:
        log.write(kind + ' ' + json.dumps(query) + '\n')
    return 'OK'


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        name = url.path.rsplit('/', 1)[-1]
        with lock:
            with open(DATA) as f:
                data = json.load(f)
            try:
                if name == 'request.php':
                    body = request(data, dict(parse_qsl(url.query, keep_blank_values=True))).encode('utf-8')
                elif name.startswith('icon') and int(name[4:-4]) in [s['id'] for s in data['softs']]:
                    with open(os.path.join(HERE, 'icon.png'), 'rb') as f:
                        body = f.read()
                elif name.startswith('setup'):
                    body = setup(data, int(name[5:-4]))
                else:
                    raise ValueError(name)
            except (ValueError, StopIteration):
                self.send_error(404)
                return
        self.send_response(200)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        pass


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', PORT), Handler).serve_forever()
