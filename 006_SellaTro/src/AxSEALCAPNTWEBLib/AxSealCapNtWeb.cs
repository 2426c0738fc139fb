/*
 * Wraps a COM ActiveX control so Windows Forms can host it, passing every property and method
 * straight through to the control's dispatch interface and wiring up its events. AxHost creates
 * the control from the class id, then calls AttachInterfaces to store the typed interface pointer
 * in ocx, and calls CreateSink to connect an event sink through a connection point; DetachSink
 * undoes that connection. Every public property and method first checks ocx and throws
 * InvalidActiveXStateException while it is null, so members work only between attachment and
 * teardown. Nothing is cached, checked or converted here: values and return codes come straight
 * from the control.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AxSEALCAPNTWEBLib
{
    /// <summary>
    /// The attribute and the constructor's base call name the same class id. AxHost creates the COM
    /// object from the string given to the base constructor, so changing one without the other
    /// would make the wrapper create a different object from the one the attribute names.
    /// DesignTimeVisible lets the form designer offer the control.
    /// </summary>
    [AxHost.Clsid("{8a3acf7c-eae9-41ad-aa5b-108b19b73a68}")]
    [DesignTimeVisible(true)]
    public class AxSealCapNtWeb : AxHost
    {
        /// <summary>
        /// Typed interface to the hosted control, set only in AttachInterfaces. It stays null
        /// before attachment, and also if the cast there fails. The guard at the top of every
        /// member reads this field.
        /// </summary>
        private SEALCAPNTWEBLib._DSealCapNtWeb ocx;
        /// <summary>
        /// Event sink object handed to the connection point in CreateSink. Keeping it in a field
        /// keeps it reachable for as long as this wrapper lives, so it is not collected while it is
        /// still connected.
        /// </summary>
        private AxSealCapNtWebEventMulticaster eventMulticaster;
        /// <summary>
        /// Result of connecting the sink to the control's event interface. It is used only by
        /// DetachSink to disconnect. It stays null if CreateSink failed before the cookie was
        /// assigned.
        /// </summary>
        private ConnectionPointCookie cookie;
        /// <summary>
        /// The base constructor only records the class id, and the COM object is created later by
        /// AxHost. So ocx is still null right after construction, and touching any property or
        /// method at that point throws InvalidActiveXStateException.
        /// </summary>
        public AxSealCapNtWeb()
            : base("8a3acf7c-eae9-41ad-aa5b-108b19b73a68")
        {
        }

        /// <summary>
        /// DispId carries the control's dispatch id for this property, but the call itself goes
        /// through the typed interface in ocx, not through the id. Hidden serialization means the
        /// designer writes no value for this property into the form's code, so any setting must be
        /// made in code after the control exists.
        /// </summary>
        [DispId(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string cPicName
        {
            get
            {
                // Guard shared by every member: while no control is attached there is nothing to
                // forward to, so the call fails fast instead of dereferencing null.
                if (this.ocx == null)
                {
                    // The exception names both the member and the kind of access (get, set or
                    // method call), so the message shows which member was used too early.
                    throw new AxHost.InvalidActiveXStateException("cPicName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Each read is a live call into the control. The result is whatever the control
                // holds at that moment, because this wrapper stores no copy.
                return this.ocx.cPicName;
            }
            set
            {
                if (this.ocx == null)
                {
                    // Setting a value before attachment throws instead of being remembered, so
                    // values set early are not applied later when the control appears.
                    throw new AxHost.InvalidActiveXStateException("cPicName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The string is handed to the control as is. Null, empty or oversized values reach
                // the control unchecked.
                this.ocx.cPicName = value;
            }
        }

        [DispId(3)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string cFileList
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("cFileList", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.cFileList;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("cFileList", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.cFileList = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(4)]
        public virtual string mergegap
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("mergegap", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.mergegap;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("mergegap", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.mergegap = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(5)]
        public virtual string PhotoFormat
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("PhotoFormat", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PhotoFormat;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("PhotoFormat", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PhotoFormat = value;
            }
        }

        /// <summary>
        /// Boolean properties are typed bool on the interop interface, so the conversion to and
        /// from the COM boolean happens in the interop layer, not here.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(6)]
        public virtual bool bUploadDel
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("bUploadDel", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.bUploadDel;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("bUploadDel", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.bUploadDel = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(7)]
        public virtual string CustomSavePath
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CustomSavePath", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CustomSavePath;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CustomSavePath", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CustomSavePath = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(8)]
        public virtual bool WriteLog
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("WriteLog", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.WriteLog;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("WriteLog", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.WriteLog = value;
            }
        }

        /// <summary>
        /// A 32-bit integer passed through with no range check, so any limits are enforced, or not,
        /// by the control alone.
        /// </summary>
        [DispId(9)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int asfBitRate
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("asfBitRate", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.asfBitRate;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("asfBitRate", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.asfBitRate = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(10)]
        public virtual string strProxyServer
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("strProxyServer", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.strProxyServer;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("strProxyServer", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.strProxyServer = value;
            }
        }

        /// <summary>
        /// This property has both a getter and a setter, and both forward directly. A value written
        /// here is read back only if the control keeps it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(11)]
        public virtual string HttpResponse
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("HttpResponse", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.HttpResponse;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("HttpResponse", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.HttpResponse = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(12)]
        public virtual string ProxyUser
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ProxyUser", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ProxyUser;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ProxyUser", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ProxyUser = value;
            }
        }

        /// <summary>
        /// The value travels as a plain string to and from the control, and this wrapper keeps no
        /// copy. Because serialization is hidden, a value typed into the designer's property grid
        /// is not written into the form's source code.
        /// </summary>
        [DispId(13)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string ProxyPassword
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ProxyPassword", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ProxyPassword;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ProxyPassword", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ProxyPassword = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(14)]
        public virtual string Img2Base64
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Img2Base64", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Img2Base64;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Img2Base64", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Img2Base64 = value;
            }
        }

        [DispId(15)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool markdown
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("markdown", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.markdown;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("markdown", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.markdown = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(16)]
        public virtual string CustomImgName
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CustomImgName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CustomImgName;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CustomImgName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CustomImgName = value;
            }
        }

        /// <summary>
        /// This property has dispatch id 1 although it is declared after ids 2 to 16. Declaration
        /// order has no effect here: only the id ties a wrapper property to the control's member.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(1)]
        public virtual bool bIsRecord
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("bIsRecord", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.bIsRecord;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("bIsRecord", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.bIsRecord = value;
            }
        }

        [DispId(17)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool bDeleteIDBmp
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("bDeleteIDBmp", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.bDeleteIDBmp;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("bDeleteIDBmp", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.bDeleteIDBmp = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(18)]
        public virtual string sIDInfoChar
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("sIDInfoChar", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.sIDInfoChar;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("sIDInfoChar", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.sIDInfoChar = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(19)]
        public virtual string idName
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.idName;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.idName = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(20)]
        public virtual string idSex
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idSex", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.idSex;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idSex", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.idSex = value;
            }
        }

        [DispId(21)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string idNation
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idNation", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.idNation;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idNation", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.idNation = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(22)]
        public virtual string idBirth
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idBirth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.idBirth;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idBirth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.idBirth = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(23)]
        public virtual string idAddress
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idAddress", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.idAddress;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idAddress", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.idAddress = value;
            }
        }

        [DispId(24)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string idNum
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idNum", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.idNum;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idNum", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.idNum = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(25)]
        public virtual string idIssue
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idIssue", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.idIssue;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idIssue", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.idIssue = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(26)]
        public virtual string idValidity
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idValidity", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.idValidity;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idValidity", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.idValidity = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(27)]
        public virtual string idBirthYear
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idBirthYear", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.idBirthYear;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idBirthYear", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.idBirthYear = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(28)]
        public virtual string idBirthMonth
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idBirthMonth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.idBirthMonth;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idBirthMonth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.idBirthMonth = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(29)]
        public virtual string idBirthDay
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idBirthDay", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.idBirthDay;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("idBirthDay", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.idBirthDay = value;
            }
        }

        /// <summary>
        /// Like the other string properties, the content is opaque to this wrapper, and any format
        /// or encoding is defined by the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(30)]
        public virtual string strIDHeadData
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("strIDHeadData", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.strIDHeadData;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("strIDHeadData", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.strIDHeadData = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(31)]
        public virtual string IDCardImgName
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("IDCardImgName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IDCardImgName;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("IDCardImgName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.IDCardImgName = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(32)]
        public virtual string IDHeadImgName
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("IDHeadImgName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IDHeadImgName;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("IDHeadImgName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.IDHeadImgName = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(33)]
        public virtual string strCardImgSavePath
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("strCardImgSavePath", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.strCardImgSavePath;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("strCardImgSavePath", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.strCardImgSavePath = value;
            }
        }

        [DispId(34)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string ImgName
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImgName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImgName;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImgName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ImgName = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(35)]
        public virtual bool bShowMsgBox
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("bShowMsgBox", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.bShowMsgBox;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("bShowMsgBox", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.bShowMsgBox = value;
            }
        }

        /// <summary>
        /// Typed short (16 bits), so callers holding an int must cast. For example, 300 casts to
        /// 300 unchanged, but 40000 wraps to -25536 before it ever reaches the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(36)]
        public virtual short pDPI
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("pDPI", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.pDPI;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("pDPI", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.pDPI = value;
            }
        }

        /// <summary>
        /// The property is short, while setRotate takes an int. The two are separate members of the
        /// control and are forwarded independently of each other.
        /// </summary>
        [DispId(37)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short nRotateAngle
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("nRotateAngle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.nRotateAngle;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("nRotateAngle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.nRotateAngle = value;
            }
        }

        /// <summary>
        /// Also a 16-bit value passed through without validation, so any set of allowed codes lives
        /// in the control.
        /// </summary>
        [DispId(38)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short nColorSpace
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("nColorSpace", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.nColorSpace;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("nColorSpace", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.nColorSpace = value;
            }
        }

        /// <summary>
        /// Methods use the MethodInvoke kind in their guard exception. The short result is returned
        /// unchanged, and what cursel selects and what the result means are decided by the control.
        /// </summary>
        public virtual short DeleteImg(short cursel)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("DeleteImg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.DeleteImg(cursel);
        }

        /// <summary>
        /// A void method, so this wrapper reports nothing back. A failure inside the control shows
        /// up only as a COM exception raised by the interop call, or not at all.
        /// </summary>
        public virtual void TransImg()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("TransImg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.TransImg();
        }

        public virtual void ScreenCut()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ScreenCut", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ScreenCut();
        }

        /// <summary>
        /// Both values are shorts and are passed in the order x then y. Swapping them compiles
        /// silently because the types match.
        /// </summary>
        public virtual void SetOutPutDPI(short x, short y)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetOutPutDPI", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetOutPutDPI(x, y);
        }

        /// <summary>
        /// The range value is forwarded as a 16-bit integer without any bounds check.
        /// </summary>
        public virtual void SetCropMargin(short range)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetCropMargin", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetCropMargin(range);
        }

        public virtual void ManualToAuto()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ManualToAuto", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ManualToAuto();
        }

        /// <summary>
        /// Returns the control's int result directly. The path string is not checked or normalised
        /// before it is passed on.
        /// </summary>
        public virtual int VideoRecord(string videoPath)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("VideoRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.VideoRecord(videoPath);
        }

        public virtual void DisableCrop()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("DisableCrop", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DisableCrop();
        }

        /// <summary>
        /// The string argument and the string result are both passed through untouched. A null
        /// argument goes to the control as is.
        /// </summary>
        public virtual string GetBase64String(string img)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetBase64String", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetBase64String(img);
        }

        /// <summary>
        /// Both this method and DeleteImg return a short from the control. One takes a name and the
        /// other an index, and this wrapper does no lookup between the two.
        /// </summary>
        public virtual short DeleteImgByName(string img)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("DeleteImgByName", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.DeleteImgByName(img);
        }

        /// <summary>
        /// The bool result comes straight from the control's method. Any data the call produces can
        /// only be read afterwards through the control's own properties.
        /// </summary>
        public virtual bool IDCardRead(string m_strBmpPath)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("IDCardRead", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.IDCardRead(m_strBmpPath);
        }

        /// <summary>
        /// The URL is forwarded unchanged, and the bool result is the control's own report.
        /// </summary>
        public virtual bool HttpSendIDCard(string strURL)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("HttpSendIDCard", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.HttpSendIDCard(strURL);
        }

        public virtual bool HttpSendIDCHeadImg(string strURL)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("HttpSendIDCHeadImg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.HttpSendIDCHeadImg(strURL);
        }

        /// <summary>
        /// The int angle goes to the control unchanged. Unlike nRotateAngle, the value is not
        /// narrowed to 16 bits on the way.
        /// </summary>
        public virtual void setRotate(int angle)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("setRotate", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.setRotate(angle);
        }

        /// <summary>
        /// All six parameters are strings passed by position in the same order. Swapping two
        /// arguments, such as the user name and the password, still compiles, so argument order
        /// must be checked by hand.
        /// </summary>
        public virtual int SealCapNet(string servIp, string servPort, string usrName, string usrPasswd, string ftpPath, string ftpFileName)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SealCapNet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SealCapNet(servIp, servPort, usrName, usrPasswd, ftpPath, ftpFileName);
        }

        /// <summary>
        /// Forwarded with no return value. The wrapper's cFileList property reads the control's
        /// current value, so nothing needs refreshing on this side afterwards.
        /// </summary>
        public virtual void ResetFileList()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ResetFileList", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ResetFileList();
        }

        /// <summary>
        /// The format string is a parameter here and also a separate property (PhotoFormat). The
        /// wrapper sends only the argument to this method and does not touch the property.
        /// </summary>
        public virtual int SealCap(string photoFormat)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SealCap", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SealCap(photoFormat);
        }

        public virtual int SendSeal(string strURL)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SendSeal", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SendSeal(strURL);
        }

        /// <summary>
        /// The int result is passed back as returned. Callers decide success from its value,
        /// because no exception is raised for a failure the control reports through its return
        /// code.
        /// </summary>
        public virtual int StartPreviewProc()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("StartPreviewProc", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.StartPreviewProc();
        }

        /// <summary>
        /// Forwarded just like StartPreviewProc, with its return code unchanged. The wrapper tracks
        /// no preview state, so calling the two in any order or repeatedly is up to the control.
        /// </summary>
        public virtual int StopPreview()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("StopPreview", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.StopPreview();
        }

        /// <summary>
        /// Returns the control's int result unchanged. The wrapper keeps no device list of its own,
        /// so the names read with GetDevNameByIdx always come from the control.
        /// </summary>
        public virtual int RefreshDevList()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("RefreshDevList", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.RefreshDevList();
        }

        /// <summary>
        /// The index is a short and is not checked against any count. An out-of-range value reaches
        /// the control, which decides what to return.
        /// </summary>
        public virtual string GetDevNameByIdx(short idx)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetDevNameByIdx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetDevNameByIdx(idx);
        }

        /// <summary>
        /// Returns the control's short result directly. The selection index passes through without
        /// validation.
        /// </summary>
        public virtual short SetDevNameSel(short cursel)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetDevNameSel", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetDevNameSel(cursel);
        }

        public virtual void PandaCapturePlay()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("PandaCapturePlay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PandaCapturePlay();
        }

        public virtual int MergeImage()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("MergeImage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.MergeImage();
        }

        public virtual int IsMerge()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("IsMerge", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.IsMerge();
        }

        /// <summary>
        /// Forwards the index as a 16-bit value and returns the control's short result.
        /// </summary>
        public virtual short SetResolution(short resolutionSel)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetResolution", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetResolution(resolutionSel);
        }

        public virtual string GetResolutionByIdx(short idx)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetResolutionByIdx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetResolutionByIdx(idx);
        }

        /// <summary>
        /// Takes a short index and returns an int, both passed through without translation.
        /// </summary>
        public virtual int RefreshResolution(short devNameSel)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("RefreshResolution", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.RefreshResolution(devNameSel);
        }

        public virtual void ConfigCameraFilter()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ConfigCameraFilter", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ConfigCameraFilter();
        }

        public virtual int AddWaterMark()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("AddWaterMark", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.AddWaterMark();
        }

        /// <summary>
        /// The photoFormat argument is passed as given. The count or code returned is whatever the
        /// control produces.
        /// </summary>
        public virtual int RefreshImgList(string photoFormat)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("RefreshImgList", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.RefreshImgList(photoFormat);
        }

        /// <summary>
        /// Like GetDevNameByIdx, the index is unchecked, and the returned string comes straight
        /// from the control.
        /// </summary>
        public virtual string GetImgNameByIdx(short idx)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetImgNameByIdx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetImgNameByIdx(idx);
        }

        /// <summary>
        /// Called by AxHost after the control exists, to subscribe to its events. Any exception is
        /// caught and dropped. If the connection fails, no events reach this wrapper, but the
        /// properties and methods keep working.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                // The sink is built first with a reference to this wrapper, so it exists before
                // the connection point is asked to call into it.
                this.eventMulticaster = new AxSealCapNtWebEventMulticaster(this);
                // Connecting asks ocx for the connection point of the given event interface and
                // registers the sink there. If ocx is null, or the connection cannot be made, this
                // throws, and cookie stays null.
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(SEALCAPNTWEBLib._DSealCapNtWebEvents));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called by AxHost when the control is being detached, to stop event delivery.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                // If CreateSink never assigned cookie, this throws a NullReferenceException, which
                // the catch below absorbs. Teardown therefore continues either way.
                this.cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called by AxHost once the COM object has been created, and it runs before CreateSink,
        /// which needs ocx to be set.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // GetOcx returns the hosted COM object, and the cast to the typed interface is
                // what every member's guard depends on. If the cast fails, the exception is
                // dropped and ocx stays null, so every property and method then throws
                // InvalidActiveXStateException.
                this.ocx = (SEALCAPNTWEBLib._DSealCapNtWeb)this.GetOcx();
            }
            catch (Exception)
            {
            }
        }
    }
}
