// Runs Module1's jobs on the command line's input and prints what comes back:
//   encripta KEY FILE | decripta KEY FILE | buffer KEY TEXT
internal static class Program
{
    private static unsafe int Main(string[] args)
    {
        // Exactly three arguments with a known verb are accepted; anything else prints the usage
        // and exits with 2, kept apart from the 1 used for a failed file job.
        if (args.Length != 3 || System.Array.IndexOf(new[] { "encripta", "decripta", "buffer" }, args[0]) < 0)
        {
            System.Console.Error.WriteLine("usage: encripta KEY FILE | decripta KEY FILE | buffer KEY TEXT");
            return 2;
        }

        // Zero appends a NUL because Module1 reads the key and the path as C strings, scanning for
        // the terminating zero; the arrays stay pinned while native pointers to them are in use.
        fixed (byte* key = Zero(args[1]))
        {
            if (args[0] == "encripta" || args[0] == "decripta")
            {
                fixed (byte* file = Zero(args[2]))
                {
                    // The file is rewritten in place; the result is 0 on success and negative when
                    // the file could not be opened, read or fully written.
                    int result = args[0] == "encripta" ? Module1.EncriptaArq((sbyte*)key, (sbyte*)file) : Module1.DecriptaArq((sbyte*)key, (sbyte*)file);
                    System.Console.WriteLine(args[0] + ": " + result);
                    return result == 0 ? 0 : 1;
                }
            }

            // The buffer jobs take an explicit length, so no terminator is added here, and cipher
            // and back match the text's byte count.
            byte[] text = System.Text.Encoding.UTF8.GetBytes(args[2]);
            byte[] cipher = new byte[text.Length];
            byte[] back = new byte[text.Length];
            fixed (byte* plain = text, encrypted = cipher, decrypted = back)
            {
                // IniKrypto returns the key's length before its NUL.
                System.Console.WriteLine("IniKrypto: " + Module1.IniKrypto((sbyte*)key));
                Module1.EncryptBuffer(Module1.context, (sbyte*)plain, (sbyte*)encrypted, text.Length);
                System.Console.WriteLine("cipher: " + System.Convert.ToHexString(cipher));
                // Releasing and re-keying returns the shared context to the state it had before
                // encryption, which decryption needs to walk the same CFB stream from its start.
                Module1.FimKrypto();
                System.Console.WriteLine("IniKrypto: " + Module1.IniKrypto((sbyte*)key));
                Module1.DecryptBuffer(Module1.context, (sbyte*)encrypted, (sbyte*)decrypted, text.Length);
                System.Console.WriteLine("text: " + System.Text.Encoding.UTF8.GetString(back));
                System.Console.WriteLine("Java_cripto_blowfish_FimKrypto: " + Module1.Java_cripto_blowfish_FimKrypto(null, null));
            }
        }

        return 0;
    }

    private static byte[] Zero(string text)
    {
        return System.Text.Encoding.UTF8.GetBytes(text + "\0");
    }
}
