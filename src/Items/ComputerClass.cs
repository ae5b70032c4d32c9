namespace TheInfiniteBlack.Library.Items
{
    public enum ComputerClass : int
    {
        /// <summary>
        /// Values rise in declaration order, and ComputerItem compares them to find the price and
        /// title tier: every MK class below A1_*, every A1_* up to A1_WARRIOR, every A2_* up to
        /// A2_WARRIOR. Within each tier the families follow Sage, Toil, Havok, Cabal, Agent, Drone,
        /// Warrior.
        /// </summary>
        SAGE_MK_1 = 0,
        SAGE_MK_2 = 1,
        SAGE_MK_3 = 2,
        SAGE_MK_4 = 3,
        TOIL_MK_1 = 4,
        TOIL_MK_2 = 5,
        TOIL_MK_3 = 6,
        TOIL_MK_4 = 7,
        HAVOK_MK_1 = 8,
        HAVOK_MK_2 = 9,
        HAVOK_MK_3 = 10,
        HAVOK_MK_4 = 11,
        CABAL_MK_1 = 12,
        CABAL_MK_2 = 13,
        CABAL_MK_3 = 14,
        CABAL_MK_4 = 15,
        AGENT_MK_1 = 16,
        AGENT_MK_2 = 17,
        AGENT_MK_3 = 18,
        AGENT_MK_4 = 19,
        DRONE_MK_1 = 20,
        DRONE_MK_2 = 21,
        DRONE_MK_3 = 22,
        DRONE_MK_4 = 23,
        WARRIOR_MK_1 = 24,
        WARRIOR_MK_2 = 25,
        WARRIOR_MK_3 = 26,
        WARRIOR_MK_4 = 27,
        /// <summary>
        /// Tech tiers start after WARRIOR_MK_4. The highest value, A3_WARRIOR = 48, fits a signed
        /// byte.
        /// </summary>
        A1_SAGE = 28,
        A1_TOIL = 29,
        A1_HAVOK = 30,
        A1_CABAL = 31,
        A1_AGENT = 32,
        A1_DRONE = 33,
        A1_WARRIOR = 34,
        A2_SAGE = 35,
        A2_TOIL = 36,
        A2_HAVOK = 37,
        A2_CABAL = 38,
        A2_AGENT = 39,
        A2_DRONE = 40,
        A2_WARRIOR = 41,
        A3_SAGE = 42,
        A3_TOIL = 43,
        A3_HAVOK = 44,
        A3_CABAL = 45,
        A3_AGENT = 46,
        A3_DRONE = 47,
        A3_WARRIOR = 48,
    }
}
