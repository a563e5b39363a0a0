#!/usr/bin/env python3
"""Stand-in for the embedded board (a device that can't be had here).

Plugging in: it makes a pseudo-terminal in raw mode, links it as the port (COM7) in the device
folder named by GARTELIX_DEVICES, and lists itself there as a Win32_PnPEntity (COM7.pnp) for the
WMI stand-in. Unplugging: stopping it (Ctrl+C or SIGTERM) removes both and hangs up the port.

It answers the DIAG protocol, [ID][SYSTEM][NAME][CODE]payload\\r, from its own state:
  SYSTEM GETFW / GETID / GETSERIAL  -> 10 and the firmware version / variant / serial
  FIRMWARE START <header>           -> 10; notes the header's <FW> and <DEVICE>
  FIRMWARE WRITE <line>             -> 10; keeps the line (46 before a START)
  FIRMWARE COMPLETE true            -> 10; GETFW answers the header's version from then on
  any other name                    -> 43 (unhandled function); other system -> 42
Each message it handles is printed on one line, so what it received can be read back.
"""
import argparse
import os
import pty
import re
import select
import signal
import sys
import tty

SUCCESS, UNHANDLED_SYSTEM, UNHANDLED_FUNCTION, OPERATION_FAILED = 0x10, 0x42, 0x43, 0x46
PACKET = re.compile(r'\[([^\]]*)\]\[([^\]]*)\]\[([^\]]*)\]\[([0-9A-Fa-f]{2})\](.*)', re.S)


def dml(text):
    """<KEY>value</> items as a dict with upper-case keys."""
    return {key.upper(): value for key, value in re.findall(r'<([^<>/]+)>([^<]*)</>', text)}


class Board:
    def __init__(self, args):
        self.args = args
        self.version, self.variant, self.serial = args.fw, args.variant, args.serial
        self.header = None
        self.lines = []

    def answer(self, system, name, payload):
        """The reply code and payload for one request."""
        if system == 'SYSTEM':
            values = {'GETFW': self.version, 'GETID': self.variant, 'GETSERIAL': self.serial}
            if name not in values:
                return UNHANDLED_FUNCTION, ''
            if name in self.args.fail:
                return OPERATION_FAILED, ''
            return SUCCESS, values[name]
        if system == 'FIRMWARE':
            if name == 'START':
                self.header, self.lines = dml(payload), []
                return SUCCESS, ''
            if name not in ('WRITE', 'COMPLETE'):
                return UNHANDLED_FUNCTION, ''
            if self.header is None:
                return OPERATION_FAILED, ''
            if name == 'WRITE':
                if len(self.lines) + 1 == self.args.refuse_block:
                    return OPERATION_FAILED, ''
                self.lines.append(payload)
                return SUCCESS, ''
            self.version = self.header.get('FW', self.version)
            self.header = None
            print('VERSION ' + self.version, flush=True)
            return SUCCESS, ''
        return UNHANDLED_SYSTEM, ''

    def handle(self, packet):
        match = PACKET.search(packet)
        if not match:
            return None
        ident, system, name, code, payload = match.groups()
        reply, value = self.answer(system, name, payload)
        print('%s %s %s -> %02X %s' % (system, name, payload, reply, value), flush=True)
        return '[%s][%s][%s][%02X]%s\r' % (ident, system, name, reply, value)


def main():
    parser = argparse.ArgumentParser(description='Board stand-in on a pseudo-terminal.')
    parser.add_argument('--port', default='COM7')
    parser.add_argument('--vendor', default='0403')
    parser.add_argument('--product', default='6015')
    parser.add_argument('--fw', default='1.0.0', help='firmware version')
    parser.add_argument('--variant', default='GLOBE')
    parser.add_argument('--serial', default='A10001')
    parser.add_argument('--fail', action='append', default=[], choices=['GETFW', 'GETID', 'GETSERIAL'],
                        help='answer this query with a failure code')
    parser.add_argument('--refuse-block', type=int, default=0,
                        help='refuse the n-th WRITE of a download (1 is the first) every time')
    args = parser.parse_args()

    folder = os.environ.get('GARTELIX_DEVICES')
    if not folder:
        sys.exit('board: set GARTELIX_DEVICES to the device folder')
    os.makedirs(folder, exist_ok=True)
    link = os.path.join(folder, args.port)
    entry = link + '.pnp'

    master, slave = pty.openpty()
    tty.setraw(slave)
    for path in (link, entry):
        if os.path.lexists(path):
            os.remove(path)
    os.symlink(os.ttyname(slave), link)
    with open(entry, 'w') as f:
        f.write('DeviceID=FTDIBUS\\VID_%s+PID_%s+%sA\\0000\n' % (args.vendor, args.product, args.serial))
        f.write('Description=USB Serial Port\n')
        f.write('Caption=USB Serial Port (%s)\n' % args.port)

    running = [True]
    signal.signal(signal.SIGTERM, lambda *_: running.__setitem__(0, False))
    signal.signal(signal.SIGINT, lambda *_: running.__setitem__(0, False))
    print('PLUGGED %s %s' % (link, os.ttyname(slave)), flush=True)

    board, pending = Board(args), b''
    try:
        while running[0]:
            try:
                ready, _, _ = select.select([master], [], [], 0.1)
            except InterruptedError:
                continue
            if not ready:
                continue
            pending += os.read(master, 4096)
            while b'\r' in pending:
                packet, pending = pending.split(b'\r', 1)
                reply = board.handle(packet.decode('ascii', 'replace'))
                if reply:
                    os.write(master, reply.encode('ascii', 'replace'))
    finally:
        for path in (link, entry):
            if os.path.lexists(path):
                os.remove(path)
        os.close(master)
        os.close(slave)
        print('UNPLUGGED', flush=True)


if __name__ == '__main__':
    main()
