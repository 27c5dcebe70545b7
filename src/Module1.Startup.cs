internal partial class Module1
{
    internal static uint __native_dllmain_reason = uint.MaxValue;

    internal static uint __native_vcclrit_reason = uint.MaxValue;

    internal static __enative_startup_state __native_startup_state;

    internal static int kd;

    internal static bool ka;

    internal static bool kb;

    internal static bool kc;

    internal static bool kl;

    internal static uint kp;

    unsafe internal static delegate*<void>* kq;

    unsafe internal static delegate*<void>* kr;

    /// <summary>
    /// DestructLanguageSupport runs even if InitializeModule throws.
    /// </summary>
    unsafe static Module1()
    {
        b.LanguageSupport support;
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
    internal static bool ml()
    {
        return System.AppDomain.CurrentDomain.IsDefaultAppDomain();
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool mm()
    {
        return IsSafeForManaged();
    }

    [System.Security.SecurityCriticalAttribute()]
    internal static void mp()
    {
        // Each step has its own flag, so a repeated call runs neither step twice. kb is set even
        // when neither step ran.
        if (NeedsInitialization())
        {
            if (ml() && !ka)
            {
                thirdProgress = b.Progress.State.Started;
                _initatexit_m();
                ka = true;
                thirdProgress = b.Progress.State.Completed;
            }

            if (mm() && !kc)
            {
                secondProgress = b.Progress.State.Started;
                __native_startup_state = __enative_startup_state.__initializing;
                __native_startup_state = __enative_startup_state.__initialized;
                kl = true;
                kc = true;
                secondProgress = b.Progress.State.Completed;
            }

            kb = true;
        }
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void nd(b.LanguageSupport* support)
    {
        // Each progress field is set to Started before its step and Completed after, so a throw
        // leaves the failing step at Started. initialized becomes 1 only after both steps, and
        // before unload events are registered.
        domainFlag = ml();
        firstProgress = b.Progress.State.Started;
        InitializeDefaultDomain(support);
        firstProgress = b.Progress.State.Completed;
        fourthProgress = b.Progress.State.Started;
        _initatexit_app_domain();
        fourthProgress = b.Progress.State.Completed;
        initialized = 1;
        RegisterUnloadEvents(support);
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void ng()
    {
        if (NeedsUninitialization())
        {
            ExitCallback(null);
            // kb is cleared only after ExitCallback returns.
            kb = false;
        }
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void _app_exit_callback()
    {
        // A null begin means there is no list. Clearing both ends makes a repeated call do
        // nothing.
        if (__onexitbegin_app_domain != null)
        {
            RunExitList(__onexitbegin_app_domain, __onexitend_app_domain);
            __onexitbegin_app_domain = null;
            __onexitend_app_domain = null;
            __exit_list_size_app_domain = 0u;
            TerminateLock();
        }
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void _exit_callback()
    {
        if (kq != null)
        {
            RunExitList(kq, kr);
            kq = null;
            kr = null;
            kp = 0u;
            TerminateLock();
        }
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void RunExitList(delegate*<void>* encodedBegin, delegate*<void>* encodedEnd)
    {
        // The stored ends are encoded. They are decoded before walking the list, and begin is
        // freed in its decoded form.
        delegate*<void>* begin = (delegate*<void>*)DecodePointer((void*)encodedBegin);
        delegate*<void>* end = (delegate*<void>*)DecodePointer((void*)encodedEnd);
        // Functions run last-registered first. An empty list (end == begin) runs nothing but is
        // still freed.
        while (end > begin)
        {
            end = end - 1;
            (*end)();
        }

        System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)begin);
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void nt(object value)
    {
        // The GCHandle keeps value alive until nv frees it. lockHandle holds the handle as a
        // pointer.
        lockHandle = (void*)System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(value));
    }

    [System.Security.SecurityCriticalAttribute()]
    internal static object nu()
    {
        System.ValueType handle = GetLockHandle();
        if (handle == null)
        {
            return null;
        }

        return ((System.Runtime.InteropServices.GCHandle)handle).Target;
    }

    [System.Security.SecurityCriticalAttribute()]
    unsafe internal static void nv()
    {
        System.ValueType handle = GetLockHandle();
        if (handle != null)
        {
            ((System.Runtime.InteropServices.GCHandle)handle).Free();
            lockHandle = null;
        }
    }
}
