// Module1's crypto jobs: MD5's block, the Blowfish key set-up, CFB-64 over buffers and over files.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public unsafe class CryptoTests
{
    /// <summary>
    /// ASCII with an appended NUL, as the Module1 calls scan for a terminator; tests that encrypt
    /// this array encrypt the NUL too.
    /// </summary>
    private static byte[] Text(string text)
    {
        return System.Text.Encoding.ASCII.GetBytes(text + "\0");
    }

    [Xunit.Fact]
    public void Md5TransformOfThePaddedAbcBlockGivesItsDigest()
    {
        MD5Context context;
        uint* block = stackalloc uint[16];
        // One pre-padded MD5 block for abc: 0x61, 0x62, 0x63 and the 0x80 marker little-endian in
        // word 0, the bit length 24 in word 14, so one transform finishes the digest.
        block[0] = 0x80636261u;
        block[14] = 24u;
        Module1.MD5Init(&context);
        Module1.MD5Transform((uint*)&context, block);
        Xunit.Assert.Equal("900150983CD24FB0D6963F7D28E17F72", System.Convert.ToHexString(new System.ReadOnlySpan<byte>(&context, 16)));
    }

    [Xunit.Fact]
    public void IniKryptoSchedulesTheKeyForBlowfish()
    {
        uint* block = stackalloc uint[] { 0x424C4F57u, 0x46495348u };
        fixed (byte* key = Text("abcdefghijklmnopqrstuvwxyz"))
        {
            // IniKrypto returns the key's length before the NUL.
            Xunit.Assert.Equal(26, Module1.IniKrypto((sbyte*)key));
        }

        // The key schedule sits 12 bytes into the context.
        bf_key_st* schedule = (bf_key_st*)((nint)Module1.context + 12);
        Module1.BF_encrypt(block, schedule, 1);
        Xunit.Assert.Equal((0x324ED0FEu, 0xF413A203u), (block[0], block[1]));
        // Mode 0 decrypts, restoring the block.
        Module1.BF_encrypt(block, schedule, 0);
        Xunit.Assert.Equal((0x424C4F57u, 0x46495348u), (block[0], block[1]));
        Xunit.Assert.Equal(0, Module1.FimKrypto());
    }

    private static void Key(byte[] iv)
    {
        // 16 key bytes and a NUL; none of the 16 is zero, so the whole key counts.
        fixed (byte* key = new byte[] { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF, 0xF0, 0xE1, 0xD2, 0xC3, 0xB4, 0xA5, 0x96, 0x87, 0 })
        {
            Xunit.Assert.Equal(16, Module1.IniKrypto((sbyte*)key));
        }

        // IniKrypto clears the IV, so the given one is written into the 8 bytes at offset 4
        // afterwards.
        System.Runtime.InteropServices.Marshal.Copy(iv, 0, (nint)Module1.context + 4, 8);
    }

    // A page a terabyte from the stack: the distance from input to output needs all 64 bits.
    [System.Runtime.InteropServices.DllImport("libc")]
    private static extern byte* mmap(nint address, nuint length, int protection, int flags, int descriptor, nint offset);

    [Xunit.Fact]
    public void BuffersEncryptInCfb64AcrossCallsAndDecryptWithAFreshContext()
    {
        byte[] iv = { 0xFE, 0xDC, 0xBA, 0x98, 0x76, 0x54, 0x32, 0x10 };
        byte[] text = Text("7654321 Now is the time for ");
        byte* stack = stackalloc byte[29];
        // 3 and 0x22 ask Linux for a readable, writable, private anonymous page; the address is
        // only a hint.
        byte* heap = mmap((nint)1 << 40, 4096, 3, 0x22, -1, 0);
        byte[] back = new byte[29];
        new System.Span<byte>(text).CopyTo(new System.Span<byte>(stack, 29));
        fixed (byte* plain = back)
        {
            Key(iv);
            // Splitting 29 bytes into 5 then 24 checks that the CFB position carries over between
            // calls; the expected cipher is that of one continuous stream.
            Module1.EncryptBuffer(Module1.context, (sbyte*)stack, (sbyte*)heap, 5);
            Module1.EncryptBuffer(Module1.context, (sbyte*)stack + 5, (sbyte*)heap + 5, 24);
            Module1.FimKrypto();
            // Decryption needs a fresh key and the same IV to start the stream at the same point.
            Key(iv);
            Module1.DecryptBuffer(Module1.context, (sbyte*)heap, (sbyte*)plain, 29);
            Module1.FimKrypto();
        }

        Xunit.Assert.Equal("E73214A2822139CAF26ECF6D2EB9E76E3DA3DE04D1517200519D57A6C3", System.Convert.ToHexString(new System.ReadOnlySpan<byte>(heap, 29)));
        Xunit.Assert.Equal(text, back);
    }

    [Xunit.Fact]
    public void AnEmptyKeyGivesZeroAndEachFimKryptoReleasesTheContext()
    {
        fixed (byte* empty = Text(""))
        {
            // An empty key still schedules, returning length 0.
            Xunit.Assert.Equal(0, Module1.IniKrypto((sbyte*)empty));
            Xunit.Assert.Equal(0, Module1.FimKrypto());
            Xunit.Assert.Equal(0, Module1.IniKrypto((sbyte*)empty));
            Xunit.Assert.Equal(0, Module1.Java_cripto_blowfish_FimKrypto(null, null));
        }
    }

    private static int Krypt(string key, string path, bool encrypt)
    {
        // The path goes as UTF-8 and the key as ASCII, both NUL-terminated.
        fixed (byte* k = Text(key), file = System.Text.Encoding.UTF8.GetBytes(path + "\0"))
        {
            return encrypt ? Module1.EncriptaArq((sbyte*)k, (sbyte*)file) : Module1.DecriptaArq((sbyte*)k, (sbyte*)file);
        }
    }

    [Xunit.Fact]
    public void FilesEncryptInPlaceAsOneBufferWouldAndDecryptBack()
    {
        string path = System.IO.Path.GetTempFileName();
        byte[] original = new byte[5003];
        new System.Random(7).NextBytes(original);
        byte[] whole = new byte[original.Length];
        System.IO.File.WriteAllBytes(path, original);
        fixed (byte* key = Text("file key"), plain = original, cipher = whole)
        {
            // Keys the shared context so the file job can be seen not to replace it.
            Module1.IniKrypto((sbyte*)key);
            CBFCrypt* shared = Module1.context;
            Xunit.Assert.Equal(0, Krypt("file key", path, true));
            Xunit.Assert.True(shared == Module1.context);
            // The file job reads 4096 then 907 bytes; one 5003-byte buffer call giving the same
            // bytes shows the stream runs on across chunks.
            Module1.EncryptBuffer(Module1.context, (sbyte*)plain, (sbyte*)cipher, original.Length);
            Module1.FimKrypto();
        }

        Xunit.Assert.Equal(whole, System.IO.File.ReadAllBytes(path));
        Xunit.Assert.NotEqual(original, whole);
        Xunit.Assert.Equal(0, Krypt("file key", path, false));
        Xunit.Assert.Equal(original, System.IO.File.ReadAllBytes(path));
        System.IO.File.Delete(path);
    }

    [Xunit.Fact]
    public void AFileEncryptsAsBlowfishCfb64WithAZeroIv()
    {
        string path = System.IO.Path.GetTempFileName();
        System.IO.File.WriteAllText(path, "Hello, file contents!\n");
        // SetKey zeroes the IV, so file jobs always start from a zero IV.
        Xunit.Assert.Equal(0, Krypt("0123456789abcdef", path, true));
        Xunit.Assert.Equal("BF763CD5BC409D13DB3ABCF68D3A0226343A25DD4295", System.Convert.ToHexString(System.IO.File.ReadAllBytes(path)));
        System.IO.File.Delete(path);
    }

    [Xunit.Fact]
    public void AMissingFileGivesNonZeroAndCreatesNothing()
    {
        string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));
        Xunit.Assert.NotEqual(0, Krypt("key", path, true));
        // The read open fails first, so the write open never runs.
        Xunit.Assert.False(System.IO.File.Exists(path));
    }
}
