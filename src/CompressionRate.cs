/*
 * Named compression levels on a 0 to 9 scale in odd steps, with -1 meaning no level has been
 * chosen.
 */
using Renlenor.Packaging;
using Renlenor.Packaging.Properties;

namespace Renlenor.Packaging {
    public enum CompressionRate {
        NotSet = -1,
        NoCompression = 0,
        FastestCompression = 1,
        FastCompression = 3,
        NormalCompression = 5,
        MaximumCompression = 7,
        UltraCompression = 9
    }
}
