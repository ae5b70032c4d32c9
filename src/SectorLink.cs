/*
 * Turns a signed byte into an array of eight flags that spells out the byte's two's-complement bit
 * pattern. Index 0 holds the top (sign) bit and index 7 the lowest bit. The static constructor
 * fills a dictionary once, with one entry for each of the 256 possible sbyte values. Get then
 * answers by a plain lookup, so no bit arithmetic happens at call time. Because every key from
 * -128 to 127 is present, Get cannot miss for any sbyte argument. The arrays are built once and
 * handed out as they are, so each call for the same key returns the same array object.
 */
#region

using System.Collections.Generic;

#endregion

namespace TheInfiniteBlack.Library
{
    /// <summary>
    /// Keeps no per-call state. After the static constructor finishes, the code here only reads the
    /// dictionary, so a result depends on nothing but the key.
    /// </summary>
    public static class SectorLink
    {
        /// <summary>
        /// Covers the whole sbyte range, and each value is an array of exactly 8 flags. Marking the
        /// field readonly only stops the dictionary itself being replaced. Its entries, and the
        /// arrays inside them, can still be changed by anything that holds a reference to them.
        /// </summary>
        private static readonly Dictionary<sbyte, bool[]> _values;

        /// <summary>
        /// The runtime runs a static constructor once, before the first access to Get, so the table
        /// is complete before any lookup. The cost is a one-time allocation of the dictionary plus
        /// 256 small arrays.
        /// </summary>
        static SectorLink()
        {
            // Filled through indexer assignments rather than Add, so a repeated key would
            // overwrite its earlier entry instead of throwing; each key is assigned once below.
            _values = new Dictionary<sbyte, bool[]>();

            // Negative keys come first. In two's complement a negative sbyte has its top bit set,
            // so every entry from -128 to -1 starts with true. The lower seven flags count upward
            // from all false. For example, -128 is 1000 0000 because -128 + 256 = 128, and each
            // step up by one adds one in binary across indices 1 to 7.
            _values[-128] = new[] {true, false, false, false, false, false, false, false};
            // -127 + 256 = 129 = 1000 0001, so only index 0 and index 7 are true.
            _values[-127] = new[] {true, false, false, false, false, false, false, true};
            _values[-126] = new[] {true, false, false, false, false, false, true, false};
            _values[-125] = new[] {true, false, false, false, false, false, true, true};
            _values[-124] = new[] {true, false, false, false, false, true, false, false};
            _values[-123] = new[] {true, false, false, false, false, true, false, true};
            _values[-122] = new[] {true, false, false, false, false, true, true, false};
            _values[-121] = new[] {true, false, false, false, false, true, true, true};
            // -120 + 256 = 136 = 1000 1000, the first key where index 4 turns on; index 4 carries
            // a weight of 8.
            _values[-120] = new[] {true, false, false, false, true, false, false, false};
            _values[-119] = new[] {true, false, false, false, true, false, false, true};
            _values[-118] = new[] {true, false, false, false, true, false, true, false};
            _values[-117] = new[] {true, false, false, false, true, false, true, true};
            _values[-116] = new[] {true, false, false, false, true, true, false, false};
            _values[-115] = new[] {true, false, false, false, true, true, false, true};
            _values[-114] = new[] {true, false, false, false, true, true, true, false};
            _values[-113] = new[] {true, false, false, false, true, true, true, true};
            // Each index has a fixed weight: index 0 counts as -128, and indices 1 to 7 count 64,
            // 32, 16, 8, 4, 2 and 1. Summing the weights of the true flags gives back the key. For
            // -112 the sum is -128 + 16 = -112, so index 3 is newly set here.
            _values[-112] = new[] {true, false, false, true, false, false, false, false};
            _values[-111] = new[] {true, false, false, true, false, false, false, true};
            _values[-110] = new[] {true, false, false, true, false, false, true, false};
            _values[-109] = new[] {true, false, false, true, false, false, true, true};
            _values[-108] = new[] {true, false, false, true, false, true, false, false};
            _values[-107] = new[] {true, false, false, true, false, true, false, true};
            _values[-106] = new[] {true, false, false, true, false, true, true, false};
            _values[-105] = new[] {true, false, false, true, false, true, true, true};
            // -104 = -128 + 16 + 8, so indices 3 and 4 are true besides the sign flag.
            _values[-104] = new[] {true, false, false, true, true, false, false, false};
            _values[-103] = new[] {true, false, false, true, true, false, false, true};
            _values[-102] = new[] {true, false, false, true, true, false, true, false};
            _values[-101] = new[] {true, false, false, true, true, false, true, true};
            _values[-100] = new[] {true, false, false, true, true, true, false, false};
            _values[-99] = new[] {true, false, false, true, true, true, false, true};
            _values[-98] = new[] {true, false, false, true, true, true, true, false};
            _values[-97] = new[] {true, false, false, true, true, true, true, true};
            // -96 = -128 + 32, so index 2 turns on here while indices 3 to 7 restart from false.
            // The same reset happens at every power-of-two boundary in the table.
            _values[-96] = new[] {true, false, true, false, false, false, false, false};
            _values[-95] = new[] {true, false, true, false, false, false, false, true};
            _values[-94] = new[] {true, false, true, false, false, false, true, false};
            _values[-93] = new[] {true, false, true, false, false, false, true, true};
            _values[-92] = new[] {true, false, true, false, false, true, false, false};
            _values[-91] = new[] {true, false, true, false, false, true, false, true};
            _values[-90] = new[] {true, false, true, false, false, true, true, false};
            _values[-89] = new[] {true, false, true, false, false, true, true, true};
            _values[-88] = new[] {true, false, true, false, true, false, false, false};
            _values[-87] = new[] {true, false, true, false, true, false, false, true};
            _values[-86] = new[] {true, false, true, false, true, false, true, false};
            _values[-85] = new[] {true, false, true, false, true, false, true, true};
            _values[-84] = new[] {true, false, true, false, true, true, false, false};
            _values[-83] = new[] {true, false, true, false, true, true, false, true};
            _values[-82] = new[] {true, false, true, false, true, true, true, false};
            _values[-81] = new[] {true, false, true, false, true, true, true, true};
            // -80 = -128 + 32 + 16, which sets indices 2 and 3.
            _values[-80] = new[] {true, false, true, true, false, false, false, false};
            _values[-79] = new[] {true, false, true, true, false, false, false, true};
            _values[-78] = new[] {true, false, true, true, false, false, true, false};
            _values[-77] = new[] {true, false, true, true, false, false, true, true};
            _values[-76] = new[] {true, false, true, true, false, true, false, false};
            _values[-75] = new[] {true, false, true, true, false, true, false, true};
            _values[-74] = new[] {true, false, true, true, false, true, true, false};
            _values[-73] = new[] {true, false, true, true, false, true, true, true};
            _values[-72] = new[] {true, false, true, true, true, false, false, false};
            _values[-71] = new[] {true, false, true, true, true, false, false, true};
            _values[-70] = new[] {true, false, true, true, true, false, true, false};
            _values[-69] = new[] {true, false, true, true, true, false, true, true};
            _values[-68] = new[] {true, false, true, true, true, true, false, false};
            _values[-67] = new[] {true, false, true, true, true, true, false, true};
            _values[-66] = new[] {true, false, true, true, true, true, true, false};
            _values[-65] = new[] {true, false, true, true, true, true, true, true};
            // -64 = -128 + 64 sets index 1. From here up to -1 the two top flags both stay true.
            _values[-64] = new[] {true, true, false, false, false, false, false, false};
            _values[-63] = new[] {true, true, false, false, false, false, false, true};
            _values[-62] = new[] {true, true, false, false, false, false, true, false};
            _values[-61] = new[] {true, true, false, false, false, false, true, true};
            _values[-60] = new[] {true, true, false, false, false, true, false, false};
            _values[-59] = new[] {true, true, false, false, false, true, false, true};
            _values[-58] = new[] {true, true, false, false, false, true, true, false};
            _values[-57] = new[] {true, true, false, false, false, true, true, true};
            _values[-56] = new[] {true, true, false, false, true, false, false, false};
            _values[-55] = new[] {true, true, false, false, true, false, false, true};
            _values[-54] = new[] {true, true, false, false, true, false, true, false};
            _values[-53] = new[] {true, true, false, false, true, false, true, true};
            _values[-52] = new[] {true, true, false, false, true, true, false, false};
            _values[-51] = new[] {true, true, false, false, true, true, false, true};
            _values[-50] = new[] {true, true, false, false, true, true, true, false};
            _values[-49] = new[] {true, true, false, false, true, true, true, true};
            // -48 = -128 + 64 + 16, giving true at indices 0, 1 and 3. The entry for 80 is the
            // same apart from index 0, because 80 - 128 = -48.
            _values[-48] = new[] {true, true, false, true, false, false, false, false};
            _values[-47] = new[] {true, true, false, true, false, false, false, true};
            _values[-46] = new[] {true, true, false, true, false, false, true, false};
            _values[-45] = new[] {true, true, false, true, false, false, true, true};
            _values[-44] = new[] {true, true, false, true, false, true, false, false};
            _values[-43] = new[] {true, true, false, true, false, true, false, true};
            _values[-42] = new[] {true, true, false, true, false, true, true, false};
            _values[-41] = new[] {true, true, false, true, false, true, true, true};
            _values[-40] = new[] {true, true, false, true, true, false, false, false};
            _values[-39] = new[] {true, true, false, true, true, false, false, true};
            _values[-38] = new[] {true, true, false, true, true, false, true, false};
            _values[-37] = new[] {true, true, false, true, true, false, true, true};
            _values[-36] = new[] {true, true, false, true, true, true, false, false};
            _values[-35] = new[] {true, true, false, true, true, true, false, true};
            _values[-34] = new[] {true, true, false, true, true, true, true, false};
            _values[-33] = new[] {true, true, false, true, true, true, true, true};
            // -32 = -128 + 64 + 32, so the first three flags are true and the remaining five are
            // false.
            _values[-32] = new[] {true, true, true, false, false, false, false, false};
            _values[-31] = new[] {true, true, true, false, false, false, false, true};
            _values[-30] = new[] {true, true, true, false, false, false, true, false};
            _values[-29] = new[] {true, true, true, false, false, false, true, true};
            _values[-28] = new[] {true, true, true, false, false, true, false, false};
            _values[-27] = new[] {true, true, true, false, false, true, false, true};
            _values[-26] = new[] {true, true, true, false, false, true, true, false};
            _values[-25] = new[] {true, true, true, false, false, true, true, true};
            _values[-24] = new[] {true, true, true, false, true, false, false, false};
            _values[-23] = new[] {true, true, true, false, true, false, false, true};
            _values[-22] = new[] {true, true, true, false, true, false, true, false};
            _values[-21] = new[] {true, true, true, false, true, false, true, true};
            _values[-20] = new[] {true, true, true, false, true, true, false, false};
            _values[-19] = new[] {true, true, true, false, true, true, false, true};
            _values[-18] = new[] {true, true, true, false, true, true, true, false};
            _values[-17] = new[] {true, true, true, false, true, true, true, true};
            // -16 = -128 + 64 + 32 + 16, so only indices 4 to 7 are false.
            _values[-16] = new[] {true, true, true, true, false, false, false, false};
            _values[-15] = new[] {true, true, true, true, false, false, false, true};
            _values[-14] = new[] {true, true, true, true, false, false, true, false};
            _values[-13] = new[] {true, true, true, true, false, false, true, true};
            _values[-12] = new[] {true, true, true, true, false, true, false, false};
            _values[-11] = new[] {true, true, true, true, false, true, false, true};
            _values[-10] = new[] {true, true, true, true, false, true, true, false};
            _values[-9] = new[] {true, true, true, true, false, true, true, true};
            _values[-8] = new[] {true, true, true, true, true, false, false, false};
            _values[-7] = new[] {true, true, true, true, true, false, false, true};
            _values[-6] = new[] {true, true, true, true, true, false, true, false};
            _values[-5] = new[] {true, true, true, true, true, false, true, true};
            _values[-4] = new[] {true, true, true, true, true, true, false, false};
            _values[-3] = new[] {true, true, true, true, true, true, false, true};
            _values[-2] = new[] {true, true, true, true, true, true, true, false};
            // -1 is all ones in two's complement, since -128 + 127 = -1, so all eight flags are
            // true.
            _values[-1] = new[] {true, true, true, true, true, true, true, true};
            // Zero and the positive keys follow with index 0 false; their flags are simply the key
            // written in binary over seven bits. The arrays for k and k - 128 differ only at index
            // 0. For example, 5 and -123 share every flag but the first.
            _values[0] = new[] {false, false, false, false, false, false, false, false};
            _values[1] = new[] {false, false, false, false, false, false, false, true};
            _values[2] = new[] {false, false, false, false, false, false, true, false};
            _values[3] = new[] {false, false, false, false, false, false, true, true};
            _values[4] = new[] {false, false, false, false, false, true, false, false};
            // 5 = 4 + 1, so indices 5 and 7 are true and the others false.
            _values[5] = new[] {false, false, false, false, false, true, false, true};
            _values[6] = new[] {false, false, false, false, false, true, true, false};
            _values[7] = new[] {false, false, false, false, false, true, true, true};
            _values[8] = new[] {false, false, false, false, true, false, false, false};
            _values[9] = new[] {false, false, false, false, true, false, false, true};
            _values[10] = new[] {false, false, false, false, true, false, true, false};
            _values[11] = new[] {false, false, false, false, true, false, true, true};
            _values[12] = new[] {false, false, false, false, true, true, false, false};
            _values[13] = new[] {false, false, false, false, true, true, false, true};
            _values[14] = new[] {false, false, false, false, true, true, true, false};
            _values[15] = new[] {false, false, false, false, true, true, true, true};
            // 16 is the first key that needs index 3, and it is the only flag set.
            _values[16] = new[] {false, false, false, true, false, false, false, false};
            _values[17] = new[] {false, false, false, true, false, false, false, true};
            _values[18] = new[] {false, false, false, true, false, false, true, false};
            _values[19] = new[] {false, false, false, true, false, false, true, true};
            _values[20] = new[] {false, false, false, true, false, true, false, false};
            _values[21] = new[] {false, false, false, true, false, true, false, true};
            _values[22] = new[] {false, false, false, true, false, true, true, false};
            _values[23] = new[] {false, false, false, true, false, true, true, true};
            _values[24] = new[] {false, false, false, true, true, false, false, false};
            _values[25] = new[] {false, false, false, true, true, false, false, true};
            _values[26] = new[] {false, false, false, true, true, false, true, false};
            _values[27] = new[] {false, false, false, true, true, false, true, true};
            _values[28] = new[] {false, false, false, true, true, true, false, false};
            _values[29] = new[] {false, false, false, true, true, true, false, true};
            _values[30] = new[] {false, false, false, true, true, true, true, false};
            _values[31] = new[] {false, false, false, true, true, true, true, true};
            // 32 is the first key that needs index 2. Later, 47 = 32 + 8 + 4 + 2 + 1 sets indices
            // 2, 4, 5, 6 and 7.
            _values[32] = new[] {false, false, true, false, false, false, false, false};
            _values[33] = new[] {false, false, true, false, false, false, false, true};
            _values[34] = new[] {false, false, true, false, false, false, true, false};
            _values[35] = new[] {false, false, true, false, false, false, true, true};
            _values[36] = new[] {false, false, true, false, false, true, false, false};
            _values[37] = new[] {false, false, true, false, false, true, false, true};
            _values[38] = new[] {false, false, true, false, false, true, true, false};
            _values[39] = new[] {false, false, true, false, false, true, true, true};
            _values[40] = new[] {false, false, true, false, true, false, false, false};
            _values[41] = new[] {false, false, true, false, true, false, false, true};
            _values[42] = new[] {false, false, true, false, true, false, true, false};
            _values[43] = new[] {false, false, true, false, true, false, true, true};
            _values[44] = new[] {false, false, true, false, true, true, false, false};
            _values[45] = new[] {false, false, true, false, true, true, false, true};
            _values[46] = new[] {false, false, true, false, true, true, true, false};
            _values[47] = new[] {false, false, true, false, true, true, true, true};
            // 48 = 32 + 16 sets indices 2 and 3.
            _values[48] = new[] {false, false, true, true, false, false, false, false};
            _values[49] = new[] {false, false, true, true, false, false, false, true};
            _values[50] = new[] {false, false, true, true, false, false, true, false};
            _values[51] = new[] {false, false, true, true, false, false, true, true};
            _values[52] = new[] {false, false, true, true, false, true, false, false};
            _values[53] = new[] {false, false, true, true, false, true, false, true};
            _values[54] = new[] {false, false, true, true, false, true, true, false};
            _values[55] = new[] {false, false, true, true, false, true, true, true};
            _values[56] = new[] {false, false, true, true, true, false, false, false};
            _values[57] = new[] {false, false, true, true, true, false, false, true};
            _values[58] = new[] {false, false, true, true, true, false, true, false};
            _values[59] = new[] {false, false, true, true, true, false, true, true};
            _values[60] = new[] {false, false, true, true, true, true, false, false};
            _values[61] = new[] {false, false, true, true, true, true, false, true};
            _values[62] = new[] {false, false, true, true, true, true, true, false};
            _values[63] = new[] {false, false, true, true, true, true, true, true};
            // 64 sets index 1 alone, and every key from 64 to 127 keeps index 1 true.
            _values[64] = new[] {false, true, false, false, false, false, false, false};
            _values[65] = new[] {false, true, false, false, false, false, false, true};
            _values[66] = new[] {false, true, false, false, false, false, true, false};
            _values[67] = new[] {false, true, false, false, false, false, true, true};
            _values[68] = new[] {false, true, false, false, false, true, false, false};
            _values[69] = new[] {false, true, false, false, false, true, false, true};
            _values[70] = new[] {false, true, false, false, false, true, true, false};
            _values[71] = new[] {false, true, false, false, false, true, true, true};
            _values[72] = new[] {false, true, false, false, true, false, false, false};
            _values[73] = new[] {false, true, false, false, true, false, false, true};
            _values[74] = new[] {false, true, false, false, true, false, true, false};
            _values[75] = new[] {false, true, false, false, true, false, true, true};
            _values[76] = new[] {false, true, false, false, true, true, false, false};
            _values[77] = new[] {false, true, false, false, true, true, false, true};
            _values[78] = new[] {false, true, false, false, true, true, true, false};
            _values[79] = new[] {false, true, false, false, true, true, true, true};
            // 80 = 64 + 16 sets indices 1 and 3.
            _values[80] = new[] {false, true, false, true, false, false, false, false};
            _values[81] = new[] {false, true, false, true, false, false, false, true};
            _values[82] = new[] {false, true, false, true, false, false, true, false};
            _values[83] = new[] {false, true, false, true, false, false, true, true};
            _values[84] = new[] {false, true, false, true, false, true, false, false};
            _values[85] = new[] {false, true, false, true, false, true, false, true};
            _values[86] = new[] {false, true, false, true, false, true, true, false};
            _values[87] = new[] {false, true, false, true, false, true, true, true};
            _values[88] = new[] {false, true, false, true, true, false, false, false};
            _values[89] = new[] {false, true, false, true, true, false, false, true};
            // 90 = 64 + 16 + 8 + 2, giving true at indices 1, 3, 4 and 6.
            _values[90] = new[] {false, true, false, true, true, false, true, false};
            _values[91] = new[] {false, true, false, true, true, false, true, true};
            _values[92] = new[] {false, true, false, true, true, true, false, false};
            _values[93] = new[] {false, true, false, true, true, true, false, true};
            _values[94] = new[] {false, true, false, true, true, true, true, false};
            _values[95] = new[] {false, true, false, true, true, true, true, true};
            _values[96] = new[] {false, true, true, false, false, false, false, false};
            _values[97] = new[] {false, true, true, false, false, false, false, true};
            _values[98] = new[] {false, true, true, false, false, false, true, false};
            _values[99] = new[] {false, true, true, false, false, false, true, true};
            _values[100] = new[] {false, true, true, false, false, true, false, false};
            _values[101] = new[] {false, true, true, false, false, true, false, true};
            _values[102] = new[] {false, true, true, false, false, true, true, false};
            _values[103] = new[] {false, true, true, false, false, true, true, true};
            _values[104] = new[] {false, true, true, false, true, false, false, false};
            _values[105] = new[] {false, true, true, false, true, false, false, true};
            _values[106] = new[] {false, true, true, false, true, false, true, false};
            _values[107] = new[] {false, true, true, false, true, false, true, true};
            _values[108] = new[] {false, true, true, false, true, true, false, false};
            _values[109] = new[] {false, true, true, false, true, true, false, true};
            _values[110] = new[] {false, true, true, false, true, true, true, false};
            _values[111] = new[] {false, true, true, false, true, true, true, true};
            // 112 = 64 + 32 + 16 sets indices 1, 2 and 3.
            _values[112] = new[] {false, true, true, true, false, false, false, false};
            _values[113] = new[] {false, true, true, true, false, false, false, true};
            _values[114] = new[] {false, true, true, true, false, false, true, false};
            _values[115] = new[] {false, true, true, true, false, false, true, true};
            _values[116] = new[] {false, true, true, true, false, true, false, false};
            _values[117] = new[] {false, true, true, true, false, true, false, true};
            _values[118] = new[] {false, true, true, true, false, true, true, false};
            _values[119] = new[] {false, true, true, true, false, true, true, true};
            _values[120] = new[] {false, true, true, true, true, false, false, false};
            _values[121] = new[] {false, true, true, true, true, false, false, true};
            _values[122] = new[] {false, true, true, true, true, false, true, false};
            _values[123] = new[] {false, true, true, true, true, false, true, true};
            _values[124] = new[] {false, true, true, true, true, true, false, false};
            _values[125] = new[] {false, true, true, true, true, true, false, true};
            _values[126] = new[] {false, true, true, true, true, true, true, false};
            // 127 is the largest sbyte, 0111 1111, so every flag except index 0 is true. This
            // completes all 256 keys.
            _values[127] = new[] {false, true, true, true, true, true, true, true};
        }

        /// <summary>
        /// Looks the key up directly. Every sbyte value was filled, so the KeyNotFoundException
        /// that a Dictionary indexer throws for a missing key does not arise. Each call for a key
        /// returns the same array instance, so a caller that writes into it changes what later
        /// calls for that key see. A byte value needs an explicit cast first: an unchecked
        /// conversion turns 200 into -56, and the flags for -56 match the bits of 200.
        /// </summary>
        public static bool[] Get(sbyte key)
        {
            // No lock surrounds this read; nothing in this class writes to the dictionary once the
            // static constructor has finished.
            return _values[key];
        }
    }
}
