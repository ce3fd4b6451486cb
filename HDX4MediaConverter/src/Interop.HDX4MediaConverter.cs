/*
 * Exposes a COM media conversion component to .NET, so managed code can queue conversion jobs,
 * build encoding profiles, start or stop the encoder and receive its callbacks. The three
 * creatable classes declare their members as extern with runtime-provided bodies, so every call is
 * forwarded to the underlying COM object and marshaled according to the attributes shown. The
 * three interfaces that carry CoClass attributes let `new` on an interface create the matching
 * class. Callbacks flow the other way: the COM object calls into the sink helper, which relays
 * each notification to whichever delegate is attached for that event.
 */
namespace HDX4MediaConverter
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// _IHDX4MediaConverterEventSink_SinkHelper
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IHDX4MediaConverterEventSink_SinkHelper : _IHDX4MediaConverterEventSink
    {
        /// <summary>
        /// Handler for the start notification; when it is null, OnStart does nothing, so a start
        /// with no subscriber is silently dropped rather than failing.
        /// </summary>
        public _IHDX4MediaConverterEventSink_OnStartEventHandler m_OnStartDelegate;
        
        /// <summary>
        /// Handler for the stop notification; OnStop hands it the integer code unchanged, without
        /// interpreting it.
        /// </summary>
        public _IHDX4MediaConverterEventSink_OnStopEventHandler m_OnStopDelegate;
        
        /// <summary>
        /// Handler for error notifications; OnError passes it both the code and the description
        /// string exactly as received.
        /// </summary>
        public _IHDX4MediaConverterEventSink_OnErrorEventHandler m_OnErrorDelegate;
        
        /// <summary>
        /// Handler for progress notifications, which carry thirteen values forwarded in the same
        /// order as the out parameters of GetProgress, so callbacks and polling deliver the same
        /// shape of data.
        /// </summary>
        public _IHDX4MediaConverterEventSink_OnProgressEventHandler m_OnProgressDelegate;
        
        /// <summary>
        /// Connection cookie kept alongside the delegates; it is zero after construction, and
        /// nothing in this class assigns it afterward.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Internal, so only code in this assembly can create a sink; every delegate starts unset,
        /// meaning any callback that arrives before a handler is attached is ignored.
        /// </summary>
        internal _IHDX4MediaConverterEventSink_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnStartDelegate = null;
            this.m_OnStopDelegate = null;
            this.m_OnErrorDelegate = null;
            this.m_OnProgressDelegate = null;
        }
        
        /// <summary>
        /// Called when the COM object signals a start; the null check keeps a missing handler from
        /// raising a NullReferenceException inside the callback.
        /// </summary>
        public void OnStart()
        {
            if (this.m_OnStartDelegate != null)
            {
                this.m_OnStartDelegate();
            }
        }
        
        public void OnStop(int hrCode)
        {
            if (this.m_OnStopDelegate != null)
            {
                this.m_OnStopDelegate(hrCode);
            }
        }
        
        /// <summary>
        /// The handler runs synchronously inside this call, so a slow handler holds up the COM
        /// object that raised the error until it returns.
        /// </summary>
        public void OnError(int hrCode, string bstrDescription)
        {
            if (this.m_OnErrorDelegate != null)
            {
                this.m_OnErrorDelegate(hrCode, bstrDescription);
            }
        }
        
        /// <summary>
        /// Relays a progress callback; the two long parameters carry values wider than 32 bits,
        /// while the counters, indexes and flag-like values are plain ints, as the signature
        /// declares.
        /// </summary>
        public void OnProgress(int lJobsProgress, int lJobProgress, int lSegmentProgress, int lJobNumber, int lJobsCount, long llDestFileSize, long llFullDestSize, string bstrcDestFileName, string bstrSourceFileName, int bIsMediaFile, int bIsDVD, int lPassIndex, int lTotalPassNumber)
        {
            if (this.m_OnProgressDelegate != null)
            {
                // An exception thrown by the handler is not caught here and leaves this method.
                this.m_OnProgressDelegate(lJobsProgress, lJobProgress, lSegmentProgress, lJobNumber, lJobsCount, llDestFileSize, llFullDestSize, bstrcDestFileName, bstrSourceFileName, bIsMediaFile, bIsDVD, lPassIndex, lTotalPassNumber);
            }
        }
    }
    
    /// <summary>
    /// CHDX4MediaConverterImplClass
    /// </summary>
    [ComImport]
    [Guid("032513A3-83EE-4420-AEBC-D47580902FDE")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("HDX4MediaConverter._IHDX4MediaConverterEventSink\0\0")]
    public partial class CHDX4MediaConverterImplClass : IHDX4MediaConverter, CHDX4MediaConverterImpl, _IHDX4MediaConverterEventSink_Event, IHDX4MediaConverterState
    {
        /// <summary>
        /// Each extern member below has no managed body; the runtime forwards the call to the COM
        /// object through the matching interface method and turns a failing HRESULT into an
        /// exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Reset();
        
        /// <summary>
        /// The job is marshaled as a COM interface pointer, so an object created through
        /// CHDX4MediaConverterJobImpl can be queued directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void AddJob([In] [MarshalAs(UnmanagedType.Interface)] CHDX4MediaConverterJobImpl pJob);
        
        /// <summary>
        /// Queues a job from XML text marshaled as a BSTR instead of from a job object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void AddJobXML([In] [MarshalAs(UnmanagedType.BStr)] string strXMLProfile);
        
        /// <summary>
        /// The count comes back through an out parameter because the methods return void and the
        /// COM result code is consumed by the marshaler.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetNumberOfJobs(out uint pdwNumberOfJobs);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetTemporaryDirectory([In] [MarshalAs(UnmanagedType.BStr)] string bstrTemporaryDirectory);
        
        /// <summary>
        /// The returned BSTR is converted into a managed string by the marshaler, so the caller
        /// receives a plain string and frees nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetTemporaryDirectory([MarshalAs(UnmanagedType.BStr)] out string pbstrTemporaryDirectory);
        
        /// <summary>
        /// EncRun, EncStop and EncPause take no arguments; the class offers two ways to follow a
        /// run, the event sink it declares as a source and polling through GetState and
        /// GetProgress.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void EncRun();
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void EncStop();
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void EncPause();
        
        /// <summary>
        /// ComAliasName records the type library name of the enum; any number the COM object
        /// returns is stored in the enum without error, even one that matches no declared member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetState([ComAliasName("HDX4MediaConverter.EBEWorkState")] out EBEWorkState pState);
        
        /// <summary>
        /// Polls the same thirteen values that OnProgress delivers, in the same order; every
        /// parameter is out, so each call fills all of them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetProgress(out int plJobsProgress, out int plJobProgress, out int plSegmentProgress, out int plJobNumber, out int plJobsCount, out long pllDestFileSize, out long pllFullDestSize, [MarshalAs(UnmanagedType.BStr)] out string pbstrcDestFileName, [MarshalAs(UnmanagedType.BStr)] out string pbstrSourceFileName, out int pbIsMediaFile, out int pbIsDVD, out int plPassIndex, out int plTotalPassNumber);
    }
    
    /// <summary>
    /// CHDX4MediaConverterImpl
    /// </summary>
    [ComImport]
    [Guid("032513A3-83EE-4420-AEBC-D47580902FDD")]
    [CoClass(typeof(CHDX4MediaConverterImplClass))]
    public interface CHDX4MediaConverterImpl : IHDX4MediaConverter, _IHDX4MediaConverterEventSink_Event
    {
    }
    
    /// <summary>
    /// CHDX4MediaConverterJobImpl
    /// </summary>
    [ComImport]
    [Guid("0C0AC99E-CD7E-45F6-81C1-7BEEFE9BF8C1")]
    [CoClass(typeof(CHDX4MediaConverterJobImplClass))]
    public interface CHDX4MediaConverterJobImpl : IHDX4MediaConverterJob
    {
    }
    
    /// <summary>
    /// CHDX4MediaConverterSampleProfileImpl
    /// </summary>
    [ComImport]
    [Guid("090D0AA2-3608-4406-842C-D3F2B0E670C3")]
    [CoClass(typeof(CHDX4MediaConverterSampleProfileImplClass))]
    public interface CHDX4MediaConverterSampleProfileImpl : IHDX4MediaConverterSampleProfile
    {
    }
    
    /// <summary>
    /// CHDX4MediaConverterJobImplClass
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("0C0AC99E-CD7E-45F6-81C1-7BEEFE9BF8C0")]
    public class CHDX4MediaConverterJobImplClass : IHDX4MediaConverterJob, CHDX4MediaConverterJobImpl, IHDX4MediaConverterJobInfo
    {
        /// <summary>
        /// Start and end positions are doubles passed by value; CreateDVDJob and CreateAudioCDJob
        /// insert one int before them and keep the same target-then-source order for the two paths.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void CreateFileJob([In] [MarshalAs(UnmanagedType.BStr)] string bstrTargetFilepath, [In] [MarshalAs(UnmanagedType.BStr)] string bstrSourceFilepath, [In] double dStartPosition, [In] double dEndPosition);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void CreateDVDJob([In] [MarshalAs(UnmanagedType.BStr)] string bstrTargetFilepath, [In] [MarshalAs(UnmanagedType.BStr)] string bstrSourceFilepath, [In] int lTilte, [In] double dStartPosition, [In] double dEndPosition);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void CreateAudioCDJob([In] [MarshalAs(UnmanagedType.BStr)] string bstrTargetFilepath, [In] [MarshalAs(UnmanagedType.BStr)] string bstrSourceFilepath, [In] int lTrack, [In] double dStartPosition, [In] double dEndPosition);
        
        /// <summary>
        /// The stream ID and the int flag are passed as plain ints; AddAudioStream and
        /// AddSubpictureStream follow the same two-argument shape.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void AddVideoStream([In] int lVideoStreamID, [In] int bDirectStream);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void AddAudioStream([In] int lAudioStreamID, [In] int bDirectStream);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void AddSubpictureStream([In] int lSubpictureStreamID, [In] int bDirectStream);
        
        /// <summary>
        /// Takes profile XML in the same BSTR string form that GetProfile on the sample profile
        /// class hands out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetProfile([In] [MarshalAs(UnmanagedType.BStr)] string strXMLProfile);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Clear();
        
        /// <summary>
        /// Returns the whole job as one string through an out BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Get([MarshalAs(UnmanagedType.BStr)] out string pbstrJob);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void AddMetaInfo([In] [MarshalAs(UnmanagedType.BStr)] string bstrTagName, [In] [MarshalAs(UnmanagedType.BStr)] string bstrTag);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void ClearMetaInfo();
        
        /// <summary>
        /// The getters mirror the Create methods: the same values in the same order, but as out
        /// parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetFileJob([MarshalAs(UnmanagedType.BStr)] out string pbstrTargetFilepath, [MarshalAs(UnmanagedType.BStr)] out string pbstrSourceFilepath, out double pdStartPosition, out double pdEndPosition);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetDVDJob([MarshalAs(UnmanagedType.BStr)] out string pbstrTargetFilepath, [MarshalAs(UnmanagedType.BStr)] out string pbstrSourceFilepath, out int plTilte, out double pdStartPosition, out double pdEndPosition);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetAudioCDJob([MarshalAs(UnmanagedType.BStr)] out string pbstrTargetFilepath, [MarshalAs(UnmanagedType.BStr)] out string pbstrSourceFilepath, out int plTrack, out double pdStartPosition, out double pdEndPosition);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetNumberOfVideoStreams(out uint pdwNumberOfVideoStreams);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetNumberOfAudioStreams(out uint pdwNumberOfAudioStreams);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetNumberOfSubpictureStreams(out uint pdwNumberOfSubpictureStreams);
        
        /// <summary>
        /// Takes an unsigned index and returns an ID and flag in the same pair shape that
        /// AddVideoStream accepts; the audio and subpicture versions work alike.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetVideoStreamInfo([In] uint dwStreamIndex, out int plVideoStreamID, out int pbDirectStream);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetAudioStreamInfo([In] uint dwStreamIndex, out int plAudioStreamID, out int pbDirectStream);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetSubpictureStreamInfo([In] uint dwStreamIndex, out int lSubpictureStreamID, out int pbDirectStream);
    }
    
    /// <summary>
    /// CHDX4MediaConverterSampleProfileImplClass
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("090D0AA2-3608-4406-842C-D3F2B0E670C4")]
    public class CHDX4MediaConverterSampleProfileImplClass : IHDX4MediaConverterSampleProfile, CHDX4MediaConverterSampleProfileImpl
    {
        /// <summary>
        /// A profile can be filled either from XML text or from one of the EBEProfileTemplates
        /// values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void CreateProfileFromXML([In] [MarshalAs(UnmanagedType.BStr)] string bstrXMLProfile);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void CreateProfile([In] [ComAliasName("HDX4MediaConverter.EBEProfileTemplates")] EBEProfileTemplates eProfileType);
        
        /// <summary>
        /// Reads the current profile back as XML text marshaled from a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetProfile([MarshalAs(UnmanagedType.BStr)] out string pbstrXMLProfile);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void ResetOptions();
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void ClearOptions();
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetQuality([In] [ComAliasName("HDX4MediaConverter.EBEProfileQualitySteps")] EBEProfileQualitySteps eQuality);
        
        /// <summary>
        /// Width and height are separate ints with no range check on the managed side, so any
        /// limits are whatever the COM object applies.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetFrameSize([In] int lWidth, [In] int lHeight);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetProcessingPass([In] [ComAliasName("HDX4MediaConverter.EBEProfileProcessingPass")] EBEProfileProcessingPass eType);
        
        /// <summary>
        /// Audio settings take a stream ID first, so each audio stream can be configured on its
        /// own; SetStereoMode and SetAudioSampleRate use the same pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetAudioBitrate([In] int lStreamID, [In] int lBitrate);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetStereoMode([In] int lStreamID, [In] [ComAliasName("HDX4MediaConverter.EBEProfileStereoMode")] EBEProfileStereoMode eStereoMode);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetAudioSampleRate([In] int lStreamID, [In] int lSampleRate);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetVideoBitrate([In] int lBitrate);
        
        /// <summary>
        /// The split size is a 64-bit long, unlike the int bitrates, so values above Int32.MaxValue
        /// can be passed; for example 5,000,000,000 fits here but not in SetVideoBitrate.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetSplitSize([In] long lSplitSize);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetFrameRate([In] double dFrameRate);
    }
    
    /// <summary>
    /// EBEProfileProcessingPass
    /// </summary>
    [Guid("090D0AA2-3608-4406-842C-D3F2B0E670C2")]
    public enum EBEProfileProcessingPass
    {
        
        /// <summary>
        /// The numeric values are what cross the COM boundary, so they must stay as assigned;
        /// renaming a member is harmless, but renumbering changes what the COM object receives.
        /// </summary>
        eEBPPS_NONE = 0,
        
        eEBPPS_ONE = 1,
        
        eEBPPS_TWO = 2,
        
        eEBPPS_MULTI = 3,
    }
    
    /// <summary>
    /// EBEProfileQualitySteps
    /// </summary>
    [Guid("090D0AA2-3608-4406-842C-D3F2B0E670C1")]
    public enum EBEProfileQualitySteps
    {
        
        /// <summary>
        /// Zero is the NONE member here, as in the other profile enums, and is also the value of an
        /// unassigned enum variable.
        /// </summary>
        eEBPTQS_NONE = 0,
        
        eEBPTQS_HIGHEST = 1,
        
        eEBPTQS_HIGH = 2,
        
        eEBPTQS_MEDIUM = 3,
        
        eEBPTQS_LOW = 4,
        
        eEBPTQS_LOWEST = 5,
    }
    
    /// <summary>
    /// EBEProfileStereoMode
    /// </summary>
    [Guid("090D0AA2-3608-4406-842C-D3F2B0E670C5")]
    public enum EBEProfileStereoMode
    {
        
        /// <summary>
        /// Passed per stream together with a stream ID through SetStereoMode.
        /// </summary>
        eEBPSM_NONE = 0,
        
        eEBPSM_STEREO = 1,
        
        eEBPSM_JSTEREO = 2,
        
        eEBPSM_MONO = 3,
        
        eEBPSM_5_1 = 4,
        
        eEBPSM_7_1 = 5,
    }
    
    /// <summary>
    /// EBEProfileTemplates
    /// </summary>
    [Guid("090D0AA2-3608-4406-842C-D3F2B0E670C0")]
    public enum EBEProfileTemplates
    {
        
        /// <summary>
        /// Passed to CreateProfile; the values run from 0 to 8 with no gaps.
        /// </summary>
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
    /// EBEWorkState
    /// </summary>
    [Guid("0DD6F308-7187-476B-BC09-ABF11D7DFAA1")]
    public enum EBEWorkState
    {
        
        /// <summary>
        /// Returned by GetState; zero is also what an unassigned EBEWorkState variable holds before
        /// the call fills it.
        /// </summary>
        EEBST_UNKNOWN = 0,
        
        EEBST_ENGODING = 1,
        
        EEBST_STOPPED = 2,
    }
    
    /// <summary>
    /// IHDX4MediaConverter
    /// </summary>
    [ComImport]
    [Guid("032513A3-83EE-4420-AEBC-D47580902FDD")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation)]
    public interface IHDX4MediaConverter
    {
        
        /// <summary>
        /// Declared as IUnknown-based, so calls are bound by vtable slot in declaration order;
        /// reordering, inserting or removing members here would call the wrong method on the COM
        /// object.
        /// </summary>
        void Reset();
        
        /// <summary>
        /// The job parameter is marshaled as an interface pointer, matching the AddJob signature on
        /// the class.
        /// </summary>
        void AddJob([MarshalAs(UnmanagedType.Interface)] [In] CHDX4MediaConverterJobImpl pJob);
        
        void AddJobXML([MarshalAs(UnmanagedType.BStr)] [In] string strXMLProfile);
        
        void GetNumberOfJobs(out uint pdwNumberOfJobs);
        
        void SetTemporaryDirectory([MarshalAs(UnmanagedType.BStr)] [In] string bstrTemporaryDirectory);
        
        void GetTemporaryDirectory([MarshalAs(UnmanagedType.BStr)] out string pbstrTemporaryDirectory);
        
        /// <summary>
        /// The three run-control methods come last in the vtable and take no arguments.
        /// </summary>
        void EncRun();
        
        void EncStop();
        
        void EncPause();
    }
}
