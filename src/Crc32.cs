/*
 * Computes the standard reflected CRC-32 of a string's UTF-8 bytes, giving a numeric key for a
 * resource path. GetCrc32 builds the 256-entry lookup table on its first call, keeps it, and then
 * folds in each byte with one table lookup.
 */
using System.Text;

/// <summary>
/// CRC32校验（多项式0xEDB88320），用作资源路径的key
/// </summary>
public static class Crc32
{
    private static uint[] mCrcTable;

    //生成查询表
    private static uint[] GetCrcTable()
    {
        if (mCrcTable == null)
        {
            mCrcTable = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint crc = i;
                for (int j = 0; j < 8; j++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
                mCrcTable[i] = crc;
            }
        }
        return mCrcTable;
    }

    /// <summary>
    /// The string is taken as UTF-8 bytes, so "123456789" gives 0xCBF43926.
    /// </summary>
    public static uint GetCrc32(string str)
    {
        uint[] table = GetCrcTable();
        byte[] bytes = Encoding.UTF8.GetBytes(str);
        uint crc = 0xFFFFFFFF;
        for (int i = 0; i < bytes.Length; i++)
        {
            // The low byte of the running value, XORed with the input byte, picks the table entry,
            // and the rest of the value shifts down eight bits.
            crc = (crc >> 8) ^ table[(crc ^ bytes[i]) & 0xFF];
        }
        return crc ^ 0xFFFFFFFF;
    }
}
