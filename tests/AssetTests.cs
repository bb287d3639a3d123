/*
 * Checks the asset reader against files each test writes into the Data folder of the test
 * resources: existence, whole-file reads, streams, the optional file list and the decoding switch.
 * The constructor clears the reader's static cached list, so a list written by one test cannot
 * change what another test finds.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using bririlin.unity.io;
using Xunit;

namespace Tests
{
    public class AssetTests
    {
        private readonly string data_;

        public AssetTests()
        {
            TestApp.Start();
            data_ = Path.Combine(TestApp.Resources(), "Data");
            // The file list is read once per run; each test starts without it.
            typeof(AssetReader).GetField("filelist_", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        private void Write(string file, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(data_, file)));
            File.WriteAllText(Path.Combine(data_, file), text);
        }

        private static string Text(string file) => Encoding.UTF8.GetString(AssetReader.GetData(file));

        [Fact]
        public void ReadsTheDataFolder()
        {
            Write("msg.txt", "hello");
            Assert.True(AssetReader.Exist("msg.txt"));
            Assert.False(AssetReader.Exist("none.txt"));
            Assert.Equal("hello", Text("msg.txt"));
            Assert.Null(AssetReader.GetData("none.txt"));
            byte[] buf = new byte[8];
            Assert.Equal(5, AssetReader.GetInputStream("msg.txt").Read(buf, 0, buf.Length));
            Assert.Null(AssetReader.GetInputStream("none.txt"));
        }

        [Fact]
        public void FileListExtensionsAndDecoding()
        {
            Write("filelist", "img/a.png\ns.dat\n");
            Write("other.txt", "x");
            Write("s.dat", "secret");
            Write("sub/s.dat", "raw");
            Assert.True(AssetReader.Exist("img/a.png"));
            // Neither image is written, yet the listed a.png also answers for a.jpg, while the
            // written but unlisted other.txt does not exist.
            Assert.True(AssetReader.Exist("img/a.jpg"));
            Assert.False(AssetReader.Exist("other.txt"));
            // GetData still reads other.txt when asked for other.bin, so reading is not held to
            // the list as Exist is.
            Assert.Equal("x", Text("other.bin"));
            AssetReader.SetSecurity(null, true);
            try
            {
                // With decoding on, the unlisted sub/s.dat comes back raw and the listed s.dat
                // throws; the finally turns decoding off for later tests.
                Assert.Equal("raw", Text("sub/s.dat"));
                Assert.Throws<NotSupportedException>(() => AssetReader.GetData("s.dat"));
            }
            finally
            {
                AssetReader.SetSecurity(null, false);
            }
        }
    }
}
