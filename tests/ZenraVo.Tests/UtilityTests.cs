/*
 * Checks the static helpers and the two drawing classes. The message tables return text for a
 * code, and an empty string for Unset or a code past their end. The genre table turns "(n)" into a
 * name. The slot table looks up and classifies slots, and ByteEncoder writes the low byte first.
 * The text-frame decoder is called through pinned pointers. LevelMeter and ChartRenderer are
 * checked through the bitmaps they keep.
 */
using System.Drawing;
using System.Text;
using Xunit;

namespace ZenraVo.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void MessageTablesGiveTheirTextAndNothingOutsideThem()
        {
            Assert.EndsWith(" Error", MessageTitles.GetMessageTitle(StatusCode.Code3));
            Assert.Equal("The file is only readable.\n", EditErrorMessages.GetEditErrorMessage(StepKind.Code2));
            Assert.Equal("The file does not exist.", FileAccessMessages.GetFileAccessMessage(OptionCode.Code6));
            Assert.Equal("Failed to stop the music file.", PlayerErrorMessages.GetPlayerErrorMessage(ErrorKind.Code7));
            Assert.Equal("The selected directory not found.", PlaylistErrorMessages.GetPlaylistErrorMessage(LevelCode.Code3));
            Assert.Equal("Cancelled printing.", PrintMessages.GetPrintMessage(PrintResult.Cancelled));
            Assert.Equal("Update database?", DatabaseMessages.GetDatabaseMessage(ItemCode.Code2));
            Assert.Equal("", MessageTitles.GetMessageTitle(StatusCode.Unset));
            // 22 is cast to ItemCode from outside its listed values, and still gives an empty
            // string instead of failing.
            Assert.Equal("", DatabaseMessages.GetDatabaseMessage((ItemCode)22));
        }

        [Fact]
        public void GenreNumbersInParenthesesResolveToNames()
        {
            Assert.Equal("Rock", GenreTable.ResolveGenreName("(17)"));
            // A number with no entry in the table comes back as it was given, and a plain name
            // passes through.
            Assert.Equal("(999)", GenreTable.ResolveGenreName("(999)"));
            Assert.Equal("Jazz", GenreTable.ResolveGenreName("Jazz"));
            Assert.Equal("SynthPop", GenreTable.Genres[GenreTable.LastGenreIndex]);
            // The trailing zero does not stay in the result, and the number inside the parentheses
            // resolves as in ResolveGenreName.
            Assert.Equal("Blues", GenreTable.DecodeGenreBytes(Encoding.ASCII.GetBytes("(0)\0"), Encoding.ASCII));
            Assert.Equal("Speech", GenreTable.DecodeGenreBytes(Encoding.ASCII.GetBytes("Speech"), Encoding.ASCII));
        }

        [Fact]
        public void SlotTableFindsFrameAndRateSlots()
        {
            // The test pins only a range for this slot, and then checks that its bitrate and kind
            // read back as 128 and FrameSlot.
            ushort slot = SlotTable.FindSlotIndex(CountKind.FrameSlot, 44100u, 128, false);
            Assert.InRange(slot, (ushort)61, (ushort)75);
            Assert.Equal((ushort)128, SlotTable.GetBitrate(slot));
            Assert.Equal(CountKind.FrameSlot, SlotTable.GetSlotKind(slot));
            Assert.Equal((ushort)90, SlotTable.FindSlotIndex(CountKind.FrameSlot, 48000u, 999, true));
            Assert.Equal((ushort)7, SlotTable.FindSlotIndex(CountKind.SampleRateSlot, 44100u, 0, false));
            // ReservedSlot maps to 65535, and GetSlotKind maps 65535 back to ReservedSlot.
            Assert.Equal((ushort)65535, SlotTable.FindSlotIndex(CountKind.ReservedSlot, 44100u, 0, false));
            Assert.Equal(CountKind.ReservedSlot, SlotTable.GetSlotKind(65535));
            Assert.False(SlotTable.IsValidSlot(61));
            Assert.True(SlotTable.IsEnabledSlot(slot));
            Assert.False(SlotTable.IsEnabledSlot(31));
            Assert.Equal(75u, SlotTable.CalculateFrameSize(44100u, 1000u));
        }

        [Fact]
        public void ByteEncoderWritesLowByteFirst()
        {
            // -2 as a short is 0xFFFE, written low byte first as FE FF.
            Assert.Equal(new byte[] { 0xFE, 0xFF }, ByteEncoder.ToBytes((short)-2));
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, ByteEncoder.ToBytes(0x12345678));
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, ByteEncoder.ToBytes(uint.MaxValue));
        }

        /// <summary>
        /// Decode pins a 256-byte output and the frame, passes the frame length, and returns
        /// "count:text". The text is the output up to its first zero, read one character per byte
        /// in the Latin-1 code page.
        /// </summary>
        static unsafe string Decode(params byte[] frame)
        {
            sbyte[] output = new sbyte[256];
            fixed (sbyte* o = output)
            fixed (byte* f = frame)
            {
                int decoded = TextFrameDecoder.DecodeTextFrame(o, f, (ushort)frame.Length);
                return decoded + ":" + new string(o, 0, Strlen(o), Encoding.GetEncoding(28591));
            }
        }

        /// <summary>
        /// This counts bytes up to the first zero, so the decoder must end its output with a zero
        /// inside the 256 bytes.
        /// </summary>
        static unsafe int Strlen(sbyte* text)
        {
            int n = 0;
            while (text[n] != 0) n++;
            return n;
        }

        [Fact]
        public void TextFramesOfEveryEncodingDecodeToLatin1()
        {
            // The first byte picks the encoding. With encoding 0, the control byte 07 comes out as
            // '?' and the trailing space is not in the result.
            Assert.Equal("1:" + "Ab?", Decode(0, 0x41, 0x62, 0x07, 0x20));
            // Encoding 1 is read with a little-endian mark, a big-endian mark, or no mark, in
            // which case it is read little-endian.
            Assert.Equal("1:" + "Hi", Decode(1, 0xFF, 0xFE, 0x48, 0x00, 0x69, 0x00));
            Assert.Equal("1:" + "Hi", Decode(1, 0xFE, 0xFF, 0x00, 0x48, 0x00, 0x69));
            Assert.Equal("1:" + "Hi", Decode(1, 0x48, 0x00, 0x69, 0x00));
            Assert.Equal("1:" + "Hi", Decode(2, 0x00, 0x48, 0x00, 0x69));
            // Encoding 3 is UTF-8 with or without its mark; C3 A9 becomes the single Latin-1 byte
            // for é.
            Assert.Equal("1:" + "h\u00e9", Decode(3, 0x68, 0xC3, 0xA9));
            Assert.Equal("1:" + "h\u00e9", Decode(3, 0xEF, 0xBB, 0xBF, 0x68, 0xC3, 0xA9));
            // An unknown encoding byte gives a count of 0 and no text.
            Assert.Equal("0:", Decode(9, 0x41));
        }

        [Fact]
        public void LevelMeterLightsTheBitmapUpToTheLevel()
        {
            using (LevelMeter meter = new LevelMeter(4, 100))
            {
                // The pixel at (1, 90) lies near the bottom of the 4-by-100 bitmap and is read
                // before any level is set.
                Color dark = meter.GetBitmap().GetPixel(1, 90);
                meter.SetInputLevel(2.0f);
                Assert.True(meter.DrawMeter());
                Color lit = meter.GetBitmap().GetPixel(1, 90);
                Assert.True(lit.G > dark.G + 50, "lit " + lit + " dark " + dark);
                Assert.Equal(Color.FromArgb(unchecked((int)0xFFFF8800)).ToArgb(), meter.GetBitmap().GetPixel(1, 1).ToArgb());
            }
        }

        [Fact]
        public void ChartRendererKeepsOneBitmapPerSelectedLayer()
        {
            // The last argument picks the layers: 5 is binary 101, so Bit0 and Bit2 get 256-by-64
            // bitmaps and Bit1 gets none. Configure with 2 (binary 10) then leaves only Bit1, now
            // at 128 by 32.
            using (ChartRenderer renderer = new ChartRenderer(44100, 512, 256, 64, 5))
            {
                Bitmap first = renderer.GetLayerBitmap(LevelFlags.Bit0);
                Assert.NotNull(first);
                Assert.Equal(new Size(256, 64), first.Size);
                Assert.Null(renderer.GetLayerBitmap(LevelFlags.Bit1));
                Assert.NotNull(renderer.GetLayerBitmap(LevelFlags.Bit2));
                Assert.Equal(2, renderer.GetLayerBitmaps().Length);
                Assert.True(renderer.Configure(44100, 512, 128, 32, 2));
                Assert.Null(renderer.GetLayerBitmap(LevelFlags.Bit0));
                Assert.Equal(new Size(128, 32), renderer.GetLayerBitmap(LevelFlags.Bit1).Size);
            }
        }
    }
}
