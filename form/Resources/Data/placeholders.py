# Writes the blank stand-ins for the missing art: one archive per resource manager (img.inf and
# seb.inf give every slot a blank image and a blank one-frame sheet, or the sheet SIZED names)
# and the pad's images.
import struct, zipfile, zlib, os

def png(w, h):
	chunk = lambda t, d: struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d))
	rows = zlib.compress(b''.join(b'\0' + b'\0' * 4 * w for _ in range(h)))
	return b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', w, h, 8, 6, 0, 0, 0)) + chunk(b'IDAT', rows) + chunk(b'IEND', b'')

def seb(w, h, frames=1, layers=1):  # each frame: its sprite count, sprites {flags, image, sx, sy, w, h, dx, dy}
	return struct.pack('>h', frames) + (struct.pack('>h', layers) + struct.pack('>8h', 0, 0, 0, 0, w, h, 0, 0) * layers) * frames

SLOTS = 256
# resCom_'s number sheets (DrawNumImage styles): frame f is the character '0' + f, drawn from image
# NUM_IMAGE + f, which is named after it, so that the printed frame reads as the number.
NUM_STYLES = [20, 25, 29, 34, 35, 38, 72, 89, 94, 121, 122, 162, 197]
NUM_IMAGE = 240
def numseb():
	return struct.pack('>h', 16) + b''.join(struct.pack('>h', 1) + struct.pack('>8h', 0, NUM_IMAGE + f, 0, 0, 8, 12, 0, 0) for f in range(16))
def numname(f):
	return 'num%d.png' % f if f < 10 else 'num%s.png' % ':;<=>?'[f - 10]
# Sheets whose size the code shows (w, h, frames, layers): resCom_'s medal block (63 wide) and
# point block (53 wide), and the frames and layers that the code takes from a sheet directly.
SIZED = {'com': {0: (16, 16, 4, 1), 44: (16, 16, 2, 1), 48: (16, 16, 2, 1), 104: (63, 15, 1, 1), 107: (53, 15, 1, 1)},
	'game': {59: (16, 16, 2, 1), 99: (100, 24, 1, 1), 123: (16, 16, 2, 1)}, 'lottery': {0: (16, 16, 3, 1), 2: (16, 16, 5, 2), 8: (16, 16, 6, 1), 13: (16, 16, 6, 1)},
	'friend': {4: (16, 16, 3, 1), 18: (16, 16, 3, 1)}, 'runway': {4: (16, 16, 5, 1)}}
here = os.path.dirname(os.path.abspath(__file__))
for name in ['com', 'game', 'effect', 'lottery', 'battle', 'billing', 'body', 'bullet', 'deco', 'field', 'friend',
		'hangar', 'head', 'lobby', 'mapchip', 'pub', 'resident', 'runway', 'stage']:
	with zipfile.ZipFile(os.path.join(here, name + '.jar'), 'w') as z:
		z.writestr('blank.png', png(64, 16))
		z.writestr('blank.seb', seb(16, 16))
		sheets = []
		if name == 'com':
			z.writestr('num.seb', numseb())
			for f in range(16):
				z.writestr(numname(f), png(8, 12))
		for i in range(SLOTS):
			if name == 'com' and i in NUM_STYLES:
				sheets.append('num.seb')
				continue
			size = SIZED.get(name, {}).get(i)
			sheets.append('blank.seb' if size is None else 'blank%dx%dx%dx%d.seb' % size)
			if size and sheets[-1] not in sheets[:-1]:
				z.writestr(sheets[-1], seb(*size))
		images = ['blank.png'] * SLOTS
		if name == 'com':
			images[NUM_IMAGE:] = [numname(f) for f in range(16)]
		z.writestr('img.inf', '\n'.join(images) + '\n')
		if name == 'lottery':
			# The lottery's choice screen reads its images from img2.inf.
			z.writestr('img2.inf', '\n'.join(images) + '\n')
		z.writestr('seb.inf', '\n'.join(sheets) + '\n')
		if name == 'stage':
			# The field's stage images (app_static's stageImageFiles_), read from record 4 of store 1.
			for f in ['stage0.png', 'stage1.png']:
				z.writestr(f, png(64, 16))
# The field's creature pictures: app_static's creatureImageFiles_, creatureN.png where that is empty.
with zipfile.ZipFile(os.path.join(here, 'creature.jar'), 'w') as z:
	for f in ['creature_bird.png', 'creature1.png', 'creature2.png']:
		z.writestr(f, png(64, 16))
# The event pictures (SubForm.SetEvent): sheet 0 the picture, 1 its three figures, 2 and 3 its sides
# (sheet 3 of event5 is also the tool cafe's box, closed and open); 4 to 9 blank, for the sheets that
# event4's rating and medal scenes, the rating up's and the decoration's pictures name.
for i in range(7):
	with zipfile.ZipFile(os.path.join(here, 'event%d.jar' % i), 'w') as z:
		z.writestr('blank.png', png(64, 16))
		z.writestr('blank.seb', seb(16, 16))
		z.writestr('figures.seb', seb(16, 16, 3))
		z.writestr('box.seb', seb(16, 16, 2))
		z.writestr('img.inf', 'blank.png\n')
		z.writestr('seb.inf', 'blank.seb\nfigures.seb\nblank.seb\nbox.seb\n' + 'blank.seb\n' * 6)
# The pad's images, as wide as GamePad.IMAGE_WIDTH and as high as its TEXTURES reach.
with zipfile.ZipFile(os.path.join(here, 'pad.jar'), 'w') as z:
	for file, w, h in [('keypad01.png', 512, 256), ('keypad02.png', 512, 256), ('battery.png', 128, 64)]:
		z.writestr(file, png(w, h))
# The sound list (its number is the id that PlaySe, PlayBgm and PlayJingle take) and a blank file
# for each sound, beside it in sound/: the ids that the code names (EnumSe, EnumBgm, AppDefine.BGM_WH02,
# Sound, and the bare numbers of its PlaySe and PlayJingle calls).
SOUNDS = {0: 'se_menu_select', 1: 'se_opened', 2: 'se_parts_decide', 3: 'se_sheriff', 4: 'bgm_wh02', 5: 'bgm_lobby',
	6: 'se_seisyun2', 7: 'se07', 8: 'se08', 9: 'se09', 12: 'se12', 20: 'bgm20', 30: 'se30', 43: 'se43', 45: 'se45', 50: 'jingle_success', 107: 'se107'}
os.makedirs(os.path.join(here, 'sound'), exist_ok=True)
with zipfile.ZipFile(os.path.join(here, 'sound', 'sound.jar'), 'w') as z:
	z.writestr('snd.inf', ''.join('%d\t%s.ogg\n' % (i, f) for i, f in sorted(SOUNDS.items())))
for f in SOUNDS.values():
	open(os.path.join(here, 'sound', f + '.ogg'), 'wb').close()
