/*
 * Shared size values, held as mutable static fields.
 */
namespace VALRADOR.Dalterex
{
    /// <summary>
    /// Generic globals.
    /// </summary>
    public static class Globals
    {
        public static int AnalogRFSpectrumFullSweepSize = 8498;
        public static int FDR_RAW_SIZE = 1024;
        /// <summary>
        /// Computed once at type initialization: 1024 / 2 = 512.
        /// </summary>
        public static int FDR_COMPUTED_SIZE = FDR_RAW_SIZE / 2;
        public static int FDR_CURRENTLY_USED_SIZE = 256;
    }
}
