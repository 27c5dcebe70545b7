internal partial class Module1
{
    /// <summary>
    /// Shared context that IniKrypto keys and the buffer calls take explicitly; baseKrypt builds
    /// its own and leaves this one untouched.
    /// </summary>
    unsafe internal static CBFCrypt* context;

    // P and the S-boxes as every key schedule starts them: the hexadecimal digits of pi's fraction, generated at the first key
    internal static uint[] bf_init;

    /// <summary>
    /// Clears the 12-byte header, whose 8 bytes at offset 4 hold the IV, copies bf_init into the
    /// schedule at offset 12, XORs the key into the 18 P words, then replaces all 1042 words
    /// pairwise with successive encryptions of a block that starts at zero under the schedule being
    /// built.
    /// </summary>
    unsafe internal static void SetKey(CBFCrypt* crypt, sbyte* Key)
    {
        bf_key_st* key = (bf_key_st*)((nint)crypt + 12);
        ulong block = 0;
        int length = 0;
        *(int*)crypt = 0;
        *(long*)((nint)crypt + 4) = 0;
        // At most 72 key bytes count, the Blowfish limit; longer keys are cut there.
        while (length < 72 && *(sbyte*)((nint)Key + length) != 0)
        {
            length = length + 1;
        }

        if (bf_init == null)
        {
            // pi = 16 atan(1/5) - 4 atan(1/239), to 56 bits beyond the 1042 words of its fraction
            uint[] table = new uint[1042];
            // 2^33400 fixes the binary point: 1042 words of 32 bits is 33344 bits, plus the 56
            // guard bits that absorb the truncation of every division.
            System.Numerics.BigInteger unit = System.Numerics.BigInteger.One << 33400;
            // Starting at -3 leaves only the fraction once both series are added.
            System.Numerics.BigInteger pi = -3 * unit;
            for (int pass = 0; pass < 2; pass = pass + 1)
            {
                int divisor = pass == 0 ? 5 : 239;
                int weight = pass == 0 ? 16 : -4;
                System.Numerics.BigInteger term = unit / divisor;
                for (int n = 1; !term.IsZero; n = n + 2)
                {
                    // Term n is unit / divisor^n / n for odd n; (n & 2) flips the sign every other
                    // term, so n = 1, 5, 9 add and n = 3, 7 subtract.
                    pi = pi + ((n & 2) == 0 ? weight : -weight) * term / n;
                    term = term / (divisor * divisor);
                }
            }

            for (int i = 0; i < 1042; i = i + 1)
            {
                // Word i is the i-th group of 32 bits below the point; for i = 0 the shift is
                // 33368, giving the top fraction bits, 0x243F6A88.
                table[i] = (uint)(pi >> (33400 - 32 * (i + 1)) & uint.MaxValue);
            }

            bf_init = table;
        }

        new System.Span<uint>(bf_init).CopyTo(new System.Span<uint>(key, 1042));
        // A length of 0 skips the XOR, which also avoids a modulo by zero; key bytes repeat
        // cyclically, so for the key abc the first word takes a, b, c, a.
        for (int i = 0; i < 18 && length != 0; i = i + 1)
        {
            uint word = 0;
            for (int j = 0; j < 4; j = j + 1)
            {
                word = word << 8 | *(byte*)((nint)Key + (i * 4 + j) % length);
            }

            *(uint*)((nint)key + i * 4) = *(uint*)((nint)key + i * 4) ^ word;
        }

        // Each encryption continues from the previous block, so the order of the 521 writes, P
        // words first and then the S-boxes, decides the result.
        for (int i = 0; i < 1042; i = i + 2)
        {
            BF_encrypt((uint*)&block, key, 1);
            *(ulong*)((nint)key + i * 4) = block;
        }
    }

    unsafe internal static int baseKrypt(sbyte* Key, sbyte* Arq, int mode)
    {
        sbyte* buffer = stackalloc sbyte[4096];
        // -1 stays the result if either open fails.
        int count = -1;
        CBFCrypt* crypt = ConstructCrypt((CBFCrypt*)@new(4204u));
        SetKey(crypt, Key);
        // _O_RDONLY | _O_BINARY, then _O_WRONLY | _O_BINARY: the writer follows the reader through the same file, the same length
        int reader = _open(Arq, 32768, 0);
        if (reader != -1)
        {
            int writer = _open(Arq, 32769, 0);
            if (writer != -1)
            {
                count = _read(reader, buffer, 4096u);
                while (count > 0)
                {
                    if (mode == 1)
                    {
                        EncryptBuffer(crypt, buffer, buffer, count);
                    }
                    else
                    {
                        DecryptBuffer(crypt, buffer, buffer, count);
                    }

                    // A short write ends the loop with -1; otherwise the next read gives more
                    // bytes, 0 at end of file, which is the success result, or a negative error.
                    count = _write(writer, buffer, (uint)count) == count ? _read(reader, buffer, 4096u) : -1;
                }

                _close(writer);
            }

            _close(reader);
        }

        DeletingDestructor(crypt, 1u);
        return count;
    }

    /// <summary>
    /// Copies the first pointer-sized word of _Right into target.
    /// </summary>
    unsafe internal static void AdoptProxy(std._Iterator_base12* target, std._Iterator_base12* _Right)
    {
        *(nint*)target = *(nint*)_Right;
    }
}
