/*
 * Keeps a stack of EventHandler callbacks and runs them all when the current AppDomain unloads or
 * the process exits. The static constructor creates the shared lock before the single instance,
 * whose constructor hooks SingletonDomainUnload to both events; AddHandler pushes handlers under
 * that same lock.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

//
//	ModuleUninitializer runs the registered handlers when the
//  AppDomain is unloaded or the process exits.
//

namespace System
{
    class ModuleUninitializer : System.Collections.Stack
    {
        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            
            RuntimeHelpers.PrepareConstrainedRegions();

            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();

                // lockTaken becomes true only once the monitor is held, so the finally block
                // releases it only when Enter succeeded.
                Monitor.Enter(@lock, ref lockTaken);

                // Prepares the handler up front so that invoking it during shutdown needs no
                // further preparation.
                RuntimeHelpers.PrepareDelegate(handler);

                this.Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        [SecuritySafeCritical]
        ModuleUninitializer()
        {
            EventHandler handler = this.SingletonDomainUnload;

            AppDomain.CurrentDomain.DomainUnload += handler;

            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            // Assigned before the instance is built, since AddHandler and the unload handler both
            // lock on it.
            @lock = new object();

            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecurityCritical]
        [PrePrepareMethod]
        void SingletonDomainUnload(object source, EventArgs arguments)
        {
            //  The lock is held throughout the loop so that shutdown
            //  runs deterministically.

            bool lockTaken = false;

            RuntimeHelpers.PrepareConstrainedRegions();

            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();

                Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);

                // Stack enumeration yields the newest entry first: handlers pushed A then B run B
                // then A.
                foreach (EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(ModuleUninitializer.@lock);
                }
            }
        }

        static object @lock;

        internal static ModuleUninitializer _ModuleUninitializer;
    }
}
