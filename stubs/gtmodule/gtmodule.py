#!/usr/bin/env python3
# Stand-in for a Quaretia GT-series display module on a serial / USB virtual COM port.
# Written from the commands GTOMP builds (src/JaltaNex/GTModule.cs) and the way it reads the
# replies (checkCommport in src/FormPack.Settings.cs); it draws nothing.
# It opens a pseudo-terminal, links a port name (default /dev/ttyUSB7) to it, answers
# DisplayStatusSend and memorySwDataSend, keeps memory switches set in user setup mode, skips the
# data after commands whose header gives its length, and logs one line per command it recognised
# (name, parameters, data length) and per unknown byte run (hex). Prints "ready PORT" once the
# link is made. Stops on SIGTERM/SIGINT, removing the link.
# Usage: gtmodule.py [PORT] [--model M] [--firmware V] [--log FILE]
import argparse
import os
import re
import select
import signal
import sys
import tty


def u16(h, i):
    return h[i] | h[i + 1] << 8


def u24(h, i):
    return h[i] | h[i + 1] << 8 | h[i + 2] << 16


def u32(h, i):
    return u24(h, i) | h[i + 3] << 24


def pixel_bytes(w, h, fmt):
    # real-time bit image: 0x81 monochrome (columns of 8 dots), 0x86 6 bit, 0x8C 12 bit,
    # 0x90/0x91 16 bit, 0x98 24 bit
    if fmt & 0x7F == 0x01:
        return w * ((h + 7) // 8)
    bits = {0x06: 8, 0x0C: 12, 0x10: 16, 0x11: 16, 0x18: 24}.get(fmt & 0x7F, 24)
    return (w * h * bits + 7) // 8


# (prefix, name, header length or function of the bytes so far (None: need more),
#  parameters text, length of the data that follows)
def cmd(prefix, name, length, params=lambda h: "", data=lambda h: 0):
    return (bytes(prefix), name, length, params, data)


COMMANDS = [
    cmd([0x0C], "ClearScreen", 1),
    cmd([0x0B], "CursorHome", 1),
    cmd([0x1B, 0x74], "characterTableType", 3, lambda h: "table=%02X" % h[2]),
    cmd([0x1C, 0x7C, 0x4D, 0xD0, 0x4D, 0x4F, 0x44, 0x45, 0x49, 0x4E], "memoryReWriteModeStart", 10),
    cmd([0x1F, 0x24], "cursorSet", 6, lambda h: "x=%d y=%d" % (u16(h, 2), u16(h, 4))),
    cmd([0x1F, 0x40], "InitializeDisplay", 2),
    cmd([0x1F, 0x5E], "MacroExecution", 5, lambda h: "macro=%02X t1=%d t2=%d" % (h[2], h[3], h[4])),
    cmd([0x1F, 0x72], "ReverseDisplay", 3, lambda h: "rev=%d" % h[2]),
    cmd([0x1F, 0x77], "writeMixtureDisplayModeSet", 3, lambda h: "mode=%02X" % h[2]),
    cmd([0x1F, 0x4B, 0x70, 0x10], "TouchSettingPackageSelection", 5, lambda h: "package=%d" % h[4]),
    cmd([0x1F, 0x50, 0x01], "touchModeSelection", 4, lambda h: "mode=%d" % h[3]),
    cmd([0x1F, 0x50, 0x20], "TouchPanelDataTransmitOnOff", 4, lambda h: "on=%d" % h[3]),
    cmd([0x1F, 0x50, 0x21], "TouchPanelChannelSelect", 4, lambda h: "channel=%d" % h[3]),
    cmd([0x1F, 0x50, 0x22], "touchPanelDataTransmitEnable4HIDofGTVP", 4, lambda h: "mode=%d" % h[3]),
    cmd([0x1F, 0x50, 0x10], lambda h: ["TouchPanelCoordinateMode", "TouchPanelSwitchMatrixMode"][h[4]]
        if h[4] < 2 else "TouchPanelCustomSwitch",
        lambda h: None if len(h) < 5 else
        {0: 5, 1: 9}.get(h[4], 6 + 8 * h[5] if len(h) >= 6 else None),
        lambda h: "channel=%d mode=%d" % (h[3], h[4])),
    cmd([0x1F, 0x28, 0x61, 0x48], "powerSavingMode", 6, lambda h: "mode=%d" % h[5]),
    cmd([0x1F, 0x28, 0x61, 0x49], "touchScanPeriodSettingAtPowerSavingMode", 5, lambda h: "period=%d" % h[4]),
    cmd([0x1F, 0x28, 0x64, 0x11], "lineBoxPatternDrawing", 14,
        lambda h: "mode=%d pen=%d %d,%d-%d,%d" % (h[4], h[5], u16(h, 6), u16(h, 8), u16(h, 10), u16(h, 12))),
    cmd([0x1F, 0x28, 0x65, 0x01, 0x49, 0x4E], "userSetupModeIn", 6),
    cmd([0x1F, 0x28, 0x65, 0x02, 0x4F, 0x55, 0x54], "userSetupModeOut", 7),
    cmd([0x1F, 0x28, 0x65, 0x03], "memorySwSetting", 6, lambda h: "sw=%d val=%d" % (h[4], h[5])),
    cmd([0x1F, 0x28, 0x65, 0x04], "memorySwDataSend", 5, lambda h: "sw=%d" % h[4]),
    cmd([0x1F, 0x28, 0x65, 0x12], "FromMacroDifineHeader", 9,
        lambda h: "macro=%d t1=%d t2=%d" % (h[4], h[7], h[8]), lambda h: u16(h, 5)),
    cmd([0x1F, 0x28, 0x65, 0x18], "GPMemStoreHeader", 11,
        lambda h: "mem=%02X address=%X" % (h[7], u24(h, 8)), lambda h: u24(h, 4)),
    cmd([0x1F, 0x28, 0x65, 0x1C], "TouchSettingPackageDataStoreHeader", 5,
        lambda h: "package=%d" % h[4], lambda h: 1024),
    cmd([0x1F, 0x28, 0x65, 0x40], "DisplayStatusSend", 5, lambda h: "channel=%02X" % h[4]),
    cmd([0x1F, 0x28, 0x66, 0x01], "RAMBitImageDefinitionHeader", 10,
        lambda h: "address=%X" % u24(h, 4), lambda h: u24(h, 7)),
    cmd([0x1F, 0x28, 0x66, 0x10], "downloadedBitImageDisplay", 15,
        lambda h: "mem=%02X address=%X sx=%d x=%d y=%d fmt=%02X"
        % (h[4], u24(h, 5), u16(h, 8), u16(h, 10), u16(h, 12), h[14])),
    cmd([0x1F, 0x28, 0x66, 0x11], "RealtimeBitImageDsiplay", 9,
        lambda h: "w=%d h=%d fmt=%02X" % (u16(h, 4), u16(h, 6), h[8]),
        lambda h: pixel_bytes(u16(h, 4), u16(h, 6), h[8])),
    cmd([0x1F, 0x28, 0x66, 0x20], "packagedDownloadedBitImageDisplay", 11,
        lambda h: "mem=%02X table=%X index=%d fmt=%02X" % (h[4], u24(h, 5), u16(h, 8), h[10])),
    cmd([0x1F, 0x28, 0x67, 0x01], "fontSizeSelect", 5, lambda h: "size=%d" % h[4]),
    cmd([0x1F, 0x28, 0x67, 0x02], "select2ByteFont", 5, lambda h: "on=%d" % h[4]),
    cmd([0x1F, 0x28, 0x67, 0x06], "outlineFontSize", 12,
        lambda h: "%d %d %d %d" % (u16(h, 4), u16(h, 6), u16(h, 8), u16(h, 10))),
    cmd([0x1F, 0x28, 0x67, 0x07], "UserFontAddAndSize", 12,
        lambda h: "address=%X size=%d" % (u32(h, 4), u32(h, 8))),
    cmd([0x1F, 0x28, 0x67, 0x08], "outlineFontTypeSelect", 5, lambda h: "type=%02X" % h[4]),
    cmd([0x1F, 0x28, 0x67, 0x41], "CharacterStyle", 5, lambda h: "style=%d" % h[4]),
    cmd([0x1F, 0x28, 0x67, 0x50], "characterColor", 7, lambda h: "rgb=%02X%02X%02X" % (h[4], h[5], h[6])),
    cmd([0x1F, 0x28, 0x67, 0x51], "backgroundColor", 7, lambda h: "rgb=%02X%02X%02X" % (h[4], h[5], h[6])),
    cmd([0x1F, 0x28, 0x67, 0x52], "shadowBorderColor", 7, lambda h: "rgb=%02X%02X%02X" % (h[4], h[5], h[6])),
    cmd([0x1F, 0x28, 0x67, 0x58], "CharacterBackgroundColorEnable", 5, lambda h: "on=%d" % h[4]),
    cmd([0x1F, 0x28, 0x77, 0x01], "selectUserWindow", 5, lambda h: "window=%d" % h[4]),
    cmd([0x1F, 0x28, 0x77, 0x02], "defineUserWindow", 14,
        lambda h: "window=%d define=%d %d,%d %dx%d" % (h[4], h[5], u16(h, 6), u16(h, 8), u16(h, 10), u16(h, 12))),
]


class Module:
    def __init__(self, model, firmware, log):
        self.model = model
        m = re.match(r"GT(\d+)X(\d+)", model, re.I)
        x, y = (int(m.group(1)), int(m.group(2))) if m else (800, 480)
        self.status = {0x01: b"1.00", 0x02: firmware.encode()[:4].ljust(4, b"0"),
                       0x30: model.encode()[:15].ljust(15, b" "),
                       0x40: b"%03d" % x, 0x41: b"%03d" % y}
        self.memsw = {}
        self.setup = False
        self.buf = b""
        self.unknown = b""
        self.skip = 0        # data bytes still to skip
        self.after_out = False  # userSetupModeOut may end with 00
        self.log = log

    def write_log(self, line):
        self.log.write(line + "\n")
        self.log.flush()

    def flush_unknown(self):
        if self.unknown:
            self.write_log("unknown %d: %s" % (len(self.unknown), self.unknown.hex(" ").upper()))
            self.unknown = b""

    def feed(self, data):
        """Takes bytes from the port, returns the reply bytes."""
        reply = b""
        self.buf += data
        while self.buf:
            if self.skip:
                n = min(self.skip, len(self.buf))
                self.skip -= n
                self.buf = self.buf[n:]
                continue
            if self.after_out:
                self.after_out = False
                if self.buf[0] == 0:
                    self.buf = self.buf[1:]
                    continue
            found = waiting = False
            for prefix, name, length, params, datalen in COMMANDS:
                if not (self.buf.startswith(prefix) or prefix.startswith(self.buf)):
                    continue
                n = length(self.buf) if callable(length) else length
                if len(self.buf) < len(prefix) or n is None or len(self.buf) < n:
                    waiting = True
                    break
                h = self.buf[:n]
                self.buf = self.buf[n:]
                self.skip = datalen(h)
                self.flush_unknown()
                if callable(name):
                    name = name(h)
                self.write_log(" ".join(t for t in (name, params(h), "data=%d" % self.skip) if t))
                reply += self.answer(name, h)
                found = True
                break
            if waiting:
                break
            if not found:
                self.unknown += self.buf[:1]
                self.buf = self.buf[1:]
        if not self.buf:
            self.flush_unknown()
        return reply

    def answer(self, name, h):
        if name == "DisplayStatusSend":
            return b"\x28\x65\x40" + self.status.get(h[4], b"")
        if name == "memorySwDataSend":
            return b"\x28\x65\x04" + bytes([self.memsw.get(h[4], 0)])
        if name == "memorySwSetting" and self.setup:
            self.memsw[h[4]] = h[5]
        elif name == "userSetupModeIn":
            self.setup = True
        elif name == "userSetupModeOut":
            self.setup = False
            self.after_out = True
        return b""


def main():
    ap = argparse.ArgumentParser(description="stand-in GT display module on a pseudo-terminal")
    ap.add_argument("port", nargs="?", default="/dev/ttyUSB7", help="link to create (default /dev/ttyUSB7)")
    ap.add_argument("--model", default="GT800X480A-C903PA")
    ap.add_argument("--firmware", default="2.00", help="firmware version, 4 chars")
    ap.add_argument("--log", default=None, help="log file (default: standard error)")
    a = ap.parse_args()

    log = open(a.log, "a") if a.log else sys.stderr
    master, slave = os.openpty()
    tty.setraw(slave)
    tty.setraw(master)
    try:
        os.symlink(os.ttyname(slave), a.port)
    except FileExistsError:
        if not os.path.islink(a.port) or os.path.exists(a.port):
            sys.exit("gtmodule: %s exists" % a.port)
        os.unlink(a.port)  # left behind by a stand-in that was killed
        os.symlink(os.ttyname(slave), a.port)
    print("ready", a.port, flush=True)

    def stop(*_):
        raise SystemExit(0)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)

    module = Module(a.model, a.firmware, log)
    try:
        while True:
            select.select([master], [], [])
            reply = module.feed(os.read(master, 65536))
            if reply:
                os.write(master, reply)
    finally:
        module.flush_unknown()
        if os.path.islink(a.port) and os.readlink(a.port) == os.ttyname(slave):
            os.unlink(a.port)


if __name__ == "__main__":
    main()
