internal partial class Module1
{
    internal static uint __native_dllmain_reason = uint.MaxValue;

    internal static uint __native_vcclrit_reason = uint.MaxValue;

    /// <summary>
    /// Moves from __uninitialized to __initializing and straight on to __initialized in
    /// InitializePerProcessAndNative.
    /// </summary>
    internal static __enative_startup_state __native_startup_state;

    internal static int referenceCount;

    /// <summary>
    /// These flags keep each part of InitializePerProcessAndNative to a single run;
    /// nativeInitializedHere records that this module did the native start.
    /// </summary>
    internal static bool perProcessInitialized;

    internal static bool defaultDomainEntered;

    internal static bool nativeInitialized;

    internal static bool nativeInitializedHere;

    /// <summary>
    /// Entry count of the process exit list, zeroed with its two pointers once the list has run.
    /// </summary>
    internal static uint __exit_list_size_m;

    /// <summary>
    /// __onexitbegin_m and __onexitend_m hold encoded pointers; RunExitList decodes them before
    /// use.
    /// </summary>
    unsafe internal static delegate*<void>* __onexitbegin_m;

    unsafe internal static delegate*<void>* __onexitend_m;

    /// <summary>
    /// Runs InitializeModule on first use of Module1; the finally releases the stack
    /// LanguageSupport even when initialization throws.
    /// </summary>
    unsafe static Module1()
    {
        CrtImplementationDetails.LanguageSupport support;
        ConstructLanguageSupport(&support);
        try
        {
            InitializeModule(&support);
        }
        finally
        {
            DestructLanguageSupport(&support);
        }
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsDefaultDomain()
    {
        return System.AppDomain.CurrentDomain.IsDefaultAppDomain();
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool MayInitializeNative()
    {
        return IsSafeForManaged();
    }

    [System.Security.SecurityCriticalAttribute()]
    internal static void InitializePerProcessAndNative()
    {
        if (NeedsInitialization())
        {
            // The per-process exit list is set up only in the default domain and only once.
            if (IsDefaultDomain() && !perProcessInitialized)
            {
                // Progress reads Started until the step returns, so a throw leaves it at Started
                // rather than Completed.
                perProcessProgress = CrtImplementationDetails.Progress.State.Started;
                _initatexit_m();
                perProcessInitialized = true;
                perProcessProgress = CrtImplementationDetails.Progress.State.Completed;
            }

            if (MayInitializeNative() && !nativeInitialized)
            {
                nativeProgress = CrtImplementationDetails.Progress.State.Started;
                __native_startup_state = __enative_startup_state.__initializing;
                __native_startup_state = __enative_startup_state.__initialized;
                nativeInitializedHere = true;
                nativeInitialized = true;
                nativeProgress = CrtImplementationDetails.Progress.State.Completed;
            }

            defaultDomainEntered = true;
        }
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void InitializeLanguageSupport(CrtImplementationDetails.LanguageSupport* support)
    {
        // Order: default domain, then the per-domain exit list, then initialized = 1, and the
        // unload handlers last, once everything they would undo exists.
        domainFlag = IsDefaultDomain();
        defaultDomainProgress = CrtImplementationDetails.Progress.State.Started;
        InitializeDefaultDomain(support);
        defaultDomainProgress = CrtImplementationDetails.Progress.State.Completed;
        perAppDomainProgress = CrtImplementationDetails.Progress.State.Started;
        _initatexit_app_domain();
        perAppDomainProgress = CrtImplementationDetails.Progress.State.Completed;
        initialized = 1;
        RegisterUnloadEvents(support);
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void UninitializePerProcessAndNative()
    {
        if (NeedsUninitialization())
        {
            ExitCallback(null);
            defaultDomainEntered = false;
        }
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void _app_exit_callback()
    {
        if (__onexitbegin_app_domain != null)
        {
            RunExitList(__onexitbegin_app_domain, __onexitend_app_domain);
            // Nulling both pointers and zeroing the size makes a second call a no-op, so the list
            // runs only once.
            __onexitbegin_app_domain = null;
            __onexitend_app_domain = null;
            __exit_list_size_app_domain = 0u;
            TerminateLock();
        }
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void _exit_callback()
    {
        if (__onexitbegin_m != null)
        {
            RunExitList(__onexitbegin_m, __onexitend_m);
            __onexitbegin_m = null;
            __onexitend_m = null;
            __exit_list_size_m = 0u;
            TerminateLock();
        }
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void RunExitList(delegate*<void>* encodedBegin, delegate*<void>* encodedEnd)
    {
        delegate*<void>* begin = (delegate*<void>*)DecodePointer(encodedBegin);
        delegate*<void>* end = (delegate*<void>*)DecodePointer(encodedEnd);
        // Walking backward from end runs the last registered function first.
        while (end > begin)
        {
            end = end - 1;
            (*end)();
        }

        // The block must come from AllocHGlobal; it is freed at its decoded begin after every call
        // has returned.
        System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)begin);
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void AllocateLockHandle(object value)
    {
        // A normal GCHandle keeps value alive until FreeLockHandle; only its IntPtr form is
        // stored.
        lockHandle = (void*)System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(value));
    }

    [System.Security.SecurityCriticalAttribute()]
    internal static object GetLockObject()
    {
        System.ValueType handle = GetLockHandle();
        // No handle yields null rather than an exception.
        if (handle == null)
        {
            return null;
        }

        return ((System.Runtime.InteropServices.GCHandle)handle).Target;
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void FreeLockHandle()
    {
        System.ValueType handle = GetLockHandle();
        if (handle != null)
        {
            ((System.Runtime.InteropServices.GCHandle)handle).Free();
            // Clearing lockHandle makes a repeated call do nothing.
            lockHandle = null;
        }
    }
}
