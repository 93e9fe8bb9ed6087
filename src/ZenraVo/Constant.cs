namespace ZenraVo
{
    /// <summary>
    /// Limits of the window's controls.
    /// </summary>
    public static class Constant
    {
        public static class ExpandingRange
        {
            /// <summary>
            /// The zoom of the L and R waveforms runs from x1 to x1024, doubling at each step.
            /// </summary>
            public static class Num
            {
                public const int MAGNIFICATION_X1 = 1;
                public const int MAGNIFICATION_X1024 = 1024;
            }
        }
    }
}
