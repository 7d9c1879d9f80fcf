#!/usr/bin/env python3
"""Writes the XACT files that PuzzleGame.LoadContent opens: GameSounds.xgs (engine settings),
Wave Bank.xwb (wave bank) and Sound Bank.xsb (sound bank), in the binary layout that MonoGame's
XACT readers take. The waves are placeholders: short plain tones, 16-bit mono PCM.

Run from anywhere: python3 src/Content/make_xact.py
"""
import math
import os
import struct

HERE = os.path.dirname(os.path.abspath(__file__))
RATE = 22050
WAVE_BANK_NAME = "Wave Bank"
CATEGORIES = ["Global", "Default", "Music"]

# (cue, category, tone in Hz, seconds); music loops, so its length holds whole cycles.
MUSIC = [("snd_MenuMusic", "Music", 220.0, 2.0), ("snd_InGameMusic", "Music", 165.0, 2.0)]
EFFECTS = [
    ("snd_MenuMove", "Default", 660.0, 0.08),
    ("snd_MenuAccept", "Default", 880.0, 0.15),
    ("snd_MenuBack", "Default", 440.0, 0.15),
    ("snd_RayGun", "Default", 1200.0, 0.2),
    ("snd_RayGunMove", "Default", 520.0, 0.06),
    ("snd_BubbleDestroy", "Default", 300.0, 0.2),
    ("snd_BubbleCombo", "Default", 990.0, 0.3),
    ("snd_BottomRowCombo", "Default", 1320.0, 0.4),
    ("snd_BombTick", "Default", 1760.0, 0.05),
    ("snd_BombExplosion", "Default", 110.0, 0.5),
    ("snd_LevelComplete", "Default", 784.0, 0.6),
    ("snd_GameOver", "Default", 196.0, 0.8),
]
# The game raises its categories to 4 to 10 times the authored level, so sounds are authored at
# about -20 dB (byte 58 on XACT's volume scale) and the loudest setting plays at full volume.
SOUND_VOLUME = 58
UNITY_VOLUME = 0xB4  # 0 dB


def tone(freq, seconds):
    count = int(RATE * seconds)
    return b"".join(struct.pack("<h", int(12000 * math.sin(2 * math.pi * freq * i / RATE))) for i in range(count))


def wave_bank(waves):
    entry_count = len(waves)
    header_size = 4 + 4 + 4 + 5 * 8
    bank_data_size = 96
    meta_size = 24
    meta_offset = header_size + bank_data_size
    data_offset = (meta_offset + entry_count * meta_size + 2047) // 2048 * 2048
    meta = b""
    data = b""
    # PCM, one channel, RATE, block alignment 2, 16 bits.
    fmt = 0 | (1 << 2) | (RATE << 5) | (2 << 23) | (1 << 31)
    for samples in waves:
        meta += struct.pack("<iIIIII", (len(samples) // 2) << 4, fmt, len(data), len(samples), 0, 0)
        data += samples
    header = b"WBND" + struct.pack("<ii", 46, 44)
    segments = [(header_size, bank_data_size), (meta_offset, len(meta)), (0, 0), (0, 0), (data_offset, len(data))]
    for offset, length in segments:
        header += struct.pack("<ii", offset, length)
    bank_data = struct.pack("<ii", 0, entry_count) + WAVE_BANK_NAME.encode().ljust(64, b"\0")
    bank_data += struct.pack("<iiiiq", meta_size, 64, 2048, 0, 0)
    body = header + bank_data + meta
    return body + b"\0" * (data_offset - len(body)) + data


def engine_settings():
    header_size = 77
    cats = b""
    for name in CATEGORIES:
        # no instance limit, no fades, 0 dB, public; Music is background music
        cats += struct.pack("<BHHBHBB", 0xFF, 0, 0, 0, 0, UNITY_VOLUME, 0x3 if name == "Music" else 0x2)
    names = b"".join(n.encode() + b"\0" for n in CATEGORIES)
    cats_offset = header_size
    names_offset = cats_offset + len(cats)
    end = names_offset + len(names)
    header = b"XGSF" + struct.pack("<HHHIIB", 45, 42, 0, 0, 0, 3)
    header += struct.pack("<HHHHHHH", len(CATEGORIES), 0, 16, 16, 0, 0, 0)
    header += struct.pack("<IIIIIIIIIII", cats_offset, end, 0, 0, 0, 0, names_offset, end, 0, 0, 0)
    assert len(header) == header_size
    return header + cats + names


def sound_bank():
    cues = EFFECTS + MUSIC  # simple cues first, then the complex (looping) ones
    header_size = 74 + 64
    simple_offset = header_size
    complex_offset = simple_offset + 5 * len(EFFECTS)
    names = b"".join(c[0].encode() + b"\0" for c in cues)
    names_offset = complex_offset + 15 * len(MUSIC)
    bank_names_offset = names_offset + len(names)
    sounds_offset = bank_names_offset + 64
    sounds = b""
    simple = b""
    for track, (name, cat, _, _) in enumerate(EFFECTS):
        simple += struct.pack("<BI", 0, sounds_offset + len(sounds))
        sounds += struct.pack("<BHBhBHHB", 0, CATEGORIES.index(cat), SOUND_VOLUME, 0, 0, 12, track, 0)
    complex_cues = b""
    for i, (name, cat, _, _) in enumerate(MUSIC):
        track = len(EFFECTS) + i
        sound_offset = sounds_offset + len(sounds)
        clip_offset = sound_offset + 10 + 9
        complex_cues += struct.pack("<BII", 0x04, sound_offset, 0) + struct.pack("<BHHB", 0xFF, 0, 0, 0)
        sounds += struct.pack("<BHBhBHB", 0x01, CATEGORIES.index(cat), SOUND_VOLUME, 0, 0, 0, 1)
        sounds += struct.pack("<BIHH", UNITY_VOLUME, clip_offset, 0, 0)
        # one event: play wave at time 0, looping for ever (loop count 255)
        sounds += struct.pack("<BIH", 1, 1, 0) + struct.pack("<BBHBBHH", 0, 0, track, 0, 255, 0, 0)
    header = b"SDBK" + struct.pack("<HHHIIB", 46, 43, 0, 0, 0, 3)
    header += struct.pack("<HHHHBHHH", len(EFFECTS), len(MUSIC), 0, len(cues), 1, len(cues), len(names), 0)
    header += struct.pack("<IIIIIIIIII", simple_offset, complex_offset, names_offset, 0, 0, 0, bank_names_offset, 0, 0, sounds_offset)
    header += b"Sound Bank".ljust(64, b"\0")
    assert len(header) == header_size
    return header + simple + complex_cues + names + WAVE_BANK_NAME.encode().ljust(64, b"\0") + sounds


def main():
    waves = [tone(freq, seconds) for (_, _, freq, seconds) in EFFECTS + MUSIC]
    for name, data in (("Wave Bank.xwb", wave_bank(waves)), ("GameSounds.xgs", engine_settings()), ("Sound Bank.xsb", sound_bank())):
        with open(os.path.join(HERE, name), "wb") as f:
            f.write(data)


if __name__ == "__main__":
    main()
