# Writes the blank stand-ins for the missing art: one archive per resource manager (img.inf and
# seb.inf give every slot a blank image and a blank one-frame sheet) and the pad's images.
import struct, zipfile, zlib, os

def png(w, h):
	chunk = lambda t, d: struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d))
	rows = zlib.compress(b''.join(b'\0' + b'\0' * 4 * w for _ in range(h)))
	return b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', w, h, 8, 6, 0, 0, 0)) + chunk(b'IDAT', rows) + chunk(b'IEND', b'')

def seb(w, h):  # 1 frame of 1 sprite {flags, image, sx, sy, w, h, dx, dy}
	return struct.pack('>10h', 1, 1, 0, 0, 0, 0, w, h, 0, 0)

SLOTS = 256
# Sheets whose size the code shows: resCom_'s medal block (63 wide) and point block (53 wide).
SIZED = {'com': {104: (63, 15), 107: (53, 15)}}
here = os.path.dirname(os.path.abspath(__file__))
for name in ['com', 'game', 'effect', 'lottery', 'battle', 'billing', 'body', 'bullet', 'deco', 'field',
		'hangar', 'head', 'lobby', 'mapchip', 'pub', 'resident', 'runway', 'stage']:
	with zipfile.ZipFile(os.path.join(here, name + '.jar'), 'w') as z:
		z.writestr('blank.png', png(64, 16))
		z.writestr('blank.seb', seb(16, 16))
		sheets = []
		for i in range(SLOTS):
			size = SIZED.get(name, {}).get(i)
			sheets.append('blank.seb' if size is None else 'blank%dx%d.seb' % size)
			if size:
				z.writestr(sheets[-1], seb(*size))
		z.writestr('img.inf', '\n'.join(['blank.png'] * SLOTS) + '\n')
		z.writestr('seb.inf', '\n'.join(sheets) + '\n')
# The pad's images, as wide as GamePad.IMAGE_WIDTH and as high as its TEXTURES reach.
with zipfile.ZipFile(os.path.join(here, 'pad.jar'), 'w') as z:
	for file, w, h in [('keypad01.png', 512, 256), ('keypad02.png', 512, 256), ('battery.png', 128, 64)]:
		z.writestr(file, png(w, h))
