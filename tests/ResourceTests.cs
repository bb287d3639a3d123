/*
 * Builds resource archives in memory and checks how ResourceManager loads the lists in them.
 * img.inf, seb.inf and snd.inf list the names to load, and the other entries hold the files. The
 * tests then check the slots, sizes and drawn sprites, which the canvas records as text lines.
 * TestApp.Start() must run before a manager is made.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using bririlin.unity.ui;
using Xunit;

namespace Tests
{
    public class ResourceTests
    {
        /// <summary>A zip of name, content pairs; a content is text or bytes.</summary>
        private static byte[] Zip(params object[] files)
        {
            // The archive is opened with leaveOpen true, and ToArray runs after its using block.
            // Disposing the archive writes the zip's directory into the stream, which must stay
            // readable after that.
            MemoryStream ms = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                // Arguments come in pairs of name and content, so an odd count would read past the
                // end of the array.
                for (int i = 0; i < files.Length; i += 2)
                {
                    byte[] data = files[i + 1] as byte[] ?? Encoding.UTF8.GetBytes((string)files[i + 1]);
                    using (Stream s = zip.CreateEntry((string)files[i]).Open())
                    {
                        s.Write(data, 0, data.Length);
                    }
                }
            }
            return ms.ToArray();
        }

        /// <summary>The signature and IHDR chunk of a PNG of the size.</summary>
        private static byte[] Png(int width, int height)
        {
            // 33 bytes hold the 8-byte signature and the IHDR chunk's length, type and 13 data
            // bytes. The chunk's checksum is not included.
            byte[] png = new byte[33];
            new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
            // Width and height are big-endian 4-byte fields ending at bytes 19 and 23. Only their
            // low bytes are set, so sizes up to 255 can be expressed.
            png[19] = (byte)width;
            png[23] = (byte)height;
            return png;
        }

        private static byte[] Shorts(params short[] values)
        {
            // Each short is written as two big-endian bytes, so -8 becomes 0xFF, 0xF8.
            return values.SelectMany(v => new[] { (byte)(v >> 8), (byte)v }).ToArray();
        }

        [Fact]
        public void LoadsAListFromAnArchiveAndDrawsASeb()
        {
            // The test expects the listed bgm.mld to resolve to this bgm.ogg in the resource
            // folder.
            File.WriteAllText(Path.Combine(TestApp.Resources(), "Data", "bgm.ogg"), "ogg");
            TestApp.Start();
            // One frame of one sprite: image 0, source 0,0 16x8, drawn at -8,-8.
            byte[] walk = Shorts(1, 1, 0, 0, 0, 0, 16, 8, -8, -8);
            ResourceManager rm = new ResourceManager();
            // missing.png has no entry, so slot 1 holds an image of width 0. The ,u suffix on the
            // second walk.seb entry makes it draw mirrored.
            rm.Load(Zip("img.inf", "chara.png\nmissing.png", "seb.inf", "walk.seb\nwalk.seb,u", "snd.inf", "bgm.mld",
                "chara.png", Png(32, 16), "walk.seb", walk));
            Assert.Equal(32, rm.img[0].GetWidth());
            Assert.Equal(0, rm.img[1].GetWidth());
            Assert.Equal("bgm.ogg", rm.sound[0].GetName());
            Assert.Equal(100, rm.GetProgLevel());

            Canvas canvas = Canvas.GetInstance();
            Graphics g = canvas.BeginPaint();
            rm.DrawSeb(g, 100, 50, 0);
            rm.DrawSeb(g, 100, 50, 1);
            rm.DrawSebAnchor(g, 100, 50, 0, Graphics.TOP | Graphics.LEFT);
            canvas.EndPaint();
            List<string> frame = canvas.GetFrame();
            // Drawn at 100,50 with the sprite's offset of -8,-8, the image lands at 92,42.
            Assert.Equal("image 92,42 16x8 chara.png [0,0 16x8]", frame[0]);
            Assert.Equal(frame[0] + " mirror", frame[1]);
            // With TOP|LEFT the anchor replaces the sprite's offset, so the image is drawn at the
            // point given.
            Assert.StartsWith("image 100,50 16x8 ", frame[2]);
        }

        [Fact]
        public void NumberedEntriesTakeTheirSlotsAndOptFilesShareTextures()
        {
            TestApp.Start();
            ResourceManager rm = new ResourceManager();
            // A tab-prefixed number sets an entry's slot, and b.png takes the remaining slot 1.
            // c.opt holding 1 makes slot 1 share c.png's 8-wide texture, while a.png has no data.
            rm.Load(Zip("img.inf", "2\ta.png\nb.png\n0\tc.png", "c.png", Png(8, 8), "c.opt", "1"));
            Assert.Equal(new[] { "c.png", "b.png", "a.png" }, rm.list_[ResourceManager.RES_IMAGE]);
            Assert.Equal(new[] { 8, 8, 0 }, rm.img.Select(i => i.GetWidth()));
        }
    }
}
