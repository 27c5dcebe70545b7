internal partial class Module1
{
    /// <summary>
    /// Pinned with FixedAddressValueType so the static keeps one address for its whole lifetime.
    /// DomainUnload flips it from 0 to 1 with Interlocked.Exchange, so only the first unload call
    /// does the teardown. ResetUninitializing puts it back to 0.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static int uninitializing;

    /// <summary>
    /// Progress marker for default-domain setup; ResetDefaultDomainProgress returns it to
    /// NotStarted.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static CrtImplementationDetails.Progress.State defaultDomainProgress;

    /// <summary>
    /// Boolean flag that ResetDomainFlag clears to false.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static bool domainFlag;

    /// <summary>
    /// Progress marker for native setup; ResetNativeProgress returns it to NotStarted.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static CrtImplementationDetails.Progress.State nativeProgress;

    /// <summary>
    /// DomainUnload does nothing while this is 0, so teardown only runs once something has set it
    /// nonzero; ResetInitialized writes 0.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static int initialized;

    /// <summary>
    /// Progress marker for per-process setup; ResetPerProcessProgress returns it to NotStarted.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static CrtImplementationDetails.Progress.State perProcessProgress;

    /// <summary>
    /// Progress marker for per-appdomain setup; ResetPerAppDomainProgress returns it to NotStarted.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static CrtImplementationDetails.Progress.State perAppDomainProgress;

    /// <summary>
    /// Capacity of the app-domain exit list, counted in entries rather than bytes.
    /// _initatexit_app_domain starts it at 32, which matches its 128-byte block at 4 bytes per
    /// entry.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Start of the app-domain exit list, held only in EncodePointer form; anything that reads it
    /// must DecodePointer it first.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    unsafe internal static delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// One past the last registered app-domain exit entry, also encoded; it equals the begin
    /// pointer while the list is empty.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    unsafe internal static delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw GCHandle value for the lock object. Null means no lock exists yet, and GetLockHandle
    /// then returns null instead of a boxed handle.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    unsafe internal static void* lockHandle;

    /// <summary>
    /// Number of AddLockReference calls not yet matched by ReleaseLockReference; the lock handle is
    /// freed when this falls to 0.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static int lockCount;

    /// <summary>
    /// Windows call that reverses EncodePointer; _atexit_helper passes the stored begin and end
    /// pointers through it before using them as addresses.
    /// </summary>
    [System.Security.SecurityCriticalAttribute()]
    [System.Runtime.ConstrainedExecution.ReliabilityContractAttribute(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Runtime.InteropServices.DllImportAttribute("KERNEL32.dll", EntryPoint="DecodePointer")]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void* DecodePointer(void* Ptr);

    /// <summary>
    /// Runtime helper that returns the encoded form of a null pointer.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="_encoded_null", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Security.SecurityCriticalAttribute()]
    [System.Runtime.ConstrainedExecution.ReliabilityContractAttribute(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    unsafe public static extern void* _encoded_null();

    /// <summary>
    /// Windows call that encodes a pointer value; the exit-list begin and end fields are only ever
    /// stored in this form.
    /// </summary>
    [System.Security.SecurityCriticalAttribute()]
    [System.Runtime.ConstrainedExecution.ReliabilityContractAttribute(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("KERNEL32.dll", EntryPoint="EncodePointer")]
    unsafe public static extern void* EncodePointer(void* Ptr);

    /// <summary>
    /// Adds one reference to a locale facet; CopyLocale calls it so that source and copy each hold
    /// their own reference.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCP100.dll", EntryPoint="LocaleFacetIncref", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    internal static extern unsafe void LocaleFacetIncref(std.locale.facet* p0);

    /// <summary>
    /// Runtime allocator; baseIniKrypto takes its 4204-byte cipher context from here, and delete
    /// releases such blocks.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="new", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern unsafe void* @new(uint p0);

    /// <summary>
    /// Closes an integer file descriptor; returns 0 on success or -1 with errno set.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="_close", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern int _close(int p0);

    /// <summary>
    /// Writes up to p2 bytes from p1 to descriptor p0 and returns the count written, or -1.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="_write", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern unsafe int _write(int p0, void* p1, uint p2);

    /// <summary>
    /// Removes the file named by the null-terminated path p0.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="_unlink", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern unsafe int _unlink(sbyte* p0);

    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="delete", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern unsafe void delete(void* p0);

    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="ReleaseNative", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern unsafe void ReleaseNative(void* p0);

    /// <summary>
    /// Reads up to p2 bytes from descriptor p0 into p1; returns the count read, 0 at end of file,
    /// or -1.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="_read", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern unsafe int _read(int p0, void* p1, uint p2);

    /// <summary>
    /// Returns a pointer to the calling thread's errno value.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="_errno", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern unsafe int* _errno();

    /// <summary>
    /// Opens the path p0 with flag bits p1 and permission mode p2, returning a descriptor or -1.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="_open", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern unsafe int _open(sbyte* p0, int p1, int p2);

    /// <summary>
    /// Copies exception_ptr p1 into p0; AssignExceptionPtr forwards to it.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="__ExceptionPtrCopy", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern unsafe void __ExceptionPtrCopy(void* p0, void* p1);

    /// <summary>
    /// Constructs a standard-library lock object at p0 for lock kind p1 (this-call, so p0 is the
    /// object itself).
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCP100.dll", EntryPoint="LockitConstruct", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    internal static extern unsafe std._Lockit* LockitConstruct(std._Lockit* p0, int p1);

    /// <summary>
    /// Destroys a lock object built by LockitConstruct, which releases its lock.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCP100.dll", EntryPoint="LockitDestruct", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    internal static extern unsafe void LockitDestruct(std._Lockit* p0);

    /// <summary>
    /// Copy-constructs the exception at p1 into p0 (this-call) and returns p0.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="ExceptionCopyConstruct", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    internal static extern unsafe std.exception* ExceptionCopyConstruct(std.exception* p0, std.exception* p1);

    /// <summary>
    /// Destroys an exception object in place; the Destroy...Error helpers below all forward here.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="ExceptionDestruct", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    internal static extern unsafe void ExceptionDestruct(std.exception* p0);

    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    internal static extern unsafe void* _getFiberPtrId();

    /// <summary>
    /// Ends the process with the runtime's message for error code p0.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="_amsg_exit", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern void _amsg_exit(int p0);

    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    internal static extern void __security_init_cookie();

    /// <summary>
    /// Suspends the calling thread for p0 milliseconds.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("KERNEL32.dll", EntryPoint="Sleep", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    internal static extern void Sleep(uint p0);

    /// <summary>
    /// Runs the runtime's exit processing without ending the process; ExitCallback calls it only
    /// when native startup happened in this module.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="_cexit", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern void _cexit();

    /// <summary>
    /// Exception filter used while unwinding frames; it receives the exception pointers record.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="__FrameUnwindFilter", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// Ends the process through the standard terminate path.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", EntryPoint="terminate", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern void terminate();

    /// <summary>
    /// Runs one 64-bit Blowfish block in place through the key schedule. As read here, the schedule
    /// holds 18 P words at offsets 0 to 68, then four 256-word S-boxes starting at 72, each 1024
    /// bytes long. A nonzero encrypt applies P[0] through P[17] forward; 0 applies them in reverse,
    /// which undoes the forward pass. CfbCrypt only ever calls it with encrypt set to 1.
    /// </summary>
    unsafe internal static void BF_encrypt(uint* data, bf_key_st* key, int encrypt)
    {
        uint right;
        // data[0] is the left half and data[1] the right half, both read as host-order 32-bit
        // words.
        uint left = (uint)(*(int*)data);
        right = (uint)(*(int*)((nint)data + (nint)4));
        if (encrypt != 0)
        {
            // Whitening with P[0] before the sixteen rounds start.
            left = left ^ (uint)(*(int*)key);
            // Round function F on left. The top byte indexes S-box 0 at key+72, the next byte
            // S-box 1 at +1024, the next S-box 2 at +2048, and the low byte S-box 3 at +3072; each
            // index is scaled by 4 to a byte offset. F = ((S0 + S1) ^ S2) + S3 with 32-bit
            // wraparound, then XORed with this round's P word (P[1] at key+4). For left =
            // 0x01020304 it reads S0[1], S1[2], S2[3] and S3[4].
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 4));
            // Rounds alternate which half is updated and step to the next P word (here P[2] at
            // key+8), so no explicit swap of halves is needed between rounds.
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 8));
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 12));
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 16));
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 20));
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 24));
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 28));
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 32));
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 36));
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 40));
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 44));
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 48));
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 52));
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 56));
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 60));
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 64));
            // After the round that uses P[16], P[17] whitens the right half; the crossed store at
            // the end completes the block.
            right = right ^ (uint)(*(int*)((nint)key + 68));
        }
        else
        {
            // Decryption mirror: P[17] first, then rounds using P[16] down to P[1], with the
            // halves in the same alternating order as encryption.
            left = left ^ (uint)(*(int*)((nint)key + 68));
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 64));
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 60));
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 56));
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 52));
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 48));
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 44));
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 40));
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 36));
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 32));
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 28));
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 24));
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 20));
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 16));
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 12));
            right = right ^ (uint)((*(int*)(unchecked(((int)((left >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((left >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((left >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((left & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 8));
            left = left ^ (uint)((*(int*)(unchecked(((int)((right >> 16 & 255u) * 4u)) + ((nint)key + 72) + 1024)) + *(int*)(unchecked(((int)((right >> 24) * 4u)) + ((nint)key + 72))) ^ *(int*)(unchecked(((int)((right >> 8 & 255u) * 4u)) + ((nint)key + 72) + 2048))) + *(int*)(unchecked(((int)((right & 255u) * 4u)) + ((nint)key + 72) + 3072)) ^ *(int*)((nint)key + 4));
            // P[0] is applied last, undoing the first whitening of the forward pass.
            right = right ^ (uint)(*(int*)key);
        }
        *(int*)((nint)data + (nint)4) = (int)left;
        *(int*)data = (int)right;
    }

    /// <summary>
    /// Sets the four chaining words at offsets 0, 4, 8 and 12 to fixed starting values, and zeroes
    /// the two words at 16 and 20. MD5Transform reads and updates only the first four.
    /// </summary>
    unsafe internal static void MD5Init(MD5Context* ctx)
    {
        *(int*)ctx = 1732584193;
        *(int*)((nint)ctx + (nint)4) = -271733879;
        *(int*)((nint)ctx + (nint)8) = -1732584194;
        *(int*)((nint)ctx + (nint)12) = 271733878;
        *(int*)((nint)ctx + (nint)16) = 0;
        *(int*)((nint)ctx + (nint)20) = 0;
    }

    unsafe internal static void MD5Transform(uint* buf, uint* @in)
    {
        // The stateX locals are the running values and origX the saved inputs for the final add.
        // The Again names hold message words read a second time, and the dcXor names hold a D^C
        // subterm that two neighbouring steps share.
        uint stateA, stateB, stateD, stateC, word13, word11, word10, word9, word8, word6, word5, word4, word3, word2, word1, word0, word15Again, word12Again, dcXor4, dcXor3, word14Again, dcXor2, dcXor1, word7Again, word15, word14, word12, word7, origA, origD, origC;
        // State order in buf is A, B, C, D at offsets 0, 4, 8 and 12; B, C and D are copied first,
        // then A.
        uint origB = (uint)(*(int*)((nint)buf + (nint)4));
        stateB = origB;
        origC = (uint)(*(int*)((nint)buf + (nint)8));
        stateC = origC;
        origD = (uint)(*(int*)((nint)buf + (nint)12));
        stateD = origD;
        origA = (uint)(*(int*)buf);
        word0 = (uint)(*(int*)@in);
        // The round-1 function (D^C)&B^D takes C's bit where B has a 1 and D's bit where B has a
        // 0. Subtracting a uint constant wraps modulo 2^32, the same as adding its
        // two's-complement value.
        stateA = origA + (((stateD ^ stateC) & stateB ^ stateD) + word0) - 680876936u;
        // A rotate left by 7 is written as a right shift by 25 ORed with a left shift by 7. Round
        // 1 uses 7, 12, 17 and 22 for A, D, C and B in turn.
        stateA = (stateA >> 25 | stateA << 7) + stateB;
        word1 = (uint)(*(int*)((nint)@in + (nint)4));
        stateD = ((stateC ^ stateB) & stateA ^ stateC) + word1 + stateD - 389564586u;
        stateD = (stateD >> 20 | stateD << 12) + stateA;
        word2 = (uint)(*(int*)((nint)@in + (nint)8));
        stateC = ((stateB ^ stateA) & stateD ^ stateB) + word2 + stateC + 606105819u;
        stateC = (stateC >> 15 | stateC << 17) + stateD;
        word3 = (uint)(*(int*)((nint)@in + (nint)12));
        stateB = ((stateD ^ stateA) & stateC ^ stateA) + word3 + stateB - 1044525330u;
        // B's rotate is written with the left shift first: left 22 with right 10 is the same
        // rotate left by 22.
        stateB = (stateB << 22 | stateB >> 10) + stateC;
        word4 = (uint)(*(int*)((nint)@in + (nint)16));
        stateA = ((stateD ^ stateC) & stateB ^ stateD) + word4 + stateA - 176418897u;
        stateA = (stateA >> 25 | stateA << 7) + stateB;
        word5 = (uint)(*(int*)((nint)@in + (nint)20));
        stateD = ((stateC ^ stateB) & stateA ^ stateC) + word5 + stateD + 1200080426u;
        stateD = (stateD >> 20 | stateD << 12) + stateA;
        word6 = (uint)(*(int*)((nint)@in + (nint)24));
        stateC = ((stateB ^ stateA) & stateD ^ stateB) + word6 + stateC - 1473231341u;
        stateC = (stateC >> 15 | stateC << 17) + stateD;
        word7 = (uint)(*(int*)((nint)@in + (nint)28));
        stateB = ((stateD ^ stateA) & stateC ^ stateA) + word7 + stateB - 45705983u;
        stateB = (stateB << 22 | stateB >> 10) + stateC;
        word8 = (uint)(*(int*)((nint)@in + (nint)32));
        stateA = ((stateD ^ stateC) & stateB ^ stateD) + word8 + stateA + 1770035416u;
        stateA = (stateA >> 25 | stateA << 7) + stateB;
        word9 = (uint)(*(int*)((nint)@in + (nint)36));
        stateD = ((stateC ^ stateB) & stateA ^ stateC) + word9 + stateD - 1958414417u;
        stateD = (stateD >> 20 | stateD << 12) + stateA;
        word10 = (uint)(*(int*)((nint)@in + (nint)40));
        stateC = ((stateB ^ stateA) & stateD ^ stateB) + word10 + stateC - 42063u;
        stateC = (stateC >> 15 | stateC << 17) + stateD;
        word11 = (uint)(*(int*)((nint)@in + (nint)44));
        stateB = ((stateD ^ stateA) & stateC ^ stateA) + word11 + stateB - 1990404162u;
        stateB = (stateB << 22 | stateB >> 10) + stateC;
        word12 = (uint)(*(int*)((nint)@in + (nint)48));
        stateA = ((stateD ^ stateC) & stateB ^ stateD) + word12 + stateA + 1804603682u;
        stateA = (stateA >> 25 | stateA << 7) + stateB;
        word13 = (uint)(*(int*)((nint)@in + (nint)52));
        stateD = ((stateC ^ stateB) & stateA ^ stateC) + word13 + stateD - 40341101u;
        stateD = (stateD >> 20 | stateD << 12) + stateA;
        word14 = (uint)(*(int*)((nint)@in + (nint)56));
        stateC = ((stateB ^ stateA) & stateD ^ stateB) + word14 + stateC - 1502002290u;
        stateC = (stateC >> 15 | stateC << 17) + stateD;
        word15 = (uint)(*(int*)((nint)@in + (nint)60));
        stateB = ((stateD ^ stateA) & stateC ^ stateA) + word15 + stateB + 1236535329u;
        stateB = (stateB << 22 | stateB >> 10) + stateC;
        // Round 2 begins. Message words are taken as 1, 6, 11, 0, 5, …, each five positions on
        // modulo 16, with rotates of 5, 9, 14 and 20. The function (C^B)&D^C takes B's bit where D
        // has a 1 and C's bit where D has a 0.
        stateA = ((stateC ^ stateB) & stateD ^ stateC) + word1 + stateA - 165796510u;
        stateA = (stateA >> 27 | stateA << 5) + stateB;
        stateD = ((stateB ^ stateA) & stateC ^ stateB) + word6 + stateD - 1069501632u;
        stateD = (stateD >> 23 | stateD << 9) + stateA;
        stateC = ((stateD ^ stateA) & stateB ^ stateA) + word11 + stateC + 643717713u;
        stateC = (stateC >> 18 | stateC << 14) + stateD;
        stateB = ((stateD ^ stateC) & stateA ^ stateD) + word0 + stateB - 373897302u;
        stateB = (stateB << 20 | stateB >> 12) + stateC;
        stateA = ((stateC ^ stateB) & stateD ^ stateC) + word5 + stateA - 701558691u;
        stateA = (stateA >> 27 | stateA << 5) + stateB;
        stateD = ((stateB ^ stateA) & stateC ^ stateB) + word10 + stateD + 38016083u;
        stateD = (stateD >> 23 | stateD << 9) + stateA;
        stateC = ((stateD ^ stateA) & stateB ^ stateA) + word15 + stateC - 660478335u;
        stateC = (stateC >> 18 | stateC << 14) + stateD;
        stateB = ((stateD ^ stateC) & stateA ^ stateD) + word4 + stateB - 405537848u;
        stateB = (stateB << 20 | stateB >> 12) + stateC;
        stateA = ((stateC ^ stateB) & stateD ^ stateC) + word9 + stateA + 568446438u;
        stateA = (stateA >> 27 | stateA << 5) + stateB;
        stateD = ((stateB ^ stateA) & stateC ^ stateB) + word14 + stateD - 1019803690u;
        stateD = (stateD >> 23 | stateD << 9) + stateA;
        stateC = ((stateD ^ stateA) & stateB ^ stateA) + word3 + stateC - 187363961u;
        stateC = (stateC >> 18 | stateC << 14) + stateD;
        stateB = ((stateD ^ stateC) & stateA ^ stateD) + word8 + stateB + 1163531501u;
        stateB = (stateB << 20 | stateB >> 12) + stateC;
        stateA = ((stateC ^ stateB) & stateD ^ stateC) + word13 + stateA - 1444681467u;
        stateA = (stateA >> 27 | stateA << 5) + stateB;
        stateD = ((stateB ^ stateA) & stateC ^ stateB) + word2 + stateD - 51403784u;
        stateD = (stateD >> 23 | stateD << 9) + stateA;
        // Word 7 is read again; it equals word7 because @in is never written in this method.
        word7Again = (uint)(*(int*)((nint)@in + (nint)28));
        stateC = ((stateD ^ stateA) & stateB ^ stateA) + word7Again + stateC + 1735328473u;
        stateC = (stateC >> 18 | stateC << 14) + stateD;
        // dcXor1 serves the last round-2 step and the first round-3 step; neither C nor D changes
        // between them, so computing it once gives both steps the same value.
        dcXor1 = stateD ^ stateC;
        stateB = (dcXor1 & stateA ^ stateD) + word12 + stateB - 1926607734u;
        stateB = (stateB << 20 | stateB >> 12) + stateC;
        // Round 3 begins with the three-way XOR of B, C and D. Words step by 3 modulo 16 (5, 8,
        // 11, 14, 1, …) and rotates are 4, 11, 16 and 23.
        stateA = (dcXor1 ^ stateB) + word5 + stateA - 378558u;
        stateA = (stateA >> 28 | stateA << 4) + stateB;
        stateD = (stateC ^ stateB ^ stateA) + word8 + stateD - 2022574463u;
        stateD = (stateD >> 21 | stateD << 11) + stateA;
        stateC = (stateD ^ stateB ^ stateA) + word11 + stateC + 1839030562u;
        stateC = (stateC >> 16 | stateC << 16) + stateD;
        // Shared D^C for the next two steps; only B and A change between them.
        dcXor2 = stateD ^ stateC;
        word14Again = (uint)(*(int*)((nint)@in + (nint)56));
        stateB = (dcXor2 ^ stateA) + word14Again + stateB - 35309556u;
        stateB = (stateB << 23 | stateB >> 9) + stateC;
        stateA = (dcXor2 ^ stateB) + word1 + stateA - 1530992060u;
        stateA = (stateA >> 28 | stateA << 4) + stateB;
        stateD = (stateC ^ stateB ^ stateA) + word4 + stateD + 1272893353u;
        stateD = (stateD >> 21 | stateD << 11) + stateA;
        stateC = (stateD ^ stateB ^ stateA) + word7Again + stateC - 155497632u;
        stateC = (stateC >> 16 | stateC << 16) + stateD;
        // The same sharing of D^C for the next pair of steps.
        dcXor3 = stateD ^ stateC;
        stateB = (dcXor3 ^ stateA) + word10 + stateB - 1094730640u;
        stateB = (stateB << 23 | stateB >> 9) + stateC;
        stateA = (dcXor3 ^ stateB) + word13 + stateA + 681279174u;
        stateA = (stateA >> 28 | stateA << 4) + stateB;
        stateD = (stateC ^ stateB ^ stateA) + word0 + stateD - 358537222u;
        stateD = (stateD >> 21 | stateD << 11) + stateA;
        stateC = (stateD ^ stateB ^ stateA) + word3 + stateC - 722521979u;
        stateC = (stateC >> 16 | stateC << 16) + stateD;
        dcXor4 = stateD ^ stateC;
        stateB = (dcXor4 ^ stateA) + word6 + stateB + 76029189u;
        stateB = (stateB << 23 | stateB >> 9) + stateC;
        stateA = (dcXor4 ^ stateB) + word9 + stateA - 640364487u;
        stateA = (stateA >> 28 | stateA << 4) + stateB;
        word12Again = (uint)(*(int*)((nint)@in + (nint)48));
        stateD = (stateC ^ stateB ^ stateA) + word12Again + stateD - 421815835u;
        stateD = (stateD >> 21 | stateD << 11) + stateA;
        word15Again = (uint)(*(int*)((nint)@in + (nint)60));
        stateC = (stateD ^ stateB ^ stateA) + word15Again + stateC + 530742520u;
        stateC = (stateC >> 16 | stateC << 16) + stateD;
        stateB = (stateD ^ stateC ^ stateA) + word2 + stateB - 995338651u;
        stateB = (stateB << 23 | stateB >> 9) + stateC;
        // Round 4 begins with (B | ~D) ^ C. Words step by 7 modulo 16 (0, 7, 14, 5, …) and rotates
        // are 6, 10, 15 and 21.
        stateA = ((~stateD | stateB) ^ stateC) + word0 + stateA - 198630844u;
        stateA = (stateA >> 26 | stateA << 6) + stateB;
        stateD = ((~stateC | stateA) ^ stateB) + word7 + stateD + 1126891415u;
        stateD = (stateD >> 22 | stateD << 10) + stateA;
        stateC = ((~stateB | stateD) ^ stateA) + word14Again + stateC - 1416354905u;
        stateC = (stateC >> 17 | stateC << 15) + stateD;
        stateB = ((~stateA | stateC) ^ stateD) + word5 + stateB - 57434055u;
        stateB = (stateB << 21 | stateB >> 11) + stateC;
        stateA = ((~stateD | stateB) ^ stateC) + word12Again + stateA + 1700485571u;
        stateA = (stateA >> 26 | stateA << 6) + stateB;
        stateD = ((~stateC | stateA) ^ stateB) + word3 + stateD - 1894986606u;
        stateD = (stateD >> 22 | stateD << 10) + stateA;
        stateC = ((~stateB | stateD) ^ stateA) + word10 + stateC - 1051523u;
        stateC = (stateC >> 17 | stateC << 15) + stateD;
        stateB = ((~stateA | stateC) ^ stateD) + word1 + stateB - 2054922799u;
        stateB = (stateB << 21 | stateB >> 11) + stateC;
        stateA = ((~stateD | stateB) ^ stateC) + word8 + stateA + 1873313359u;
        stateA = (stateA >> 26 | stateA << 6) + stateB;
        stateD = ((~stateC | stateA) ^ stateB) + word15Again + stateD - 30611744u;
        stateD = (stateD >> 22 | stateD << 10) + stateA;
        stateC = ((~stateB | stateD) ^ stateA) + word6 + stateC - 1560198380u;
        stateC = (stateC >> 17 | stateC << 15) + stateD;
        stateB = ((~stateA | stateC) ^ stateD) + word13 + stateB + 1309151649u;
        stateB = (stateB << 21 | stateB >> 11) + stateC;
        stateA = ((~stateD | stateB) ^ stateC) + word4 + stateA - 145523070u;
        stateA = (stateA >> 26 | stateA << 6) + stateB;
        stateD = ((~stateC | stateA) ^ stateB) + word11 + stateD - 1120210379u;
        stateD = (stateD >> 22 | stateD << 10) + stateA;
        stateC = ((~stateB | stateD) ^ stateA) + word2 + stateC + 718787259u;
        stateC = (stateC >> 17 | stateC << 15) + stateD;
        // This last step's rotate left by 21 and its add of C are not done here; they are folded
        // into the store to buf[1].
        stateB = ((~stateA | stateC) ^ stateD) + word9 + stateB - 343485551u;
        *(int*)((nint)buf + (nint)12) = (int)(origD + stateD);
        *(int*)((nint)buf + (nint)8) = (int)(origC + stateC);
        *(int*)((nint)buf + (nint)4) = unchecked((int)stateB << 21 | (int)stateB >>> 11) + (int)origB + (int)stateC;
        *(int*)buf = (int)(origA + stateA);
    }

    /// <summary>
    /// Returns the same block unchanged and sets no fields; baseIniKrypto calls SetKey on the
    /// result right afterwards.
    /// </summary>
    unsafe internal static CBFCrypt* ConstructCrypt(CBFCrypt* crypt)
    {
        return crypt;
    }

    /// <summary>
    /// Has no body; callers free the block with delete after calling it.
    /// </summary>
    unsafe internal static void DestructCrypt(CBFCrypt* crypt)
    {
    }

    /// <summary>
    /// Context layout as the code indexes it: offset 0 is the int position inside the current
    /// 8-byte keystream block, 4 to 11 the 8-byte feedback block, and 12 the key schedule. The
    /// schedule is 18 P words plus four S-boxes, 4168 bytes, ending at 4180; 4180 to 4201 are
    /// CfbCrypt scratch, and the 4204-byte allocation covers all of it. The method encrypts
    /// BufferSize bytes from BufferLegivel into BufferCifrado and advances the stored position and
    /// feedback block.
    /// </summary>
    unsafe internal static void EncryptBuffer(CBFCrypt* crypt, sbyte* BufferLegivel, sbyte* BufferCifrado, int BufferSize)
    {
        // Because the position and feedback block persist in the context, two successive calls
        // give the same bytes as one call over the joined buffers.
        CfbCrypt(crypt, (byte*)BufferLegivel, (byte*)BufferCifrado, BufferSize, (bf_key_st*)((nint)crypt + (nint)12), (byte*)((nint)crypt + (nint)4), (int*)crypt, 1);
    }

    /// <summary>
    /// Uses the same context fields in the opposite direction. EncryptBuffer and DecryptBuffer
    /// share one position and feedback block, so calling both on one context interleaves a single
    /// stream.
    /// </summary>
    unsafe internal static void DecryptBuffer(CBFCrypt* crypt, sbyte* BufferCifrado, sbyte* BufferLegivel, int BufferSize)
    {
        CfbCrypt(crypt, (byte*)BufferCifrado, (byte*)BufferLegivel, BufferSize, (bf_key_st*)((nint)crypt + (nint)12), (byte*)((nint)crypt + (nint)4), (int*)crypt, 0);
    }

    /// <summary>
    /// 64-bit CFB over the Blowfish schedule. The keystream byte is ivec[position]; whenever
    /// position comes back to 0, the 8-byte ivec is enciphered to produce the next block. Each
    /// ciphertext byte is written back into ivec, so it becomes part of the input for the next
    /// refill. Both directions use the forward cipher, since the cipher only produces the
    /// keystream. Word and byte scratch lives at crypt+4180 to 4201.
    /// </summary>
    unsafe internal static void CfbCrypt(CBFCrypt* crypt, byte* @in, byte* @out, int length, bf_key_st* schedule, byte* ivec, int* num, int encrypt)
    {
        byte* decIvWrite, decIvRead, encIvWrite, encIvRead;
        // *num tells how many bytes of the current keystream block earlier calls used; & 7 keeps
        // it in 0..7. For *num = 6 and length 4, the bytes use positions 6 and 7, a refill at 0,
        // then 1, and *num ends at 2.
        int position = *num;
        int remaining = length;
        uint decLow, decHigh;
        byte cipherByte;
        uint encLow, encHigh, decPartial;
        if (encrypt != 0)
        {
            // With length 0 nothing is processed and the unchanged position is stored back into
            // *num.
            if (length != 0)
            {
                uint encPartial;
                // Only @out advances inside the loop; the input byte at the same index is read
                // through out + inOffset. With in at 0x1000 and out at 0x3000 the offset is
                // -0x2000, so after two bytes out is 0x3002 and the read comes from 0x1002.
                nint inOffset = (nint)@in - (nint)@out;
                do
                {
                    remaining = remaining - 1;
                    if (position == 0)
                    {
                        // Packs ivec[0..3] big-endian into the word at 4180: bytes 01 02 03 04
                        // give 0x01020304.
                        encHigh = (uint)(*ivec) << 24;
                        *(int*)((nint)crypt + (nint)4180) = (int)encHigh;
                        encIvRead = (byte*)((nint)ivec + (nint)1);
                        *(int*)((nint)crypt + (nint)4180) = unchecked((int)*encIvRead << 16) | (int)encHigh;
                        encIvRead = (byte*)((nint)encIvRead + (nint)1);
                        *(int*)((nint)crypt + (nint)4180) = *(int*)((nint)crypt + (nint)4180) | unchecked((int)*encIvRead << 8);
                        encIvRead = (byte*)((nint)encIvRead + (nint)1);
                        *(int*)((nint)crypt + (nint)4180) = *(int*)((nint)crypt + (nint)4180) | (int)*encIvRead;
                        // The first packed word becomes data[0] of the block enciphered at 4192;
                        // packing of ivec[4..7] into 4184 follows.
                        encIvRead = (byte*)((nint)encIvRead + (nint)1);
                        *(int*)((nint)crypt + (nint)4192) = *(int*)((nint)crypt + (nint)4180);
                        *(int*)((nint)crypt + (nint)4184) = unchecked((int)*encIvRead << 24);
                        encIvRead = (byte*)((nint)encIvRead + (nint)1);
                        *(int*)((nint)crypt + (nint)4184) = *(int*)((nint)crypt + (nint)4184) | unchecked((int)*encIvRead << 16);
                        encIvRead = (byte*)((nint)encIvRead + (nint)1);
                        *(int*)((nint)crypt + (nint)4184) = *(int*)((nint)crypt + (nint)4184) | unchecked((int)*encIvRead << 8);
                        encPartial = (uint)(*(int*)((nint)crypt + (nint)4184));
                        // The cursor sits on ivec[6], so ivec[7] is read one past it and merged as
                        // the low byte. The finished second word is placed at 4196 as data[1].
                        encLow = *(byte*)((nint)encIvRead + (nint)1) | encPartial;
                        *(int*)((nint)crypt + (nint)4184) = (int)encLow;
                        *(int*)((nint)crypt + (nint)4196) = (int)encLow;
                        // Enciphers the 8 bytes at 4192 to 4199 in place, forward direction.
                        BF_encrypt((uint*)((nint)crypt + (nint)4192), schedule, 1);
                        *(int*)((nint)crypt + (nint)4188) = *(int*)((nint)crypt + (nint)4192);
                        *ivec = *(byte*)((nint)crypt + (nint)4191);
                        // Unpacks the enciphered block back into ivec big-endian. data[0] is
                        // copied to 4188, and its bytes at 4191, 4190 and 4189, then its low byte,
                        // go to ivec[0..3]. On the little-endian layout these offsets assume, 4191
                        // is the word's top byte.
                        encIvWrite = (byte*)((nint)ivec + (nint)1);
                        *encIvWrite = *(byte*)((nint)crypt + (nint)4190);
                        encIvWrite = (byte*)((nint)encIvWrite + (nint)1);
                        *encIvWrite = *(byte*)((nint)crypt + (nint)4189);
                        encIvWrite = (byte*)((nint)encIvWrite + (nint)1);
                        *(sbyte*)encIvWrite = (sbyte)unchecked((int)(*(int*)((nint)crypt + (nint)4188)));
                        // data[1] goes through 4188 the same way into ivec[4..7], so ivec now
                        // holds the fresh keystream block in byte order.
                        encIvWrite = (byte*)((nint)encIvWrite + (nint)1);
                        *(int*)((nint)crypt + (nint)4188) = *(int*)((nint)crypt + (nint)4196);
                        *encIvWrite = *(byte*)((nint)crypt + (nint)4191);
                        encIvWrite = (byte*)((nint)encIvWrite + (nint)1);
                        *encIvWrite = *(byte*)((nint)crypt + (nint)4190);
                        encIvWrite = (byte*)((nint)encIvWrite + (nint)1);
                        *encIvWrite = *(byte*)((nint)crypt + (nint)4189);
                        *(sbyte*)((nint)encIvWrite + (nint)1) = (sbyte)unchecked((int)(*(int*)((nint)crypt + (nint)4188)));
                    }

                    // Ciphertext byte = plaintext byte XOR keystream byte; the input is read
                    // before anything is written, so in and out may be the same buffer.
                    cipherByte = (byte)((uint)(*(byte*)(inOffset + (nint)@out)) ^ (uint)(*(byte*)((nint)ivec + position)));
                    *(byte*)((nint)crypt + (nint)4200) = cipherByte;
                    *@out = cipherByte;
                    @out = (byte*)((nint)@out + (nint)1);
                    *(byte*)((nint)ivec + position) = *(byte*)((nint)crypt + (nint)4200);
                    // The ciphertext byte now sits at ivec[position], so the next refill enciphers
                    // ciphertext. The wrap is 7 + 1 & 7 = 0, which triggers that refill on the
                    // next byte.
                    position = position + 1 & 7;
                }
                while (remaining != 0);
            }
        }
        else
        {
            // Same zero-length rule as encryption: nothing is processed, and *num is rewritten
            // unchanged.
            if (length != 0)
            {
                do
                {
                    remaining = remaining - 1;
                    if (position == 0)
                    {
                        decHigh = (uint)(*ivec) << 24;
                        *(int*)((nint)crypt + (nint)4180) = (int)decHigh;
                        decIvRead = (byte*)((nint)ivec + (nint)1);
                        *(int*)((nint)crypt + (nint)4180) = unchecked((int)*decIvRead << 16) | (int)decHigh;
                        decIvRead = (byte*)((nint)decIvRead + (nint)1);
                        *(int*)((nint)crypt + (nint)4180) = *(int*)((nint)crypt + (nint)4180) | unchecked((int)*decIvRead << 8);
                        decIvRead = (byte*)((nint)decIvRead + (nint)1);
                        *(int*)((nint)crypt + (nint)4180) = *(int*)((nint)crypt + (nint)4180) | (int)*decIvRead;
                        decIvRead = (byte*)((nint)decIvRead + (nint)1);
                        *(int*)((nint)crypt + (nint)4192) = *(int*)((nint)crypt + (nint)4180);
                        *(int*)((nint)crypt + (nint)4184) = unchecked((int)*decIvRead << 24);
                        decIvRead = (byte*)((nint)decIvRead + (nint)1);
                        *(int*)((nint)crypt + (nint)4184) = *(int*)((nint)crypt + (nint)4184) | unchecked((int)*decIvRead << 16);
                        decIvRead = (byte*)((nint)decIvRead + (nint)1);
                        *(int*)((nint)crypt + (nint)4184) = *(int*)((nint)crypt + (nint)4184) | unchecked((int)*decIvRead << 8);
                        decPartial = (uint)(*(int*)((nint)crypt + (nint)4184));
                        decLow = *(byte*)((nint)decIvRead + (nint)1) | decPartial;
                        *(int*)((nint)crypt + (nint)4184) = (int)decLow;
                        *(int*)((nint)crypt + (nint)4196) = (int)decLow;
                        // Decryption also enciphers with encrypt set to 1, because CFB only needs
                        // the cipher's forward direction to regenerate the keystream.
                        BF_encrypt((uint*)((nint)crypt + (nint)4192), schedule, 1);
                        *(int*)((nint)crypt + (nint)4188) = *(int*)((nint)crypt + (nint)4192);
                        *ivec = *(byte*)((nint)crypt + (nint)4191);
                        // Same big-endian unpacking of the enciphered block into ivec as in the
                        // encrypt branch.
                        decIvWrite = (byte*)((nint)ivec + (nint)1);
                        *decIvWrite = *(byte*)((nint)crypt + (nint)4190);
                        decIvWrite = (byte*)((nint)decIvWrite + (nint)1);
                        *decIvWrite = *(byte*)((nint)crypt + (nint)4189);
                        decIvWrite = (byte*)((nint)decIvWrite + (nint)1);
                        *(sbyte*)decIvWrite = (sbyte)unchecked((int)(*(int*)((nint)crypt + (nint)4188)));
                        decIvWrite = (byte*)((nint)decIvWrite + (nint)1);
                        *(int*)((nint)crypt + (nint)4188) = *(int*)((nint)crypt + (nint)4196);
                        *decIvWrite = *(byte*)((nint)crypt + (nint)4191);
                        decIvWrite = (byte*)((nint)decIvWrite + (nint)1);
                        *decIvWrite = *(byte*)((nint)crypt + (nint)4190);
                        decIvWrite = (byte*)((nint)decIvWrite + (nint)1);
                        *decIvWrite = *(byte*)((nint)crypt + (nint)4189);
                        *(sbyte*)((nint)decIvWrite + (nint)1) = (sbyte)unchecked((int)(*(int*)((nint)crypt + (nint)4188)));
                    }

                    *(byte*)((nint)crypt + (nint)4201) = *@in;
                    // The ciphertext byte is saved at 4201 before @in advances, and the keystream
                    // byte is saved at 4200 before ivec[position] is overwritten. Both are needed
                    // for the output, and all reads come before the write, so in and out may be
                    // the same buffer.
                    @in = (byte*)((nint)@in + (nint)1);
                    *(byte*)((nint)crypt + (nint)4200) = *(byte*)((nint)ivec + position);
                    *(byte*)((nint)ivec + position) = *(byte*)((nint)crypt + (nint)4201);
                    *(sbyte*)@out = (sbyte)(*(byte*)((nint)crypt + (nint)4201) ^ *(byte*)((nint)crypt + (nint)4200));
                    // After this byte, ivec[position] holds the ciphertext just as it does after
                    // encryption, so both directions refill from identical feedback and stay in
                    // step.
                    @out = (byte*)((nint)@out + (nint)1);
                    // Wraps 0..7 exactly as in encryption; the final value is stored in *num for
                    // the next call.
                    position = position + 1 & 7;
                }
                while (remaining != 0);
            }
        }

        *num = position;
    }

    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    unsafe internal static std._Exception_ptr* AssignExceptionPtr(std._Exception_ptr* target, std._Exception_ptr* _Rhs)
    {
        // Delegates the copy to __ExceptionPtrCopy and returns target, so assignments can be
        // chained.
        __ExceptionPtrCopy((void*)target, (void*)_Rhs);
        return target;
    }

    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    unsafe internal static std._Iterator_base12* CopyIterator(std._Iterator_base12* target, std._Iterator_base12* _Right)
    {
        *(int*)target = 0;
        *(int*)((nint)target + (nint)4) = 0;
        // The two words of target are zeroed before AdoptProxy, so target starts with no link of
        // its own.
        AdoptProxy(target, _Right);
        return target;
    }

    unsafe internal static void DestroyIterator(std._Iterator_base12* iterator)
    {
    }

    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    unsafe internal static std.bf* AssignBf(std.bf* target, std.bf* source)
    {
        // No bytes are copied; returning target is all the assignment does.
        return target;
    }

    unsafe internal static void DestroyRuntimeError(std.runtime_error* error)
    {
        // Destroys through the exception base part, which is the only cleanup this helper does.
        ExceptionDestruct((std.exception*)error);
    }

    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    unsafe internal static std.locale* CopyLocale(std.locale* target, std.locale* _Right)
    {
        // A locale here is one word holding its facet pointer. The copy shares that pointer, and
        // LocaleFacetIncref then counts the second owner.
        int facet = *(int*)_Right;
        *(int*)target = facet;
        LocaleFacetIncref((std.locale.facet*)facet);
        return target;
    }

    unsafe internal static void DestroySystemError(std.system_error* error)
    {
        // Destroys through the exception base part.
        ExceptionDestruct((std.exception*)error);
    }

    unsafe internal static void DestroyIosFailure(std.ios_base.failure* error)
    {
        // Destroys through the exception base part.
        ExceptionDestruct((std.exception*)error);
    }

    /// <summary>
    /// Creates the cipher context, keys it with the null-terminated Key, stores it in the shared
    /// context field and returns the key's length in bytes.
    /// </summary>
    unsafe internal static int baseIniKrypto(sbyte* Key)
    {
        sbyte* cursor;
        CBFCrypt* crypt;
        // 4204 bytes cover every offset CfbCrypt touches, up to the scratch bytes at 4200 and
        // 4201.
        CBFCrypt* allocated = (CBFCrypt*)@new(4204u);
        bool constructed = false;
        // constructed becomes true only after ConstructCrypt returns. If it throws, the finally
        // block sees false and frees the allocation before the exception propagates.
        try
        {
            if (allocated != null)
            {
                crypt = ConstructCrypt(allocated);
            }
            else
            {
                // A null allocation gives a null crypt, which is then stored and passed to SetKey
                // as it is.
                crypt = null;
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)allocated);
            }
        }

        // The shared context field is what the FimKrypto variants later free, so only the most
        // recently created context is reachable through it.
        context = crypt;
        // The key schedule is set from Key before the length is measured; measuring does not
        // change Key.
        SetKey(crypt, Key);
        cursor = Key;
        // Counts bytes up to the terminator. For "abc" the cursor ends at Key+3 and 3 is returned;
        // an empty key skips the loop and returns 0.
        if (*Key != 0)
        {
            do
            {
                cursor = cursor + 1;
            }
            while (*cursor != 0);
        }

        return ((int)((nint)cursor - (nint)Key));
    }

    /// <summary>
    /// Frees the shared context if one exists and always returns 0.
    /// </summary>
    unsafe internal static int baseFimKrypto()
    {
        CBFCrypt* crypt;
        crypt = context;
        if (context != null)
        {
            DestructCrypt(context);
            delete((void*)crypt);
        }

        return 0;
    }

    /// <summary>
    /// Destroys the context, and frees its memory only when bit 0 of __flags is set; the pointer is
    /// returned either way.
    /// </summary>
    unsafe internal static void* DeletingDestructor(CBFCrypt* crypt, uint __flags)
    {
        DestructCrypt(crypt);
        if ((__flags & 1u) != 0u)
        {
            delete((void*)crypt);
        }

        return (void*)crypt;
    }

    unsafe internal static int Java_cripto_blowfish_FimKrypto(JNIEnv_* J_env, _jobject* @object)
    {
        CBFCrypt* crypt;
        crypt = context;
        if (context != null)
        {
            DestructCrypt(context);
            delete((void*)crypt);
        }

        return 0;
    }

    /// <summary>
    /// Forwards to baseIniKrypto, so the result is the key length.
    /// </summary>
    unsafe internal static int IniKrypto(sbyte* Key)
    {
        return baseIniKrypto(Key);
    }

    /// <summary>
    /// Frees the shared context if present and returns 0.
    /// </summary>
    unsafe internal static int FimKrypto()
    {
        CBFCrypt* crypt;
        crypt = context;
        if (context != null)
        {
            DestructCrypt(context);
            delete((void*)crypt);
        }

        return 0;
    }

    /// <summary>
    /// Passes mode 1 to baseKrypt; DecriptaArq differs only by passing 2.
    /// </summary>
    unsafe internal static int EncriptaArq(sbyte* Key, sbyte* Arq)
    {
        return baseKrypt(Key, Arq, 1);
    }

    unsafe internal static int DecriptaArq(sbyte* Key, sbyte* Arq)
    {
        // Mode 2 selects the other direction inside baseKrypt.
        return baseKrypt(Key, Arq, 2);
    }

    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    unsafe internal static std.cm* AssignCm(std.cm* target, std.cm* source)
    {
        // No bytes are copied; the assignment only yields target.
        return target;
    }

    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    unsafe internal static std.cr* AssignCr(std.cr* target, std.cr* source)
    {
        // No bytes are copied; the assignment only yields target.
        return target;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe internal static bool IsInDllMain()
    {
        int inDllMain;
        // uint.MaxValue is the marker for "not inside DllMain"; any other value is the reason
        // DllMain was called with.
        if (__native_dllmain_reason == uint.MaxValue)
        {
            inDllMain = 0;
        }
        else
        {
            inDllMain = 1;
        }

        return unchecked((byte)(inDllMain)) != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe internal static bool IsProcessAttach()
    {
        // Reason 1 is the Windows process-attach code.
        return unchecked((byte)(__native_dllmain_reason == 1u ? 1 : 0)) != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe internal static bool IsProcessDetach()
    {
        // Reason 0 is the Windows process-detach code.
        return unchecked((byte)(__native_dllmain_reason == 0u ? 1 : 0)) != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe internal static bool IsInVcclrit()
    {
        int inVcclrit;
        // The same uint.MaxValue marker, applied to the vcclrit reason.
        if (__native_vcclrit_reason == uint.MaxValue)
        {
            inVcclrit = 0;
        }
        else
        {
            inVcclrit = 1;
        }

        return unchecked((byte)(inVcclrit)) != 0;
    }

    /// <summary>
    /// Returns true outside DllMain. Inside DllMain it returns true if a vcclrit reason is
    /// recorded, or if the reason is neither attach (1) nor detach (0). Thread attach (2) therefore
    /// returns true, and process attach returns false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe internal static bool IsSafeForManaged()
    {
        int inDllMain;
        if (__native_dllmain_reason == uint.MaxValue)
        {
            inDllMain = 0;
        }
        else
        {
            inDllMain = 1;
        }

        if (unchecked((byte)(inDllMain)) == 0)
        {
            return true;
        }

        int inVcclrit;
        if (__native_vcclrit_reason == uint.MaxValue)
        {
            inVcclrit = 0;
        }
        else
        {
            inVcclrit = 1;
        }

        if (unchecked((byte)(inVcclrit)) != 0)
        {
            return true;
        }

        int neitherAttachNorDetach;
        if (unchecked((byte)(__native_dllmain_reason == 1u ? 1 : 0)) == 0 && unchecked((byte)(__native_dllmain_reason == 0u ? 1 : 0)) == 0)
        {
            neitherAttachNorDetach = 1;
        }
        else
        {
            neitherAttachNorDetach = 0;
        }

        return unchecked((byte)(neitherAttachNorDetach)) != 0;
    }

    internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException)
    {
        // Keeps both exceptions: the one that first failed the load and the one raised while
        // cleaning up after it.
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        // Wraps the message in the module-load exception type so callers get one kind of failure.
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
    {
        // Same as the message-only overload, keeping the cause as the inner exception.
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }

    internal static void RegisterUninitializer(System.EventHandler handler)
    {
        // The handler joins the module uninitializer's list; RegisterUnloadEvents adds
        // DomainUnload this way.
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [System.Security.SecuritySafeCriticalAttribute()]
    unsafe internal static System.Guid ToGuid(_GUID* guid)
    {
        // Field layout read from the native struct: a 4-byte word, two 2-byte words, then eight
        // single bytes, all in host byte order.
        System.Guid result = new System.Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + (nint)4), *(ushort*)((nint)guid + (nint)6), *(byte*)((nint)guid + (nint)8), *(byte*)((nint)guid + (nint)9), *(byte*)((nint)guid + (nint)10), *(byte*)((nint)guid + (nint)11), *(byte*)((nint)guid + (nint)12), *(byte*)((nint)guid + (nint)13), *(byte*)((nint)guid + (nint)14), *(byte*)((nint)guid + (nint)15));
        return result;
    }

    [System.Security.SecuritySafeCriticalAttribute()]
    unsafe internal static int KeepAliveCallback(void* cookie)
    {
        // The boxed int only goes to GC.KeepAlive; the callback always returns 0 and ignores
        // cookie.
        System.GC.KeepAlive((object)int.MaxValue);
        return 0;
    }

    [System.Security.SecuritySafeCriticalAttribute()]
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe internal static bool NeedsInitialization()
    {
        int result;
        // && binds tighter than ||, so this is true when default-domain per-process setup is still
        // pending, or when native setup is allowed, not yet done, and the startup state is still
        // uninitialized.
        if (IsDefaultDomain() && !perProcessInitialized || MayInitializeNative() && !nativeInitialized && __native_startup_state == __enative_startup_state.__uninitialized)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return unchecked((byte)(result)) != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe internal static bool NeedsUninitialization()
    {
        // Uninitialization is needed exactly when the default domain was entered.
        return defaultDomainEntered;
    }

    /// <summary>
    /// Each Reset helper writes one field back to its starting value and touches nothing else.
    /// </summary>
    unsafe internal static void ResetInitialized()
    {
        initialized = 0;
    }

    unsafe internal static void ResetUninitializing()
    {
        uninitializing = 0;
    }

    unsafe internal static void ResetDomainFlag()
    {
        domainFlag = false;
    }

    unsafe internal static void ResetPerProcessProgress()
    {
        perProcessProgress = CrtImplementationDetails.Progress.State.NotStarted;
    }

    unsafe internal static void ResetNativeProgress()
    {
        nativeProgress = CrtImplementationDetails.Progress.State.NotStarted;
    }

    unsafe internal static void ResetPerAppDomainProgress()
    {
        perAppDomainProgress = CrtImplementationDetails.Progress.State.NotStarted;
    }

    unsafe internal static void ResetDefaultDomainProgress()
    {
        defaultDomainProgress = CrtImplementationDetails.Progress.State.NotStarted;
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void InitializeDefaultDomain(CrtImplementationDetails.LanguageSupport* support)
    {
        // The message is set before the work, so if InitializePerProcessAndNative throws,
        // InitializeModule's catch reports this stage.
        SetMessage((MessageHolder*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializePerProcessAndNative();
    }

    [System.Security.SecurityCriticalAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    unsafe internal static void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* support)
    {
        // Stage message first, for the same reason as in InitializeDefaultDomain.
        SetMessage((MessageHolder*)support, "The C++ module failed to load during registration for the unload events.\n");
        // DomainUnload runs when the module uninitializer fires its handlers.
        RegisterUninitializer(new System.EventHandler(DomainUnload));
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static int ExitCallback(void* cookie)
    {
        // Runs the exit callbacks before clearing the flags they may rely on. Native exit runs
        // only if native startup happened here; the startup state then goes back to uninitialized
        // so a later load can start it again. nativeInitialized is cleared in every case.
        _exit_callback();
        perProcessInitialized = false;
        if (nativeInitializedHere)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            nativeInitializedHere = false;
        }

        nativeInitialized = false;
        return 0;
    }

    [System.Runtime.ConstrainedExecution.ReliabilityContractAttribute(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCriticalAttribute()]
    [System.Runtime.ConstrainedExecution.PrePrepareMethodAttribute()]
    unsafe internal static void DomainUnload(object source, System.EventArgs arguments)
    {
        // Exchange returns the previous value, so only the first caller after initialization sees
        // 0 and goes on; later callers see 1 and do nothing.
        if (initialized != 0 && System.Threading.Interlocked.Exchange(ref uninitializing, 1) == 0)
        {
            // The count drops before the app exit callbacks run; the caller that takes it to 0
            // also tears down the per-process and native state.
            bool lastReference = System.Threading.Interlocked.Decrement(ref referenceCount) == 0;
            RunAppExitCallback();
            if (unchecked((byte)(lastReference ? 1 : 0)) != 0)
            {
                UninitializePerProcessAndNative();
            }
        }
    }

    [System.Runtime.ConstrainedExecution.ReliabilityContractAttribute(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCriticalAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    unsafe internal static void CleanupAfterFailure(CrtImplementationDetails.LanguageSupport* support, System.Exception innerException)
    {
        try
        {
            // Undoes the referenceCount increment from InitializeModule and tears down shared
            // state if this was the last reference.
            bool lastReference = System.Threading.Interlocked.Decrement(ref referenceCount) == 0;
            RunAppExitCallback();
            if (lastReference)
            {
                UninitializePerProcessAndNative();
            }
        }
        catch (System.Exception ex)
        {
            // A failure during cleanup is reported together with the original load failure, not in
            // its place.
            ThrowNestedModuleLoadException(innerException, ex);
        }
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* support)
    {
        // Every LanguageSupport owns a message slot from creation on, so SetMessage can be called
        // right away.
        AllocateMessageHandle((MessageHolder*)support);
        return support;
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void DestructLanguageSupport(CrtImplementationDetails.LanguageSupport* support)
    {
        // Releases the message slot's GC handle; the holder word is zeroed by FreeMessageHandle.
        FreeMessageHandle((MessageHolder*)support);
    }

    [System.Runtime.ConstrainedExecution.ReliabilityContractAttribute(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCriticalAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    unsafe internal static void InitializeModule(CrtImplementationDetails.LanguageSupport* support)
    {
        // Records whether referenceCount was raised, so the catch undoes only what this call did.
        bool incremented = false;
        // Prepares constrained regions so the finally blocks below cannot be cut short by a thread
        // abort.
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // Generic stage message; steps inside InitializeLanguageSupport may replace it with a
            // more specific one.
            SetMessage((MessageHolder*)support, "The C++ module failed to load.\n");
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            { }
            finally
            {
                // The increment and the flag are set together in a finally block, which an abort
                // cannot split, so the count and the flag always agree.
                System.Threading.Interlocked.Increment(ref referenceCount);
                incremented = true;
            }

            InitializeLanguageSupport(support);
        }
        catch (System.Exception ex)
        {
            // Cleanup runs only when the count was raised; otherwise there is nothing to undo.
            if (incremented)
            {
                CleanupAfterFailure(support, ex);
            }

            // Rethrows with whatever stage message was current when the failure happened.
            ThrowModuleLoadException(GetMessage((MessageHolder*)support), ex);
        }
    }

    [System.Security.SecuritySafeCriticalAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    unsafe internal static MessageHolder* AllocateMessageHandle(MessageHolder* holder)
    {
        // Allocates a normal GC handle with a null target and stores its pointer in the holder's
        // first word; SetMessage later replaces the target.
        System.IntPtr handle = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(nint*)holder = (nint)handle.ToPointer();
        return holder;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void FreeMessageHandle(MessageHolder* holder)
    {
        // Rebuilds the handle from the stored word and frees it; the holder is then zeroed so it
        // no longer points at the freed handle.
        System.IntPtr pointer = new System.IntPtr(*(nint*)holder);
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)pointer);
        handle.Free();
        *(nint*)holder = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static MessageHolder* SetMessage(MessageHolder* holder, string message)
    {
        System.IntPtr pointer = new System.IntPtr(*(nint*)holder);
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)pointer);
        // Replaces the handle's target, so the holder word itself stays the same across messages.
        handle.Target = message;
        return holder;
    }

    [System.Security.SecuritySafeCriticalAttribute()]
    unsafe internal static string GetMessage(MessageHolder* holder)
    {
        System.IntPtr pointer = new System.IntPtr(*(nint*)holder);
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)pointer);
        // Returns null if no message was ever set, since the handle was created with a null
        // target.
        return ((string)handle.Target);
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static System.ValueType GetLockHandle()
    {
        // Without a lock handle this returns null rather than a boxed empty handle.
        if (lockHandle != null)
        {
            System.IntPtr pointer = default;
            pointer = (nint)lockHandle;
            return (System.ValueType)(System.Runtime.InteropServices.GCHandle.FromIntPtr(pointer));
        }
        else
        {
            return null;
        }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void SetLockObject(object value)
    {
        // The old handle value is dropped, not freed, before AllocateLockHandle stores a new one.
        lockHandle = null;
        AllocateLockHandle(value);
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCriticalAttribute()]
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe internal static bool HasLockObject()
    {
        int result;
        // True exactly when GetLockObject returns a non-null object.
        if (GetLockObject() == null)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }

        return unchecked((byte)(result)) != 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCriticalAttribute()]
    internal static void AddLockReference()
    {
        // The first reference creates the lock object and starts the count at 0, so this call
        // brings it to 1 and later calls to 2, 3 and so on.
        bool hasLock = HasLockObject();
        if (!hasLock)
        {
            SetLockObject(new object());
            lockCount = 0;
        }

        lockCount = lockCount + 1;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCriticalAttribute()]
    internal static void ReleaseLockReference()
    {
        // Each release undoes one AddLockReference; going from 1 to 0 frees the handle.
        lockCount = lockCount - 1;
        if (lockCount == 0)
        {
            FreeLockHandle();
        }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCriticalAttribute()]
    internal static void EnterLock()
    {
        // Monitor.Enter needs a non-null object; TryEnterLock checks HasLockObject before calling
        // this.
        System.Threading.Monitor.Enter(GetLockObject());
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCriticalAttribute()]
    internal static void ExitLock()
    {
        System.Threading.Monitor.Exit(GetLockObject());
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCriticalAttribute()]
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        // The return value tells whether the lock was actually taken, so callers pair it with
        // TryExitLock.
        bool locked = false;
        if (HasLockObject())
        {
            locked = true;
            EnterLock();
        }

        return locked;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCriticalAttribute()]
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        // Leaves the monitor only when a lock object exists.
        bool locked = false;
        if (HasLockObject())
        {
            locked = true;
            ExitLock();
        }

        return locked;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCriticalAttribute()]
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        // Counts a reference, then reports whether a lock object now exists; both _initatexit
        // functions check the result.
        AddLockReference();
        return HasLockObject();
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCriticalAttribute()]
    internal static void TerminateLock()
    {
        // Gives back one reference; the lock is freed with the last one.
        ReleaseLockReference();
    }

    /// <summary>
    /// Appends func to an exit list whose begin and end are stored encoded and whose capacity is
    /// counted in entries. Under the module lock it decodes both pointers, grows the block when
    /// full, stores func at end, advances end and re-encodes both. Returns 0 on success and -1 on a
    /// null func, a missing lock, or memory that cannot grow.
    /// </summary>
    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
    {
        bool expected = true;
        delegate*<void>* end;
        delegate*<void>* begin;
        delegate*<void> registered = null;
        // A null func is refused before the lock is touched.
        if (func == null)
        {
            return -1;
        }

        int usedBytes;
        // Without a lock object nothing is registered, and the method returns -1.
        if (TryEnterLock() == expected)
        {
            try
            {
                try
                {
                    begin = (delegate*<void>*)DecodePointer((void*)*__ponexitbegin_e);
                    end = (delegate*<void>*)DecodePointer((void*)*__ponexitend_e);
                    // usedBytes divided by 4 is the number of entries in use.
                    usedBytes = (int)((nint)end - (nint)begin);
                    // The list is full when entries in use exceed capacity - 1. With capacity 32
                    // and 32 used: 128 >>> 2 = 32, and 31 < 32, so it grows; with 31 used, 31 < 31
                    // is false and the entry fits.
                    if ((uint)(*(int*)__pexit_list_size - 1) < (uint)(usedBytes >>> 2))
                    {
                        try
                        {
                            uint currentBytes;
                            uint extraBytes;
                            // Growth doubles the block, capped at 2048 extra bytes. At 32 entries
                            // 128 bytes become 256; at 600 entries 2400 bytes become 4448.
                            currentBytes = (uint)(*(int*)__pexit_list_size * 4);
                            if (currentBytes < 2048u)
                            {
                                extraBytes = currentBytes;
                            }
                            else
                            {
                                extraBytes = 2048u;
                            }

                            System.IntPtr newSize = new System.IntPtr((int)(currentBytes + extraBytes));
                            System.IntPtr oldBlock = new System.IntPtr((void*)begin);
                            System.IntPtr grown = System.Runtime.InteropServices.Marshal.ReAllocHGlobal(oldBlock, newSize);
                            // ReAllocHGlobal may move the block, so end is rebuilt from the new
                            // base plus the used byte count.
                            end = (delegate*<void>*)((nint)grown.ToPointer() + usedBytes);
                            begin = (delegate*<void>*)grown.ToPointer();
                            uint currentCount;
                            currentCount = (uint)(*(int*)__pexit_list_size);
                            uint extraCount;
                            // The entry count grows in step with the bytes: 32 becomes 64, and 600
                            // becomes 1112, which matches 4448 / 4.
                            if (512u < currentCount)
                            {
                                extraCount = 512u;
                            }
                            else
                            {
                                extraCount = currentCount;
                            }

                            *(int*)__pexit_list_size = (int)(currentCount + extraCount);
                        }
                        catch (System.OutOfMemoryException)
                        {
                            // If doubling runs out of memory, it retries with room for only two
                            // more entries (8 bytes).
                            System.IntPtr fallbackSize = new System.IntPtr(*(int*)__pexit_list_size * 4 + 8);
                            System.IntPtr fallbackBlock = new System.IntPtr((void*)begin);
                            System.IntPtr fallback = System.Runtime.InteropServices.Marshal.ReAllocHGlobal(fallbackBlock, fallbackSize);
                            // Keeps end at the same byte offset from the possibly moved block.
                            end = (delegate*<void>*)((nint)fallback.ToPointer() - (nint)begin + (nint)end);
                            begin = (delegate*<void>*)fallback.ToPointer();
                            *(int*)__pexit_list_size = *(int*)__pexit_list_size + 2;
                        }
                    }

                    *end = func;
                    // end advances by one pointer; both pointers are then re-encoded and stored
                    // back.
                    end = (delegate*<void>*)((nint)end + sizeof(delegate*<void>));
                    // registered is set only after the store, so an out-of-memory failure in the
                    // fallback leaves it null, is swallowed by the catch, and gives -1.
                    registered = func;
                    *__ponexitbegin_e = (delegate*<void>*)EncodePointer((void*)begin);
                    *__ponexitend_e = (delegate*<void>*)EncodePointer((void*)end);
                }
                catch (System.OutOfMemoryException)
                { }
            }
            finally
            {
                // The lock is released on every path once it was taken.
                TryExitLock();
            }
        }

        if (registered != null)
        {
            return 0;
        }

        return -1;
    }

    [System.Security.SecurityCriticalAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    unsafe internal static int _initatexit_m()
    {
        // Starts an empty list of 32 entries in 128 bytes, with begin and end equal. Returns 1
        // only when the lock could be set up.
        bool expected = true;
        int result = 0;
        if (InitializeLock() == expected)
        {
            // 128 bytes hold 32 entries at 4 bytes each, matching the size set below.
            System.IntPtr memory = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
            __onexitbegin_m = (delegate*<void>*)EncodePointer((void*)memory);
            __onexitend_m = __onexitbegin_m;
            __exit_list_size_m = 32u;
            result = 1;
        }

        return result;
    }

    [System.Security.SecurityCriticalAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    unsafe internal static int _initatexit_app_domain()
    {
        // Same setup for the app-domain list, but it returns 1 whether or not the lock was set up.
        bool expected = true;
        if (InitializeLock() == expected)
        {
            System.IntPtr memory = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
            __onexitend_app_domain = __onexitbegin_app_domain = (delegate*<void>*)EncodePointer((void*)memory);
            __exit_list_size_app_domain = 32u;
        }

        return 1;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        // The module is found through a type defined in it, so the handle is this module's.
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    [System.Security.SecurityCriticalAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    unsafe internal static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        System.IntPtr functionPointer;
        System.RuntimeMethodHandle methodHandle;
        System.ModuleHandle moduleHandle;
        moduleHandle = GetThisModuleHandle();
        // The pointer value is cast down to the int token that ResolveMethodHandle expects.
        methodHandle = moduleHandle.ResolveMethodHandle((int)(void*)methodToken);
        functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
