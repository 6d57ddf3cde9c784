/*
 * Encrypts and decrypts data in 64-bit blocks with 32 rounds under one static key of four 32-bit
 * words. EncryptBlock and DecryptBlock change a two-word block in place and undo each other. The
 * public methods cut an array into blocks, run each block through one of them and write the
 * results, little-endian, into a new array of the same length. Byte input uses 8 bytes per block,
 * while DecryptWords takes four 16-bit words per block.
 */
using System;

internal static class XteaCipher
{
    /// <summary>
    /// Every public method passes these same words to the block functions.
    /// </summary>
    private static uint[] Key = new uint[]
    {
        0u,
        0u,
        0u,
        0u
    };

    private static void EncryptBlock(uint[] block, uint[] key)
    {
        uint left = block[0];
        uint right = block[1];
        uint sum = 0u;
        // Each round adds the fixed increment to sum, mixes right into left, then mixes the new
        // left into right.
        for (uint round = 0u; round < 32u; round += 1u)
        {
            sum += 2654435769u;
            left += (right << 4) + key[0] ^ right + sum ^ (right >> 5) + key[1];
            right += (left << 4) + key[2] ^ left + sum ^ (left >> 5) + key[3];
        }
        block[0] = left;
        block[1] = right;
    }

    private static void DecryptBlock(uint[] block, uint[] key)
    {
        uint round = 32u;
        // Starts at the final encryption sum: 2654435769 × 32 = 84941944608, which modulo 2^32 is
        // 3337565984, so the rounds are undone in reverse order, right half first.
        uint sum = 3337565984u;
        uint left = block[0];
        uint right = block[1];
        while (round >= 1u)
        {
            right -= (left << 4) + key[2] ^ (left + sum) ^ ((left >> 5) + key[3]);
            left -= (right << 4) + key[0] ^ (right + sum) ^ ((right >> 5) + key[1]);
            sum -= 2654435769u;
            round -= 1u;
        }
        block[0] = left;
        block[1] = right;
    }

    public static ushort[] DecryptWords(uint[] data)
    {
        uint[] key = XteaCipher.Key;
        int index = 0;
        uint[] block = new uint[2];
        ushort[] result = new ushort[data.Length];
        for (int i = 0; i < data.Length; i += 4)
        {
            // Each value is treated as one 16-bit word, the first of a pair being the low half; a
            // length that is not a multiple of 4 throws IndexOutOfRangeException.
            block[0] = data[i] | data[i + 1] << 16;
            block[1] = data[i + 2] | data[i + 3] << 16;
            XteaCipher.DecryptBlock(block, key);
            result[index++] = (ushort)block[0];
            result[index++] = (ushort)(block[0] >> 16);
            result[index++] = (ushort)block[1];
            result[index++] = (ushort)(block[1] >> 16);
        }
        return result;
    }

    public static byte[] DecryptSafe(byte[] data)
    {
        byte[] result;
        try
        {
            uint[] key = XteaCipher.Key;
            int index = 0;
            uint[] block = new uint[2];
            byte[] output = new byte[data.Length];
            // A length that is not a multiple of 8 throws when reading past the end, and the catch
            // turns that into a null result; an empty array returns an empty array.
            for (int i = 0; i < data.Length; i += 8)
            {
                block[0] = data[i] | (uint)data[i + 1] << 8 | (uint)data[i + 2] << 16 | (uint)data[i + 3] << 24;
                block[1] = data[i + 4] | (uint)data[i + 5] << 8 | (uint)data[i + 6] << 16 | (uint)data[i + 7] << 24;
                XteaCipher.DecryptBlock(block, key);
                output[index++] = (byte)block[0];
                output[index++] = (byte)(block[0] >> 8);
                output[index++] = (byte)(block[0] >> 16);
                output[index++] = (byte)(block[0] >> 24);
                output[index++] = (byte)block[1];
                output[index++] = (byte)(block[1] >> 8);
                output[index++] = (byte)(block[1] >> 16);
                output[index++] = (byte)(block[1] >> 24);
            }
            result = output;
        }
        catch (Exception)
        {
            result = null;
        }
        return result;
    }

    public static byte[] EncryptBytes(byte[] data)
    {
        uint[] key = XteaCipher.Key;
        int index = 0;
        uint[] block = new uint[2];
        byte[] output = new byte[data.Length];
        // Same byte layout as DecryptSafe, but with no catch, so a length that is not a multiple
        // of 8 throws to the caller.
        for (int i = 0; i < data.Length; i += 8)
        {
            block[0] = data[i] | (uint)data[i + 1] << 8 | (uint)data[i + 2] << 16 | (uint)data[i + 3] << 24;
            block[1] = data[i + 4] | (uint)data[i + 5] << 8 | (uint)data[i + 6] << 16 | (uint)data[i + 7] << 24;
            XteaCipher.EncryptBlock(block, key);
            output[index++] = (byte)block[0];
            output[index++] = (byte)(block[0] >> 8);
            output[index++] = (byte)(block[0] >> 16);
            output[index++] = (byte)(block[0] >> 24);
            output[index++] = (byte)block[1];
            output[index++] = (byte)(block[1] >> 8);
            output[index++] = (byte)(block[1] >> 16);
            output[index++] = (byte)(block[1] >> 24);
        }
        return output;
    }
}
