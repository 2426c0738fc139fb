/*
 * Hosts a COM ActiveX control on a Windows Forms surface through AxHost and exposes its members as
 * typed .NET properties and methods. The constructor passes the control's class id to AxHost, and
 * AxHost calls AttachInterfaces, which stores the control's typed interface in ocx. CreateSink
 * connects an event multicaster to the control's event interface, and DetachSink disconnects it
 * through the saved cookie. Every property accessor and method first checks ocx and throws
 * InvalidActiveXStateException while it is null; otherwise it forwards its arguments unchanged and
 * returns the control's result. The three fields are the only state declared here, and the
 * lifecycle overrides and forwarding members share them.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxSEALCAPNTWEBLib
{
    /// <summary>
    /// DesignTimeVisible lets the designer show the host. ClsidAttribute carries the same class id
    /// string that the constructor passes to AxHost, so a change to the identifier must be made in
    /// both places to keep them in step.
    /// </summary>
    [DesignTimeVisible(true)]
    [System.Windows.Forms.AxHost.ClsidAttribute("{8a3acf7c-eae9-41ad-aa5b-108b19b73a68}")]
    public class AxSealCapNtWeb : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// Typed interface to the hosted COM object. It is null until AttachInterfaces assigns it.
        /// Because that method discards any exception, a failed cast also leaves it null, and every
        /// member below then throws InvalidActiveXStateException instead of a
        /// NullReferenceException.
        /// </summary>
        SEALCAPNTWEBLib._DSealCapNtWeb ocx;
        /// <summary>
        /// Sink object built in CreateSink with a reference back to this host. It is handed to the
        /// connection point as the receiver for the control's event interface, and this field keeps
        /// a reference to it while the connection lasts.
        /// </summary>
        AxSealCapNtWebEventMulticaster eventMulticaster;
        /// <summary>
        /// Connection handle returned when CreateSink links the multicaster to the control;
        /// DetachSink calls Disconnect on it. If CreateSink failed before assigning it, the field
        /// stays null, and the Disconnect call raises an exception that DetachSink's catch
        /// discards.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// Only passes the class id to AxHost, which uses it to create the COM instance. ocx is not
        /// touched here, so no member can be used until AttachInterfaces has run.
        /// </summary>
        public AxSealCapNtWeb() : base("8a3acf7c-eae9-41ad-aa5b-108b19b73a68") { }

        /// <summary>
        /// Sets the pattern every property repeats. The getter throws InvalidActiveXStateException
        /// tagged PropertyGet and the setter throws one tagged PropertySet, so the error names both
        /// the member and the kind of access. Hidden serialization keeps the designer from writing
        /// an assignment into form setup code, which could run while ocx is still null and throw.
        /// The DispId is metadata on the wrapper; the call itself goes through the same-named
        /// member of the ocx interface.
        /// </summary>
        [DispId(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string cPicName { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("cPicName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.cPicName; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("cPicName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.cPicName = value; } }
        /// <summary>
        /// Attribute order differs from the neighbouring properties, which has no effect. The value
        /// is read from the control on every access and never cached here, so it reflects whatever
        /// the control currently holds, for example after ResetFileList runs.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(3)]
        public virtual string cFileList { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("cFileList", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.cFileList; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("cFileList", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.cFileList = value; } }
        /// <summary>
        /// Typed as string, so the wrapper does no numeric parsing or formatting; any conversion is
        /// up to the caller and the control.
        /// </summary>
        [DispId(4)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string mergegap { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("mergegap", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.mergegap; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("mergegap", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.mergegap = value; } }
        /// <summary>
        /// Separate from the photoFormat arguments that RefreshImgList and SealCap take. The
        /// wrapper never copies this property into those calls, so a caller must supply both where
        /// both matter.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(5)]
        public virtual string PhotoFormat { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PhotoFormat", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.PhotoFormat; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PhotoFormat", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.PhotoFormat = value; } }
        /// <summary>
        /// The bool passes through in both directions without conversion in this wrapper.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(6)]
        public virtual bool bUploadDel { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("bUploadDel", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.bUploadDel; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("bUploadDel", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.bUploadDel = value; } }
        /// <summary>
        /// No path checking, trimming or existence test happens here; the text goes to the control
        /// exactly as given.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(7)]
        public virtual string CustomSavePath { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CustomSavePath", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.CustomSavePath; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CustomSavePath", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.CustomSavePath = value; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(8)]
        public virtual bool WriteLog { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WriteLog", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.WriteLog; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WriteLog", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.WriteLog = value; } }
        /// <summary>
        /// Declared int, so the full 32-bit range, negative values included, reaches the control
        /// without any range check here.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(9)]
        public virtual int asfBitRate { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("asfBitRate", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.asfBitRate; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("asfBitRate", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.asfBitRate = value; } }
        /// <summary>
        /// The proxy settings on this and the following two properties live only in the control.
        /// The wrapper holds no copy, so each read returns the control's current value and each
        /// write replaces it directly.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(10)]
        public virtual string strProxyServer { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("strProxyServer", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.strProxyServer; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("strProxyServer", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.strProxyServer = value; } }
        /// <summary>
        /// Has a setter like every other property; nothing in the wrapper makes it read-only, so
        /// writes reach the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(11)]
        public virtual string HttpResponse { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HttpResponse", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.HttpResponse; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HttpResponse", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.HttpResponse = value; } }
        [DispId(12)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string ProxyUser { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProxyUser", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.ProxyUser; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProxyUser", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.ProxyUser = value; } }
        /// <summary>
        /// Passed as a plain string like the other text properties; the wrapper adds no encoding or
        /// masking.
        /// </summary>
        [DispId(13)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string ProxyPassword { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProxyPassword", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.ProxyPassword; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProxyPassword", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.ProxyPassword = value; } }
        /// <summary>
        /// Independent of the GetBase64String method further down; neither one calls the other
        /// here.
        /// </summary>
        [DispId(14)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Img2Base64 { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Img2Base64", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.Img2Base64; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Img2Base64", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.Img2Base64 = value; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(15)]
        public virtual bool markdown { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("markdown", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.markdown; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("markdown", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.markdown = value; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(16)]
        public virtual string CustomImgName { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CustomImgName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.CustomImgName; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CustomImgName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.CustomImgName = value; } }
        /// <summary>
        /// Carries the lowest DispId even though it appears after higher ones. Since calls bind
        /// through the typed interface member rather than by position, its place in the file does
        /// not matter.
        /// </summary>
        [DispId(1)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool bIsRecord { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("bIsRecord", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.bIsRecord; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("bIsRecord", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.bIsRecord = value; } }
        [DispId(17)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool bDeleteIDBmp { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("bDeleteIDBmp", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.bDeleteIDBmp; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("bDeleteIDBmp", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.bDeleteIDBmp = value; } }
        /// <summary>
        /// From here through strIDHeadData, every value is a string the wrapper forwards without
        /// splitting, parsing or validation.
        /// </summary>
        [DispId(18)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string sIDInfoChar { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("sIDInfoChar", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.sIDInfoChar; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("sIDInfoChar", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.sIDInfoChar = value; } }
        [DispId(19)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string idName { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.idName; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.idName = value; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(20)]
        public virtual string idSex { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idSex", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.idSex; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idSex", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.idSex = value; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(21)]
        public virtual string idNation { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idNation", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.idNation; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idNation", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.idNation = value; } }
        [DispId(22)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string idBirth { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idBirth", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.idBirth; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idBirth", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.idBirth = value; } }
        [DispId(23)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string idAddress { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idAddress", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.idAddress; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idAddress", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.idAddress = value; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(24)]
        public virtual string idNum { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idNum", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.idNum; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idNum", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.idNum = value; } }
        [DispId(25)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string idIssue { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idIssue", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.idIssue; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idIssue", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.idIssue = value; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(26)]
        public virtual string idValidity { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idValidity", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.idValidity; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idValidity", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.idValidity = value; } }
        /// <summary>
        /// The year, month and day properties are strings, not numbers, so callers needing a date
        /// must combine and convert them themselves; empty or non-numeric text goes through
        /// unchanged.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(27)]
        public virtual string idBirthYear { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idBirthYear", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.idBirthYear; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idBirthYear", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.idBirthYear = value; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(28)]
        public virtual string idBirthMonth { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idBirthMonth", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.idBirthMonth; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idBirthMonth", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.idBirthMonth = value; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(29)]
        public virtual string idBirthDay { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idBirthDay", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.idBirthDay; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("idBirthDay", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.idBirthDay = value; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(30)]
        public virtual string strIDHeadData { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("strIDHeadData", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.strIDHeadData; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("strIDHeadData", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.strIDHeadData = value; } }
        /// <summary>
        /// Image-name and save-path properties are forwarded as given. Combining a name with a path
        /// is left to the caller or the control.
        /// </summary>
        [DispId(31)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string IDCardImgName { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IDCardImgName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.IDCardImgName; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IDCardImgName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.IDCardImgName = value; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(32)]
        public virtual string IDHeadImgName { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IDHeadImgName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.IDHeadImgName; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IDHeadImgName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.IDHeadImgName = value; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(33)]
        public virtual string strCardImgSavePath { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("strCardImgSavePath", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.strCardImgSavePath; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("strCardImgSavePath", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.strCardImgSavePath = value; } }
        [DispId(34)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string ImgName { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImgName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.ImgName; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImgName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.ImgName = value; } }
        [DispId(35)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool bShowMsgBox { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("bShowMsgBox", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.bShowMsgBox; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("bShowMsgBox", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.bShowMsgBox = value; } }
        /// <summary>
        /// Declared short, so values must fit in -32768 to 32767. A caller holding an int must
        /// cast, and an unchecked cast wraps: (short)40000 becomes 40000 - 65536 = -25536, which is
        /// what the control would receive.
        /// </summary>
        [DispId(36)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short pDPI { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("pDPI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.pDPI; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("pDPI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.pDPI = value; } }
        /// <summary>
        /// Typed short, while setRotate below takes an int. Values over 32767 can reach the control
        /// through setRotate but not through this property without wrapping.
        /// </summary>
        [DispId(37)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short nRotateAngle { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("nRotateAngle", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.nRotateAngle; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("nRotateAngle", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.nRotateAngle = value; } }
        [DispId(38)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short nColorSpace { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("nColorSpace", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.nColorSpace; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("nColorSpace", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.nColorSpace = value; } }
        /// <summary>
        /// WndLeft, WndTop, WndRight and WndBottom are four independent shorts. Setting all of them
        /// issues four separate property puts with no batching, so the control sees each coordinate
        /// change on its own, in the order the caller writes them.
        /// </summary>
        [DispId(39)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short WndLeft { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndLeft", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.WndLeft; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndLeft", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.WndLeft = value; } }
        [DispId(40)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short WndTop { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndTop", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.WndTop; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndTop", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.WndTop = value; } }
        [DispId(41)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short WndRight { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndRight", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.WndRight; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndRight", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.WndRight = value; } }
        [DispId(42)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short WndBottom { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndBottom", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.WndBottom; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndBottom", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.WndBottom = value; } }
        /// <summary>
        /// Last property in the sequence, carrying DispId 43. It is a plain bool pass-through like
        /// the others.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(43)]
        public virtual bool bGB2312Encode { get { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("bGB2312Encode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet); } return ocx.bGB2312Encode; } set { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("bGB2312Encode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet); } ocx.bGB2312Encode = value; } }
        /// <summary>
        /// Methods use the same null guard with MethodInvoke as the access kind. A COM error
        /// returned by the control surfaces as an exception from the interop call, and no method
        /// here catches it.
        /// </summary>
        public virtual void PandaCapturePlay() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PandaCapturePlay", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } ocx.PandaCapturePlay(); }
        /// <summary>
        /// The control's result is cast to int and returned. The wrapper gives no meaning to
        /// particular values, so callers must check them against what the control reports.
        /// </summary>
        public virtual int MergeImage() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MergeImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } int _ret = (int)ocx.MergeImage(); return _ret; }
        public virtual int IsMerge() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsMerge", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } int _ret = (int)ocx.IsMerge(); return _ret; }
        /// <summary>
        /// Both the argument and the result are short. The selection value is forwarded unchecked,
        /// so an out-of-range index reaches the control as is.
        /// </summary>
        public virtual short SetResolution(short resolutionSel) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetResolution", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } short _ret = (short)ocx.SetResolution(resolutionSel); return _ret; }
        /// <summary>
        /// The index goes straight to the control. The wrapper does not require any refresh call
        /// first, and it keeps no list it could check the index against.
        /// </summary>
        public virtual string GetResolutionByIdx(short idx) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetResolutionByIdx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } string _ret = (string)ocx.GetResolutionByIdx(idx); return _ret; }
        /// <summary>
        /// The short argument is forwarded as is; the int result is returned after the cast, with
        /// no interpretation here.
        /// </summary>
        public virtual int RefreshResolution(short devNameSel) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RefreshResolution", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } int _ret = (int)ocx.RefreshResolution(devNameSel); return _ret; }
        public virtual void ConfigCameraFilter() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ConfigCameraFilter", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } ocx.ConfigCameraFilter(); }
        public virtual int AddWaterMark() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AddWaterMark", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } int _ret = (int)ocx.AddWaterMark(); return _ret; }
        /// <summary>
        /// The format string is passed per call and is not taken from the PhotoFormat property.
        /// </summary>
        public virtual int RefreshImgList(string photoFormat) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RefreshImgList", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } int _ret = (int)ocx.RefreshImgList(photoFormat); return _ret; }
        public virtual string GetImgNameByIdx(short idx) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetImgNameByIdx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } string _ret = (string)ocx.GetImgNameByIdx(idx); return _ret; }
        /// <summary>
        /// Deletes by position and DeleteImgByName deletes by name; both forward their argument and
        /// return the control's short result without checking it.
        /// </summary>
        public virtual short DeleteImg(short cursel) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeleteImg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } short _ret = (short)ocx.DeleteImg(cursel); return _ret; }
        public virtual void TransImg() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TransImg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } ocx.TransImg(); }
        public virtual void ScreenCut() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ScreenCut", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } ocx.ScreenCut(); }
        /// <summary>
        /// x and y go to the control in that order; since both are short, a swapped call still
        /// compiles.
        /// </summary>
        public virtual void SetOutPutDPI(short x, short y) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOutPutDPI", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } ocx.SetOutPutDPI(x, y); }
        public virtual void SetCropMargin(short range) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetCropMargin", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } ocx.SetCropMargin(range); }
        public virtual void ManualToAuto() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ManualToAuto", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } ocx.ManualToAuto(); }
        /// <summary>
        /// The path goes to the control unchanged; a null or empty string is not rejected here.
        /// </summary>
        public virtual int VideoRecord(string videoPath) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("VideoRecord", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } int _ret = (int)ocx.VideoRecord(videoPath); return _ret; }
        public virtual void DisableCrop() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisableCrop", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } ocx.DisableCrop(); }
        /// <summary>
        /// The img argument is forwarded and the returned string cast and passed back; the wrapper
        /// does no Base64 work of its own.
        /// </summary>
        public virtual string GetBase64String(string img) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetBase64String", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } string _ret = (string)ocx.GetBase64String(img); return _ret; }
        public virtual short DeleteImgByName(string img) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeleteImgByName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } short _ret = (short)ocx.DeleteImgByName(img); return _ret; }
        /// <summary>
        /// Returns the control's answer cast to bool. The path argument is forwarded without
        /// checks.
        /// </summary>
        public virtual bool IDCardRead(string m_strBmpPath) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IDCardRead", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } bool _ret = (bool)ocx.IDCardRead(m_strBmpPath); return _ret; }
        /// <summary>
        /// The URL is handed to the control as given; this method and the next return the control's
        /// bool answer unchanged.
        /// </summary>
        public virtual bool HttpSendIDCard(string strURL) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HttpSendIDCard", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } bool _ret = (bool)ocx.HttpSendIDCard(strURL); return _ret; }
        public virtual bool HttpSendIDCHeadImg(string strURL) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HttpSendIDCHeadImg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } bool _ret = (bool)ocx.HttpSendIDCHeadImg(strURL); return _ret; }
        /// <summary>
        /// Returns a short. The wrapper neither reads nor changes any selection state; that lives
        /// entirely in the control.
        /// </summary>
        public virtual short UploadLocalImg(string strURL) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UploadLocalImg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } short _ret = (short)ocx.UploadLocalImg(strURL); return _ret; }
        public virtual bool SelectLocalImgs() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SelectLocalImgs", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } bool _ret = (bool)ocx.SelectLocalImgs(); return _ret; }
        /// <summary>
        /// Index-based lookup and RemoveLocalImg both take a short index and forward it unchecked,
        /// so bounds are the control's business.
        /// </summary>
        public virtual string GetLocalImgName(short index) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetLocalImgName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } string _ret = (string)ocx.GetLocalImgName(index); return _ret; }
        public virtual short RemoveLocalImg(short index) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RemoveLocalImg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } short _ret = (short)ocx.RemoveLocalImg(index); return _ret; }
        /// <summary>
        /// Takes no arguments and returns the control's short result as is.
        /// </summary>
        public virtual short RefreshLocalImg() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RefreshLocalImg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } short _ret = (short)ocx.RefreshLocalImg(); return _ret; }
        public virtual void TifTool() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TifTool", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } ocx.TifTool(); }
        /// <summary>
        /// Takes an int, unlike the short nRotateAngle property; the value is forwarded without
        /// range limits.
        /// </summary>
        public virtual void setRotate(int angle) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("setRotate", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } ocx.setRotate(angle); }
        /// <summary>
        /// Six string parameters are passed positionally in the order declared. Since all are
        /// strings, swapping two at a call site compiles and silently sends the wrong value; named
        /// arguments at call sites guard against that.
        /// </summary>
        public virtual int SealCapNet(string servIp, string servPort, string usrName, string usrPasswd, string ftpPath, string ftpFileName) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SealCapNet", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } int _ret = (int)ocx.SealCapNet(servIp, servPort, usrName, usrPasswd, ftpPath, ftpFileName); return _ret; }
        /// <summary>
        /// Void call with no arguments; any effect shows up in later reads of cFileList, which are
        /// always fetched fresh from the control.
        /// </summary>
        public virtual void ResetFileList() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ResetFileList", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } ocx.ResetFileList(); }
        /// <summary>
        /// The format string is passed per call, independently of the PhotoFormat property; the int
        /// result is returned unchanged.
        /// </summary>
        public virtual int SealCap(string photoFormat) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SealCap", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } int _ret = (int)ocx.SealCap(photoFormat); return _ret; }
        public virtual int SendSeal(string strURL) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SendSeal", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } int _ret = (int)ocx.SendSeal(strURL); return _ret; }
        /// <summary>
        /// Starting and stopping preview are separate forwarding calls. The wrapper keeps no flag
        /// for preview state, so it neither prevents repeated starts nor a stop without a start.
        /// </summary>
        public virtual int StartPreviewProc() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StartPreviewProc", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } int _ret = (int)ocx.StartPreviewProc(); return _ret; }
        public virtual int StopPreview() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StopPreview", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } int _ret = (int)ocx.StopPreview(); return _ret; }
        /// <summary>
        /// The int result is returned as is. The wrapper does not cache the device list, so
        /// GetDevNameByIdx always queries the control directly.
        /// </summary>
        public virtual int RefreshDevList() { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RefreshDevList", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } int _ret = (int)ocx.RefreshDevList(); return _ret; }
        public virtual string GetDevNameByIdx(short idx) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetDevNameByIdx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } string _ret = (string)ocx.GetDevNameByIdx(idx); return _ret; }
        /// <summary>
        /// The selection index is forwarded unchecked and the control's short result returned; no
        /// local selection is stored.
        /// </summary>
        public virtual short SetDevNameSel(short cursel) { if (ocx == null) { throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetDevNameSel", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke); } short _ret = (short)ocx.SetDevNameSel(cursel); return _ret; }

        /// <summary>
        /// AxHost override that hooks up event delivery. It passes ocx as the event source, so it
        /// relies on AttachInterfaces having stored the control already.
        /// </summary>
        protected override void CreateSink()
        {
            // Any exception while building the sink or connecting is discarded. Failing here
            // leaves the control without event delivery, and cookie may stay null.
            try
            {
                // The multicaster gets this host so it can route incoming events back to it; it
                // must exist before the cookie, which takes it as the sink.
                eventMulticaster = new AxSealCapNtWebEventMulticaster(this);
                // Connects the multicaster to the control's connection point for the
                // _DSealCapNtWebEvents interface; the returned cookie is kept so DetachSink can
                // undo the link.
                cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(SEALCAPNTWEBLib._DSealCapNtWebEvents));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// AxHost override that ends event delivery by undoing the connection made in CreateSink.
        /// </summary>
        protected override void DetachSink()
        {
            // The catch discards exceptions, including the one raised when cookie is null because
            // CreateSink never assigned it.
            try
            {
                // Uses the cookie saved by CreateSink. The field is not cleared afterward, so it
                // still refers to the disconnected handle.
                cookie.Disconnect();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// AxHost override that fetches the hosted object once it exists and keeps its typed
        /// interface for every forwarding member.
        /// </summary>
        protected override void AttachInterfaces()
        {
            // A failure in GetOcx or in the cast is discarded, which leaves ocx null; every member
            // then reports InvalidActiveXStateException instead of reaching the control.
            try
            {
                // Casts the object from GetOcx to the typed interface. If the object does not
                // implement it, the cast throws, the catch discards the exception, and ocx keeps
                // its previous value.
                ocx = (SEALCAPNTWEBLib._DSealCapNtWeb)GetOcx();
            }
            catch (Exception) { }
        }
    }
}
