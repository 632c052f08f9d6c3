/*
 * Three static hashtables shared across the program; with no initializer, each stays null until
 * assigned.
 */
using System.Collections;


namespace QuanoDor.VeggieToolkit
{
    internal class TrimLengthsPlusPanel
    {
        internal static Hashtable frameRateScales;
        internal static Hashtable frameRateSuffixes;
        internal static Hashtable frameRatePrecision;
    }
}
