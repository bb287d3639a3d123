using System;
using System.IO;
using System.Linq;
using bririlin.unity.io;
using bririlin.unity.system;
using bririlin.unity.util;
using java.io;
using java.lang;
using java.util;
using Xunit;
using StringUtil = bririlin.unity.util.StringUtil;
using Util = main.Util;

namespace Tests
{
    public class UtilTests
    {
        [Fact]
        public void StreamValuesReadBackAsWritten()
        {
            ByteArrayOutputStream output = new ByteArrayOutputStream();
            StreamUtil.WriteInt(output, 0x01020304);
            StreamUtil.WriteLong(output, -(1L << 40) - 5);
            StreamUtil.WriteString(output, "名前 a");
            StreamUtil.WriteString(output, null);
            StreamUtil.Write(output, new byte[] { 9, 255 }, true);
            StreamUtil.Write(output, null, true);
            byte[] data = output.ToByteArray();
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, data.Take(4));
            ByteArrayInputStream input = new ByteArrayInputStream(data);
            Assert.Equal(0x01020304, StreamUtil.ReadInt(input));
            Assert.Equal(-(1L << 40) - 5, StreamUtil.ReadLong(input));
            Assert.Equal("名前 a", StreamUtil.ReadString(input));
            Assert.Null(StreamUtil.ReadString(input));
            Assert.Equal(new byte[] { 9, 255 }, StreamUtil.ReadBytes(input));
            Assert.Null(StreamUtil.ReadBytes(input));
            Assert.Throws<EndOfStreamException>(() => StreamUtil.ReadInt(input));
            Assert.Throws<EndOfStreamException>(() => StreamUtil.ReadBytes(new ByteArrayInputStream(new byte[] { 0, 0, 0, 3, 1 })));
        }

        [Fact]
        public void SaveDataReadsBackItsBytes()
        {
            SaveData save = new SaveData(2, 1, 2, 2, 1);
            save.ints[0] = -7;
            save.ints[1] = int.MaxValue;
            save.lngs[0] = 1L << 40;
            save.strs[1] = "名前";
            save.bins[0] = new byte[] { 1, 2 };
            save.pros[0].ints = new SecureInt[] { 5 };
            save.pros[0].bins = null;
            SaveData copy = new SaveData(save.ToByteArray());
            Assert.Equal(new[] { -7, int.MaxValue }, copy.ints.Select(i => (int)i));
            Assert.Equal(1L << 40, (long)copy.lngs[0]);
            Assert.Equal(new[] { "", "名前" }, copy.strs.Select(s => (string)s));
            Assert.Equal(new byte[] { 1, 2 }, copy.bins[0]);
            Assert.Null(copy.bins[1]);
            Assert.Equal(5, (int)copy.pros[0].ints[0]);
            Assert.Null(copy.pros[0].bins);
            Assert.Equal(save.ToByteArray(), copy.ToByteArray());
        }

        [Fact]
        public void RecordStoreKeepsRecordsAcrossOpenings()
        {
            string old = UnityEngine.Application.persistentDataPath;
            UnityEngine.Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bririlin-tests-" + Path.GetRandomFileName());
            try
            {
                RecordStore store = RecordStore.OpenRecordStore(3);
                store.WriteRecord(1, new byte[] { 1, 2, 3 });
                store.WriteRecord(1, new byte[] { 4 });
                store.CloseRecordStore();
                Assert.Throws<InvalidOperationException>(() => store.WriteRecord(1, new byte[0]));
                RecordStore.OpenRecordStore(3);
                Assert.Equal(new byte[] { 4 }, RecordStore.ReadRecord(3, 1));
                Assert.Throws<FileNotFoundException>(() => RecordStore.ReadRecord(3, 2));
            }
            finally
            {
                UnityEngine.Application.persistentDataPath = old;
            }
        }

        [Fact]
        public void SecureValuesCountAsTheirValues()
        {
            SecureInt a = 5;
            SecureInt b = (SecureInt)(a + 2);
            b++;
            Assert.Equal(8, (int)b);
            Assert.True(b == (SecureInt)8 && a != b);
            Assert.Equal(0, (int)default(SecureInt));
            Assert.Equal("n5", "n" + a);
            SecureLong l = long.MinValue;
            l = (SecureLong)(l + (1L << 33));
            Assert.Equal(long.MinValue + (1L << 33), (long)l);
            Assert.True(l == (SecureLong)(long.MinValue + (1L << 33)));
            Assert.Equal(0L, (long)default(SecureLong));
        }

        [Fact]
        public void GameUtilPicksSearchesAndSwaps()
        {
            int[] hits = new int[4];
            for (int i = 0; i < 400; i++)
            {
                hits[Util.RandomChoice(new[] { 0, 3, 0, 1 })]++;
            }
            Assert.True(hits[0] == 0 && hits[2] == 0 && hits[1] > hits[3] && hits[3] > 0);
            Assert.Equal(-1, Util.RandomChoice(new[] { 0, 0 }));

            int[] a = { 4, 7, 4, 9 };
            Assert.Equal(new[] { 0, 2, -1 }, new[] { Util.Search(a, 4), Util.Search(a, 4, 1, -1), Util.Search(a, 9, 0, 3) });
            Util.ArrayChange(a, 0, 3);
            Assert.Equal(new[] { 9, 7, 4, 4 }, a);

            Vector v = new Vector();
            v.AddElement(new JInteger(1));
            v.AddElement(new JInteger(-2));
            Util.ArrayChange(v, 0, 1);
            Assert.Equal(new[] { -2, 1 }, Util.IntegerVectorToIntAry(v));
        }

        [Fact]
        public void TextArgumentsAndPackedBytes()
        {
            Assert.Equal("bはaを<2>、b", StringUtil.Replace("<1>は<0>を<2>、<1>", "a\tb"));
            Assert.Equal("<0>が発動!!", StringUtil.Replace("<0>が発動!!", null));
            int id = 0xF0000 | BitUtil.Join((sbyte)-3, (sbyte)5);
            Assert.Equal(0xF0000 | 0xFD05, id);
            Assert.Equal(new[] { -3, 5 }, BitUtil.Split((short)id));
        }
    }
}
