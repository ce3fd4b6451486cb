/*
 * Declares the managed bindings for a COM capture object: a control interface for picking devices
 * and input lines, setting the record level, output file, format, bitrate, sample rate and
 * channels, and starting or stopping preview and capture; two event interfaces; two enums; a
 * creatable class; and the code that turns COM connection-point callbacks into .NET events. Method
 * calls on the class or on CSelneNoImpl go through the runtime straight to the COM object.
 * Subscribing to OnStart, OnStop or OnError goes through _ISelneNoEventsSink_EventProvider. The
 * provider looks up the connection point lazily and advises one _ISelneNoEventsSink_SinkHelper per
 * handler. It keeps those helpers in a list, guarded by a lock on itself. Removing the last
 * handler, or disposing the provider, ends the connections and releases the connection point.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SelneNo
{
	/// <summary>
	/// The COM object reaches this dispatch interface through IDispatch by the DispIds below, not
	/// by slot, so changing a DispId stops that event arriving, while reordering the methods does
	/// not.
	/// </summary>
	[ComImport, Guid("C1AB1E47-FCF0-4097-B1D7-09B327744403"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ISelneNoEventsSink
	{
		[MethodImpl(MethodCodeType = MethodCodeType.Runtime), DispId(10)]
		[PreserveSig]
		void OnStart();

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime), DispId(20)]
		[PreserveSig]
		void OnStop();

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime), DispId(50)]
		[PreserveSig]
		void OnError([In, MarshalAs(UnmanagedType.Error)] int hrCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrDescription);
	}

	/// <summary>
	/// Declares the same three callbacks as a vtable-based interface: with no DispIds, callers
	/// reach them by slot, so their declaration order is the binary contract.
	/// </summary>
	[ComImport, Guid("C1AB1E47-FCF0-4097-B1D7-09B327744402"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface _ISelneNoEvents
	{
		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void OnStart();

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void OnStop();

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void OnError([In, MarshalAs(UnmanagedType.Error)] int hrCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrDescription);
	}

	/// <summary>
	/// Callers reach these methods by vtable slot in declaration order, so inserting, removing or
	/// reordering one sends every later call to the wrong native method. Without PreserveSig, each
	/// method returns an HRESULT natively, and a failure code surfaces as an exception rather than
	/// as a return value.
	/// </summary>
	[ComImport, Guid("C1AB1E47-FCF0-4097-B1D7-09B327744405"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface ISelneNo
	{
		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void GetNumberOfCaptureDevices(out int piDevices);

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void GetCaptureDeviceInfo([In] int iDeviceIndex, [Out, MarshalAs(UnmanagedType.BStr)] out string pbstrDeviceName);

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void SelectCaptureDevice([In] int iDeviceIndex);

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void GetNumberOfInputLines(out int piLines);

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void GetInputLineInfo([In] int iLineIndex, [Out, MarshalAs(UnmanagedType.BStr)] out string pbstrLineName);

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void SelectInputLine([In] int iLineIndex);

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void StartPreview();

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void StopPreview();

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void GetRecordLevel(out int iRecordLevel);

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void SetRecordLevel([In] int iRecordLevel);

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void SetOutputFileName([In, MarshalAs(UnmanagedType.BStr)] string bstrFileName);

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void SetOutputFormat([In, ComAliasName("SelneNo.eSelneNoOutputFormat")] eSelneNoOutputFormat eFormat);

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void SetBitrate([In] int iAudioBitrate);

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void SetSampleRate([In] int iAudioSampleRate);

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void SetChannels([In] int iAudioChannels);

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void StartCapture();

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void StopCapture();

		[MethodImpl(MethodCodeType = MethodCodeType.Runtime)]
		void GetState([Out, ComAliasName("SelneNo.eSelneNoState")] out eSelneNoState peState);
	}
	/// <summary>
	/// Members take ordinals from 0 in declaration order, eCMOF_NULL = 0 through eCMOF_OGG = 6.
	/// These numbers, not the names, cross to the COM object, so inserting a member renumbers every
	/// member after it.
	/// </summary>
	[Guid("C1AB1E47-FCF0-4097-B1D7-09B327744414")]
	public enum eSelneNoOutputFormat
	{
		eCMOF_NULL,
		eCMOF_AAC,
		eCMOF_MP3,
		eCMOF_WMA,
		eCMOF_WAVE,
		eCMOF_FLAC,
		eCMOF_OGG
	}
	/// <summary>
	/// GetState fills this enum from a plain integer, 0 for eCMST_NULL through 3 for eCMST_STOP. A
	/// C# enum accepts any int, so a value outside 0 to 3 arrives as an unnamed enum value rather
	/// than as an error.
	/// </summary>
	[Guid("C1AB1E47-FCF0-4097-B1D7-09B327744404")]
	public enum eSelneNoState
	{
		eCMST_NULL,
		eCMST_PREVIEW,
		eCMST_CAPTURE,
		eCMST_STOP
	}
	/// <summary>
	/// Constructing this ComImport class creates the COM object for its GUID, and the runtime
	/// routes each extern method to the matching ISelneNo member on that object, so none needs a
	/// managed body. ComSourceInterfaces names _ISelneNoEventsSink as the event source, which lets
	/// the extern events be wired through _ISelneNoEventsSink_EventProvider.
	/// </summary>
	[ComImport, ClassInterface(ClassInterfaceType.None), Guid("C1AB1E47-FCF0-4097-B1D7-09B327744406"), ComSourceInterfaces("SelneNo._ISelneNoEventsSink\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class CSelneNoImplClass : ISelneNo, CSelneNoImpl, _ISelneNoEventsSink_Event
	{
		/// <summary>
		/// Adding a handler to one of these events reaches the provider's add accessor, which opens
		/// one connection per handler.
		/// </summary>
		public virtual extern event _ISelneNoEventsSink_OnStartEventHandler OnStart;

		public virtual extern event _ISelneNoEventsSink_OnStopEventHandler OnStop;

		public virtual extern event _ISelneNoEventsSink_OnErrorEventHandler OnError;

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetNumberOfCaptureDevices(out int piDevices);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetCaptureDeviceInfo([In] int iDeviceIndex, [Out, MarshalAs(UnmanagedType.BStr)] out string pbstrDeviceName);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SelectCaptureDevice([In] int iDeviceIndex);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetNumberOfInputLines(out int piLines);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetInputLineInfo([In] int iLineIndex, [Out, MarshalAs(UnmanagedType.BStr)] out string pbstrLineName);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SelectInputLine([In] int iLineIndex);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void StartPreview();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void StopPreview();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetRecordLevel(out int iRecordLevel);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetRecordLevel([In] int iRecordLevel);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetOutputFileName([In, MarshalAs(UnmanagedType.BStr)] string bstrFileName);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetOutputFormat([In, ComAliasName("SelneNo.eSelneNoOutputFormat")] eSelneNoOutputFormat eFormat);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetBitrate([In] int iAudioBitrate);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetSampleRate([In] int iAudioSampleRate);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetChannels([In] int iAudioChannels);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void StartCapture();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void StopCapture();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetState([Out, ComAliasName("SelneNo.eSelneNoState")] out eSelneNoState peState);
	}

	/// <summary>
	/// ComVisible(false) keeps these delegate types out of what COM sees; only managed subscribers
	/// use them.
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISelneNoEventsSink_OnErrorEventHandler([In, MarshalAs(UnmanagedType.Error)] int hrCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrDescription);

	[ComVisible(false)]
	public delegate void _ISelneNoEventsSink_OnStartEventHandler();

	[ComVisible(false)]
	public delegate void _ISelneNoEventsSink_OnStopEventHandler();
	/// <summary>
	/// Same members and ordinals as eSelneNoState. Any change must be made in both enums.
	/// </summary>
	public enum __MIDL___MIDL_itf_SelneNo_0001_0066_0001
	{
		eCMST_NULL,
		eCMST_PREVIEW,
		eCMST_CAPTURE,
		eCMST_STOP
	}
	/// <summary>
	/// Same members and ordinals as eSelneNoOutputFormat. Any change must be made in both enums.
	/// </summary>
	public enum __MIDL___MIDL_itf_SelneNo_0001_0066_0002
	{
		eCMOF_NULL,
		eCMOF_AAC,
		eCMOF_MP3,
		eCMOF_WMA,
		eCMOF_WAVE,
		eCMOF_FLAC,
		eCMOF_OGG
	}
	/// <summary>
	/// Each instance is one connection. It is passed to Advise as the sink, holds the one delegate
	/// for the event it was created for, and keeps the cookie that Unadvise needs later. The COM
	/// object calls every event on every advised sink. For example, with one OnStart handler and
	/// two OnError handlers, three sinks are advised; a single OnError then reaches all three, and
	/// the null checks let only the two OnError handlers run.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class _ISelneNoEventsSink_SinkHelper : _ISelneNoEventsSink
	{
		public _ISelneNoEventsSink_OnStartEventHandler m_OnStartDelegate;

		public _ISelneNoEventsSink_OnStopEventHandler m_OnStopDelegate;

		public _ISelneNoEventsSink_OnErrorEventHandler m_OnErrorDelegate;

		/// <summary>
		/// Holds the cookie Advise returned; it stays 0 only until the add accessor stores it.
		/// </summary>
		public int m_dwCookie;

		public void OnStart()
		{
			if (this.m_OnStartDelegate != null)
			{
				this.m_OnStartDelegate();
			}
		}

		public void OnStop()
		{
			if (this.m_OnStopDelegate != null)
			{
				this.m_OnStopDelegate();
			}
		}

		public void OnError(int hrCode, string bstrDescription)
		{
			if (this.m_OnErrorDelegate != null)
			{
				this.m_OnErrorDelegate(hrCode, bstrDescription);
			}
		}

		internal _ISelneNoEventsSink_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_OnStartDelegate = null;
			this.m_OnStopDelegate = null;
			this.m_OnErrorDelegate = null;
		}
	}

	internal sealed partial class _ISelneNoEventsSink_EventProvider : _ISelneNoEventsSink_Event, IDisposable
	{
		/// <summary>
		/// The constructor casts the source to this container once, so a source that is not a
		/// connection-point container throws there, before any subscription.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// Holds one helper per live subscription, in the order added. It is non-null exactly while
		/// m_ConnectionPoint is, since Init sets both and the last removal clears both.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;

		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Asks the container for the connection point of the sink interface's IID and starts an
		/// empty helper list. The first add calls it, and so does the next add after the last
		/// removal has cleared the state.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
			System.Guid iid = typeof(_ISelneNoEventsSink).GUID;
			this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out connectionPoint);
			this.m_ConnectionPoint = connectionPoint;
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		public event _ISelneNoEventsSink_OnStartEventHandler OnStart
		{
			add
			{
				// Add, remove and Finalize all lock the provider itself, so the helper list and
				// the connection point always change together.
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_ISelneNoEventsSink_SinkHelper item = new _ISelneNoEventsSink_SinkHelper();
					int cookie = 0;
					// Advise runs before the helper joins the list, so if Advise throws nothing is
					// stored that would later need Unadvise.
					this.m_ConnectionPoint.Advise(item, out cookie);
					item.m_dwCookie = cookie;
					// The delegate is set only after Advise returns, so an OnStart arriving in
					// that gap finds it null and is skipped.
					item.m_OnStartDelegate = value;
					this.m_aEventSinkHelpers.Add(item);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_ISelneNoEventsSink_SinkHelper item = (_ISelneNoEventsSink_SinkHelper)this.m_aEventSinkHelpers[i];
							// Matches the first helper whose delegate equals value, with
							// Delegate.Equals comparing target and method. A handler added twice
							// stays connected once until it is removed again, and a handler never
							// added matches nothing.
							if (item.m_OnStartDelegate != null && item.m_OnStartDelegate.Equals(value))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(item.m_dwCookie);
								// count is the list size before RemoveAt, so count <= 1 means the
								// list is now empty. For example, with two helpers, the first
								// removal sees count 2 and keeps the connection point; the second
								// sees count 1, releases it and clears both fields.
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								// Breaking right after RemoveAt means the shifted indexes and the
								// stale count are never used.
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Follows the OnStart accessors step for step, differing only in which delegate field of
		/// the helper is set and matched.
		/// </summary>
		public event _ISelneNoEventsSink_OnStopEventHandler OnStop
		{
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_ISelneNoEventsSink_SinkHelper item = new _ISelneNoEventsSink_SinkHelper();
					int cookie = 0;
					this.m_ConnectionPoint.Advise(item, out cookie);
					item.m_dwCookie = cookie;
					item.m_OnStopDelegate = value;
					this.m_aEventSinkHelpers.Add(item);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_ISelneNoEventsSink_SinkHelper item = (_ISelneNoEventsSink_SinkHelper)this.m_aEventSinkHelpers[i];
							if (item.m_OnStopDelegate != null && item.m_OnStopDelegate.Equals(value))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(item.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Follows the OnStart accessors step for step, using m_OnErrorDelegate, whose handler
		/// receives the HRESULT and the description.
		/// </summary>
		public event _ISelneNoEventsSink_OnErrorEventHandler OnError
		{
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_ISelneNoEventsSink_SinkHelper item = new _ISelneNoEventsSink_SinkHelper();
					int cookie = 0;
					this.m_ConnectionPoint.Advise(item, out cookie);
					item.m_dwCookie = cookie;
					item.m_OnErrorDelegate = value;
					this.m_aEventSinkHelpers.Add(item);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_ISelneNoEventsSink_SinkHelper item = (_ISelneNoEventsSink_SinkHelper)this.m_aEventSinkHelpers[i];
							if (item.m_OnErrorDelegate != null && item.m_OnErrorDelegate.Equals(value))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(item.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Makes no COM calls; the connection point is looked up on the first subscription.
		/// </summary>
		public _ISelneNoEventsSink_EventProvider(object source)
		{
			this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)source;
		}

		/// <summary>
		/// Ends every remaining connection through Finalize, then tells the garbage collector not
		/// to finalize this object.
		/// </summary>
		public void Dispose()
		{
			this.Finalize();
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Shares the IID of ISelneNo, and through CoClass lets new CSelneNoImpl() construct a
	/// CSelneNoImplClass that offers both the methods and the events.
	/// </summary>
	[ComImport, Guid("C1AB1E47-FCF0-4097-B1D7-09B327744405"), CoClass(typeof(CSelneNoImplClass))]
	public interface CSelneNoImpl : ISelneNo, _ISelneNoEventsSink_Event
	{
	}

	/// <summary>
	/// ComEventInterface tells the runtime to implement these events on a COM object by creating an
	/// _ISelneNoEventsSink_EventProvider with that object as its source.
	/// </summary>
	[ComEventInterface(typeof(_ISelneNoEventsSink), typeof(_ISelneNoEventsSink_EventProvider)), ComVisible(false)]
	public interface _ISelneNoEventsSink_Event
	{
		event _ISelneNoEventsSink_OnStartEventHandler OnStart;

		event _ISelneNoEventsSink_OnStopEventHandler OnStop;

		event _ISelneNoEventsSink_OnErrorEventHandler OnError;
	}

	internal sealed partial class _ISelneNoEventsSink_EventProvider
	{
		/// <summary>
		/// Called by Dispose. Ends every connection that remains and releases the connection point,
		/// ignoring what fails on the way.
		/// </summary>
		public void Finalize()
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// A null connection point means no subscription remains. Otherwise the helper list
				// is non-null, by the invariant kept by Init and remove, so the loop has a list to
				// walk.
				if (this.m_ConnectionPoint != null)
				{
					foreach (_ISelneNoEventsSink_SinkHelper item in this.m_aEventSinkHelpers)
					{
						// Each helper was advised separately, so each cookie needs its own
						// Unadvise before the connection point is released.
						this.m_ConnectionPoint.Unadvise(item.m_dwCookie);
					}
					Marshal.ReleaseComObject(this.m_ConnectionPoint);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
	}
}
