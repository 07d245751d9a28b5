#!/usr/bin/env python3
"""Stands in for the timing device: the base station with its light barriers (LSC) that the
desktop program talks to over a serial port (57600 baud).

It opens a pseudo-terminal pair, links the program's port name (e.g. COM4 in the program's working
directory) to the terminal side, answers the commands the program writes and sends the frames that
Form1.serialPort1_DataReceived parses: "<AA SS TT dddddddd>" + CR, AA address (00 base station,
01.. barriers), SS source (20 base station, 99 GET_EXTERN), TT type, eight data characters.

Events are typed as lines on stdin or written to the control FIFO (see HELP).
"""
import argparse
import os
import select
import signal
import sys
import time
import tty

HELP = """commands (stdin or control FIFO):
  start            start barrier is broken: trigger (type 4) from the start address, clock starts
  stop             finish barrier is broken: trigger (type 4) from the finish address (with 2
                   barriers), then the result (type 5) with the time the station measured
  ls ADDR [TYPE]   a light-barrier trigger from ADDR (TYPE 4, or 9 = start/finish light)
  result HUNDREDTHS  a result frame (type 5), e.g. "result 7523" is 75.23 s
  abort [HUNDREDTHS] an abort result (type 6)
  key N            a key pressed on the station (type 3)
  timestop         stop from the timekeeper (type 7)
  battery ADDR CENTIVOLT [normal|low|empty]   battery state (types 10, 11, 12)
  barriers N [START FINISH]   barrier count and addresses that GET_EXTERN reports
  raw TEXT         send TEXT + CR as it is
  help"""


def frame(addr, source, typ, data):
    return "<%02d %02d %02d %s>\r" % (addr, source, typ, data)


class Station:
    def __init__(self, master, barriers, start_adr, finish_adr):
        self.master = master
        self.barriers = barriers
        self.start_adr = start_adr
        self.finish_adr = finish_adr
        self.mode = 0            # 1 agility, 2 THS (set by "<20 00 0x ...>")
        self.started = None      # time.monotonic() of the start trigger
        self.testmode = False
        self.rx = b""

    def log(self, text):
        print("station: " + text, flush=True)

    def send(self, text):
        os.write(self.master, text.encode("latin-1"))
        self.log("sent " + text.strip())

    def get_extern(self):
        # Data character 1: barrier count; 6: finish address; 7: start address.
        return frame(0, 99, 99, "0%d0000%d%d" % (self.barriers, self.finish_adr, self.start_adr))

    def batteries(self):
        out = frame(0, 20, 10, "%08d" % 745)
        for adr in [self.start_adr, self.finish_adr][:self.barriers]:
            out += frame(adr, 20, 10, "%08d" % 700)
        return out

    # ---- commands written by the program ----
    def on_command(self, cmd):
        self.log("got " + repr(cmd))
        if cmd.startswith("<99><GETFOREXTERN>"):
            self.send(self.get_extern() + self.batteries())
        elif cmd.startswith("<00><RESSTART>"):
            self.started = None
            self.send(self.get_extern())
        elif cmd.startswith("<00><KEY>"):
            self.started = None           # menu key: back to the station's menu
        elif cmd.endswith(".INITBRK!"):
            self.send(self.batteries())   # the barriers report in after their init
        elif cmd.startswith("TESTMODUS!"):
            self.testmode = not self.testmode
            self.log("test mode " + ("on" if self.testmode else "off"))
        elif cmd.startswith("+++") or cmd.startswith("AT"):
            self.send("OK\r")             # radio command mode (changeChannel)
        elif len(cmd) >= 19 and cmd[0] == "<" and cmd[18] == ">":
            typ = int(cmd[7:9])
            if typ in (1, 2):
                self.mode = typ
                self.started = None
            elif typ == 3:                # release: the station is ready
                self.send(frame(0, 20, 0, "00000000"))
            elif typ == 4:                # manual start from the program
                self.started = time.monotonic()
            elif typ == 5:                # the program stopped the run
                self.started = None
        else:
            self.log("unknown command")

    def read_port(self):
        try:
            data = os.read(self.master, 1024)
        except OSError:
            return
        self.rx += data
        # The program ends each command with CR (GETFOREXTERN with CR LF CR); NUL and LF are fill.
        while b"\r" in self.rx or self.rx.startswith(b"+++"):
            if self.rx.startswith(b"+++"):
                line, self.rx = b"+++", self.rx[3:]
            else:
                line, self.rx = self.rx.split(b"\r", 1)
            line = line.replace(b"\0", b"").replace(b"\n", b"").decode("latin-1").strip()
            if line:
                self.on_command(line)

    # ---- events typed by the user ----
    def elapsed(self):
        if self.started is None:
            return 0
        return int((time.monotonic() - self.started) * 100)

    def on_event(self, line):
        w = line.split()
        if not w:
            return
        try:
            if w[0] == "start":
                self.started = time.monotonic()
                self.send(frame(self.start_adr, 20, 4, "00000000"))
            elif w[0] == "stop":
                t = self.elapsed()
                self.started = None
                out = ""
                if self.barriers > 0:     # with one barrier it is start and finish
                    out += frame(self.finish_adr if self.barriers > 1 else self.start_adr, 20, 4, "00000000")
                self.send(out + frame(0, 20, 5, "%08d" % t))
            elif w[0] == "ls":
                self.send(frame(int(w[1]), 20, int(w[2]) if len(w) > 2 else 4, "00000000"))
            elif w[0] == "result":
                self.send(frame(0, 20, 5, "%08d" % int(w[1])))
            elif w[0] == "abort":
                self.started = None
                self.send(frame(0, 20, 6, "%08d" % (int(w[1]) if len(w) > 1 else 0)))
            elif w[0] == "key":
                self.send(frame(0, 20, 3, "%08d" % int(w[1])))
            elif w[0] == "timestop":
                self.started = None
                self.send(frame(0, 20, 7, "00000000"))
            elif w[0] == "battery":
                typ = {"normal": 10, "low": 11, "empty": 12}[w[3] if len(w) > 3 else "normal"]
                self.send(frame(int(w[1]), 20, typ, "%08d" % int(w[2])))
            elif w[0] == "barriers":
                self.barriers = int(w[1])
                if len(w) > 3:
                    self.start_adr, self.finish_adr = int(w[2]), int(w[3])
                self.log("GET_EXTERN now reports " + self.get_extern().strip())
            elif w[0] == "raw":
                self.send(line.split(None, 1)[1] + "\r")
            else:
                print(HELP, flush=True)
        except (IndexError, ValueError, KeyError):
            print(HELP, flush=True)


def main():
    ap = argparse.ArgumentParser(description="timing device stand-in")
    ap.add_argument("--link", required=True, help="path of the port name to link, e.g. <dir>/COM4")
    ap.add_argument("--control", help="control FIFO for events")
    ap.add_argument("--barriers", type=int, default=2)
    ap.add_argument("--start-address", type=int, default=1)
    ap.add_argument("--finish-address", type=int, default=2)
    a = ap.parse_args()

    master, slave = os.openpty()
    tty.setraw(slave)    # kept open, so the program can close and reopen its side
    if os.path.lexists(a.link):
        os.unlink(a.link)
    os.symlink(os.ttyname(slave), a.link)
    st = Station(master, a.barriers, a.start_address, a.finish_address)
    st.log("port %s -> %s, %d barriers (start %d, finish %d)"
           % (a.link, os.ttyname(slave), a.barriers, a.start_address, a.finish_address))

    inputs = {master: st.read_port}
    ctl = None
    if a.control:
        if os.path.lexists(a.control):
            os.unlink(a.control)
        os.mkfifo(a.control)
        ctl = os.open(a.control, os.O_RDWR | os.O_NONBLOCK)
        inputs[ctl] = None
    inputs[sys.stdin.fileno()] = None
    pending = {}
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    try:
        while True:
            r, _, _ = select.select(list(inputs), [], [])
            for fd in r:
                if inputs[fd]:
                    inputs[fd]()
                    continue
                data = os.read(fd, 1024)
                if not data:             # stdin closed: go on with the FIFO
                    del inputs[fd]
                    continue
                pending[fd] = pending.get(fd, b"") + data
                while b"\n" in pending[fd]:
                    line, pending[fd] = pending[fd].split(b"\n", 1)
                    st.on_event(line.decode("utf-8", "replace").strip())
    except KeyboardInterrupt:
        pass
    finally:
        if os.path.islink(a.link):
            os.unlink(a.link)
        if ctl is not None:
            os.unlink(a.control)


if __name__ == "__main__":
    main()
