/*
 * Declares the managed interop surface for a COM ActiveX control: a creatable class whose
 * properties and methods are all extern, so the runtime forwards each one to the native control
 * over IDispatch. Alongside it are the dispinterface, coclass and event-plumbing types. Code
 * creates the control through the SealCapNtWeb interface, whose CoClass attribute makes the
 * runtime instantiate SealCapNtWebClass by its CLSID, and then each call is dispatched by the
 * DispId attached to the member. The class and _DSealCapNtWeb declare the same 82 DispIds, 1 to 43
 * for properties and 44 to 82 for methods, and the two lists must stay identical or late-bound
 * calls reach the wrong member. The event provider keeps the connection-point container taken from
 * the control and, once Init runs, the connection point found for the interface id it builds, plus
 * a new list for sink helpers.
 */
namespace SEALCAPNTWEBLib
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// Implements the event dispinterface, which has no members. ClassInterface(None) stops the
    /// runtime from generating a class interface, so COM sees the helper only through
    /// _DSealCapNtWebEvents, and FHidden keeps it out of type-library browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DSealCapNtWebEvents_SinkHelper : _DSealCapNtWebEvents
    {
        /// <summary>
        /// Public cookie slot and the only state the helper carries; it holds 0 from construction
        /// until something assigns it.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Internal constructor, so helpers can be created only by code inside this assembly.
        /// </summary>
        internal _DSealCapNtWebEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    /// <summary>
    /// Keeps three references: the container it was built from, the connection point Init looks up,
    /// and the list Init creates. Only the constructor and Init assign them, so between
    /// construction and Init the connection point and the list are both null.
    /// </summary>
    internal sealed class _DSealCapNtWebEvents_EventProvider : _DSealCapNtWebEvents_Event, IDisposable
    {
        /// <summary>
        /// Assigned once by the constructor from the object passed in; Init asks it for the
        /// connection point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Untyped ArrayList, so anything read from it comes back as object and needs a cast. It is
        /// null until Init runs, and each Init call replaces it with an empty list.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until Init stores the result of FindConnectionPoint.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the container's connection point for the interface id built from the 16 bytes
        /// below, stores it, then starts an empty helper list. The constructor does not call it, so
        /// Init has to run before the connection point or the list is read.
        /// </summary>
        private void Init()
        {
            // Declared ahead of the call because FindConnectionPoint hands the point back through
            // an out parameter; the call overwrites the null start value.
            IConnectionPoint ppCP = null;
            // Guid(byte[]) requires exactly 16 bytes and throws ArgumentException otherwise. It
            // also reads the first eight bytes into the Guid's first three fields in little-endian
            // order, so any edit to this array has to follow that layout.
            Guid riid = new Guid(new byte[] { 
                0xb7, 0xf2, 0x22, 0x8a, 0x23, 0x89, 140, 0x44, 0x89, 0x79, 0x9a, 0xdd, 0xaf, 0x16, 0x36, 0x88
             });
            // The interface id is passed by ref, as the ComTypes signature requires. If the
            // container has no connection point for that id, the failing HRESULT is raised as a
            // COMException, and neither of the following assignments runs.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            // Runs only after a successful lookup, so a lookup that throws leaves whatever value
            // the field held before.
            this.m_ConnectionPoint = ppCP;
            // A new empty list replaces any earlier one, so calling Init a second time drops the
            // references to helpers that were added before it.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Receives the control as a plain object and casts it to IConnectionPointContainer. On a
        /// COM object that cast performs a QueryInterface, and when the interface is unsupported it
        /// throws InvalidCastException, so no provider gets built. A null argument casts to a null
        /// container, and Init then fails with a NullReferenceException.
        /// </summary>
        public _DSealCapNtWebEvents_EventProvider(object pUnkCP)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) pUnkCP;
        }

        /// <summary>
        /// Disposal consists only of GC.SuppressFinalize; the container, the connection point and
        /// the list keep their references afterwards.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// ComImport with the control's CLSID: the runtime creates the native control from this GUID
    /// and wraps it. Every member below is extern with InternalCall, so the runtime supplies each
    /// body by forwarding the call to the COM object. ComSourceInterfaces names the event interface
    /// by full type name in a list that ends in two null characters. The class implements the
    /// dispinterface, the coclass interface and the event interface, so the wrapped object casts to
    /// any of the three.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("8A3ACF7C-EAE9-41AD-AA5B-108B19B73A68"), ComSourceInterfaces("SEALCAPNTWEBLib._DSealCapNtWebEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), ComImport]
    public class SealCapNtWebClass : _DSealCapNtWeb, SealCapNtWeb, _DSealCapNtWebEvents_Event
    {
        // Properties 1-43: the control's settings and the fields it reads off an ID card.
        [DispId(1)]
        public virtual extern bool bIsRecord { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] set; }
        /// <summary>
        /// String properties cross IDispatch as BSTRs held in VARIANTs; a getter's BSTR comes back
        /// as a managed string, and assigning null sends a null BSTR.
        /// </summary>
        [DispId(2)]
        public virtual extern string cPicName { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] set; }
        [DispId(3)]
        public virtual extern string cFileList { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] set; }
        /// <summary>
        /// Typed as a string rather than a number, so whatever text is assigned reaches the control
        /// unparsed; the extern wrapper performs no range or format check here or on any other
        /// member.
        /// </summary>
        [DispId(4)]
        public virtual extern string mergegap { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] set; }
        [DispId(5)]
        public virtual extern string PhotoFormat { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] set; }
        /// <summary>
        /// Bool properties travel as VARIANT_BOOL, where true is -1 and false is 0; the marshaler
        /// converts in both directions.
        /// </summary>
        [DispId(6)]
        public virtual extern bool bUploadDel { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] set; }
        [DispId(7)]
        public virtual extern string CustomSavePath { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] set; }
        [DispId(8)]
        public virtual extern bool WriteLog { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] set; }
        /// <summary>
        /// The only int property, so it holds 32-bit values, unlike the seven short properties at
        /// DispIds 36 to 42, which hold only -32768 to 32767.
        /// </summary>
        [DispId(9)]
        public virtual extern int asfBitRate { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] set; }
        [DispId(10)]
        public virtual extern string strProxyServer { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] set; }
        /// <summary>
        /// Like all 43 properties it declares both get and set, so the wrapper allows writing it;
        /// whether the control accepts a write is decided on the native side.
        /// </summary>
        [DispId(11)]
        public virtual extern string HttpResponse { [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] set; }
        [DispId(12)]
        public virtual extern string ProxyUser { [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] set; }
        [DispId(13)]
        public virtual extern string ProxyPassword { [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] set; }
        [DispId(14)]
        public virtual extern string Img2Base64 { [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] set; }
        [DispId(15)]
        public virtual extern bool markdown { [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] set; }
        [DispId(16)]
        public virtual extern string CustomImgName { [MethodImpl(MethodImplOptions.InternalCall), DispId(16)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(16)] set; }
        [DispId(17)]
        public virtual extern bool bDeleteIDBmp { [MethodImpl(MethodImplOptions.InternalCall), DispId(17)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(17)] set; }
        [DispId(18)]
        public virtual extern string sIDInfoChar { [MethodImpl(MethodImplOptions.InternalCall), DispId(18)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(18)] set; }
        /// <summary>
        /// DispIds 18 through 34 are all string properties. Each read or write is its own
        /// IDispatch.Invoke, so reading the whole group costs seventeen separate calls into the
        /// control.
        /// </summary>
        [DispId(19)]
        public virtual extern string idName { [MethodImpl(MethodImplOptions.InternalCall), DispId(19)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(19)] set; }
        [DispId(20)]
        public virtual extern string idSex { [MethodImpl(MethodImplOptions.InternalCall), DispId(20)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(20)] set; }
        [DispId(21)]
        public virtual extern string idNation { [MethodImpl(MethodImplOptions.InternalCall), DispId(21)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(21)] set; }
        [DispId(22)]
        public virtual extern string idBirth { [MethodImpl(MethodImplOptions.InternalCall), DispId(22)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(22)] set; }
        [DispId(23)]
        public virtual extern string idAddress { [MethodImpl(MethodImplOptions.InternalCall), DispId(23)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(23)] set; }
        [DispId(24)]
        public virtual extern string idNum { [MethodImpl(MethodImplOptions.InternalCall), DispId(24)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(24)] set; }
        [DispId(25)]
        public virtual extern string idIssue { [MethodImpl(MethodImplOptions.InternalCall), DispId(25)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(25)] set; }
        [DispId(26)]
        public virtual extern string idValidity { [MethodImpl(MethodImplOptions.InternalCall), DispId(26)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(26)] set; }
        [DispId(27)]
        public virtual extern string idBirthYear { [MethodImpl(MethodImplOptions.InternalCall), DispId(27)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(27)] set; }
        [DispId(28)]
        public virtual extern string idBirthMonth { [MethodImpl(MethodImplOptions.InternalCall), DispId(28)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(28)] set; }
        [DispId(29)]
        public virtual extern string idBirthDay { [MethodImpl(MethodImplOptions.InternalCall), DispId(29)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(29)] set; }
        [DispId(30)]
        public virtual extern string strIDHeadData { [MethodImpl(MethodImplOptions.InternalCall), DispId(30)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(30)] set; }
        [DispId(31)]
        public virtual extern string IDCardImgName { [MethodImpl(MethodImplOptions.InternalCall), DispId(31)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(31)] set; }
        [DispId(32)]
        public virtual extern string IDHeadImgName { [MethodImpl(MethodImplOptions.InternalCall), DispId(32)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(32)] set; }
        [DispId(33)]
        public virtual extern string strCardImgSavePath { [MethodImpl(MethodImplOptions.InternalCall), DispId(33)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(33)] set; }
        [DispId(34)]
        public virtual extern string ImgName { [MethodImpl(MethodImplOptions.InternalCall), DispId(34)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(34)] set; }
        [DispId(35)]
        public virtual extern bool bShowMsgBox { [MethodImpl(MethodImplOptions.InternalCall), DispId(35)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(35)] set; }
        /// <summary>
        /// First of the seven short properties. An int variable holding 40000 cast to short in the
        /// default unchecked context wraps to 40000 − 65536 = −25536 before it reaches the control.
        /// </summary>
        [DispId(36)]
        public virtual extern short pDPI { [MethodImpl(MethodImplOptions.InternalCall), DispId(36)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(36)] set; }
        [DispId(37)]
        public virtual extern short nRotateAngle { [MethodImpl(MethodImplOptions.InternalCall), DispId(37)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(37)] set; }
        [DispId(38)]
        public virtual extern short nColorSpace { [MethodImpl(MethodImplOptions.InternalCall), DispId(38)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(38)] set; }
        /// <summary>
        /// The four Wnd values are separate properties, each assigned in its own dispatch call, so
        /// the control receives them one after another rather than as a single change.
        /// </summary>
        [DispId(39)]
        public virtual extern short WndLeft { [MethodImpl(MethodImplOptions.InternalCall), DispId(39)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(39)] set; }
        [DispId(40)]
        public virtual extern short WndTop { [MethodImpl(MethodImplOptions.InternalCall), DispId(40)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(40)] set; }
        [DispId(41)]
        public virtual extern short WndRight { [MethodImpl(MethodImplOptions.InternalCall), DispId(41)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(41)] set; }
        [DispId(42)]
        public virtual extern short WndBottom { [MethodImpl(MethodImplOptions.InternalCall), DispId(42)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(42)] set; }
        /// <summary>
        /// Last property at DispId 43. The methods continue at 0x2c, which is 44, so every id from
        /// 1 to 82 is used exactly once.
        /// </summary>
        [DispId(43)]
        public virtual extern bool bGB2312Encode { [MethodImpl(MethodImplOptions.InternalCall), DispId(43)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(43)] set; }
        /// <summary>
        /// Method DispIds are written in hexadecimal except for 50, 60 and 80, which are the
        /// decimal forms of 0x32, 0x3c and 0x50. The 39 methods take distinct ids from 44 to 82.
        /// This method takes an int even though nRotateAngle is a short.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2c)]
        public virtual extern void setRotate(int angle);
        /// <summary>
        /// Six string arguments, each marshalled as a BSTR. IDispatch passes them by position, so
        /// their order must match the control's own declaration. The int result is returned without
        /// the wrapper interpreting it.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2d)]
        public virtual extern int SealCapNet([MarshalAs(UnmanagedType.BStr)] string ServIp, [MarshalAs(UnmanagedType.BStr)] string ServPort, [MarshalAs(UnmanagedType.BStr)] string UsrName, [MarshalAs(UnmanagedType.BStr)] string UsrPasswd, [MarshalAs(UnmanagedType.BStr)] string FtpPath, [MarshalAs(UnmanagedType.BStr)] string FtpFileName);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2e)]
        public virtual extern void ResetFileList();
        /// <summary>
        /// The parameter shares its name with the PhotoFormat property (DispId 5), but it is a
        /// separate argument; nothing in the wrapper copies one into the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2f)]
        public virtual extern int SealCap([MarshalAs(UnmanagedType.BStr)] string PhotoFormat);
        /// <summary>
        /// Here the DispId attribute comes before MethodImpl, unlike some neighbours; attribute
        /// order has no effect, and only the DispId value steers the dispatch.
        /// </summary>
        [DispId(0x30), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int SendSeal([MarshalAs(UnmanagedType.BStr)] string strURL);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x31)]
        public virtual extern int StartPreviewProc();
        /// <summary>
        /// Written as decimal 50, which equals 0x32, so it directly follows StartPreviewProc at
        /// 0x31 (49).
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(50)]
        public virtual extern int StopPreview();
        [DispId(0x33), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int RefreshDevList();
        /// <summary>
        /// The BSTR result is converted to a managed string. The index is a short, so an int index
        /// needs a cast, and values above 32767 wrap to negative numbers.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x34)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetDevNameByIdx(short idx);
        /// <summary>
        /// Takes and returns a short, the same type RefreshResolution expects for its argument, so
        /// the value passes between the two without a cast.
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
        /// <summary>
        /// Returns a BSTR converted to a managed string, the same way GetDevNameByIdx does.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3a)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetResolutionByIdx(short idx);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3b)]
        public virtual extern int RefreshResolution(short DevNameSel);
        /// <summary>
        /// Decimal 60 is 0x3c, which sits between RefreshResolution at 0x3b and AddWaterMark at
        /// 0x3d.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(60)]
        public virtual extern void ConfigCameraFilter();
        [DispId(0x3d), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int AddWaterMark();
        /// <summary>
        /// Like SealCap, it takes its own format string argument, independent of the PhotoFormat
        /// property.
        /// </summary>
        [DispId(0x3e), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int RefreshImgList([MarshalAs(UnmanagedType.BStr)] string PhotoFormat);
        [DispId(0x3f), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetImgNameByIdx(short idx);
        /// <summary>
        /// Deletes by a short selection value, while DeleteImgByName takes a string; both return a
        /// short.
        /// </summary>
        [DispId(0x40), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern short DeleteImg(short cursel);
        [DispId(0x41), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void TransImg();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x42)]
        public virtual extern void ScreenCut();
        /// <summary>
        /// Sends two shorts in a single dispatch call, whereas pDPI is one short property that is
        /// set on its own.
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
        /// <summary>
        /// String in and string out, each as a BSTR, so a large result arrives as one native string
        /// that is converted into one managed string.
        /// </summary>
        [DispId(0x48), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetBase64String([MarshalAs(UnmanagedType.BStr)] string Img);
        [DispId(0x49), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern short DeleteImgByName([MarshalAs(UnmanagedType.BStr)] string Img);
        /// <summary>
        /// The bool result comes back as a VARIANT_BOOL and is converted to true or false.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4a)]
        public virtual extern bool IDCardRead([MarshalAs(UnmanagedType.BStr)] string m_strBmpPath);
        /// <summary>
        /// Returns bool, while SendSeal returns int and UploadLocalImg returns short, so each
        /// upload call's result has to be checked by its own type.
        /// </summary>
        [DispId(0x4b), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern bool HttpSendIDCard([MarshalAs(UnmanagedType.BStr)] string strURL);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4c)]
        public virtual extern bool HttpSendIDCHeadImg([MarshalAs(UnmanagedType.BStr)] string strURL);
        [DispId(0x4d), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern short UploadLocalImg([MarshalAs(UnmanagedType.BStr)] string strURL);
        /// <summary>
        /// Takes no arguments and returns bool through the same VARIANT_BOOL conversion as
        /// IDCardRead.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4e)]
        public virtual extern bool SelectLocalImgs();
        /// <summary>
        /// The index is a short, with the same cast and wrap rules as GetDevNameByIdx.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4f)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetLocalImgName(short index);
        /// <summary>
        /// Decimal 80 is 0x50, which falls between GetLocalImgName at 0x4f and RefreshLocalImg at
        /// 0x51.
        /// </summary>
        [DispId(80), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern short RemoveLocalImg(short index);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x51)]
        public virtual extern short RefreshLocalImg();
        /// <summary>
        /// Last member, at DispId 0x52, which is 82.
        /// </summary>
        [DispId(0x52), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void TifTool();
    }

    /// <summary>
    /// Pure dispinterface: InterfaceIsIDispatch sends every call through IDispatch.Invoke by
    /// DispId, so declaration order here does not matter, but each id must match the control's type
    /// library and the class above. Its GUID is also the GUID of the coclass interface
    /// SealCapNtWeb.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden), Guid("56E29921-F363-4FC6-ADF5-0C307B58A65D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DSealCapNtWeb
    {
        [DispId(1)]
        bool bIsRecord { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] set; }
        [DispId(2)]
        string cPicName { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] set; }
        [DispId(3)]
        string cFileList { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] set; }
        [DispId(4)]
        string mergegap { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] set; }
        [DispId(5)]
        string PhotoFormat { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] set; }
        [DispId(6)]
        bool bUploadDel { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] set; }
        [DispId(7)]
        string CustomSavePath { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] set; }
        [DispId(8)]
        bool WriteLog { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] set; }
        [DispId(9)]
        int asfBitRate { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] set; }
        [DispId(10)]
        string strProxyServer { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] set; }
        [DispId(11)]
        string HttpResponse { [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] set; }
        [DispId(12)]
        string ProxyUser { [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] set; }
        [DispId(13)]
        string ProxyPassword { [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] set; }
        [DispId(14)]
        string Img2Base64 { [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] set; }
        [DispId(15)]
        bool markdown { [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] set; }
        [DispId(16)]
        string CustomImgName { [MethodImpl(MethodImplOptions.InternalCall), DispId(16)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(16)] set; }
        [DispId(17)]
        bool bDeleteIDBmp { [MethodImpl(MethodImplOptions.InternalCall), DispId(17)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(17)] set; }
        [DispId(18)]
        string sIDInfoChar { [MethodImpl(MethodImplOptions.InternalCall), DispId(18)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(18)] set; }
        [DispId(19)]
        string idName { [MethodImpl(MethodImplOptions.InternalCall), DispId(19)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(19)] set; }
        [DispId(20)]
        string idSex { [MethodImpl(MethodImplOptions.InternalCall), DispId(20)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(20)] set; }
        [DispId(21)]
        string idNation { [MethodImpl(MethodImplOptions.InternalCall), DispId(21)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(21)] set; }
        [DispId(22)]
        string idBirth { [MethodImpl(MethodImplOptions.InternalCall), DispId(22)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(22)] set; }
        [DispId(23)]
        string idAddress { [MethodImpl(MethodImplOptions.InternalCall), DispId(23)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(23)] set; }
        [DispId(24)]
        string idNum { [MethodImpl(MethodImplOptions.InternalCall), DispId(24)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(24)] set; }
        [DispId(25)]
        string idIssue { [MethodImpl(MethodImplOptions.InternalCall), DispId(25)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(25)] set; }
        [DispId(26)]
        string idValidity { [MethodImpl(MethodImplOptions.InternalCall), DispId(26)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(26)] set; }
        [DispId(27)]
        string idBirthYear { [MethodImpl(MethodImplOptions.InternalCall), DispId(27)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(27)] set; }
        [DispId(28)]
        string idBirthMonth { [MethodImpl(MethodImplOptions.InternalCall), DispId(28)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(28)] set; }
        [DispId(29)]
        string idBirthDay { [MethodImpl(MethodImplOptions.InternalCall), DispId(29)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(29)] set; }
        [DispId(30)]
        string strIDHeadData { [MethodImpl(MethodImplOptions.InternalCall), DispId(30)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(30)] set; }
        [DispId(31)]
        string IDCardImgName { [MethodImpl(MethodImplOptions.InternalCall), DispId(31)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(31)] set; }
        [DispId(32)]
        string IDHeadImgName { [MethodImpl(MethodImplOptions.InternalCall), DispId(32)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(32)] set; }
        [DispId(33)]
        string strCardImgSavePath { [MethodImpl(MethodImplOptions.InternalCall), DispId(33)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(33)] set; }
        [DispId(34)]
        string ImgName { [MethodImpl(MethodImplOptions.InternalCall), DispId(34)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(34)] set; }
        [DispId(35)]
        bool bShowMsgBox { [MethodImpl(MethodImplOptions.InternalCall), DispId(35)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(35)] set; }
        /// <summary>
        /// DispIds 36 to 42 are shorts here just as they are in the class; changing a type in only
        /// one of the two declarations stops the class from implementing this interface.
        /// </summary>
        [DispId(36)]
        short pDPI { [MethodImpl(MethodImplOptions.InternalCall), DispId(36)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(36)] set; }
        [DispId(37)]
        short nRotateAngle { [MethodImpl(MethodImplOptions.InternalCall), DispId(37)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(37)] set; }
        [DispId(38)]
        short nColorSpace { [MethodImpl(MethodImplOptions.InternalCall), DispId(38)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(38)] set; }
        [DispId(39)]
        short WndLeft { [MethodImpl(MethodImplOptions.InternalCall), DispId(39)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(39)] set; }
        [DispId(40)]
        short WndTop { [MethodImpl(MethodImplOptions.InternalCall), DispId(40)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(40)] set; }
        [DispId(41)]
        short WndRight { [MethodImpl(MethodImplOptions.InternalCall), DispId(41)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(41)] set; }
        [DispId(42)]
        short WndBottom { [MethodImpl(MethodImplOptions.InternalCall), DispId(42)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(42)] set; }
        /// <summary>
        /// Final property at DispId 43, matching the class's bGB2312Encode.
        /// </summary>
        [DispId(43)]
        bool bGB2312Encode { [MethodImpl(MethodImplOptions.InternalCall), DispId(43)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(43)] set; }
        /// <summary>
        /// Mirrors the class declaration. Adding a member here without also adding it to the class
        /// stops the class from compiling, because the class must implement every interface member.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2c)]
        void setRotate(int angle);
        /// <summary>
        /// The same six BSTR parameters in the same order as the class version.
        /// </summary>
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
        /// Decimal 50 here as well, equal to 0x32.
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
        /// Decimal 60, equal to 0x3c, the same id the class uses.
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
        /// <summary>
        /// String-keyed delete that returns a short, matching the class signature.
        /// </summary>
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
        /// Decimal 80, equal to 0x50.
        /// </summary>
        [DispId(80), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        short RemoveLocalImg(short index);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x51)]
        short RefreshLocalImg();
        /// <summary>
        /// Last member at 0x52 (82), closing the unbroken id range that begins at 1.
        /// </summary>
        [DispId(0x52), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void TifTool();
    }

    /// <summary>
    /// The control's event dispinterface. The capture control raises no event the program handles,
    /// so it declares no members; the sink helper and the wrapper's multicaster implement it.
    /// </summary>
    [ComImport, Guid("8A22F2B7-8923-448C-8979-9ADDAF163688"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DSealCapNtWebEvents
    {
    }

    /// <summary>
    /// The .NET event side of _DSealCapNtWebEvents; its provider connects handlers to the control.
    /// </summary>
    [ComEventInterface(typeof(_DSealCapNtWebEvents), typeof(_DSealCapNtWebEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _DSealCapNtWebEvents_Event
    {
    }

    /// <summary>
    /// The coclass interface: creating it creates SealCapNtWebClass.
    /// </summary>
    [ComImport, Guid("56E29921-F363-4FC6-ADF5-0C307B58A65D"), CoClass(typeof(SealCapNtWebClass))]
    public interface SealCapNtWeb : _DSealCapNtWeb, _DSealCapNtWebEvents_Event
    {
    }
}
