#!/usr/bin/env python3
"""Placeholder art for the content pipeline (the game's own art is not in the repository).

Scans src/**/*.cs for Content.Load<Texture2D>("path") (literal paths and literal concatenations),
writes one small flat-colour PNG per path under src/Content/ and lists them in Content.mgcb between
the '#begin placeholders' and '#end placeholders' lines; the rest of Content.mgcb is kept as it is.
Textures the code uses as a plain colour (white filter, black background...) get that colour; the
others a translucent grey, so that layout stays visible. Each video that VideoPlayer_Daryl loads gets a
placeholder .xnb for the video stand-in (stubs/Video): a 3-second blank clip, copied as it is.
Paths built at run time are read from their builders too: each LoadNPC call's face (and sprite, when
it loads its own) with one face per extra face name, and each frame key "prefix" + index into a
dictionary that ContentLoader.LoadContent fills from a folder (or into a variable first, temp = "prefix" + index
or number.ToString() + index, then dictionary[temp]), up to the highest value the index reaches in its file
(the largest number its variables are compared with, set to, drawn below by Next(low, high), or given as
HelperMethods.UpdateAnimation's last frame),
and each key enumValue.ToString() + "suffix" into such a dictionary, one per value of the enum named like the variable.
Run it again when new paths are loaded.
"""
import glob, os, re, struct, zlib

HERE = os.path.dirname(os.path.abspath(__file__))
SRC = os.path.dirname(HERE)
LOAD = re.compile(r'Load\s*<\s*Texture2D\s*>\s*\(\s*((?:@?"[^"]*"\s*\+?\s*)+)\)')
VIDEO = re.compile(r'new VideoPlayer_Daryl\([^,]+,\s*((?:@?"[^"]*"\s*\+?\s*)+)\)')
PART = re.compile(r'(@?)"([^"]*)"')
NPC = re.compile(r'\bLoadNPC\(([^;]*)\);')
FOLDER = re.compile(r'(\w+)\s*=\s*ContentLoader\.LoadContent\([^,]+,\s*((?:@?"[^"]*"\s*\+?\s*)+)\)')
ADDALL = re.compile(r'AddAll\(ContentLoader\.LoadContent\([^,]+,\s*((?:@?"[^"]*"\s*\+?\s*)+)\)\)')
FRAME = re.compile(r'(\w+)\[\s*"([^"]*)"\s*\+([^\]\["]+)\]')
KEY = re.compile(r'(\w+)\s*=\s*(?:"([^"]*)"|(\w+)\.ToString\(\))\s*\+([^;"]+);')
ENUM_KEY = re.compile(r'(\w+)\[\s*[\w.]*?(\w+)\.ToString\(\)\s*\+\s*"([^"]*)"\s*\]')
ENUM = re.compile(r'enum\s+(\w+)\s*\{([^}]*)\}')


def literal(expr):
    out = ""
    for at, s in PART.findall(expr):
        out += s if at else s.replace("\\\\", "\\")
    return re.sub("/+", "/", out.replace("\\", "/")).strip("/")


def npc_paths(text):
    """NPCFaces/<name>, NPCFaces/<name> <face> for each extra face name, NPC/<name> for an own sprite."""
    out = set()
    for m in NPC.finditer(text):
        args = m.group(1)
        name = re.match(r'\s*(?:name:\s*)?"([^"]*)"', args)
        if not name:
            continue
        name = name.group(1)
        out.add("NPCFaces/" + name)
        faces = re.search(r'new List<string>\s*(?:\(\))?\s*\{(.*?)\}\s*\}?\s*(?:,|$)', args)
        for face in re.findall(r'"([^"]*)"', faces.group(1) if faces else ""):
            out.add("NPCFaces/%s %s" % (name, face))
        if re.search(r',\s*true\s*$', args):
            out.add("NPC/" + name)
    return out


def highest(expr, text):
    """The highest value of a frame index expression, its variables taken from 0 to the largest number
    they are compared with or set to in the file (None when a variable has no such number)."""
    expr = re.sub(r'\.ToString\(\)', '', expr).strip()
    names = sorted(set(re.findall(r'[A-Za-z_]\w*', expr)))
    bounds = {}
    for v in names:
        nums = re.findall(r'\b%s\s*(?:[<>!=]=?|=)\s*(\d+)\b' % v, text)
        nums += re.findall(r'\b(\d+)\s*[<>!=]=?\s*%s\b' % v, text)
        nums += re.findall(r'UpdateAnimation\(ref \w+,\s*\w+,\s*ref %s,\s*(\d+)\)' % v, text)
        nums += [int(n) - 1 for n in re.findall(r'\b%s\s*=\s*[\w.]*\.Next\(\s*\d+\s*,\s*(\d+)\s*\)' % v, text)]
        if not nums:
            return None
        bounds[v] = max(int(n) for n in nums)
    py = re.sub(r'\(\s*([^()?]+?)\s*\?\s*([^():]+?)\s*:\s*([^()]+?)\s*\)', r'((\2) if (\1) else (\3))', expr)
    py = py.replace("&&", " and ").replace("||", " or ")
    best = 0
    def walk(i, env):
        nonlocal best
        if i == len(names):
            try:
                best = max(best, int(eval(py, {}, env)))
            except Exception:
                best = max([best] + list(env.values()))
            return
        for n in range(bounds[names[i]] + 1):
            walk(i + 1, dict(env, **{names[i]: n}))
    walk(0, {})
    return best


def frame_paths(texts, known):
    """Frames prefix0..prefixN for each dictionary[prefix + index] into a folder ContentLoader fills."""
    folders = {}
    for text in texts:
        for m in FOLDER.finditer(text):
            folders.setdefault(m.group(1), set()).add(literal(m.group(2)))
        for m in ADDALL.finditer(text):
            folders.setdefault("EnemySpriteSheets", set()).add(literal(m.group(1)))
    holding = {}
    for p in known:
        m = re.match(r'(.*)/(.*?)\d+$', p)
        if m:
            holding.setdefault(m.group(2), set()).add(m.group(1))
    out = set()
    enums = {}
    for text in texts:
        for m in ENUM.finditer(text):
            enums[m.group(1).lower()] = re.findall(r'\w+', re.sub(r'=\s*\w+', '', m.group(2)))
    for text in texts:
        for m in ENUM_KEY.finditer(text):
            dictionary, variable, suffix = m.groups()
            for folder in folders.get(dictionary, set()):
                out.update("%s/%s%s" % (folder, value, suffix) for value in enums.get(variable.lower(), []))
        keys = FRAME.findall(text)
        for var, prefix, number, expr in KEY.findall(text):
            prefixes = [prefix] if not number else [str(n) for n in range((highest(number, text) or 0) + 1)]
            keys += [(d, p, expr) for d in set(re.findall(r'(\w+)\[\s*%s\s*\]' % var, text)) for p in prefixes]
        for dictionary, prefix, expr in keys:
            top = highest(expr, text)
            candidates = folders.get(dictionary, set())
            targets = candidates & holding.get(prefix, set()) or (candidates if len(candidates) == 1 else set())
            if top is None or not targets:
                continue
            for folder in targets:
                out.update("%s/%s%d" % (folder, prefix, n) for n in range(top + 1))
    return out


def colour(path):
    name = os.path.basename(path).lower()
    if "white" in name or name in ("whitefilter", "filter"):
        return (255, 255, 255, 255)
    if "black" in name:
        return (0, 0, 0, 255)
    if "empty" in name or "transparent" in name:
        return (0, 0, 0, 0)
    return (128, 128, 128, 160)


def png(rgba, size=32):
    row = b"\x00" + bytes(rgba) * size
    raw = zlib.compress(row * size)
    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", size, size, 8, 6, 0, 0, 0))
            + chunk(b"IDAT", raw) + chunk(b"IEND", b""))


def xnb_string(s):
    data, n, out = s.encode("utf-8"), len(s.encode("utf-8")), b""
    while n >= 0x80:
        out += bytes([(n & 0x7F) | 0x80])
        n >>= 7
    return out + bytes([n]) + data


def video_xnb(milliseconds=3000, width=64, height=36):
    body = (b"\x01" + xnb_string("CynoNix.VideoStandInReader, CynoNix") + struct.pack("<i", 0) + b"\x00"
            + b"\x01" + struct.pack("<iii", milliseconds, width, height))
    return b"XNBd\x05\x00" + struct.pack("<I", 10 + len(body)) + body


def main():
    paths, videos, texts = set(), set(), []
    for f in sorted(glob.glob(os.path.join(SRC, "**", "*.cs"), recursive=True)):
        with open(f, encoding="utf-8", errors="replace") as fh:
            text = fh.read()
        texts.append(text)
        for m in LOAD.finditer(text):
            paths.add(literal(m.group(1)))
        for m in VIDEO.finditer(text):
            videos.add(literal(m.group(1)))
        paths.update(npc_paths(text))
    extra = os.path.join(HERE, "placeholders.txt")
    if os.path.exists(extra):
        with open(extra, encoding="utf-8") as fh:
            paths.update(l.strip().replace("\\", "/") for l in fh if l.strip() and not l.startswith("#"))
    paths.update(frame_paths(texts, paths))
    paths.discard("")
    # mgcb keeps the importer, processor and its parameters for every /build line that follows.
    entries = ["/importer:TextureImporter", "/processor:TextureProcessor", "/processorParam:ColorKeyEnabled=False",
               "/processorParam:PremultiplyAlpha=True", "/processorParam:TextureFormat=Color"]
    for p in sorted(paths):
        target = os.path.join(HERE, p + ".png")
        os.makedirs(os.path.dirname(target), exist_ok=True)
        if not os.path.exists(target):
            with open(target, "wb") as fh:
                fh.write(png(colour(p)))
        entries.append("/build:%s.png" % p)
    for v in sorted(videos):
        target = os.path.join(HERE, v + ".xnb")
        os.makedirs(os.path.dirname(target), exist_ok=True)
        with open(target, "wb") as fh:
            fh.write(video_xnb())
        entries.append("/copy:%s.xnb" % v)
    mgcb = os.path.join(HERE, "Content.mgcb")
    with open(mgcb, encoding="utf-8") as fh:
        text = fh.read()
    block = "#begin placeholders\n" + "\n".join(entries) + "\n#end placeholders\n"
    if "#begin placeholders" in text:
        text = re.sub(r"#begin placeholders\n.*#end placeholders\n", lambda _: block, text, flags=re.S)
    else:
        text += "\n" + block
    with open(mgcb, "w", encoding="utf-8") as fh:
        fh.write(text)
    print("%d placeholder textures, %d videos" % (len(paths), len(videos)))


if __name__ == "__main__":
    main()
