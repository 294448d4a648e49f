/*
 * Selects a checksum algorithm: MD5, CRC32 or SHA-1, numbered zero to two.
 */
namespace QUAVADOR.DotNetUtils
{
    #region EnumType
    public enum ComputeOptions
    {
        ComputeMD5 = 0,
        ComputeCRC32 = 1,
        ComputeSHA1 = 2
    }

    #endregion
}
