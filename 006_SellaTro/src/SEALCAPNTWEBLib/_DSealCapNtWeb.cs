/*
 * Describes a COM dispatch interface to the runtime so that managed code can read and write a COM
 * object's settings and call its operations through IDispatch. Each property and method carries a
 * DISPID, and the runtime turns every call into an Invoke with that number. A property read and a
 * property write use the same number, sent with the get flag or the put flag. Method arguments are
 * packed into variants by position. Strings cross as BSTRs, bool as VARIANT_BOOL, and short and
 * int as 16-bit and 32-bit integers. All behaviour comes from whichever COM object answers this
 * interface's Guid.
 */
namespace SEALCAPNTWEBLib {
    
    
    /// <summary>
    /// ComImport together with the Guid tells the runtime that a COM object implements this type.
    /// Casting such an object to this interface makes the runtime call QueryInterface with this
    /// Guid, and if the object refuses, the cast throws InvalidCastException. InterfaceIsIDispatch
    /// sends every member through IDispatch::Invoke, so declaration order and vtable layout have no
    /// effect; only the DispIds count. TypeIdentifier makes the type equivalent to other
    /// definitions that carry the same Guid, so changing the Guid breaks both that equivalence and
    /// the cast.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("56E29921-F363-4FC6-ADF5-0C307B58A65D")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface _DSealCapNtWeb {
        
        /// <summary>
        /// Every property below follows one shape: the id on the property and the ids on both
        /// accessors must be equal. A read is sent as Invoke with that id and the property-get
        /// flag, and a write is sent with the same id and the property-put flag. Changing the
        /// number here retargets both reads and writes to whatever member the object has assigned
        /// that id.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        string cPicName {
            // InternalCall leaves the body to the runtime, which forwards the read to the COM
            // object and converts the returned BSTR into a managed string.
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(2)]
            get;
            // The assigned string is converted to a BSTR and sent as a property put. Nothing on
            // the managed side checks its content, so any validation happens inside the object.
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(2)]
            set;
        }
        
        /// <summary>
        /// Uses the same get/put shape as cPicName but under id 3. The two are independent slots on
        /// the object, and nothing here ties this value to the ResetFileList method further down.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        string cFileList {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(3)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(3)]
            set;
        }
        
        /// <summary>
        /// Typed as string, although other settings below use short or int. A caller must therefore
        /// pass its value as text, and the runtime does not parse it or convert it to a number on
        /// the way.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        string mergegap {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(4)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(4)]
            set;
        }
        
        /// <summary>
        /// This property shares its name with the PhotoFormat parameter of SealCap and
        /// RefreshImgList, but the two travel separately. The property is read and written with id
        /// 5, while each of those methods receives its own argument by position in the Invoke call.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        string PhotoFormat {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(5)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(5)]
            set;
        }
        
        /// <summary>
        /// A bool property is marshalled as VARIANT_BOOL, so true is sent as -1 and false as 0. On
        /// a read, the runtime maps the returned variant back to a managed bool.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        bool bUploadDel {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(6)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(6)]
            set;
        }
        
        /// <summary>
        /// A string setting at id 7. The interface places no limit on its length or form, so a
        /// malformed value compiles and marshals normally and reaches the object unchanged.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        string CustomSavePath {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(7)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(7)]
            set;
        }
        
        /// <summary>
        /// Another VARIANT_BOOL property, at id 8. Assigning false sends 0 through the put; it does
        /// not remove the setting from the object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(8)]
        bool WriteLog {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(8)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(8)]
            set;
        }
        
        /// <summary>
        /// Carried as a 32-bit integer (VT_I4), so it accepts values from -2147483648 to
        /// 2147483647. Unlike the short-typed properties near the end, a value such as 500000 fits
        /// without a cast.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(9)]
        int asfBitRate {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(9)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(9)]
            set;
        }
        
        /// <summary>
        /// Ids 10, 12 and 13 sit on either side of HttpResponse at 11. Because dispatch is by id,
        /// this grouping has no effect on how the calls are routed.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(10)]
        string strProxyServer {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(10)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(10)]
            set;
        }
        
        /// <summary>
        /// This property has a setter like every other property here, so the interface itself does
        /// not make it read-only. Whether a written value is kept, replaced or ignored is decided
        /// by the object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(11)]
        string HttpResponse {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(11)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(11)]
            set;
        }
        
        /// <summary>
        /// A string property; an empty string and a non-empty one both go through the same BSTR
        /// put, and the interface does not tell them apart.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(12)]
        string ProxyUser {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(12)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(12)]
            set;
        }
        
        /// <summary>
        /// An ordinary string property at id 13. The managed side keeps its value as a normal .NET
        /// string both before the put and after a get.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(13)]
        string ProxyPassword {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(13)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(13)]
            set;
        }
        
        /// <summary>
        /// A string property at id 14. It has no link at the interface level to the GetBase64String
        /// method at id 72; the two are separate dispatch members.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(14)]
        string Img2Base64 {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(14)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(14)]
            set;
        }
        
        /// <summary>
        /// A VARIANT_BOOL property at id 15, read and written like the other bool settings.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(15)]
        bool markdown {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(15)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(15)]
            set;
        }
        
        /// <summary>
        /// A string setting at id 16. ImgName at id 34 is a separate member, so writing one does
        /// not write the other through this interface.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(16)]
        string CustomImgName {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(16)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(16)]
            set;
        }
        
        /// <summary>
        /// This property has the lowest id, 1, even though it is declared after id 16. This shows
        /// that declaration order does not matter for a dispatch interface. Moving this block
        /// changes nothing, but editing the number would send reads and writes to a different
        /// member.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        bool bIsRecord {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(1)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(1)]
            set;
        }
        
        /// <summary>
        /// A bool property at id 17, marshalled as VARIANT_BOOL like the others.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(17)]
        bool bDeleteIDBmp {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(17)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(17)]
            set;
        }
        
        /// <summary>
        /// A string property at id 18.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(18)]
        string sIDInfoChar {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(18)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(18)]
            set;
        }
        
        /// <summary>
        /// The properties from idName through idBirthDay (ids 19 to 29) are all declared as
        /// strings. A caller that needs any of them as a number must parse the text it reads back;
        /// the marshaller does no conversion.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(19)]
        string idName {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(19)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(19)]
            set;
        }
        
        /// <summary>
        /// A string property at id 20, sent and returned as a BSTR.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(20)]
        string idSex {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(20)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(20)]
            set;
        }
        
        /// <summary>
        /// A string property at id 21.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(21)]
        string idNation {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(21)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(21)]
            set;
        }
        
        /// <summary>
        /// This is a single string at id 22, separate from the idBirthYear, idBirthMonth and
        /// idBirthDay members at ids 27 to 29. Each has its own id, and writing one does not change
        /// the others through this interface.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(22)]
        string idBirth {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(22)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(22)]
            set;
        }
        
        /// <summary>
        /// A string property at id 23. BSTRs carry their own length, so the text does not need a
        /// terminating character to cross the boundary.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(23)]
        string idAddress {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(23)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(23)]
            set;
        }
        
        /// <summary>
        /// A string property at id 24. It is typed as string rather than a number, so leading zeros
        /// in the text survive the round trip.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(24)]
        string idNum {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(24)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(24)]
            set;
        }
        
        /// <summary>
        /// A string property at id 25.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(25)]
        string idIssue {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(25)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(25)]
            set;
        }
        
        /// <summary>
        /// A string property at id 26.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(26)]
        string idValidity {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(26)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(26)]
            set;
        }
        
        /// <summary>
        /// Stays a string like its neighbours at ids 28 and 29, so year, month and day are
        /// exchanged as text.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(27)]
        string idBirthYear {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(27)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(27)]
            set;
        }
        
        /// <summary>
        /// A string property at id 28.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(28)]
        string idBirthMonth {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(28)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(28)]
            set;
        }
        
        /// <summary>
        /// A string property at id 29.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(29)]
        string idBirthDay {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(29)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(29)]
            set;
        }
        
        /// <summary>
        /// A string property at id 30. Whatever text the object returns is copied into a managed
        /// string on each read.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(30)]
        string strIDHeadData {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(30)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(30)]
            set;
        }
        
        /// <summary>
        /// Ids 31 to 34 are four separate string properties. Each get is a separate Invoke, so
        /// reading all four costs four round trips to the object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(31)]
        string IDCardImgName {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(31)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(31)]
            set;
        }
        
        /// <summary>
        /// A string property at id 32.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(32)]
        string IDHeadImgName {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(32)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(32)]
            set;
        }
        
        /// <summary>
        /// A string property at id 33.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(33)]
        string strCardImgSavePath {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(33)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(33)]
            set;
        }
        
        /// <summary>
        /// A string property at id 34.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(34)]
        string ImgName {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(34)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(34)]
            set;
        }
        
        /// <summary>
        /// A VARIANT_BOOL property at id 35.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(35)]
        bool bShowMsgBox {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(35)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(35)]
            set;
        }
        
        /// <summary>
        /// Declared as short, so it is carried as a 16-bit VT_I2 and holds only -32768 to 32767. An
        /// int must be cast before it is assigned; for example, (short)40000 wraps to -25536 in an
        /// unchecked context, and that wrapped value is what the object receives.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(36)]
        short pDPI {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(36)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(36)]
            set;
        }
        
        /// <summary>
        /// This short property and the setRotate method at id 44 are different dispatch members
        /// with different argument widths. Nothing in this interface links one to the other.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(37)]
        short nRotateAngle {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(37)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(37)]
            set;
        }
        
        /// <summary>
        /// A 16-bit property at id 38. No range beyond the width of short is enforced on the
        /// managed side.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(38)]
        short nColorSpace {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(38)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(38)]
            set;
        }
        
        /// <summary>
        /// Methods start at id 44. This method takes an int (VT_I4), unlike the short nRotateAngle
        /// property. It returns nothing, so its effect can only be seen through later property
        /// reads or other calls.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(44)]
        void setRotate(int angle);
        
        /// <summary>
        /// All six arguments are BSTR strings, and IDispatch passes them by position. Swapping two
        /// of them in a call still compiles but sends each value into the other's slot. The int
        /// result comes back from the object unchanged, and this interface gives its values no
        /// meaning.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(45)]
        int SealCapNet([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ServIp, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ServPort, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string UsrName, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string UsrPasswd, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string FtpPath, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string FtpFileName);
        
        /// <summary>
        /// Takes no arguments and returns nothing, so its outcome cannot be checked from the return
        /// value.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(46)]
        void ResetFileList();
        
        /// <summary>
        /// The argument is passed per call and is separate from the PhotoFormat property at id 5.
        /// The int result is the object's own return value, with no translation on the managed
        /// side.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(47)]
        int SealCap([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string PhotoFormat);
        
        /// <summary>
        /// Sends a single BSTR argument and returns an int unchanged from the object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(48)]
        int SendSeal([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string strURL);
        
        /// <summary>
        /// Takes no arguments and returns an int. Nothing in this interface forces StartPreviewProc
        /// to be called before StopPreview.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(49)]
        int StartPreviewProc();
        
        /// <summary>
        /// Returns the object's int result; calling it repeatedly is not prevented at the managed
        /// level.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(50)]
        int StopPreview();
        
        /// <summary>
        /// Returns an int count or status straight from the object. The index accepted by
        /// GetDevNameByIdx is not tied to this result by anything in the interface.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(51)]
        int RefreshDevList();
        
        /// <summary>
        /// The index is a short, so values above 32767 cannot be passed without wrapping. The
        /// returned BSTR is converted into a new managed string on each call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(52)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDevNameByIdx(short idx);
        
        /// <summary>
        /// Takes and returns a short; the returned value comes back from the object unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(53)]
        short SetDevNameSel(short cursel);
        
        /// <summary>
        /// A void method at id 54 with no arguments.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(54)]
        void PandaCapturePlay();
        
        /// <summary>
        /// Returns an int from the object. IsMerge at id 56 is a separate call, and nothing here
        /// says that one must precede the other.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(55)]
        int MergeImage();
        
        /// <summary>
        /// Returns an int, not a bool, so a caller must compare it against the values the object
        /// produces rather than treating it as a flag.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(56)]
        int IsMerge();
        
        /// <summary>
        /// A short argument and a short result; wider values must be cast to short before the call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(57)]
        short SetResolution(short resolutionSel);
        
        /// <summary>
        /// Follows the same pattern as GetDevNameByIdx: a short index in and a freshly converted
        /// managed string out.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(58)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetResolutionByIdx(short idx);
        
        /// <summary>
        /// The short argument is passed by position. It shares only its name with the SetDevNameSel
        /// method; the two are distinct dispatch ids.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(59)]
        int RefreshResolution(short DevNameSel);
        
        /// <summary>
        /// A void method at id 60 with no arguments.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(60)]
        void ConfigCameraFilter();
        
        /// <summary>
        /// Returns an int from the object with no arguments.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(61)]
        int AddWaterMark();
        
        /// <summary>
        /// Receives its own PhotoFormat argument as a BSTR, independent of the PhotoFormat
        /// property, and returns an int.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(62)]
        int RefreshImgList([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string PhotoFormat);
        
        /// <summary>
        /// Takes a short index and returns a BSTR converted to a managed string, like the other
        /// ByIdx getters.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(63)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetImgNameByIdx(short idx);
        
        /// <summary>
        /// Takes a short and returns a short. DeleteImgByName at id 73 is the separate string-keyed
        /// variant.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(64)]
        short DeleteImg(short cursel);
        
        /// <summary>
        /// A void method at id 65 with no arguments.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(65)]
        void TransImg();
        
        /// <summary>
        /// A void method at id 66 with no arguments.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(66)]
        void ScreenCut();
        
        /// <summary>
        /// Two short arguments are passed in declaration order, so x goes first and y second.
        /// Swapping them at a call site reverses the values the object sees.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(67)]
        void SetOutPutDPI(short x, short y);
        
        /// <summary>
        /// A single short argument, limited to the 16-bit range.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(68)]
        void SetCropMargin(short range);
        
        /// <summary>
        /// A void method at id 69 with no arguments.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(69)]
        void ManualToAuto();
        
        /// <summary>
        /// A single BSTR argument and an int result returned unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(70)]
        int VideoRecord([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string VideoPath);
        
        /// <summary>
        /// A void method at id 71 with no arguments.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(71)]
        void DisableCrop();
        
        /// <summary>
        /// A BSTR goes in and a BSTR comes out. The returned text is copied into a new managed
        /// string, so large results cost a full copy on every call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(72)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetBase64String([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Img);
        
        /// <summary>
        /// This is the string-keyed counterpart of DeleteImg at id 64. It takes a BSTR and returns
        /// a short from the object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(73)]
        short DeleteImgByName([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Img);
        
        /// <summary>
        /// The bool result is returned as VARIANT_BOOL and mapped back to a managed bool. The
        /// parameter keeps its name m_strBmpPath as declared.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(74)]
        bool IDCardRead([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string m_strBmpPath);
        
        /// <summary>
        /// Takes a BSTR and returns a VARIANT_BOOL mapped to bool.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(75)]
        bool HttpSendIDCard([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string strURL);
        
        /// <summary>
        /// Has the same shape as HttpSendIDCard (a BSTR in, a bool out) but uses its own id, 76,
        /// which makes it the last member of the interface.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(76)]
        bool HttpSendIDCHeadImg([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string strURL);
    }
}
