#!/usr/bin/python3
"""Stand-in for SQL Server, for the "SQL server table" log source (SqlTableLogParser).

No SQL Server runs here and no package offers one, so this small server speaks just enough of
SQL Server's wire protocol (TDS 7.4) for Mono's System.Data.SqlClient and hands every statement
to PostgreSQL, which does the real work. It answers PRELOGIN with "encryption not supported",
takes LOGIN7 with SQL authentication (user and password are not checked: this is not a sign-in
service), and runs SQL batches and sp_executesql calls: [name] becomes "name" and @name a
PostgreSQL parameter. Results go back as NVARCHAR, INT, UNIQUEIDENTIFIER, DATETIME and VARBINARY
columns, and a PostgreSQL error as an SQL Server error.

    tds_server.py --port 14330 [--host 127.0.0.1] [--dsn "dbname=logs"]

Without --dsn, PostgreSQL is reached through the usual PG environment variables. It needs
Debian's python3-psycopg2.
"""
import argparse
import datetime
import re
import socketserver
import struct

import psycopg2
import psycopg2.extras

PACKET_SIZE = 4096
# Latin1_General_CI_AS; SqlClient sends the server's collation with every string parameter.
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])
EPOCH = datetime.datetime(1900, 1, 1)
# PostgreSQL type OIDs that are not sent as NVARCHAR.
INTEGERS, UUID, TIMESTAMPS, BYTEA = (20, 21, 23), 2950, (1114, 1184), 17

psycopg2.extras.register_uuid()


def b_varchar(text):
    data = text.encode('utf-16-le')
    return bytes([len(data) // 2]) + data


def token(kind, body):
    return bytes([kind]) + struct.pack('<H', len(body)) + body


def done(status=0, count=0):
    return struct.pack('<BHHQ', 0xFD, status, 0, count)


def error(message):
    text = message.encode('utf-16-le')
    body = struct.pack('<iBBH', 50000, 1, 16, len(text) // 2) + text + b_varchar('') + b_varchar('') + struct.pack('<i', 1)
    return token(0xAA, body) + done(0x02)


def prelogin_response():
    # VERSION, ENCRYPTION (2: not supported), INSTOPT, MARS
    options = [(0, bytes([15, 0, 0x07, 0xD0, 0, 0])), (1, b'\x02'), (2, b'\x00'), (4, b'\x00')]
    head, body = b'', b''
    for option, data in options:
        head += struct.pack('>BHH', option, 5 * len(options) + 1 + len(body), len(data))
        body += data
    return head + b'\xff' + body


def translate(sql):
    """T-SQL to PostgreSQL: [name] becomes "name", @name a psycopg2 parameter; literals stay."""
    def replace(match):
        literal, bracketed, name = match.groups()
        if literal:
            return literal.replace('%', '%%')
        if bracketed is not None:
            return '"' + bracketed.replace(']]', ']').replace('"', '""') + '"'
        return '%(' + name + ')s' if name else '%%'
    return re.sub(r"('(?:[^']|'')*')|\[((?:[^\]]|\]\])*)\]|@(\w+)|%", replace, sql)


def rpc(data):
    """The statement and the named values of an sp_executesql request."""
    pos = struct.unpack_from('<I', data)[0]  # past ALL_HEADERS
    name_length = struct.unpack_from('<H', data, pos)[0]
    if name_length == 0xFFFF:
        procedure = struct.unpack_from('<H', data, pos + 2)[0]
        pos += 4
    else:
        procedure = data[pos + 2:pos + 2 + 2 * name_length].decode('utf-16-le').lower()
        pos += 2 + 2 * name_length
    if procedure not in (10, 'sp_executesql'):
        raise ValueError('Only sp_executesql is supported, not %s.' % procedure)
    pos += 2  # option flags
    values = []
    while pos < len(data):
        name = data[pos + 1:pos + 1 + 2 * data[pos]].decode('utf-16-le')
        pos += 2 + 2 * data[pos]  # name and status
        kind = data[pos]
        if kind not in (0xE7, 0xEF):
            raise ValueError('Parameter %s: type 0x%02X is not supported, only NVARCHAR.' % (name, kind))
        size = struct.unpack_from('<H', data, pos + 8)[0]  # past type, max length and collation
        pos += 10
        if size == 0xFFFF:
            values.append((name, None))
        else:
            values.append((name, data[pos:pos + size].decode('utf-16-le')))
            pos += size
    return values[0][1], {name.lstrip('@'): value for name, value in values[2:]}


def column(description):
    if description.type_code in INTEGERS:
        info = b'\x26\x04'
    elif description.type_code == UUID:
        info = b'\x24\x10'
    elif description.type_code in TIMESTAMPS:
        info = b'\x6F\x08'
    elif description.type_code == BYTEA:
        info = b'\xA5' + struct.pack('<H', 8000)
    else:
        info = b'\xE7' + struct.pack('<H', 8000) + COLLATION
    return struct.pack('<IH', 0, 1) + info + b_varchar(description.name)


def value(type_code, item):
    if type_code in INTEGERS:
        return b'\x00' if item is None else b'\x04' + struct.pack('<i', item)
    if type_code == UUID:
        return b'\x00' if item is None else b'\x10' + item.bytes_le
    if type_code in TIMESTAMPS:
        if item is None:
            return b'\x00'
        span = item.replace(tzinfo=None) - EPOCH
        return b'\x08' + struct.pack('<iI', span.days, round((span.seconds + span.microseconds / 1e6) * 300))
    if item is None:
        return b'\xff\xff'
    data = bytes(item) if type_code == BYTEA else str(item).encode('utf-16-le')
    return struct.pack('<H', len(data)) + data


def result(cursor):
    if cursor.description is None:
        return done(0x10, max(cursor.rowcount, 0))
    types = [description.type_code for description in cursor.description]
    rows = cursor.fetchall()
    return (struct.pack('<BH', 0x81, len(types)) + b''.join(column(d) for d in cursor.description)
            + b''.join(b'\xD1' + b''.join(value(t, v) for t, v in zip(types, row)) for row in rows)
            + done(0x10, len(rows)))


class Session(socketserver.BaseRequestHandler):
    """One SqlClient connection, with a PostgreSQL connection of its own."""

    def receive(self, size):
        data = b''
        while len(data) < size:
            chunk = self.request.recv(size - len(data))
            if not chunk:
                raise EOFError()
            data += chunk
        return data

    def read_message(self):
        data, last = b'', False
        while not last:
            kind, status, length = struct.unpack('>BBH', self.receive(8)[:4])
            data += self.receive(length - 8)
            last = status & 0x01
        return kind, data

    def send(self, payload):
        step = PACKET_SIZE - 8
        for number, start in enumerate(range(0, len(payload), step)):
            chunk = payload[start:start + step]
            status = 0x01 if start + step >= len(payload) else 0x00
            self.request.sendall(struct.pack('>BBHHBB', 0x04, status, len(chunk) + 8, 0, (number + 1) % 256, 0) + chunk)

    def login(self):
        try:
            self.database = psycopg2.connect(self.server.dsn)
        except psycopg2.Error as ex:
            self.send(error(str(ex).strip()))
            return
        self.database.autocommit = True
        self.send(token(0xE3, b'\x01' + b_varchar(self.database.info.dbname) + b_varchar(''))
                  + token(0xE3, b'\x07\x05' + COLLATION + b'\x00')
                  + token(0xAD, b'\x01\x74\x00\x00\x04' + b_varchar('PostgreSQL') + bytes([15, 0, 0, 0]))
                  + token(0xE3, b'\x04' + b_varchar(str(PACKET_SIZE)) + b_varchar(str(PACKET_SIZE)))
                  + done())

    def run(self, kind, data):
        try:
            if kind == 0x01:
                sql, parameters = data[struct.unpack_from('<I', data)[0]:].decode('utf-16-le'), {}
            else:
                sql, parameters = rpc(data)
            with self.database.cursor() as cursor:
                cursor.execute(translate(sql), parameters)
                self.send(result(cursor))
        except Exception as ex:
            self.send(error(str(ex).strip()))

    def handle(self):
        self.database = None
        try:
            while True:
                kind, data = self.read_message()
                if kind == 0x12:
                    self.send(prelogin_response())
                elif kind == 0x10:
                    self.login()
                elif kind in (0x01, 0x03):
                    self.run(kind, data)
                elif kind == 0x06:  # attention: the client cancels
                    self.send(done(0x20))
        except (EOFError, ConnectionError):
            pass
        finally:
            if self.database is not None:
                self.database.close()


def main():
    parser = argparse.ArgumentParser(description='SQL Server stand-in that hands each statement to PostgreSQL.')
    parser.add_argument('--port', type=int, required=True)
    parser.add_argument('--host', default='127.0.0.1')
    parser.add_argument('--dsn', default='', help='libpq connection string; default: the PG environment variables')
    args = parser.parse_args()
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    server = socketserver.ThreadingTCPServer((args.host, args.port), Session)
    server.daemon_threads = True
    server.dsn = args.dsn
    print('Listening on %s:%d' % (args.host, args.port), flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()
