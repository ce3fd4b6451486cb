/*
 * Declares the managed view of a COM media converter: interfaces to build jobs and profiles, read
 * job details back and poll state, plus the plumbing that turns the converter's callbacks into
 * .NET events. The ComEventInterface attribute on _IHDX4MediaConverterEventSink_Event names
 * _IHDX4MediaConverterEventSink_EventProvider as the provider for its events. That provider finds
 * the connection point for the dispatch sink interface and advises one sink helper per added
 * handler. Its lock guards the connection point and helper list, which are created on the first
 * add, dropped on the last remove, and unadvised by Dispose. The enums give named integer codes
 * for targets, work state, quality steps, passes and stereo modes.
 */
namespace HDX4MediaConverter
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Outgoing interface the converter calls through IDispatch. The DispId on each method, not its
    /// position, decides which callback a dispatch number reaches, so ids 1 to 4 must stay paired
    /// with these methods. Its GUID is the IID the provider passes to FindConnectionPoint.
    /// </summary>
    [ComImport]
    [Guid("0C128224-9259-4CA8-AB13-575E671ABDDD")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IHDX4MediaConverterEventSink
    {
        /// <summary>
        /// PreserveSig keeps the signature as declared, so no HRESULT return is added and a failure
        /// code is not turned into an exception.
        /// </summary>
        [DispId(0x00000001)]
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnStart();
        /// <summary>
        /// UnmanagedType.Error marshals hrCode as an HRESULT.
        /// </summary>
        [DispId(0x00000002)]
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnStop([MarshalAs(UnmanagedType.Error)][In] int hrCode);
        [DispId(0x00000003)]
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnError([MarshalAs(UnmanagedType.Error)][In] int hrCode, [MarshalAs(UnmanagedType.BStr)][In] string bstrDescription);
        /// <summary>
        /// Carries thirteen values, with the two sizes as 64-bit longs and the flags as plain ints.
        /// It has the same order and types as GetProgress on IHDX4MediaConverterState, so event
        /// handlers and polling code can share one parameter layout.
        /// </summary>
        [DispId(0x00000004)]
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProgress([In] int lJobsProgress, [In] int lJobProgress, [In] int lSegmentProgress, [In] int lJobNumber, [In] int lJobsCount, [In] long llDestFileSize, [In] long llFullDestSize, [MarshalAs(UnmanagedType.BStr)][In] string bstrcDestFileName, [MarshalAs(UnmanagedType.BStr)][In] string bstrSourceFileName, [In] int bIsMediaFile, [In] int bIsDVD, [In] int lPassIndex, [In] int lTotalPassNumber);
    }

    /// <summary>
    /// IUnknown-based counterpart with the same four methods and no DispIds. Calls are matched by
    /// vtable slot, so reordering these methods would send calls to the wrong one. The provider
    /// looks up only the dispatch sink's IID, not this one.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0C128224-9259-4CA8-AB13-575E671ABDDC")]
    public interface _IHDX4MediaConverterEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnStart();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnStop([MarshalAs(UnmanagedType.Error)][In] int hrCode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnError([MarshalAs(UnmanagedType.Error)][In] int hrCode, [MarshalAs(UnmanagedType.BStr)][In] string bstrDescription);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProgress([In] int lJobsProgress, [In] int lJobProgress, [In] int lSegmentProgress, [In] int lJobNumber, [In] int lJobsCount, [In] long llDestFileSize, [In] long llFullDestSize, [MarshalAs(UnmanagedType.BStr)][In] string bstrcDestFileName, [MarshalAs(UnmanagedType.BStr)][In] string bstrSourceFileName, [In] int bIsMediaFile, [In] int bIsDVD, [In] int lPassIndex, [In] int lTotalPassNumber);
    }

    /// <summary>
    /// Each delegate matches its sink method parameter for parameter. ComVisible(false) keeps the
    /// delegates out of anything exported to COM.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IHDX4MediaConverterEventSink_OnStopEventHandler([MarshalAs(UnmanagedType.Error)][In] int hrCode);

    [ComVisible(false)]
    public delegate void _IHDX4MediaConverterEventSink_OnProgressEventHandler([In] int lJobsProgress, [In] int lJobProgress, [In] int lSegmentProgress, [In] int lJobNumber, [In] int lJobsCount, [In] long llDestFileSize, [In] long llFullDestSize, [MarshalAs(UnmanagedType.BStr)][In] string bstrcDestFileName, [MarshalAs(UnmanagedType.BStr)][In] string bstrSourceFileName, [In] int bIsMediaFile, [In] int bIsDVD, [In] int lPassIndex, [In] int lTotalPassNumber);

    [ComVisible(false)]
    public delegate void _IHDX4MediaConverterEventSink_OnErrorEventHandler([MarshalAs(UnmanagedType.Error)][In] int hrCode, [MarshalAs(UnmanagedType.BStr)][In] string bstrDescription);

    [ComVisible(false)]
    public delegate void _IHDX4MediaConverterEventSink_OnStartEventHandler();

    /// <summary>
    /// The converter's events as managed events. Adding a handler connects a sink helper to the
    /// COM object through the provider named here.
    /// </summary>
    [ComEventInterface(typeof(_IHDX4MediaConverterEventSink), typeof(_IHDX4MediaConverterEventSink_EventProvider))]
    [ComVisible(false)]
    public interface _IHDX4MediaConverterEventSink_Event
    {
        event _IHDX4MediaConverterEventSink_OnStartEventHandler OnStart;

        event _IHDX4MediaConverterEventSink_OnStopEventHandler OnStop;

        event _IHDX4MediaConverterEventSink_OnErrorEventHandler OnError;

        event _IHDX4MediaConverterEventSink_OnProgressEventHandler OnProgress;
    }

    public partial class CHDX4MediaConverterImplClass
    {
        /// <summary>
        /// Declared extern, so these event accessors have no managed body here.
        /// </summary>
        public virtual extern event _IHDX4MediaConverterEventSink_OnStartEventHandler OnStart;

        public virtual extern event _IHDX4MediaConverterEventSink_OnStopEventHandler OnStop;

        public virtual extern event _IHDX4MediaConverterEventSink_OnErrorEventHandler OnError;

        public virtual extern event _IHDX4MediaConverterEventSink_OnProgressEventHandler OnProgress;
    }

    /// <summary>
    /// Connects one sink helper per added handler to the source's connection point, as SelneNo's
    /// provider does. The connection point is found on the first add and released on the last
    /// remove.
    /// </summary>
    internal sealed class _IHDX4MediaConverterEventSink_EventProvider : _IHDX4MediaConverterEventSink_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor and used only by Init to look up the connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Helpers currently advised, in the order they were added. It is null before the first add
        /// and after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// A null value means the connection point has not been found yet or was released. Add uses
        /// that as its cue to call Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// The cast throws InvalidCastException if source is not a connection point container. No
        /// COM call is made until the first handler is added.
        /// </summary>
        public _IHDX4MediaConverterEventSink_EventProvider(object source)
        {
            this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)source;
        }

        /// <summary>
        /// Called only from Add, under the lock, while m_ConnectionPoint is null. It fetches the
        /// connection point and starts an empty helper list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            System.Guid iid = typeof(_IHDX4MediaConverterEventSink).GUID;
            // On a failing HRESULT this ComTypes call throws. m_ConnectionPoint then stays null,
            // so the next add tries again.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out connectionPoint);
            this.m_ConnectionPoint = connectionPoint;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Advises the helper, whose delegate is already set, and tracks it only once Advise
        /// succeeds.
        /// </summary>
        private void Add(_IHDX4MediaConverterEventSink_SinkHelper item)
        {
            // Locking on the provider serializes Add, Remove and Finalize, so list and connection
            // point change together.
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                int cookie = 0;
                // Advise returns the cookie that Unadvise needs later. If Advise throws, the
                // helper is never stored, and the list stays as it was, possibly freshly created
                // and empty.
                this.m_ConnectionPoint.Advise(item, out cookie);
                // The cookie is kept on the helper because Remove and Finalize unadvise each
                // helper by its own cookie.
                item.m_dwCookie = cookie;
                this.m_aEventSinkHelpers.Add(item);
            }
        }

        /// <summary>
        /// Unadvises the first helper that matches. The last one releases the connection point, and
        /// the next add finds it again.
        /// </summary>
        private void Remove(Predicate<_IHDX4MediaConverterEventSink_SinkHelper> match)
        {
            lock (this)
            {
                // A null list means nothing was ever added or everything has been removed, so
                // there is nothing to match.
                if (this.m_aEventSinkHelpers == null)
                {
                    return;
                }
                // Only the first match in add order is removed. If the same handler was added
                // twice, two helpers exist and one remove unadvises just the earlier one.
                foreach (_IHDX4MediaConverterEventSink_SinkHelper item in this.m_aEventSinkHelpers)
                {
                    if (match(item))
                    {
                        // Removing from the list inside the foreach works only because the method
                        // returns right after, without advancing the enumerator again.
                        this.m_aEventSinkHelpers.Remove(item);
                        this.m_ConnectionPoint.Unadvise(item.m_dwCookie);
                        // Once the last helper goes, the connection point is released and both
                        // fields are nulled, so the next Add runs Init again.
                        if (this.m_aEventSinkHelpers.Count == 0)
                        {
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Each add builds a helper with only this event's delegate set, giving one advised helper
        /// per handler. For example, two OnStart handlers and one OnProgress handler mean three
        /// Advise calls and three cookies.
        /// </summary>
        public event _IHDX4MediaConverterEventSink_OnStartEventHandler OnStart
        {
            add { this.Add(new _IHDX4MediaConverterEventSink_SinkHelper { m_OnStartDelegate = value }); }
            // Matching looks only at this event's delegate field and uses Delegate.Equals, so a
            // different delegate instance with the same target and method still matches. Removing
            // null or a handler never added finds nothing and changes nothing.
            remove { this.Remove(item => item.m_OnStartDelegate != null && item.m_OnStartDelegate.Equals(value)); }
        }

        public event _IHDX4MediaConverterEventSink_OnStopEventHandler OnStop
        {
            add { this.Add(new _IHDX4MediaConverterEventSink_SinkHelper { m_OnStopDelegate = value }); }
            remove { this.Remove(item => item.m_OnStopDelegate != null && item.m_OnStopDelegate.Equals(value)); }
        }

        public event _IHDX4MediaConverterEventSink_OnErrorEventHandler OnError
        {
            add { this.Add(new _IHDX4MediaConverterEventSink_SinkHelper { m_OnErrorDelegate = value }); }
            remove { this.Remove(item => item.m_OnErrorDelegate != null && item.m_OnErrorDelegate.Equals(value)); }
        }

        public event _IHDX4MediaConverterEventSink_OnProgressEventHandler OnProgress
        {
            add { this.Add(new _IHDX4MediaConverterEventSink_SinkHelper { m_OnProgressDelegate = value }); }
            remove { this.Remove(item => item.m_OnProgressDelegate != null && item.m_OnProgressDelegate.Equals(value)); }
        }

        /// <summary>
        /// Runs the same cleanup as Finalize, then suppresses the finalizer so it does not run
        /// again.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Ends every connection that remains and releases the connection point, ignoring what
        /// fails on the way.
        /// </summary>
        public void Finalize()
        {
            lock (this)
            {
                try
                {
                    // A null connection point means nothing is advised, so there is nothing to
                    // undo.
                    if (this.m_ConnectionPoint != null)
                    {
                        // One try wraps the whole loop, so an exception from any Unadvise ends the
                        // loop and also skips the release below.
                        foreach (_IHDX4MediaConverterEventSink_SinkHelper item in this.m_aEventSinkHelpers)
                        {
                            this.m_ConnectionPoint.Unadvise(item.m_dwCookie);
                        }
                        // The fields are not cleared here, unlike in Remove.
                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// Code 0 is none, 1 to 7 name fixed targets, and 8 is custom.
    /// </summary>
    public enum __MIDL___MIDL_itf_HDX4MediaConverter_0001_0070_0001 : int
    {
        eEBPT_NONE = 0,
        eEBPT_PSP = 1,
        eEBPT_PS3 = 2,
        eEBPT_WII = 3,
        eEBPT_IPOD = 4,
        eEBPT_ZUNE = 5,
        eEBPT_XBOX = 6,
        eEBPT_FLV = 7,
        eEBPT_CUSTOM = 8,
    }

    /// <summary>
    /// Three work-state codes, with 0 for unknown.
    /// </summary>
    public enum __MIDL___MIDL_itf_HDX4MediaConverter_0001_0069_0001 : int
    {
        EEBST_UNKNOWN = 0,
        EEBST_ENGODING = 1,
        EEBST_STOPPED = 2,
    }

    /// <summary>
    /// Numbers rise as quality falls: 1 is highest and 5 is lowest, while 0 means none.
    /// </summary>
    public enum __MIDL___MIDL_itf_HDX4MediaConverter_0001_0070_0002 : int
    {
        eEBPTQS_NONE = 0,
        eEBPTQS_HIGHEST = 1,
        eEBPTQS_HIGH = 2,
        eEBPTQS_MEDIUM = 3,
        eEBPTQS_LOW = 4,
        eEBPTQS_LOWEST = 5,
    }

    /// <summary>
    /// Pass-count codes: 1 and 2 are exact counts, and 3 covers anything more.
    /// </summary>
    public enum __MIDL___MIDL_itf_HDX4MediaConverter_0001_0070_0003 : int
    {
        eEBPPS_NONE = 0,
        eEBPPS_ONE = 1,
        eEBPPS_TWO = 2,
        eEBPPS_MULTI = 3,
    }

    /// <summary>
    /// Channel-layout codes: 0 is none, and 4 and 5 are the multichannel layouts.
    /// </summary>
    public enum __MIDL___MIDL_itf_HDX4MediaConverter_0001_0070_0004 : int
    {
        eEBPSM_NONE = 0,
        eEBPSM_STEREO = 1,
        eEBPSM_JSTEREO = 2,
        eEBPSM_MONO = 3,
        eEBPSM_5_1 = 4,
        eEBPSM_7_1 = 5,
    }

    /// <summary>
    /// IUnknown vtable interface, so method order must match the native layout. Each Create call
    /// takes the target and source paths plus start and end positions as doubles; the DVD and audio
    /// CD forms add a title or track number.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0C0AC99E-CD7E-45F6-81C1-7BEEFE9BF8C1"), TypeLibType(TypeLibTypeFlags.FOleAutomation)]
    public interface IHDX4MediaConverterJob
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateFileJob([In, MarshalAs(UnmanagedType.BStr)] string bstrTargetFilepath, [In, MarshalAs(UnmanagedType.BStr)] string bstrSourceFilepath, [In] double dStartPosition, [In] double dEndPosition);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateDVDJob([In, MarshalAs(UnmanagedType.BStr)] string bstrTargetFilepath, [In, MarshalAs(UnmanagedType.BStr)] string bstrSourceFilepath, [In] int lTilte, [In] double dStartPosition, [In] double dEndPosition);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateAudioCDJob([In, MarshalAs(UnmanagedType.BStr)] string bstrTargetFilepath, [In, MarshalAs(UnmanagedType.BStr)] string bstrSourceFilepath, [In] int lTrack, [In] double dStartPosition, [In] double dEndPosition);
        /// <summary>
        /// Streams are added by id. bDirectStream is passed as an int, not a bool, and is handed to
        /// the converter as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddVideoStream([In] int lVideoStreamID, [In] int bDirectStream);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddAudioStream([In] int lAudioStreamID, [In] int bDirectStream);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddSubpictureStream([In] int lSubpictureStreamID, [In] int bDirectStream);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetProfile([In, MarshalAs(UnmanagedType.BStr)] string strXMLProfile);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clear();
        /// <summary>
        /// The job comes back as a BSTR through the out parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Get([Out, MarshalAs(UnmanagedType.BStr)] out string pbstrJob);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddMetaInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrTagName, [In, MarshalAs(UnmanagedType.BStr)] string bstrTag);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClearMetaInfo();
    }

    /// <summary>
    /// Lets callers poll the converter instead of, or as well as, listening for its events.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0DD6F308-7187-476B-BC09-ABF11D7DFAA0"), TypeLibType(TypeLibTypeFlags.FOleAutomation)]
    public interface IHDX4MediaConverterState
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetState([Out, ComAliasName("HDX4MediaConverter.EBEWorkState")] out EBEWorkState pState);
        /// <summary>
        /// These are the same thirteen values, in the same order, that OnProgress delivers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetProgress([Out] out int plJobsProgress, [Out] out int plJobProgress, [Out] out int plSegmentProgress, [Out] out int plJobNumber, [Out] out int plJobsCount, [Out] out long pllDestFileSize, [Out] out long pllFullDestSize, [Out, MarshalAs(UnmanagedType.BStr)] out string pbstrcDestFileName, [Out, MarshalAs(UnmanagedType.BStr)] out string pbstrSourceFileName, [Out] out int pbIsMediaFile, [Out] out int pbIsDVD, [Out] out int plPassIndex, [Out] out int plTotalPassNumber);
    }

    /// <summary>
    /// A profile is started from an XML string or a template, adjusted by the setters, and read
    /// back as XML through GetProfile.
    /// </summary>
    [ComImport, Guid("090D0AA2-3608-4406-842C-D3F2B0E670C3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeLibType(TypeLibTypeFlags.FOleAutomation)]
    public interface IHDX4MediaConverterSampleProfile
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateProfileFromXML([In, MarshalAs(UnmanagedType.BStr)] string bstrXMLProfile);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateProfile([In, ComAliasName("HDX4MediaConverter.EBEProfileTemplates")] EBEProfileTemplates eProfileType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetProfile([Out, MarshalAs(UnmanagedType.BStr)] out string pbstrXMLProfile);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ResetOptions();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClearOptions();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetQuality([In, ComAliasName("HDX4MediaConverter.EBEProfileQualitySteps")] EBEProfileQualitySteps eQuality);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFrameSize([In] int lWidth, [In] int lHeight);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetProcessingPass([In, ComAliasName("HDX4MediaConverter.EBEProfileProcessingPass")] EBEProfileProcessingPass eType);
        /// <summary>
        /// The audio setters take a stream id first. The video, frame and split setters take no
        /// stream id and apply to the profile as a whole.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAudioBitrate([In] int lStreamID, [In] int lBitrate);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetStereoMode([In] int lStreamID, [In, ComAliasName("HDX4MediaConverter.EBEProfileStereoMode")] EBEProfileStereoMode eStereoMode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAudioSampleRate([In] int lStreamID, [In] int lSampleRate);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetVideoBitrate([In] int lBitrate);
        /// <summary>
        /// The split size is a 64-bit long, while the bitrates are 32-bit ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSplitSize([In] long lSplitSize);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFrameRate([In] double dFrameRate);
    }

    /// <summary>
    /// The getters mirror the job interface's Create methods parameter for parameter, with out
    /// parameters in the same order.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FOleAutomation), Guid("0C0AC99E-CD7E-45F6-81C1-7BEEFE9BF8C2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHDX4MediaConverterJobInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFileJob([Out, MarshalAs(UnmanagedType.BStr)] out string pbstrTargetFilepath, [Out, MarshalAs(UnmanagedType.BStr)] out string pbstrSourceFilepath, [Out] out double pdStartPosition, [Out] out double pdEndPosition);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDVDJob([Out, MarshalAs(UnmanagedType.BStr)] out string pbstrTargetFilepath, [Out, MarshalAs(UnmanagedType.BStr)] out string pbstrSourceFilepath, [Out] out int plTilte, [Out] out double pdStartPosition, [Out] out double pdEndPosition);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAudioCDJob([Out, MarshalAs(UnmanagedType.BStr)] out string pbstrTargetFilepath, [Out, MarshalAs(UnmanagedType.BStr)] out string pbstrSourceFilepath, [Out] out int plTrack, [Out] out double pdStartPosition, [Out] out double pdEndPosition);
        /// <summary>
        /// Stream counts come back as unsigned ints, and the per-stream info calls take an unsigned
        /// index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNumberOfVideoStreams([Out] out uint pdwNumberOfVideoStreams);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNumberOfAudioStreams([Out] out uint pdwNumberOfAudioStreams);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNumberOfSubpictureStreams([Out] out uint pdwNumberOfSubpictureStreams);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetVideoStreamInfo([In] uint dwStreamIndex, [Out] out int plVideoStreamID, [Out] out int pbDirectStream);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAudioStreamInfo([In] uint dwStreamIndex, [Out] out int plAudioStreamID, [Out] out int pbDirectStream);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSubpictureStreamInfo([In] uint dwStreamIndex, [Out] out int lSubpictureStreamID, [Out] out int pbDirectStream);
    }
}
