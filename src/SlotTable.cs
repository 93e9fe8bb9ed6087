/// <summary>
/// Holds a fixed table of 120 slots, each described by five parallel static arrays (kind, sample
/// rate, bitrate, a padded flag and an enabled flag), all filled once by the static constructor.
/// Slots 0–12 are sample-rate slots, and three blocks of 16 frame slots (30–45, 60–75, 90–105) each
/// repeat one rate, with reserved runs holding 0 in between. FindSlotIndex maps a kind, rate,
/// bitrate and padded flag back to the lowest matching index, or 65535 when none matches. The
/// index-taking getters and predicates fall back to a default for any index of 120 or more, so a
/// failed lookup fed straight into them gives ReservedSlot, 0 or false, while IsValidSlot gives
/// true. The two size helpers divide a rate by 588 and scale the result by a duration in
/// milliseconds.
/// </summary>
public class SlotTable
{
    /// <summary>
    /// Indexed by slot number like the four arrays below; all five have 120 entries, and every
    /// accessor tests only this array's length before indexing the others, so none of them may be
    /// shorter than this one.
    /// </summary>
    public static CountKind[] SlotKinds;

    /// <summary>
    /// Zero marks a reserved slot, and each frame block repeats its rate in all 16 entries, so
    /// FindSlotIndex can match rate and bitrate together at a single index.
    /// </summary>
    public static uint[] SampleRates;

    /// <summary>
    /// Zero everywhere outside the frame blocks and at the first slot of each block; the other 15
    /// entries of every block climb from 32 to 320.
    /// </summary>
    public static ushort[] Bitrates;

    /// <summary>
    /// True only at 30, 60 and 90, the first slot of each frame block; these are the only slots the
    /// padded search in FindSlotIndex can return.
    /// </summary>
    public static bool[] PaddedSlots;

    /// <summary>
    /// True at 7, 8 and 10 among the sample-rate slots and across the whole 44100 and 48000 frame
    /// blocks; it is read only by IsEnabledSlot.
    /// </summary>
    public static bool[] EnabledSlots;

    /// <summary>
    /// Runs once, before any static member is first used, so every method below sees the filled
    /// arrays; each array is written start to end in index order.
    /// </summary>
    static SlotTable()
    {
        // Kinds by range: 0–12 SampleRateSlot, 13–29 ReservedSlot, 30–45 FrameSlot, 46–59
        // ReservedSlot, 60–75 FrameSlot, 76–89 ReservedSlot, 90–105 FrameSlot, 106–119
        // ReservedSlot. FindSlotIndex hard-codes the 13 and 120 bounds from this layout, so moving
        // a run means changing it too.
        SlotKinds = new CountKind[120];
        SlotKinds[0] = CountKind.SampleRateSlot;
        // Each run copies its first entry, so changing the kind of a whole run needs only that
        // first assignment changed.
        SlotKinds[1] = SlotKinds[0];
        SlotKinds[2] = SlotKinds[0];
        SlotKinds[3] = SlotKinds[0];
        SlotKinds[4] = SlotKinds[0];
        SlotKinds[5] = SlotKinds[0];
        SlotKinds[6] = SlotKinds[0];
        SlotKinds[7] = SlotKinds[0];
        SlotKinds[8] = SlotKinds[0];
        SlotKinds[9] = SlotKinds[0];
        SlotKinds[10] = SlotKinds[0];
        SlotKinds[11] = SlotKinds[0];
        SlotKinds[12] = SlotKinds[0];
        SlotKinds[13] = CountKind.ReservedSlot;
        SlotKinds[14] = SlotKinds[13];
        SlotKinds[15] = SlotKinds[13];
        SlotKinds[16] = SlotKinds[13];
        SlotKinds[17] = SlotKinds[13];
        SlotKinds[18] = SlotKinds[13];
        SlotKinds[19] = SlotKinds[13];
        SlotKinds[20] = SlotKinds[13];
        SlotKinds[21] = SlotKinds[13];
        SlotKinds[22] = SlotKinds[13];
        SlotKinds[23] = SlotKinds[13];
        SlotKinds[24] = SlotKinds[13];
        SlotKinds[25] = SlotKinds[13];
        SlotKinds[26] = SlotKinds[13];
        SlotKinds[27] = SlotKinds[13];
        SlotKinds[28] = SlotKinds[13];
        SlotKinds[29] = SlotKinds[13];
        SlotKinds[30] = CountKind.FrameSlot;
        SlotKinds[31] = SlotKinds[30];
        SlotKinds[32] = SlotKinds[30];
        SlotKinds[33] = SlotKinds[30];
        SlotKinds[34] = SlotKinds[30];
        SlotKinds[35] = SlotKinds[30];
        SlotKinds[36] = SlotKinds[30];
        SlotKinds[37] = SlotKinds[30];
        SlotKinds[38] = SlotKinds[30];
        SlotKinds[39] = SlotKinds[30];
        SlotKinds[40] = SlotKinds[30];
        SlotKinds[41] = SlotKinds[30];
        SlotKinds[42] = SlotKinds[30];
        SlotKinds[43] = SlotKinds[30];
        SlotKinds[44] = SlotKinds[30];
        SlotKinds[45] = SlotKinds[30];
        SlotKinds[46] = CountKind.ReservedSlot;
        SlotKinds[47] = SlotKinds[46];
        SlotKinds[48] = SlotKinds[46];
        SlotKinds[49] = SlotKinds[46];
        SlotKinds[50] = SlotKinds[46];
        SlotKinds[51] = SlotKinds[46];
        SlotKinds[52] = SlotKinds[46];
        SlotKinds[53] = SlotKinds[46];
        SlotKinds[54] = SlotKinds[46];
        SlotKinds[55] = SlotKinds[46];
        SlotKinds[56] = SlotKinds[46];
        SlotKinds[57] = SlotKinds[46];
        SlotKinds[58] = SlotKinds[46];
        SlotKinds[59] = SlotKinds[46];
        SlotKinds[60] = CountKind.FrameSlot;
        SlotKinds[61] = SlotKinds[60];
        SlotKinds[62] = SlotKinds[60];
        SlotKinds[63] = SlotKinds[60];
        SlotKinds[64] = SlotKinds[60];
        SlotKinds[65] = SlotKinds[60];
        SlotKinds[66] = SlotKinds[60];
        SlotKinds[67] = SlotKinds[60];
        SlotKinds[68] = SlotKinds[60];
        SlotKinds[69] = SlotKinds[60];
        SlotKinds[70] = SlotKinds[60];
        SlotKinds[71] = SlotKinds[60];
        SlotKinds[72] = SlotKinds[60];
        SlotKinds[73] = SlotKinds[60];
        SlotKinds[74] = SlotKinds[60];
        SlotKinds[75] = SlotKinds[60];
        SlotKinds[76] = CountKind.ReservedSlot;
        SlotKinds[77] = SlotKinds[76];
        SlotKinds[78] = SlotKinds[76];
        SlotKinds[79] = SlotKinds[76];
        SlotKinds[80] = SlotKinds[76];
        SlotKinds[81] = SlotKinds[76];
        SlotKinds[82] = SlotKinds[76];
        SlotKinds[83] = SlotKinds[76];
        SlotKinds[84] = SlotKinds[76];
        SlotKinds[85] = SlotKinds[76];
        SlotKinds[86] = SlotKinds[76];
        SlotKinds[87] = SlotKinds[76];
        SlotKinds[88] = SlotKinds[76];
        SlotKinds[89] = SlotKinds[76];
        SlotKinds[90] = CountKind.FrameSlot;
        SlotKinds[91] = SlotKinds[90];
        SlotKinds[92] = SlotKinds[90];
        SlotKinds[93] = SlotKinds[90];
        SlotKinds[94] = SlotKinds[90];
        SlotKinds[95] = SlotKinds[90];
        SlotKinds[96] = SlotKinds[90];
        SlotKinds[97] = SlotKinds[90];
        SlotKinds[98] = SlotKinds[90];
        SlotKinds[99] = SlotKinds[90];
        SlotKinds[100] = SlotKinds[90];
        SlotKinds[101] = SlotKinds[90];
        SlotKinds[102] = SlotKinds[90];
        SlotKinds[103] = SlotKinds[90];
        SlotKinds[104] = SlotKinds[90];
        SlotKinds[105] = SlotKinds[90];
        SlotKinds[106] = CountKind.ReservedSlot;
        SlotKinds[107] = SlotKinds[106];
        SlotKinds[108] = SlotKinds[106];
        SlotKinds[109] = SlotKinds[106];
        SlotKinds[110] = SlotKinds[106];
        SlotKinds[111] = SlotKinds[106];
        SlotKinds[112] = SlotKinds[106];
        SlotKinds[113] = SlotKinds[106];
        SlotKinds[114] = SlotKinds[106];
        SlotKinds[115] = SlotKinds[106];
        SlotKinds[116] = SlotKinds[106];
        SlotKinds[117] = SlotKinds[106];
        SlotKinds[118] = SlotKinds[106];
        SlotKinds[119] = SlotKinds[106];
        // Entries 0–12 rise from 8000 to 192000 and are the only ones the SampleRateSlot search
        // reads; the frame rates 32000, 44100 and 48000 also appear here, at indexes 6, 7 and 8.
        SampleRates = new uint[120];
        SampleRates[0] = 8000u;
        SampleRates[1] = 11025u;
        SampleRates[2] = 12000u;
        SampleRates[3] = 16000u;
        SampleRates[4] = 22050u;
        SampleRates[5] = 24000u;
        SampleRates[6] = 32000u;
        SampleRates[7] = 44100u;
        SampleRates[8] = 48000u;
        SampleRates[9] = 88200u;
        SampleRates[10] = 96000u;
        SampleRates[11] = 176400u;
        SampleRates[12] = 192000u;
        // Reserved entries are 0, so no nonzero rate matches them in FindSlotIndex, and
        // CalculateFrameSizeAt returns 0 for them.
        SampleRates[13] = 0u;
        SampleRates[14] = 0u;
        SampleRates[15] = 0u;
        SampleRates[16] = 0u;
        SampleRates[17] = 0u;
        SampleRates[18] = 0u;
        SampleRates[19] = 0u;
        SampleRates[20] = 0u;
        SampleRates[21] = 0u;
        SampleRates[22] = 0u;
        SampleRates[23] = 0u;
        SampleRates[24] = 0u;
        SampleRates[25] = 0u;
        SampleRates[26] = 0u;
        SampleRates[27] = 0u;
        SampleRates[28] = 0u;
        SampleRates[29] = 0u;
        // Sixteen copies of the same rate give the 32000 block one rate per bitrate step, so a
        // search on rate alone stops at 30, the block's first slot.
        SampleRates[30] = 32000u;
        SampleRates[31] = 32000u;
        SampleRates[32] = 32000u;
        SampleRates[33] = 32000u;
        SampleRates[34] = 32000u;
        SampleRates[35] = 32000u;
        SampleRates[36] = 32000u;
        SampleRates[37] = 32000u;
        SampleRates[38] = 32000u;
        SampleRates[39] = 32000u;
        SampleRates[40] = 32000u;
        SampleRates[41] = 32000u;
        SampleRates[42] = 32000u;
        SampleRates[43] = 32000u;
        SampleRates[44] = 32000u;
        SampleRates[45] = 32000u;
        SampleRates[46] = 0u;
        SampleRates[47] = 0u;
        SampleRates[48] = 0u;
        SampleRates[49] = 0u;
        SampleRates[50] = 0u;
        SampleRates[51] = 0u;
        SampleRates[52] = 0u;
        SampleRates[53] = 0u;
        SampleRates[54] = 0u;
        SampleRates[55] = 0u;
        SampleRates[56] = 0u;
        SampleRates[57] = 0u;
        SampleRates[58] = 0u;
        SampleRates[59] = 0u;
        SampleRates[60] = 44100u;
        SampleRates[61] = 44100u;
        SampleRates[62] = 44100u;
        SampleRates[63] = 44100u;
        SampleRates[64] = 44100u;
        SampleRates[65] = 44100u;
        SampleRates[66] = 44100u;
        SampleRates[67] = 44100u;
        SampleRates[68] = 44100u;
        SampleRates[69] = 44100u;
        SampleRates[70] = 44100u;
        SampleRates[71] = 44100u;
        SampleRates[72] = 44100u;
        SampleRates[73] = 44100u;
        SampleRates[74] = 44100u;
        SampleRates[75] = 44100u;
        SampleRates[76] = 0u;
        SampleRates[77] = 0u;
        SampleRates[78] = 0u;
        SampleRates[79] = 0u;
        SampleRates[80] = 0u;
        SampleRates[81] = 0u;
        SampleRates[82] = 0u;
        SampleRates[83] = 0u;
        SampleRates[84] = 0u;
        SampleRates[85] = 0u;
        SampleRates[86] = 0u;
        SampleRates[87] = 0u;
        SampleRates[88] = 0u;
        SampleRates[89] = 0u;
        SampleRates[90] = 48000u;
        SampleRates[91] = 48000u;
        SampleRates[92] = 48000u;
        SampleRates[93] = 48000u;
        SampleRates[94] = 48000u;
        SampleRates[95] = 48000u;
        SampleRates[96] = 48000u;
        SampleRates[97] = 48000u;
        SampleRates[98] = 48000u;
        SampleRates[99] = 48000u;
        SampleRates[100] = 48000u;
        SampleRates[101] = 48000u;
        SampleRates[102] = 48000u;
        SampleRates[103] = 48000u;
        SampleRates[104] = 48000u;
        SampleRates[105] = 48000u;
        SampleRates[106] = 0u;
        SampleRates[107] = 0u;
        SampleRates[108] = 0u;
        SampleRates[109] = 0u;
        SampleRates[110] = 0u;
        SampleRates[111] = 0u;
        SampleRates[112] = 0u;
        SampleRates[113] = 0u;
        SampleRates[114] = 0u;
        SampleRates[115] = 0u;
        SampleRates[116] = 0u;
        SampleRates[117] = 0u;
        SampleRates[118] = 0u;
        SampleRates[119] = 0u;
        // Every entry outside the frame blocks is 0; inside each block the first entry is 0 and
        // the next 15 follow the same ladder, so the same offset from a block's start gives the
        // same bitrate in all three blocks, e.g. 39, 69 and 99 all hold 128.
        Bitrates = new ushort[120];
        Bitrates[0] = 0;
        Bitrates[1] = 0;
        Bitrates[2] = 0;
        Bitrates[3] = 0;
        Bitrates[4] = 0;
        Bitrates[5] = 0;
        Bitrates[6] = 0;
        Bitrates[7] = 0;
        Bitrates[8] = 0;
        Bitrates[9] = 0;
        Bitrates[10] = 0;
        Bitrates[11] = 0;
        Bitrates[12] = 0;
        Bitrates[13] = 0;
        Bitrates[14] = 0;
        Bitrates[15] = 0;
        Bitrates[16] = 0;
        Bitrates[17] = 0;
        Bitrates[18] = 0;
        Bitrates[19] = 0;
        Bitrates[20] = 0;
        Bitrates[21] = 0;
        Bitrates[22] = 0;
        Bitrates[23] = 0;
        Bitrates[24] = 0;
        Bitrates[25] = 0;
        Bitrates[26] = 0;
        Bitrates[27] = 0;
        Bitrates[28] = 0;
        Bitrates[29] = 0;
        // This padded slot also holds bitrate 0, so a non-padded search for 32000 with bitrate 0
        // returns 30 as well.
        Bitrates[30] = 0;
        Bitrates[31] = 32;
        Bitrates[32] = 40;
        Bitrates[33] = 48;
        Bitrates[34] = 56;
        Bitrates[35] = 64;
        Bitrates[36] = 80;
        Bitrates[37] = 96;
        Bitrates[38] = 112;
        Bitrates[39] = 128;
        Bitrates[40] = 144;
        Bitrates[41] = 160;
        Bitrates[42] = 192;
        Bitrates[43] = 224;
        Bitrates[44] = 256;
        Bitrates[45] = 320;
        Bitrates[46] = 0;
        Bitrates[47] = 0;
        Bitrates[48] = 0;
        Bitrates[49] = 0;
        Bitrates[50] = 0;
        Bitrates[51] = 0;
        Bitrates[52] = 0;
        Bitrates[53] = 0;
        Bitrates[54] = 0;
        Bitrates[55] = 0;
        Bitrates[56] = 0;
        Bitrates[57] = 0;
        Bitrates[58] = 0;
        Bitrates[59] = 0;
        Bitrates[60] = 0;
        Bitrates[61] = 32;
        Bitrates[62] = 40;
        Bitrates[63] = 48;
        Bitrates[64] = 56;
        Bitrates[65] = 64;
        Bitrates[66] = 80;
        Bitrates[67] = 96;
        Bitrates[68] = 112;
        Bitrates[69] = 128;
        Bitrates[70] = 144;
        Bitrates[71] = 160;
        Bitrates[72] = 192;
        Bitrates[73] = 224;
        Bitrates[74] = 256;
        Bitrates[75] = 320;
        Bitrates[76] = 0;
        Bitrates[77] = 0;
        Bitrates[78] = 0;
        Bitrates[79] = 0;
        Bitrates[80] = 0;
        Bitrates[81] = 0;
        Bitrates[82] = 0;
        Bitrates[83] = 0;
        Bitrates[84] = 0;
        Bitrates[85] = 0;
        Bitrates[86] = 0;
        Bitrates[87] = 0;
        Bitrates[88] = 0;
        Bitrates[89] = 0;
        Bitrates[90] = 0;
        Bitrates[91] = 32;
        Bitrates[92] = 40;
        Bitrates[93] = 48;
        Bitrates[94] = 56;
        Bitrates[95] = 64;
        Bitrates[96] = 80;
        Bitrates[97] = 96;
        Bitrates[98] = 112;
        Bitrates[99] = 128;
        Bitrates[100] = 144;
        Bitrates[101] = 160;
        Bitrates[102] = 192;
        Bitrates[103] = 224;
        Bitrates[104] = 256;
        Bitrates[105] = 320;
        Bitrates[106] = 0;
        Bitrates[107] = 0;
        Bitrates[108] = 0;
        Bitrates[109] = 0;
        Bitrates[110] = 0;
        Bitrates[111] = 0;
        Bitrates[112] = 0;
        Bitrates[113] = 0;
        Bitrates[114] = 0;
        Bitrates[115] = 0;
        Bitrates[116] = 0;
        Bitrates[117] = 0;
        Bitrates[118] = 0;
        Bitrates[119] = 0;
        // Each true entry is the bitrate-0 slot of its frame block, which is why IsValidSlot lets
        // the padded flag stand in for a bitrate inside its range.
        PaddedSlots = new bool[120];
        PaddedSlots[0] = false;
        PaddedSlots[1] = false;
        PaddedSlots[2] = false;
        PaddedSlots[3] = false;
        PaddedSlots[4] = false;
        PaddedSlots[5] = false;
        PaddedSlots[6] = false;
        PaddedSlots[7] = false;
        PaddedSlots[8] = false;
        PaddedSlots[9] = false;
        PaddedSlots[10] = false;
        PaddedSlots[11] = false;
        PaddedSlots[12] = false;
        PaddedSlots[13] = false;
        PaddedSlots[14] = false;
        PaddedSlots[15] = false;
        PaddedSlots[16] = false;
        PaddedSlots[17] = false;
        PaddedSlots[18] = false;
        PaddedSlots[19] = false;
        PaddedSlots[20] = false;
        PaddedSlots[21] = false;
        PaddedSlots[22] = false;
        PaddedSlots[23] = false;
        PaddedSlots[24] = false;
        PaddedSlots[25] = false;
        PaddedSlots[26] = false;
        PaddedSlots[27] = false;
        PaddedSlots[28] = false;
        PaddedSlots[29] = false;
        PaddedSlots[30] = true;
        PaddedSlots[31] = false;
        PaddedSlots[32] = false;
        PaddedSlots[33] = false;
        PaddedSlots[34] = false;
        PaddedSlots[35] = false;
        PaddedSlots[36] = false;
        PaddedSlots[37] = false;
        PaddedSlots[38] = false;
        PaddedSlots[39] = false;
        PaddedSlots[40] = false;
        PaddedSlots[41] = false;
        PaddedSlots[42] = false;
        PaddedSlots[43] = false;
        PaddedSlots[44] = false;
        PaddedSlots[45] = false;
        PaddedSlots[46] = false;
        PaddedSlots[47] = false;
        PaddedSlots[48] = false;
        PaddedSlots[49] = false;
        PaddedSlots[50] = false;
        PaddedSlots[51] = false;
        PaddedSlots[52] = false;
        PaddedSlots[53] = false;
        PaddedSlots[54] = false;
        PaddedSlots[55] = false;
        PaddedSlots[56] = false;
        PaddedSlots[57] = false;
        PaddedSlots[58] = false;
        PaddedSlots[59] = false;
        PaddedSlots[60] = true;
        PaddedSlots[61] = false;
        PaddedSlots[62] = false;
        PaddedSlots[63] = false;
        PaddedSlots[64] = false;
        PaddedSlots[65] = false;
        PaddedSlots[66] = false;
        PaddedSlots[67] = false;
        PaddedSlots[68] = false;
        PaddedSlots[69] = false;
        PaddedSlots[70] = false;
        PaddedSlots[71] = false;
        PaddedSlots[72] = false;
        PaddedSlots[73] = false;
        PaddedSlots[74] = false;
        PaddedSlots[75] = false;
        PaddedSlots[76] = false;
        PaddedSlots[77] = false;
        PaddedSlots[78] = false;
        PaddedSlots[79] = false;
        PaddedSlots[80] = false;
        PaddedSlots[81] = false;
        PaddedSlots[82] = false;
        PaddedSlots[83] = false;
        PaddedSlots[84] = false;
        PaddedSlots[85] = false;
        PaddedSlots[86] = false;
        PaddedSlots[87] = false;
        PaddedSlots[88] = false;
        PaddedSlots[89] = false;
        PaddedSlots[90] = true;
        PaddedSlots[91] = false;
        PaddedSlots[92] = false;
        PaddedSlots[93] = false;
        PaddedSlots[94] = false;
        PaddedSlots[95] = false;
        PaddedSlots[96] = false;
        PaddedSlots[97] = false;
        PaddedSlots[98] = false;
        PaddedSlots[99] = false;
        PaddedSlots[100] = false;
        PaddedSlots[101] = false;
        PaddedSlots[102] = false;
        PaddedSlots[103] = false;
        PaddedSlots[104] = false;
        PaddedSlots[105] = false;
        PaddedSlots[106] = false;
        PaddedSlots[107] = false;
        PaddedSlots[108] = false;
        PaddedSlots[109] = false;
        PaddedSlots[110] = false;
        PaddedSlots[111] = false;
        PaddedSlots[112] = false;
        PaddedSlots[113] = false;
        PaddedSlots[114] = false;
        PaddedSlots[115] = false;
        PaddedSlots[116] = false;
        PaddedSlots[117] = false;
        PaddedSlots[118] = false;
        PaddedSlots[119] = false;
        // Outside the three sample-rate entries, only the 44100 and 48000 frame blocks are
        // enabled; the whole 32000 block (30–45) and every reserved slot stay false.
        EnabledSlots = new bool[120];
        EnabledSlots[0] = false;
        EnabledSlots[1] = false;
        EnabledSlots[2] = false;
        EnabledSlots[3] = false;
        EnabledSlots[4] = false;
        EnabledSlots[5] = false;
        EnabledSlots[6] = false;
        EnabledSlots[7] = true;
        EnabledSlots[8] = true;
        EnabledSlots[9] = false;
        EnabledSlots[10] = true;
        EnabledSlots[11] = false;
        EnabledSlots[12] = false;
        EnabledSlots[13] = false;
        EnabledSlots[14] = false;
        EnabledSlots[15] = false;
        EnabledSlots[16] = false;
        EnabledSlots[17] = false;
        EnabledSlots[18] = false;
        EnabledSlots[19] = false;
        EnabledSlots[20] = false;
        EnabledSlots[21] = false;
        EnabledSlots[22] = false;
        EnabledSlots[23] = false;
        EnabledSlots[24] = false;
        EnabledSlots[25] = false;
        EnabledSlots[26] = false;
        EnabledSlots[27] = false;
        EnabledSlots[28] = false;
        EnabledSlots[29] = false;
        EnabledSlots[30] = false;
        EnabledSlots[31] = false;
        EnabledSlots[32] = false;
        EnabledSlots[33] = false;
        EnabledSlots[34] = false;
        EnabledSlots[35] = false;
        EnabledSlots[36] = false;
        EnabledSlots[37] = false;
        EnabledSlots[38] = false;
        EnabledSlots[39] = false;
        EnabledSlots[40] = false;
        EnabledSlots[41] = false;
        EnabledSlots[42] = false;
        EnabledSlots[43] = false;
        EnabledSlots[44] = false;
        EnabledSlots[45] = false;
        EnabledSlots[46] = false;
        EnabledSlots[47] = false;
        EnabledSlots[48] = false;
        EnabledSlots[49] = false;
        EnabledSlots[50] = false;
        EnabledSlots[51] = false;
        EnabledSlots[52] = false;
        EnabledSlots[53] = false;
        EnabledSlots[54] = false;
        EnabledSlots[55] = false;
        EnabledSlots[56] = false;
        EnabledSlots[57] = false;
        EnabledSlots[58] = false;
        EnabledSlots[59] = false;
        EnabledSlots[60] = true;
        EnabledSlots[61] = true;
        EnabledSlots[62] = true;
        EnabledSlots[63] = true;
        EnabledSlots[64] = true;
        EnabledSlots[65] = true;
        EnabledSlots[66] = true;
        EnabledSlots[67] = true;
        EnabledSlots[68] = true;
        EnabledSlots[69] = true;
        EnabledSlots[70] = true;
        EnabledSlots[71] = true;
        EnabledSlots[72] = true;
        EnabledSlots[73] = true;
        EnabledSlots[74] = true;
        EnabledSlots[75] = true;
        EnabledSlots[76] = false;
        EnabledSlots[77] = false;
        EnabledSlots[78] = false;
        EnabledSlots[79] = false;
        EnabledSlots[80] = false;
        EnabledSlots[81] = false;
        EnabledSlots[82] = false;
        EnabledSlots[83] = false;
        EnabledSlots[84] = false;
        EnabledSlots[85] = false;
        EnabledSlots[86] = false;
        EnabledSlots[87] = false;
        EnabledSlots[88] = false;
        EnabledSlots[89] = false;
        EnabledSlots[90] = true;
        EnabledSlots[91] = true;
        EnabledSlots[92] = true;
        EnabledSlots[93] = true;
        EnabledSlots[94] = true;
        EnabledSlots[95] = true;
        EnabledSlots[96] = true;
        EnabledSlots[97] = true;
        EnabledSlots[98] = true;
        EnabledSlots[99] = true;
        EnabledSlots[100] = true;
        EnabledSlots[101] = true;
        EnabledSlots[102] = true;
        EnabledSlots[103] = true;
        EnabledSlots[104] = true;
        EnabledSlots[105] = true;
        EnabledSlots[106] = false;
        EnabledSlots[107] = false;
        EnabledSlots[108] = false;
        EnabledSlots[109] = false;
        EnabledSlots[110] = false;
        EnabledSlots[111] = false;
        EnabledSlots[112] = false;
        EnabledSlots[113] = false;
        EnabledSlots[114] = false;
        EnabledSlots[115] = false;
        EnabledSlots[116] = false;
        EnabledSlots[117] = false;
        EnabledSlots[118] = false;
        EnabledSlots[119] = false;
    }

    /// <summary>
    /// Works in three steps left to right: integer division by 588 drops the remainder first, the
    /// quotient is multiplied by milliseconds in uint, and only then is the product divided as a
    /// double. With 48000 and 20 ms: 48000 / 588 = 81 (not 81.6), 81 × 20 = 1620, 1620 / 1000.0 =
    /// 1.62, and the cast truncates to 1.
    /// </summary>
    public static uint CalculateFrameSize(uint sampleRate, uint milliseconds)
    {
        // Any rate below 588 gives 0 whatever the duration; a product larger than uint.MaxValue
        // wraps before the double division.
        return (uint)(sampleRate / 588u * milliseconds / 1000.0);
    }

    /// <summary>
    /// Same arithmetic as CalculateFrameSize with the rate read from SampleRates, e.g. slot 60
    /// (44100) and 1000 ms: 44100 / 588 = 75, 75 × 1000 / 1000.0 = 75.
    /// </summary>
    public static uint CalculateFrameSizeAt(ushort slot, uint milliseconds)
    {
        // Indexes of 120 or more return 0 here, the same as reserved slots, whose rate is 0.
        if (slot >= SlotTable.SlotKinds.Length)
        {
            return 0U;
        }
        return (uint)(SlotTable.SampleRates[slot] / 588u * milliseconds / 1000.0);
    }

    /// <summary>
    /// Returns the lowest matching index, or 65535 when nothing matches or kind is neither
    /// FrameSlot nor SampleRateSlot. With FrameSlot and padded true, bitrate is ignored (44100
    /// gives 60); with padded false, rate and bitrate must both match (44100 and 128 give 69); with
    /// SampleRateSlot, bitrate and padded are ignored (44100 gives 7).
    /// </summary>
    public static ushort FindSlotIndex(CountKind kind, uint sampleRate, ushort bitrate, bool padded)
    {
        if (kind == CountKind.FrameSlot)
        {
            // Starting at 13 skips the sample-rate slots, so a frame search for 44100 can't return
            // 7; reserved slots inside the range hold rate 0 and bitrate 0, so rate 0 with bitrate
            // 0 and padded false returns 13.
            int slot = 13;
            if (padded)
            {
                while (slot < 120)
                {
                    // Reserved slots are never padded, so this can only match 30, 60 or 90, one
                    // per frame rate.
                    if (sampleRate == SlotTable.SampleRates[slot] && SlotTable.PaddedSlots[slot])
                    {
                        return (ushort)slot;
                    }
                    slot++;
                }
            }
            else
            {
                while (slot < 120)
                {
                    // A bitrate that isn't on the ladder, such as 100, matches no slot; bitrate 0
                    // with a frame rate matches that block's padded first slot.
                    if (sampleRate == SlotTable.SampleRates[slot] && bitrate == SlotTable.Bitrates[slot])
                    {
                        return (ushort)slot;
                    }
                    slot++;
                }
            }
        }
        else if (kind == CountKind.SampleRateSlot)
        {
            int slot = 0;
            // The bound of 13 keeps this search among the sample-rate slots, so 32000 returns 6
            // here rather than 30.
            while (slot < 13)
            {
                if (sampleRate == SlotTable.SampleRates[slot])
                {
                    return (ushort)slot;
                }
                slot++;
            }
        }
        // 65535 is far beyond 120, so the getters below treat it as out of range instead of
        // reading one of the arrays.
        return 65535;
    }

    /// <summary>
    /// Indexes of 120 or more, including FindSlotIndex's 65535, report ReservedSlot, the same as a
    /// reserved index, so callers can't tell the two apart from this result alone.
    /// </summary>
    public static CountKind GetSlotKind(ushort slot)
    {
        if (slot < SlotTable.SlotKinds.Length)
        {
            return SlotTable.SlotKinds[slot];
        }
        return CountKind.ReservedSlot;
    }

    /// <summary>
    /// Gives 0 for an index out of range as well as for a reserved slot.
    /// </summary>
    public static uint GetSampleRate(ushort slot)
    {
        if (slot < SlotTable.SlotKinds.Length)
        {
            return SlotTable.SampleRates[slot];
        }
        return 0U;
    }

    /// <summary>
    /// Gives 0 out of range, for every non-frame slot and for each padded first slot; within a
    /// block the largest value, 320, sits at its last index (45, 75, 105).
    /// </summary>
    public static ushort GetBitrate(ushort slot)
    {
        if (slot < SlotTable.SlotKinds.Length)
        {
            return SlotTable.Bitrates[slot];
        }
        return 0;
    }

    /// <summary>
    /// The &amp;&amp; short-circuits, so PaddedSlots is read only for indexes below 120; the result
    /// is true only at 30, 60 and 90.
    /// </summary>
    public static bool IsPaddedSlot(ushort slot)
    {
        return slot < SlotTable.SlotKinds.Length && SlotTable.PaddedSlots[slot];
    }

    /// <summary>
    /// Short-circuits like IsPaddedSlot: 7 and 61 give true, while 6, 45 and 65535 give false.
    /// </summary>
    public static bool IsEnabledSlot(ushort slot)
    {
        return slot < SlotTable.SlotKinds.Length && SlotTable.EnabledSlots[slot];
    }

    /// <summary>
    /// Only frame slots have a condition to meet; sample-rate slots and reserved slots pass
    /// unchecked.
    /// </summary>
    public static bool IsValidSlot(ushort slot)
    {
        bool result;
        // An index of 120 or more fails this test and falls to the else branch, so it counts as
        // valid, unlike in IsEnabledSlot, which gives false for it.
        if (slot < SlotTable.SlotKinds.Length && SlotTable.SlotKinds[slot] == CountKind.FrameSlot)
        {
            // A padded frame slot is valid even though its bitrate is 0.
            // The lower bound is 40, so the 32 entries (31, 61, 91) are invalid, while 320 (45,
            // 75, 105) is accepted.
            result = (SlotTable.PaddedSlots[slot] || (40 <= SlotTable.Bitrates[slot] && SlotTable.Bitrates[slot] <= 320));
        }
        else
        {
            result = true;
        }
        return result;
    }
}
