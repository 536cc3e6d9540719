#!/usr/bin/env python3
"""Stand-in for the handheld meter on the far end of the serial link (Python standard library only).

It answers the program the way the program reads a unit, building the unit's log from a readings
file that the person running it gives:

  ID  YYYY-MM-DD HH:MM:SS  value1 [value2 ...] [last]

one reading a line ('#' starts a comment). value i is the reading's logged value i, in the order of
the program's value box (older units: %Sat, temperature, mg/L). 'last' marks the reading that ends a
logging session, so the graph breaks its curve after it.

  --mode newer  ul_ir_protokol's frames: version question, log as 64-byte frames acked by 'G'/'b'
  --mode older  Polaris_Cradle's packets: woken by the 'U' line test, 12 image bytes a packet

The line is paced at 9600 baud, 8 data bits, odd parity, 2 stop bits, as a real unit's would be.
"""
import argparse
import calendar
import datetime
import os
import struct
import sys
import termios
import time

BYTE_SECONDS = 12 / 9600.0      # start bit, 8 data bits, parity, 2 stop bits
END = 0xFC                      # ends a command from ul_ir_protokol
CRADLE_END = 252                # ends a packet to Polaris_Cradle
STATUS_NORMAL = 0xFFFF          # the status flags are active-low
STATUS_LAST_VALUE = 0xFFFF & ~(1 << 1)


def read_readings(path):
    readings = []
    with open(path, encoding="utf-8") as f:
        for line in f:
            tokens = line.split("#", 1)[0].split()
            if not tokens:
                continue
            last = tokens[-1].lower() == "last"
            if last:
                tokens = tokens[:-1]
            when = datetime.datetime.strptime(tokens[1] + " " + tokens[2], "%Y-%m-%d %H:%M:%S")
            readings.append({"id": int(tokens[0]), "time": when,
                             "values": [float(v) for v in tokens[3:]], "last": last})
    return readings


def u16(value):
    return bytes([value & 0xFF, (value >> 8) & 0xFF])


def u32(value):
    return bytes([(value >> shift) & 0xFF for shift in (0, 8, 16, 24)])


# ---------------------------------------------------------------- newer units (ul_ir_protokol)

def newer_image(readings):
    """tgp_log_reader's version-1 layout: one header a log ID (split where the 16-bit offsets or
    counts would overflow), chained through time-next; 0xFFFFFFFF after the last."""
    chunks = []
    for log_id in sorted({r["id"] for r in readings}):
        chunk = []
        for r in sorted((r for r in readings if r["id"] == log_id), key=lambda r: r["time"]):
            if chunk and ((r["time"] - chunk[0]["time"]).total_seconds() > 0xFFFF or len(chunk) == 0xFFFF):
                chunks.append(chunk)
                chunk = []
            chunk.append(r)
        chunks.append(chunk)

    image = bytearray()
    addresses = []
    for index, chunk in enumerate(chunks):
        count = max(len(r["values"]) for r in chunk)
        start = calendar.timegm(chunk[0]["time"].timetuple())
        records = bytearray()
        for r in chunk:
            records += u16(STATUS_LAST_VALUE if r["last"] else STATUS_NORMAL)
            records += u16(calendar.timegm(r["time"].timetuple()) - start)
            for v in (r["values"] + [0.0] * count)[:count]:
                records += struct.pack("<f", v)
        interval = int((chunk[1]["time"] - chunk[0]["time"]).total_seconds()) if len(chunk) > 1 else 0
        addresses.append(len(image))
        header = bytearray([1, (1 << count) - 1]) + u32(start)
        header += u32(0xFFFFFFFF) + u32(0)          # time prev / next, set below
        header += u32(0xFFFFFFFF) + u32(0xFFFFFFFF)  # id prev / next
        header += u16(len(chunk)) + u16(interval & 0xFFFF) + u16(index) + bytes([chunk[0]["id"], 0])
        image += header + records
    for index, address in enumerate(addresses):
        prev = addresses[index - 1] if index > 0 else 0xFFFFFFFF
        nxt = addresses[index + 1] if index + 1 < len(addresses) else 0xFFFFFFFF
        image[address + 6:address + 10] = u32(prev)
        image[address + 10:address + 14] = u32(nxt)
    return bytes(image) if image else b"\xff" * 4


def check_sum(data):
    """The two sums modulo 251 that ul_ir_protokol.CheckCRC computes."""
    old, current = 1, 0
    for b in data:
        old = (old + b) % 251
        current = (old + current) % 251
    return bytes([old, current])


def frame(body_after_size):
    size = 4 + len(body_after_size)
    body = u16(size) + body_after_size
    return check_sum(body) + body


def version_frame(unit_type, firmware):
    hundredths = int(round(firmware * 100))
    return frame(bytes(4) + bytes([hundredths >> 8, hundredths & 0xFF, unit_type]) + bytes(5))


def log_frames(image):
    parts = [image[i:i + 56] for i in range(0, len(image), 56)]
    return [frame(u16(n) + u16(len(parts)) + part) for n, part in enumerate(parts)]


# ---------------------------------------------------------------- older units (Polaris_Cradle)

def older_time(when, base_year):
    return int((when - datetime.datetime(base_year, 1, 1)).total_seconds())


def older_image(readings, base_year):
    """Polaris_Flash_Reader's layout: 512-byte pages, an 8-byte page header, 42 records of 12 bytes,
    the log closed by an erased record."""
    records = []
    for r in sorted(readings, key=lambda r: r["time"]):
        sat, temp, mgl = (r["values"] + [0.0, 0.0, 0.0])[:3]
        records.append(u32(older_time(r["time"], base_year)) + u16(int(round(sat * 10)))
                       + u16(int(round(mgl * 100))) + u16(int(round(temp * 100)))
                       + bytes([r["id"], 0xFF]))
    records.append(b"\xff" * 12)
    image = bytearray()
    for n, record in enumerate(records):
        if n % 42 == 0:
            image += u32(n // 42) + b"\xff" * 4
        image += record
    return bytes(image)


def cradle_packet(number, data):
    nibbles = bytearray()
    for b in data:
        nibbles += bytes([b >> 4, b & 0x0F])
    check = (number + sum(nibbles)) % 251
    return bytes([number]) + bytes(nibbles) + bytes([check, CRADLE_END])


def older_packets(image, header_offset=0):
    description = bytes([header_offset]) + u32(len(image)) + bytes(7)
    packets = [description]
    for i in range(0, len(image), 12):
        packets.append(image[i:i + 12].ljust(12, b"\xff"))
    return [cradle_packet(n % 100, data) for n, data in enumerate(packets)]


# ---------------------------------------------------------------- the line

class Line:
    def __init__(self, path):
        self.fd = os.open(path, os.O_RDWR | os.O_NOCTTY)
        attrs = termios.tcgetattr(self.fd)
        attrs[3] &= ~(termios.ECHO | termios.ICANON | termios.ISIG | termios.IEXTEN)
        termios.tcsetattr(self.fd, termios.TCSANOW, attrs)

    def read(self):
        try:
            data = os.read(self.fd, 256)
        except OSError:
            data = b""
        if not data:
            log("the link is gone")
            sys.exit(0)
        return data

    def send(self, data):
        time.sleep(len(data) * BYTE_SECONDS)
        os.write(self.fd, data)


def log(text):
    print(time.strftime("%H:%M:%S ") + text, flush=True)


def serve_newer(line, readings, unit_type, firmware):
    sent = set()
    frames, current, pending = None, 0, []
    buffer = bytearray()
    while True:
        buffer += line.read()
        while END in buffer:
            command = bytes(buffer[:buffer.index(END)])[-3:]
            del buffer[:buffer.index(END) + 1]
            if command == b"\x00Vv":
                log("version asked")
                line.send(version_frame(unit_type, firmware))
            elif command in (b"\x00Se", b"\x00Sn"):
                pending = [i for i, r in enumerate(readings) if command == b"\x00Se" or i not in sent]
                frames, current = log_frames(newer_image([readings[i] for i in pending])), 0
                log("log asked (%s): %d readings, %d frames" % (chr(command[2]), len(pending), len(frames)))
                line.send(frames[0])
            elif command[:2] == b"\x00G" and frames is not None:
                if current + 1 == len(frames):
                    sent.update(pending)
                    log("log sent")
                    frames = None
                else:
                    current += 1
                    line.send(frames[current])
            elif command == b"\x00b\x00" and frames is not None:
                log("frame %d asked again" % current)
                line.send(frames[current])
            elif command == b"AAA":
                log("transfer stopped")
                frames = None


def serve_older(line, readings, base_year):
    packets, current = None, 0
    buffer = bytearray()
    while True:
        buffer += line.read()
        while buffer:
            if buffer[0] == 0x5F:                           # '_' starts an acknowledgement
                if 0x7E not in buffer:
                    break
                ack = bytes(buffer[1:buffer.index(0x7E)])
                del buffer[:buffer.index(0x7E) + 1]
                if packets is None:
                    continue
                if ack == b"f":
                    log("transfer stopped")
                    packets = None
                elif len(ack) == 2 and ack[1] == ord("f"):
                    log("packet %d asked again" % current)
                    line.send(packets[current])
                elif len(ack) == 1 and ack[0] == current % 100:
                    current += 1
                    if current == len(packets):
                        log("log sent")
                        packets = None
                    else:
                        line.send(packets[current])
            else:
                if buffer[0] == ord("U") and packets is None:   # the line test wakes the unit
                    packets, current = older_packets(older_image(readings, base_year)), 0
                    log("woken: %d readings, %d packets" % (len(readings), len(packets)))
                    line.send(packets[0])
                del buffer[:1]


def main():
    parser = argparse.ArgumentParser(description=__doc__.split("\n")[0])
    parser.add_argument("port", help="the unit's end of the serial link")
    parser.add_argument("readings", help="the readings file")
    parser.add_argument("--mode", choices=("newer", "older"), default="newer")
    parser.add_argument("--type", type=int, default=2, help="newer: 1 Handy Polaris 2, 2 Handy TGP, 3 Handy MaxiTemp")
    parser.add_argument("--firmware", type=float, default=4.20, help="newer: firmware number as the unit sends it")
    parser.add_argument("--base-year", type=int, default=2016, help="older: year the unit's times count from")
    args = parser.parse_args()

    readings = read_readings(args.readings)
    line = Line(args.port)
    log("%s unit on %s with %d readings" % (args.mode, args.port, len(readings)))
    if args.mode == "newer":
        serve_newer(line, readings, args.type, args.firmware)
    else:
        serve_older(line, readings, args.base_year)


if __name__ == "__main__":
    try:
        main()
    except KeyboardInterrupt:
        sys.exit(0)
