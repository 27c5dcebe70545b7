// Module1's own load and unload: the start, the app-domain exit list, the lock and DomainUnload.
public unsafe class ModuleTests
{
    /// <summary>
    /// Records the order exit functions run in; shared across tests, so it is cleared before use.
    /// </summary>
    private static readonly System.Text.StringBuilder calls = new System.Text.StringBuilder();

    private static void First()
    {
        calls.Append('A');
    }

    private static void Middle()
    {
        calls.Append('B');
    }

    private static void Last()
    {
        calls.Append('C');
    }

    /// <summary>
    /// Pins the three app-domain list statics and passes their addresses so _atexit_helper updates
    /// them in place.
    /// </summary>
    private static int Register(delegate*<void> function)
    {
        fixed (uint* size = &Module1.__exit_list_size_app_domain)
        fixed (delegate*<void>** end = &Module1.__onexitend_app_domain)
        fixed (delegate*<void>** begin = &Module1.__onexitbegin_app_domain)
        {
            return Module1._atexit_helper(function, size, end, begin);
        }
    }

    [Xunit.Fact]
    public void TheModuleStartsWhenFirstUsed()
    {
        Xunit.Assert.Equal(1, Module1.initialized);
        Xunit.Assert.Equal(
            System.Linq.Enumerable.Repeat(CrtImplementationDetails.Progress.State.Completed, 4),
            new[] { Module1.defaultDomainProgress, Module1.nativeProgress, Module1.perProcessProgress, Module1.perAppDomainProgress });
        Xunit.Assert.False(Module1.NeedsInitialization());
        Xunit.Assert.True(Module1.NeedsUninitialization());
    }

    [Xunit.Fact]
    public void AGrowthThatFailsForWantOfMemoryRecordsOnlyTheEntryItAdds()
    {
        // A list of nearly 2 GiB: its doubled size overflows, the reallocation fails, and the fallback adds 8 bytes.
        uint size = 0x1FFFFE00u;
        System.IntPtr block = System.Runtime.InteropServices.Marshal.AllocHGlobal((nint)size * 4);
        delegate*<void>* begin = (delegate*<void>*)Module1.EncodePointer((void*)block);
        delegate*<void>* end = (delegate*<void>*)Module1.EncodePointer((void*)(block + (nint)size * 4));
        Xunit.Assert.Equal(0, Module1._atexit_helper(&First, &size, &end, &begin));
        // 0x1FFFFE00 × 4 = 0x7FFFF800 bytes; the 8 bytes the fallback adds are two more 4-byte
        // units.
        Xunit.Assert.Equal(0x1FFFFE02u, size);
        // Freed at its decoded begin, which the helper may have moved.
        System.Runtime.InteropServices.Marshal.FreeHGlobal((nint)Module1.DecodePointer(begin));
    }

    [Xunit.Fact]
    public void DomainUnloadRunsTheGrownListLastFirstOnceThenDropsTheLock()
    {
        calls.Clear();
        try
        {
            // A null function is refused with -1.
            Xunit.Assert.Equal(-1, Register(null));
            Xunit.Assert.Equal(0, Register(&First));
            // 42 entries in all; the order they come back in checks that the list kept every one.
            for (int i = 0; i < 40; i++)
            {
                Xunit.Assert.Equal(0, Register(&Middle));
            }

            Xunit.Assert.Equal(0, Register(&Last));
            Module1.DomainUnload(null, System.EventArgs.Empty);
            // Last registered runs first.
            Xunit.Assert.Equal("C" + new string('B', 40) + "A", calls.ToString());
            // The list was cleared, so the second unload calls nothing.
            Module1.DomainUnload(null, System.EventArgs.Empty);
            Xunit.Assert.Equal(42, calls.Length);
            Xunit.Assert.False(Module1.HasLockObject());
            // With the lock gone, registering is refused.
            Xunit.Assert.Equal(-1, Register(&First));
        }
        finally
        {
            // Start the module again, as a new load would, for the tests that follow.
            CrtImplementationDetails.LanguageSupport support;
            // Clears the uninitializing state first so InitializeModule runs as on a fresh load.
            Module1.ResetUninitializing();
            Module1.ConstructLanguageSupport(&support);
            Module1.InitializeModule(&support);
            Module1.DestructLanguageSupport(&support);
        }
    }
}
