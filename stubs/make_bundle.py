#!/usr/bin/env python3
"""Builds a stand-in glasses bundle from a folder, in the engine stand-in's bundle format.

The bundle is an outer zip holding one TextAsset, frame.bytes: an inner zip of the folder's files
(the frame's *.prefab, its *.json material sets and the textures that the JSON names), XOR'd with
the loader's key, byte by byte and the key repeated, which is the layer that the loaders'
Decryption takes off. LoadAssetBundleManager's key is the default; testModel's is
YOUR_BUNDLE_DECRYPTION_KEY.

usage: python3 stubs/make_bundle.py FOLDER OUT [--key KEY]
example: python3 stubs/make_bundle.py stubs/sample_frame /tmp/frame.bundle
"""
import io
import os
import sys
import zipfile


def main(args):
    key = "YOUR_DECRYPTION_KEY"
    if "--key" in args:
        i = args.index("--key")
        key = args[i + 1]
        del args[i:i + 2]
    if len(args) != 2:
        sys.exit(__doc__)
    folder, out = args
    inner = io.BytesIO()
    with zipfile.ZipFile(inner, "w", zipfile.ZIP_DEFLATED) as z:
        for name in sorted(os.listdir(folder)):
            z.write(os.path.join(folder, name), name)
    data = bytes(b ^ ord(key[i % len(key)]) for i, b in enumerate(inner.getvalue()))
    with zipfile.ZipFile(out, "w", zipfile.ZIP_DEFLATED) as z:
        z.writestr("frame.bytes", data)


if __name__ == "__main__":
    main(sys.argv[1:])
