namespace SEALCAPNTWEBLib
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// Event sink for the control's event interface; it defines no handlers of its own, so it only
    /// holds the connection cookie.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DSealCapNtWebEvents_SinkHelper : _DSealCapNtWebEvents
    {
        /// <summary>
        /// Cookie that identifies this sink's connection on the connection point; 0 means no
        /// connection is held.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Internal, so only code in this assembly can create a sink, and each one starts with no
        /// connection.
        /// </summary>
        internal _DSealCapNtWebEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    /// <summary>
    /// Connects managed event handlers to the control's COM connection point for its event
    /// interface.
    /// </summary>
    internal sealed class _DSealCapNtWebEvents_EventProvider : _DSealCapNtWebEvents_Event, IDisposable
    {
        /// <summary>
        /// The control object, cast from the constructor argument. The connection point is looked
        /// up on it lazily, in Init.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Sink helpers created by this provider. The list is created only in Init, so it stays
        /// null until Init runs.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Remains null until Init has run. It is also null if the container has no point for the
        /// requested interface.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point and prepares the sink list. This must run before any sink
        /// is advised, because both fields start out null.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            // The interface id is built from raw bytes. The Guid(byte[]) constructor reads the
            // first three groups little-endian, so these bytes must stay in this exact order.
            Guid riid = new Guid(new byte[] { 
                0xb7, 0xf2, 0x22, 0x8a, 0x23, 0x89, 140, 0x44, 0x89, 0x79, 0x9a, 0xdd, 0xaf, 0x16, 0x36, 0x88
             });
            // FindConnectionPoint returns an HRESULT through the COM wrapper. A failure surfaces
            // as an exception here, so nothing after this line runs.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            // A fresh list is created on every call, so calling Init again discards any sinks
            // already tracked.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// The argument must be the control itself. The cast throws InvalidCastException if the
        /// object does not expose IConnectionPointContainer.
        /// </summary>
        public _DSealCapNtWebEvents_EventProvider(object pUnkCP)
        {
            // Only the container is stored; no COM call is made until Init.
            this.m_ConnectionPointContainer = (IConnectionPointContainer) pUnkCP;
        }

        /// <summary>
        /// Only finalization is suppressed here; the tracked sinks and the connection point are not
        /// touched.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// ComImport coclass with no managed body. Every member is dispatched to the ActiveX control,
    /// and the CLSID in the Guid attribute picks which control is created.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("8A3ACF7C-EAE9-41AD-AA5B-108B19B73A68"), ComSourceInterfaces("SEALCAPNTWEBLib._DSealCapNtWebEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), ComImport]
    public class SealCapNtWebClass : _DSealCapNtWeb, SealCapNtWeb, _DSealCapNtWebEvents_Event
    {
        /// <summary>
        /// Each DispId has to match the id the control publishes for that member. Calls are routed
        /// by these ids, not by the member names, so renaming a member is safe but changing an id
        /// is not.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2c)]
        public virtual extern void setRotate(int angle);
        /// <summary>
        /// All six arguments are sent as BSTRs, including the port, so the caller must pass the
        /// port as text.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2d)]
        public virtual extern int SealCapNet([MarshalAs(UnmanagedType.BStr)] string ServIp, [MarshalAs(UnmanagedType.BStr)] string ServPort, [MarshalAs(UnmanagedType.BStr)] string UsrName, [MarshalAs(UnmanagedType.BStr)] string UsrPasswd, [MarshalAs(UnmanagedType.BStr)] string FtpPath, [MarshalAs(UnmanagedType.BStr)] string FtpFileName);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2e)]
        public virtual extern void ResetFileList();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2f)]
        public virtual extern int SealCap([MarshalAs(UnmanagedType.BStr)] string PhotoFormat);
        [DispId(0x30), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int SendSeal([MarshalAs(UnmanagedType.BStr)] string strURL);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x31)]
        public virtual extern int StartPreviewProc();
        /// <summary>
        /// DispId 50 is the decimal form of 0x32 and continues the sequence after 0x31.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(50)]
        public virtual extern int StopPreview();
        [DispId(0x33), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int RefreshDevList();
        /// <summary>
        /// BSTR results come back as managed strings. The marshaller frees the native BSTR after
        /// copying it.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x34)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetDevNameByIdx(short idx);
        /// <summary>
        /// The index is a 16-bit short, so callers cannot pass values outside -32768..32767.
        /// </summary>
        [DispId(0x35), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern short SetDevNameSel(short cursel);
        [DispId(0x36), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void PandaCapturePlay();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x37)]
        public virtual extern int MergeImage();
        [DispId(0x38), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int IsMerge();
        [DispId(0x39), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern short SetResolution(short resolutionSel);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3a)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetResolutionByIdx(short idx);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3b)]
        public virtual extern int RefreshResolution(short DevNameSel);
        /// <summary>
        /// DispId 60 is the decimal form of 0x3c and continues the sequence after 0x3b.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(60)]
        public virtual extern void ConfigCameraFilter();
        [DispId(0x3d), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int AddWaterMark();
        [DispId(0x3e), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int RefreshImgList([MarshalAs(UnmanagedType.BStr)] string PhotoFormat);
        [DispId(0x3f), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetImgNameByIdx(short idx);
        [DispId(0x40), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern short DeleteImg(short cursel);
        [DispId(0x41), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void TransImg();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x42)]
        public virtual extern void ScreenCut();
        /// <summary>
        /// Both values are shorts, which caps each DPI setting at 32767.
        /// </summary>
        [DispId(0x43), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void SetOutPutDPI(short x, short y);
        [DispId(0x44), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void SetCropMargin(short range);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x45)]
        public virtual extern void ManualToAuto();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x46)]
        public virtual extern int VideoRecord([MarshalAs(UnmanagedType.BStr)] string VideoPath);
        [DispId(0x47), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void DisableCrop();
        [DispId(0x48), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetBase64String([MarshalAs(UnmanagedType.BStr)] string Img);
        [DispId(0x49), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern short DeleteImgByName([MarshalAs(UnmanagedType.BStr)] string Img);
        /// <summary>
        /// The bool results use the default marshalling for this interop signature.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4a)]
        public virtual extern bool IDCardRead([MarshalAs(UnmanagedType.BStr)] string m_strBmpPath);
        [DispId(0x4b), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern bool HttpSendIDCard([MarshalAs(UnmanagedType.BStr)] string strURL);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4c)]
        public virtual extern bool HttpSendIDCHeadImg([MarshalAs(UnmanagedType.BStr)] string strURL);
        [DispId(0x4d), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern short UploadLocalImg([MarshalAs(UnmanagedType.BStr)] string strURL);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4e)]
        public virtual extern bool SelectLocalImgs();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4f)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetLocalImgName(short index);
        /// <summary>
        /// DispId 80 is the decimal form of 0x50 and continues the sequence after 0x4f.
        /// </summary>
        [DispId(80), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern short RemoveLocalImg(short index);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x51)]
        public virtual extern short RefreshLocalImg();
        [DispId(0x52), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void TifTool();
    }

    /// <summary>
    /// Pure dispatch interface: calls go through IDispatch::Invoke using the DispIds, so member
    /// order here does not affect the binding.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden), Guid("56E29921-F363-4FC6-ADF5-0C307B58A65D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DSealCapNtWeb
    {
        /// <summary>
        /// Same id as setRotate on the coclass. The angle is passed as a 32-bit int.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2c)]
        void setRotate(int angle);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2d)]
        int SealCapNet([MarshalAs(UnmanagedType.BStr)] string ServIp, [MarshalAs(UnmanagedType.BStr)] string ServPort, [MarshalAs(UnmanagedType.BStr)] string UsrName, [MarshalAs(UnmanagedType.BStr)] string UsrPasswd, [MarshalAs(UnmanagedType.BStr)] string FtpPath, [MarshalAs(UnmanagedType.BStr)] string FtpFileName);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2e)]
        void ResetFileList();
        [DispId(0x2f), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int SealCap([MarshalAs(UnmanagedType.BStr)] string PhotoFormat);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x30)]
        int SendSeal([MarshalAs(UnmanagedType.BStr)] string strURL);
        [DispId(0x31), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int StartPreviewProc();
        /// <summary>
        /// DispId 50 here must equal the coclass's StopPreview id, which is also 50 (0x32).
        /// </summary>
        [DispId(50), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int StopPreview();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x33)]
        int RefreshDevList();
        [DispId(0x34), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDevNameByIdx(short idx);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x35)]
        short SetDevNameSel(short cursel);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x36)]
        void PandaCapturePlay();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x37)]
        int MergeImage();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x38)]
        int IsMerge();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x39)]
        short SetResolution(short resolutionSel);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3a)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetResolutionByIdx(short idx);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3b)]
        int RefreshResolution(short DevNameSel);
        /// <summary>
        /// DispId 60 here must equal the coclass's ConfigCameraFilter id, which is also 60 (0x3c).
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(60)]
        void ConfigCameraFilter();
        [DispId(0x3d), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int AddWaterMark();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3e)]
        int RefreshImgList([MarshalAs(UnmanagedType.BStr)] string PhotoFormat);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3f)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetImgNameByIdx(short idx);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x40)]
        short DeleteImg(short cursel);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x41)]
        void TransImg();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x42)]
        void ScreenCut();
        [DispId(0x43), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void SetOutPutDPI(short x, short y);
        [DispId(0x44), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void SetCropMargin(short range);
        [DispId(0x45), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ManualToAuto();
        [DispId(0x46), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int VideoRecord([MarshalAs(UnmanagedType.BStr)] string VideoPath);
        [DispId(0x47), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void DisableCrop();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x48)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetBase64String([MarshalAs(UnmanagedType.BStr)] string Img);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x49)]
        short DeleteImgByName([MarshalAs(UnmanagedType.BStr)] string Img);
        [DispId(0x4a), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool IDCardRead([MarshalAs(UnmanagedType.BStr)] string m_strBmpPath);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4b)]
        bool HttpSendIDCard([MarshalAs(UnmanagedType.BStr)] string strURL);
        [DispId(0x4c), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool HttpSendIDCHeadImg([MarshalAs(UnmanagedType.BStr)] string strURL);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4d)]
        short UploadLocalImg([MarshalAs(UnmanagedType.BStr)] string strURL);
        [DispId(0x4e), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool SelectLocalImgs();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4f)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLocalImgName(short index);
        /// <summary>
        /// DispId 80 here must equal the coclass's RemoveLocalImg id, which is also 80 (0x50).
        /// </summary>
        [DispId(80), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        short RemoveLocalImg(short index);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x51)]
        short RefreshLocalImg();
        [DispId(0x52), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void TifTool();
    }
}
