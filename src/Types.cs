/*
 * Declares the shapes Module1 works through: opaque structs given only a byte size and no fields,
 * so code reaches their contents by pointer offsets, plus the startup-state and progress enums,
 * the module-load exceptions and the exit-time handler stack. CBFCrypt is 4204 bytes with its
 * Blowfish key schedule at offset 12, and bf_key_st holds 1042 uints, the 18 P words followed by
 * four 256-word S-boxes. ModuleUninitializer hooks ProcessExit once, when first used, and runs the
 * handlers pushed by AddHandler in reverse order.
 */
#pragma warning disable CS8981 // the lower-case names are the ones that Module1.cs uses

/// <summary>
/// Offset 0 holds an int and offset 4 the 8-byte IV, both cleared by SetKey; the size matches the
/// 4204 bytes baseKrypt allocates.
/// </summary>
[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4204)]
internal struct CBFCrypt
{
}

/// <summary>
/// 4168 bytes = 1042 × 4: P[0..17] first, the words SetKey XORs with the key, then the S-boxes.
/// </summary>
[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4168)]
internal struct bf_key_st
{
}

/// <summary>
/// MD5Transform treats it as uint words; its first 16 bytes are the digest after a transform.
/// </summary>
[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 88)]
internal struct MD5Context
{
}

[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
internal struct MessageHolder
{
}

[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
internal struct _GUID
{
}

/// <summary>
/// Size 1 structs carry no data and serve only as pointer types.
/// </summary>
[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
internal struct JNIEnv_
{
}

[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
internal struct _jobject
{
}

[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
internal struct _EXCEPTION_POINTERS
{
}

/// <summary>
/// Values run 0, 1, 2 in the order startup passes through them.
/// </summary>
internal enum __enative_startup_state
{
    __uninitialized,
    __initializing,
    __initialized
}

namespace CrtImplementationDetails
{
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    internal struct LanguageSupport
    {
    }

    internal static class Progress
    {
        internal enum State
        {
            /// <summary>
            /// NotStarted is the default 0, so an untouched progress field reads as not started.
            /// </summary>
            NotStarted,
            Started,
            Completed
        }
    }

    internal class ModuleLoadException : System.Exception
    {
        internal ModuleLoadException(string message) : base(message)
        {
        }

        internal ModuleLoadException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }

    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// A second exception kept beside InnerException.
        /// </summary>
        internal System.Exception NestedException;

        internal ModuleLoadExceptionHandlerException(string message, System.Exception innerException, System.Exception nestedException) : base(message, innerException)
        {
            NestedException = nestedException;
        }
    }

    internal class ModuleUninitializer
    {
        /// <summary>
        /// Created on first use of the class, which subscribes the single instance to ProcessExit.
        /// </summary>
        internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        internal System.Collections.Generic.Stack<System.EventHandler> handlers = new System.Collections.Generic.Stack<System.EventHandler>();

        private ModuleUninitializer()
        {
            System.AppDomain.CurrentDomain.ProcessExit += new System.EventHandler(SingletonDomainUnload);
        }

        internal void AddHandler(System.EventHandler handler)
        {
            handlers.Push(handler);
        }

        internal void SingletonDomainUnload(object source, System.EventArgs arguments)
        {
            // Each handler is popped before its call, so it runs once, and a handler added while
            // unloading still runs.
            while (handlers.Count != 0)
            {
                handlers.Pop()(source, arguments);
            }
        }
    }

    internal class ThisModule
    {
    }
}

namespace std
{
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
    internal struct locale
    {
        [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
        internal struct facet
        {
        }
    }

    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
    internal struct _Lockit
    {
    }

    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
    internal struct exception
    {
    }

    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
    internal struct _Exception_ptr
    {
    }

    /// <summary>
    /// Pointer-sized; AdoptProxy copies it as one nint.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    internal struct _Iterator_base12
    {
    }

    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
    internal struct bf
    {
    }

    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
    internal struct cm
    {
    }

    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
    internal struct cr
    {
    }

    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
    internal struct runtime_error
    {
    }

    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
    internal struct system_error
    {
    }

    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
    internal struct ios_base
    {
        [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
        internal struct failure
        {
        }
    }
}
