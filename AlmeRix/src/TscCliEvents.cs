/*
 * COM interop declarations for the tscCli component. Each coclass interface carries a CoClass
 * attribute, so `new` on the interface creates the matching class. tscCli combines the dispatch
 * interface with the event interface, so one reference both calls methods and subscribes to
 * events. Subscribing through _DTscCliEvents_Event is routed to _DTscCliEvents_EventProvider,
 * whose explicit event accessors forward each add and remove to its add_ and remove_ methods.
 * Finalize tears down every connection the provider still holds.
 */
namespace AlmeRix
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of tscCliClass: the dispatch interface together with its events.
    /// </summary>
    [ComImport()]
    [Guid("DB07A69F-4F95-483E-9235-1E09AC5C16C5")]
    [CoClass(typeof(tscCliClass))]
    public interface tscCli : _DTscCli, _DTscCliEvents_Event
    {
    }

    /// <summary>
    /// Coclass interface of TscCliSubscriberClass.
    /// </summary>
    [ComImport()]
    [Guid("87F479A6-9662-4A90-A1CC-45E24BEA9B30")]
    [CoClass(typeof(TscCliSubscriberClass))]
    public interface TscCliSubscriber : ITscCliSubscriber
    {
    }

    /// <summary>
    /// Coclass interface of TscCliTaskWorkerClass.
    /// </summary>
    [ComImport()]
    [Guid("B8E3D230-9D94-4ACB-8CA4-733696082022")]
    [CoClass(typeof(TscCliTaskWorkerClass))]
    public interface TscCliTaskWorker : ITscCliTaskWorker
    {
    }

    /// <summary>
    /// Managed view of the _DTscCliEvents source interface; the runtime routes it through
    /// _DTscCliEvents_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(_DTscCliEvents), typeof(_DTscCliEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DTscCliEvents_Event
    {
        /// <summary>
        /// The five events the native object raises; a handler added here is forwarded by the
        /// provider's accessors below.
        /// </summary>
        event _DTscCliEvents_onConnectionExceptionEventHandler onConnectionException;

        event _DTscCliEvents_onMessageEventHandler onMessage;

        event _DTscCliEvents_onTaskResultMessageEventHandler onTaskResultMessage;

        event _DTscCliEvents_onTaskResultExceptionEventHandler onTaskResultException;

        event _DTscCliEvents_onTaskResultDataEventHandler onTaskResultData;
    }

    public partial class tscCliClass
    {
        /// <summary>
        /// Declared extern, so these events have no managed body; subscription goes through the
        /// interop layer to the COM object.
        /// </summary>
        public virtual extern event _DTscCliEvents_onConnectionExceptionEventHandler onConnectionException;

        public virtual extern event _DTscCliEvents_onMessageEventHandler onMessage;

        public virtual extern event _DTscCliEvents_onTaskResultMessageEventHandler onTaskResultMessage;

        public virtual extern event _DTscCliEvents_onTaskResultExceptionEventHandler onTaskResultException;

        public virtual extern event _DTscCliEvents_onTaskResultDataEventHandler onTaskResultData;
    }

    internal sealed partial class _DTscCliEvents_EventProvider
    {
        /// <summary>
        /// Explicit implementation, so only a caller holding _DTscCliEvents_Event sees this event.
        /// Both accessors delegate to the provider's own add_ and remove_ methods, and all five
        /// events share that path.
        /// </summary>
        event _DTscCliEvents_onConnectionExceptionEventHandler _DTscCliEvents_Event.onConnectionException
        {
            add { add_onConnectionException(value); }
            remove { remove_onConnectionException(value); }
        }

        event _DTscCliEvents_onMessageEventHandler _DTscCliEvents_Event.onMessage
        {
            add { add_onMessage(value); }
            remove { remove_onMessage(value); }
        }

        event _DTscCliEvents_onTaskResultMessageEventHandler _DTscCliEvents_Event.onTaskResultMessage
        {
            add { add_onTaskResultMessage(value); }
            remove { remove_onTaskResultMessage(value); }
        }

        event _DTscCliEvents_onTaskResultExceptionEventHandler _DTscCliEvents_Event.onTaskResultException
        {
            add { add_onTaskResultException(value); }
            remove { remove_onTaskResultException(value); }
        }

        event _DTscCliEvents_onTaskResultDataEventHandler _DTscCliEvents_Event.onTaskResultData
        {
            add { add_onTaskResultData(value); }
            remove { remove_onTaskResultData(value); }
        }

        /// <summary>
        /// Unadvises every sink still connected and releases the connection point, so the native
        /// object stops calling into this provider.
        /// </summary>
#pragma warning disable CS0465
        public void Finalize()
#pragma warning restore CS0465
        {
            // Locking the provider keeps two concurrent calls from unadvising the same cookies or
            // releasing the connection point twice.
            lock (this)
            {
                // Null means no connection point was set up, or an earlier call already tore it
                // down, so a repeat call does nothing.
                if (m_ConnectionPoint == null)
                {
                    return;
                }
                foreach (_DTscCliEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                {
                    // Each sink was registered under its own cookie; unadvising by that cookie
                    // stops the native object calling that sink.
                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                // Clearing both fields makes the null check above end any later call early.
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }
}
