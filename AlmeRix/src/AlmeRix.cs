/*
 * Declares COM interop bindings for a subscriber object and a task-worker object, plus the
 * plumbing that turns callbacks on the _DTscCliEvents connection point into .NET delegate calls.
 * The interfaces and classes have no bodies: each call goes to the underlying COM object, and BStr
 * results are marshaled to .NET strings. Events arrive at a _DTscCliEvents_SinkHelper that was
 * registered through IConnectionPoint.Advise, and the helper forwards them to the delegate it
 * holds. _DTscCliEvents_EventProvider looks up the connection point from its container on the
 * first add, keeps one sink helper per added handler, and releases the connection point when the
 * last helper is removed, all under a lock on itself.
 */
namespace AlmeRix
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    /// <summary>
    /// Wrapper class for COM abstract class:
    /// TscCliSubscriber
    /// </summary>
    [ComImport()]
    [Guid("87F479A6-9662-4A90-A1CC-45E24BEA9B30")]
    [TypeLibType(((short)(4288)))]
    public interface ITscCliSubscriber
    {
        
        /// <summary>
        /// Wrapper for method TscCliSubscriber.getRecoverDestName
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getRecoverDestName();
        
        /// <summary>
        /// Wrapper for method TscCliSubscriber.getRecoverFrom
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getRecoverFrom();
        
        /// <summary>
        /// Wrapper for method TscCliSubscriber.getNewDestName
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getNewDestName();
        
        /// <summary>
        /// Wrapper for method TscCliSubscriber.getSubName
        /// </summary>
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getSubName();
        
        /// <summary>
        /// Wrapper for method TscCliSubscriber.receive
        /// </summary>
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string receive([In()] int waitms);
        
        /// <summary>
        /// Wrapper for method TscCliSubscriber.getLastState
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getLastState();
        
        /// <summary>
        /// Wrapper for method TscCliSubscriber.close
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int close();
        
        /// <summary>
        /// Wrapper for method TscCliSubscriber.restart
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int restart([In()] int from);
    }
    
    /// <summary>
    /// Wrapper class for COM class:
    /// TscCliSubscriberClass
    /// </summary>
    [ComImport()]
    [Guid("422F575E-2374-48C8-A04F-BF314848E9A6")]
    [TypeLibType(((short)(2)))]
    [ClassInterface(((short)(0)))]
    public class TscCliSubscriberClass : ITscCliSubscriber, TscCliSubscriber
    {
        
        /// <summary>
        /// <see cref="ITscCliSubscriber.getRecoverDestName"/>
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getRecoverDestName();
        
        /// <summary>
        /// <see cref="ITscCliSubscriber.getRecoverFrom"/>
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int getRecoverFrom();
        
        /// <summary>
        /// <see cref="ITscCliSubscriber.getNewDestName"/>
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getNewDestName();
        
        /// <summary>
        /// <see cref="ITscCliSubscriber.getSubName"/>
        /// </summary>
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getSubName();
        
        /// <summary>
        /// <see cref="ITscCliSubscriber.receive"/>
        /// </summary>
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string receive([In()] int waitms);
        
        /// <summary>
        /// <see cref="ITscCliSubscriber.getLastState"/>
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int getLastState();
        
        /// <summary>
        /// <see cref="ITscCliSubscriber.close"/>
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int close();
        
        /// <summary>
        /// <see cref="ITscCliSubscriber.restart"/>
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int restart([In()] int from);
    }
    
    /// <summary>
    /// Wrapper class for COM abstract class:
    /// TscCliTaskWorker
    /// </summary>
    [ComImport()]
    [Guid("B8E3D230-9D94-4ACB-8CA4-733696082022")]
    [TypeLibType(((short)(4288)))]
    public interface ITscCliTaskWorker
    {
        
        /// <summary>
        /// Wrapper for method TscCliTaskWorker.getXmlReq
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getXmlReq();
        
        /// <summary>
        /// Wrapper for method TscCliTaskWorker.getLastState
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getLastState();
        
        /// <summary>
        /// Wrapper for method TscCliTaskWorker.getResult
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getResult();
        
        /// <summary>
        /// Wrapper for method TscCliTaskWorker.close
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int close();
        
        /// <summary>
        /// Wrapper for method TscCliTaskWorker.receive
        /// </summary>
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string receive([In()] int waitms);
        
        /// <summary>
        /// Wrapper for method TscCliTaskWorker.receiveAndClose
        /// </summary>
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string receiveAndClose();
        
        /// <summary>
        /// Wrapper for method TscCliTaskWorker.getWorkId
        /// </summary>
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getWorkId();
        
        /// <summary>
        /// Wrapper for method TscCliTaskWorker.getCtrlID
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getCtrlID();
        
        /// <summary>
        /// Wrapper for method TscCliTaskWorker.getErrorCode
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getErrorCode();
        
        /// <summary>
        /// Wrapper for method TscCliTaskWorker.getErrorMessage
        /// </summary>
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getErrorMessage();
    }
    
    /// <summary>
    /// Wrapper class for COM class:
    /// TscCliTaskWorkerClass
    /// </summary>
    [ComImport()]
    [Guid("B122CECC-5B40-4413-8F6B-824CDE76C7A0")]
    [TypeLibType(((short)(2)))]
    [ClassInterface(((short)(0)))]
    public class TscCliTaskWorkerClass : ITscCliTaskWorker, TscCliTaskWorker
    {
        
        /// <summary>
        /// <see cref="ITscCliTaskWorker.getXmlReq"/>
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getXmlReq();
        
        /// <summary>
        /// <see cref="ITscCliTaskWorker.getLastState"/>
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int getLastState();
        
        /// <summary>
        /// <see cref="ITscCliTaskWorker.getResult"/>
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getResult();
        
        /// <summary>
        /// <see cref="ITscCliTaskWorker.close"/>
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int close();
        
        /// <summary>
        /// <see cref="ITscCliTaskWorker.receive"/>
        /// </summary>
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string receive([In()] int waitms);
        
        /// <summary>
        /// <see cref="ITscCliTaskWorker.receiveAndClose"/>
        /// </summary>
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string receiveAndClose();
        
        /// <summary>
        /// <see cref="ITscCliTaskWorker.getWorkId"/>
        /// </summary>
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getWorkId();
        
        /// <summary>
        /// <see cref="ITscCliTaskWorker.getCtrlID"/>
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int getCtrlID();
        
        /// <summary>
        /// <see cref="ITscCliTaskWorker.getErrorCode"/>
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int getErrorCode();
        
        /// <summary>
        /// <see cref="ITscCliTaskWorker.getErrorMessage"/>
        /// </summary>
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getErrorMessage();
    }
    
    /// <summary>
    /// Event Sink Helper class for COM interface
    /// _DTscCliEvents
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DTscCliEvents_SinkHelper : _DTscCliEvents
    {
        
        /// <summary>
        /// The provider's add methods set exactly one of these five delegate fields on each helper
        /// they create, so a helper made by add_onConnectionException carries only this delegate
        /// and the other four stay null.
        /// </summary>
        public _DTscCliEvents_onConnectionExceptionEventHandler m_onConnectionExceptionDelegate;
        
        /// <summary>
        /// Set only by add_onMessage; null on helpers created for any other event.
        /// </summary>
        public _DTscCliEvents_onMessageEventHandler m_onMessageDelegate;
        
        /// <summary>
        /// Set only by add_onTaskResultMessage; the remove method for that event matches handlers
        /// against this field alone.
        /// </summary>
        public _DTscCliEvents_onTaskResultMessageEventHandler m_onTaskResultMessageDelegate;
        
        /// <summary>
        /// Set only by add_onTaskResultException; null otherwise.
        /// </summary>
        public _DTscCliEvents_onTaskResultExceptionEventHandler m_onTaskResultExceptionDelegate;
        
        /// <summary>
        /// Set only by add_onTaskResultData; null otherwise.
        /// </summary>
        public _DTscCliEvents_onTaskResultDataEventHandler m_onTaskResultDataDelegate;
        
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this helper. The remove methods pass it
        /// to Unadvise so that only this sink is detached and the other sinks on the same
        /// connection point are left alone. It stays 0 until Advise has returned.
        /// </summary>
        public int m_dwCookie;
    
        /// <summary>
        /// Handles interface event calls from <see cref="_DTscCliEvents.onConnectionException"/>
        /// </summary>
        public void onConnectionException(object sender, int errorCode)
        {
            // Every sink advised on the connection point receives every event, so this null check
            // is what makes a helper ignore the events it was not created for.
            if ((m_onConnectionExceptionDelegate != null))
            {
                // Arguments are forwarded unchanged, and nothing here catches an exception thrown
                // by the handler, so it propagates out of this method.
                m_onConnectionExceptionDelegate(sender, errorCode);
            }
        }
        
        /// <summary>
        /// Handles interface event calls from <see cref="_DTscCliEvents.onMessage"/>
        /// </summary>
        public void onMessage(object sender, object message, int state)
        {
            // As with the other callbacks, a helper created for a different event skips this call
            // because its message delegate is null.
            if ((m_onMessageDelegate != null))
            {
                // The message arrives as an untyped object and is passed on as is, together with
                // the integer state, so any casting is left to the handler.
                m_onMessageDelegate(sender, message, state);
            }
        }
        
        /// <summary>
        /// Handles interface event calls from <see cref="_DTscCliEvents.onTaskResultMessage"/>
        /// </summary>
        public void onTaskResultMessage(object sender, object worker, string message)
        {
            // Null unless this helper was created by add_onTaskResultMessage.
            if ((m_onTaskResultMessageDelegate != null))
            {
                // Passes the worker object and the string message straight through.
                m_onTaskResultMessageDelegate(sender, worker, message);
            }
        }
        
        /// <summary>
        /// Handles interface event calls from <see cref="_DTscCliEvents.onTaskResultException"/>
        /// </summary>
        public void onTaskResultException(object sender, object worker, int errorCode)
        {
            // Null unless this helper was created by add_onTaskResultException.
            if ((m_onTaskResultExceptionDelegate != null))
            {
                // Passes the worker object and the integer error code straight through.
                m_onTaskResultExceptionDelegate(sender, worker, errorCode);
            }
        }
        
        /// <summary>
        /// Handles interface event calls from <see cref="_DTscCliEvents.onTaskResultData"/>
        /// </summary>
        public void onTaskResultData(int ctrlId, string workId, int errorCode, string errorMessage, string result)
        {
            // Null unless this helper was created by add_onTaskResultData.
            if ((m_onTaskResultDataDelegate != null))
            {
                // This event carries the control id, work id, error code, error message and result
                // as separate values rather than a worker object, and all five are forwarded in
                // the same order.
                m_onTaskResultDataDelegate(ctrlId, workId, errorCode, errorMessage, result);
            }
        }
        
        /// <summary>
        /// Internal, so helpers can only be created inside this assembly, in the code shown here by
        /// the provider's add methods.
        /// </summary>
        internal _DTscCliEvents_SinkHelper()
        {
            // The cookie remains 0 until the provider stores the value that Advise hands back.
            m_dwCookie = 0;
            // All delegates start null, so a newly created helper forwards nothing until the
            // provider assigns the one delegate it is meant to carry.
            m_onConnectionExceptionDelegate = null;
            m_onMessageDelegate = null;
            m_onTaskResultMessageDelegate = null;
            m_onTaskResultExceptionDelegate = null;
            m_onTaskResultDataDelegate = null;
        }
    }
    
    /// <summary>
    /// Event Provider class for COM interface
    /// _DTscCliEvents
    /// </summary>
    internal sealed partial class _DTscCliEvents_EventProvider : _DTscCliEvents_Event, IDisposable
    {
        
        /// <summary>
        /// Set once by the constructor from the object passed in, and used only by Init to find the
        /// connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Live sink helpers in the order they were added. It is null before the first add and
        /// again after the last helper is removed, which is why the remove methods test it for
        /// null.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Connection point for the event interface. Null means Init has not run yet or the last
        /// handler was removed, and each add method tests it to decide whether to call Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Called only from the add methods, inside the lock and only while m_ConnectionPoint is
        /// null. It asks the container for the connection point and starts a new, empty helper
        /// list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp;
            tmp = null;
            System.Guid tmp_guid;
            // These sixteen bytes are the interface id passed to FindConnectionPoint, in the byte
            // layout that the Guid(byte[]) constructor expects.
            byte[] bytes = new byte[] {74, 179, 64, 163, 69, 8, 14, 65, 176, 67, 157, 141, 155, 186, 255, 166};
            tmp_guid = new System.Guid(bytes);
            // FindConnectionPoint returns the matching connection point through the out parameter.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp_guid, out tmp);
            m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tmp));
            // A fresh list is made on every Init, so after a full teardown the next add starts
            // with no helpers left over.
            m_aEventSinkHelpers = (new System.Collections.ArrayList());
        }
        
        /// <summary>
        /// Adds an event handler for event _DTscCliEvents.onConnectionExceptionEventHandler
        /// </summary>
        public void add_onConnectionException(_DTscCliEvents_onConnectionExceptionEventHandler handler)
        {
            // Locking on the provider serialises all add and remove calls, which share
            // m_ConnectionPoint and m_aEventSinkHelpers.
            lock(this){
                // Lazy setup: the container is not queried until the first handler of any event is
                // added, or the first one after a teardown.
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                // Each added handler gets its own helper and its own Advise, so three handlers
                // produce three separate connections with three cookies.
                _DTscCliEvents_SinkHelper sinkHelper = new _DTscCliEvents_SinkHelper();
                int cookie = 0;
                // If Advise throws, the helper is never stored and no handler is attached, so the
                // list does not change.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                // The cookie is kept on the helper because Unadvise needs it during removal.
                sinkHelper.m_dwCookie = cookie;
                // The delegate is assigned after Advise, so an event that arrives between the two
                // steps hits the null check in the helper and is dropped.
                sinkHelper.m_onConnectionExceptionDelegate = handler;
                // Stored so that remove_onConnectionException can find the helper again by its
                // delegate.
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }
        
        /// <summary>
        /// Removes an event handler for event _DTscCliEvents.onConnectionExceptionEventHandler
        /// </summary>
        public void remove_onConnectionException(_DTscCliEvents_onConnectionExceptionEventHandler handler)
        {
            // Same lock as the add methods, so a removal cannot interleave with an add or with
            // Init.
            lock(this){
                // A null list means no handler was ever added or the last one was already removed,
                // so there is nothing to detach.
                if ((m_aEventSinkHelpers != null))
                {
                    // The count is captured before any removal, and the last-helper test below
                    // relies on this pre-removal value.
                    int helperCount = m_aEventSinkHelpers.Count;
                    int helperIndex = 0;
                    // Guards the do-while loop, whose body would otherwise index an empty list.
                    if ((0 < helperCount))
                    {
                        do 
                        {
                            // Helpers for all five events share this one list, so the scan passes
                            // over helpers that belong to other events.
                            _DTscCliEvents_SinkHelper sinkHelper = ((_DTscCliEvents_SinkHelper)(m_aEventSinkHelpers[helperIndex]));
                            // Delegate.Equals matches on target and method, so a new delegate
                            // built from the same method and object still finds the helper.
                            // Helpers created for other events fail the null check.
                            if (((sinkHelper.m_onConnectionExceptionDelegate != null) 
                                        && sinkHelper.m_onConnectionExceptionDelegate.Equals(handler)))
                            {
                                // The helper is taken out of the list before Unadvise, so the list
                                // no longer refers to it once it has been detached.
                                m_aEventSinkHelpers.RemoveAt(helperIndex);
                                // Detaches only this helper's sink, identified by its cookie.
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // helperCount is the count before RemoveAt, so a value of 1 means
                                // the list is now empty. With three helpers and a match at index
                                // 1, the list shrinks to two and the connection point is kept.
                                if ((helperCount <= 1))
                                {
                                    // Releases the connection point, then both fields are nulled
                                    // so that the next add runs Init again.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Only the first match is removed; a handler added twice needs two
                                // remove calls.
                                break;
                            }
                            // If no helper matches, the loop runs out and nothing changes.
                            helperIndex = (helperIndex + 1);
                        }
                        while ((helperIndex < helperCount));
                    }
                }
            }
        }
        
        /// <summary>
        /// Adds an event handler for event _DTscCliEvents.onMessageEventHandler
        /// </summary>
        public void add_onMessage(_DTscCliEvents_onMessageEventHandler handler)
        {
            // The same pattern as add_onConnectionException: lock, lazy Init, then one new helper
            // and one Advise for each handler.
            lock(this){
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _DTscCliEvents_SinkHelper sinkHelper = new _DTscCliEvents_SinkHelper();
                int cookie = 0;
                // A failing Advise leaves the list unchanged.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // The delegate is set after Advise, so a message arriving in that gap is ignored.
                sinkHelper.m_onMessageDelegate = handler;
                // Registered so remove_onMessage can find it later.
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }
        
        /// <summary>
        /// Removes an event handler for event _DTscCliEvents.onMessageEventHandler
        /// </summary>
        public void remove_onMessage(_DTscCliEvents_onMessageEventHandler handler)
        {
            // Mirrors remove_onConnectionException but matches on m_onMessageDelegate.
            lock(this){
                if ((m_aEventSinkHelpers != null))
                {
                    // The pre-removal count drives the teardown test below.
                    int helperCount = m_aEventSinkHelpers.Count;
                    int helperIndex = 0;
                    if ((0 < helperCount))
                    {
                        do 
                        {
                            _DTscCliEvents_SinkHelper sinkHelper = ((_DTscCliEvents_SinkHelper)(m_aEventSinkHelpers[helperIndex]));
                            // Only helpers created by add_onMessage have this delegate set, so
                            // helpers for the other events are skipped.
                            if (((sinkHelper.m_onMessageDelegate != null) 
                                        && sinkHelper.m_onMessageDelegate.Equals(handler)))
                            {
                                // Removed from the list before Unadvise.
                                m_aEventSinkHelpers.RemoveAt(helperIndex);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // True only when this helper was the last one of any event,
                                // because all events share one list.
                                if ((helperCount <= 1))
                                {
                                    // Tears down the shared connection point, which ends delivery
                                    // of every event type, not just messages.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Stops after the first match.
                                break;
                            }
                            helperIndex = (helperIndex + 1);
                        }
                        while ((helperIndex < helperCount));
                    }
                }
            }
        }
        
        /// <summary>
        /// Adds an event handler for event _DTscCliEvents.onTaskResultMessageEventHandler
        /// </summary>
        public void add_onTaskResultMessage(_DTscCliEvents_onTaskResultMessageEventHandler handler)
        {
            // Lock, lazy Init, one helper per handler, as in the other add methods.
            lock(this){
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _DTscCliEvents_SinkHelper sinkHelper = new _DTscCliEvents_SinkHelper();
                int cookie = 0;
                // Registers the new helper with the event source and receives its cookie.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Only this delegate is set, so the helper reacts to onTaskResultMessage alone.
                sinkHelper.m_onTaskResultMessageDelegate = handler;
                // Kept for remove_onTaskResultMessage.
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }
        
        /// <summary>
        /// Removes an event handler for event _DTscCliEvents.onTaskResultMessageEventHandler
        /// </summary>
        public void remove_onTaskResultMessage(_DTscCliEvents_onTaskResultMessageEventHandler handler)
        {
            // Identical flow to the other remove methods, keyed on m_onTaskResultMessageDelegate.
            lock(this){
                if ((m_aEventSinkHelpers != null))
                {
                    // Count captured before RemoveAt.
                    int helperCount = m_aEventSinkHelpers.Count;
                    int helperIndex = 0;
                    if ((0 < helperCount))
                    {
                        do 
                        {
                            _DTscCliEvents_SinkHelper sinkHelper = ((_DTscCliEvents_SinkHelper)(m_aEventSinkHelpers[helperIndex]));
                            // The null check skips helpers from other events before Equals is
                            // called.
                            if (((sinkHelper.m_onTaskResultMessageDelegate != null) 
                                        && sinkHelper.m_onTaskResultMessageDelegate.Equals(handler)))
                            {
                                // The list entry goes first, then the COM registration.
                                m_aEventSinkHelpers.RemoveAt(helperIndex);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Teardown only when the list held this single helper.
                                if ((helperCount <= 1))
                                {
                                    // After this the provider holds no connection point until an
                                    // add calls Init.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Later duplicates of the same handler stay registered.
                                break;
                            }
                            helperIndex = (helperIndex + 1);
                        }
                        while ((helperIndex < helperCount));
                    }
                }
            }
        }
        
        /// <summary>
        /// Adds an event handler for event _DTscCliEvents.onTaskResultExceptionEventHandler
        /// </summary>
        public void add_onTaskResultException(_DTscCliEvents_onTaskResultExceptionEventHandler handler)
        {
            // Same add pattern: lazy Init under the lock, then one new sink helper.
            lock(this){
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _DTscCliEvents_SinkHelper sinkHelper = new _DTscCliEvents_SinkHelper();
                int cookie = 0;
                // Each handler gets its own advise cookie.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Only the task-result-exception delegate is assigned on this helper.
                sinkHelper.m_onTaskResultExceptionDelegate = handler;
                // Stored so it can be found and detached later.
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }
        
        /// <summary>
        /// Removes an event handler for event _DTscCliEvents.onTaskResultExceptionEventHandler
        /// </summary>
        public void remove_onTaskResultException(_DTscCliEvents_onTaskResultExceptionEventHandler handler)
        {
            // Same scan as the other remove methods, keyed on m_onTaskResultExceptionDelegate.
            lock(this){
                if ((m_aEventSinkHelpers != null))
                {
                    // Pre-removal count for the last-helper test.
                    int helperCount = m_aEventSinkHelpers.Count;
                    int helperIndex = 0;
                    if ((0 < helperCount))
                    {
                        do 
                        {
                            _DTscCliEvents_SinkHelper sinkHelper = ((_DTscCliEvents_SinkHelper)(m_aEventSinkHelpers[helperIndex]));
                            // Matches only helpers that carry this event's delegate.
                            if (((sinkHelper.m_onTaskResultExceptionDelegate != null) 
                                        && sinkHelper.m_onTaskResultExceptionDelegate.Equals(handler)))
                            {
                                // Removed from the shared list before detaching.
                                m_aEventSinkHelpers.RemoveAt(helperIndex);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Because the list is shared, this is true only when no handler of
                                // any event remains.
                                if ((helperCount <= 1))
                                {
                                    // Releases the connection point and clears both fields so a
                                    // later add starts over.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Only the first matching helper is removed.
                                break;
                            }
                            helperIndex = (helperIndex + 1);
                        }
                        while ((helperIndex < helperCount));
                    }
                }
            }
        }
        
        /// <summary>
        /// Adds an event handler for event _DTscCliEvents.onTaskResultDataEventHandler
        /// </summary>
        public void add_onTaskResultData(_DTscCliEvents_onTaskResultDataEventHandler handler)
        {
            // Same add pattern for the task-result-data event.
            lock(this){
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _DTscCliEvents_SinkHelper sinkHelper = new _DTscCliEvents_SinkHelper();
                int cookie = 0;
                // Advise must succeed before the helper is configured and stored.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Sets only the data delegate, the one whose callback receives the flattened task
                // result.
                sinkHelper.m_onTaskResultDataDelegate = handler;
                // Stored for remove_onTaskResultData.
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }
        
        /// <summary>
        /// Removes an event handler for event _DTscCliEvents.onTaskResultDataEventHandler
        /// </summary>
        public void remove_onTaskResultData(_DTscCliEvents_onTaskResultDataEventHandler handler)
        {
            // Same scan keyed on m_onTaskResultDataDelegate.
            lock(this){
                if ((m_aEventSinkHelpers != null))
                {
                    // Count is taken before removal.
                    int helperCount = m_aEventSinkHelpers.Count;
                    int helperIndex = 0;
                    if ((0 < helperCount))
                    {
                        do 
                        {
                            _DTscCliEvents_SinkHelper sinkHelper = ((_DTscCliEvents_SinkHelper)(m_aEventSinkHelpers[helperIndex]));
                            // Helpers without this delegate are skipped by the null check.
                            if (((sinkHelper.m_onTaskResultDataDelegate != null) 
                                        && sinkHelper.m_onTaskResultDataDelegate.Equals(handler)))
                            {
                                // List first, then Unadvise, as in every remove method.
                                m_aEventSinkHelpers.RemoveAt(helperIndex);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Only a removal that empties the list triggers the teardown.
                                if ((helperCount <= 1))
                                {
                                    // After release, both fields are null, and Init restores them
                                    // on the next add.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Stops at the first match.
                                break;
                            }
                            helperIndex = (helperIndex + 1);
                        }
                        while ((helperIndex < helperCount));
                    }
                }
            }
        }
        
        /// <summary>
        /// Stores the event source only; no connection work happens until the first add method runs
        /// Init.
        /// </summary>
        public _DTscCliEvents_EventProvider(object container)
        {
            // The cast throws InvalidCastException if the object passed in does not implement
            // IConnectionPointContainer.
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Lets callers run the provider's cleanup explicitly instead of waiting for the garbage
        /// collector.
        /// </summary>
        public void Dispose()
        {
            // Runs the provider's finalization logic directly on the calling thread.
            this.Finalize();
            // Stops the runtime from running the finalizer a second time for this object.
            GC.SuppressFinalize(this);
        }
    }
}
