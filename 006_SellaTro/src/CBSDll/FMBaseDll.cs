/*
 * Declares the managed signatures the program uses to call FMBaseDll.dll. Each member is a static
 * extern method bound by name to one export, so the class holds no state and is never
 * instantiated. Arguments go out as C# strings, bools, ints and handles. Results come back in one
 * of three shapes: an int or bool return, a pointer returned directly, or one or more out IntPtr
 * buffers. The runtime loads the library on the first call to any member and resolves each export
 * on that member's first call. A missing library or entry point therefore shows up as an exception
 * at that call, not at startup.
 */
using System;
using System.Runtime.InteropServices;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// P/Invoke declarations of FMBaseDll.dll, the bank's native client core and server link
    /// that login and all server traffic go through. FMBaseDllBLL wraps these calls.
    /// Strings go in and come back as ANSI text. An out IntPtr is a buffer the library
    /// allocates; the caller reads it with Marshal.PtrToStringAnsi and hands it back through
    /// FreeBuffer.
    /// The library is not part of this source and is not built here: it is loaded from the
    /// program folder at run time.
    /// </summary>
    public class FMBaseDll
    {
        /// <summary>
        /// The library's file name. LoginCBS6 looks for this exact name in the load error's
        /// message to pick the DLL-specific login error text.
        /// </summary>
        private const string DllName = "FMBaseDll.dll";

        /// <summary>
        /// No EntryPoint is set, so each C# method name is the export name, and renaming a method
        /// here breaks its binding. Because CharSet is Ansi and ExactSpelling is left false, the
        /// runtime tries the exact name first and then the name with an 'A' appended. The default
        /// Winapi convention applies, which is StdCall on 32-bit Windows. bCheckSign crosses as a
        /// 4-byte Win32 BOOL, and hAppHandle as a pointer-sized value.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int InitDll(string szAppName, bool bCheckSign, IntPtr hAppHandle);

        /// <summary>
        /// Takes and returns nothing, so the caller gets no status back, and nothing about how the
        /// call went is visible through this signature.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void Release();

        /// <summary>
        /// Each string argument becomes a null-terminated ANSI copy in the system code page, so
        /// characters that code page can't hold do not reach the library unchanged. A null string
        /// arrives as a null pointer. The int result is the library's own code and is not
        /// interpreted here.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int Login(string szLgnNam, string szLgnPwd, string szIccPwd, bool bCertLogin);

        /// <summary>
        /// Unlike the out-parameter calls, this returns its pointer as the function result. The
        /// marshaller only copies the value, so what it points to and who releases it are decided
        /// by the library alone.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern IntPtr GetDllHModule();

        /// <summary>
        /// SetLastError is left false on every declaration here, so Marshal.GetLastWin32Error after
        /// these calls does not report anything the library set.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int InitLogin();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetUpdate();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int IsCertLogin();

        /// <summary>
        /// Like GetDllHModule, the result is the return value rather than an out parameter, so the
        /// out-buffer rule for FreeBuffer does not follow from this signature.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern IntPtr GetPcs();

        /// <summary>
        /// A void getter with one out IntPtr: the buffer is the only result, and there is no status
        /// code to check before reading it.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetUserType(out IntPtr pUserType);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void OpenAutoUpdateWin();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetServerHosts(out IntPtr pHosts);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetSelectHost(out IntPtr pHost);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetSupportedLanguages(out IntPtr pLanguages);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetCurrentLanguage(out IntPtr pLanguage);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void SetCurrentLanguages(string szLanguageName);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetCurrentLanguageCode();

        /// <summary>
        /// IntPtr carries no ownership, so the marshaller never releases library buffers; each out
        /// pointer stays allocated until it comes back here. A string already copied out with
        /// Marshal.PtrToStringAnsi is a managed copy and stays valid after the buffer is freed.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void FreeBuffer(IntPtr pBuf);

        /// <summary>
        /// szMsgCode is converted to ANSI for the duration of the call only, while pMsg receives a
        /// separate pointer that outlives the call.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void TranslateMsgCode(string szMsgCode, out IntPtr pMsg);

        /// <summary>
        /// Four ANSI strings go in and an int comes out; nothing on this side checks them, so their
        /// content reaches the library exactly as given.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int SaveCommCfg(string szSelectHost, string szProxy, string szProxyUser, string szProxyPswd);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetSysMenu(out IntPtr pSysMenu);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetSurveyUrl(string szCltUid, out IntPtr pSurveyUrl);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetUserMenuB(out IntPtr pUserMenu);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetUserMenu(out IntPtr pUserMenu);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int ReLogin();

        /// <summary>
        /// bShowError crosses as a 4-byte BOOL, 1 for true and 0 for false.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int Logout(bool bShowError);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetHelpMenu(out IntPtr pHelpMenu);

        /// <summary>
        /// Mixes inputs and an output. szMenuId and szCltUid go in as ANSI, bIsToken as a 4-byte
        /// BOOL, and the result comes only through pWebUrl, since the return type is void.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetWebUrl(string szMenuId, string szCltUid, bool bIsToken, out IntPtr pWebUrl);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetLoginUserName(out IntPtr pUserName);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetGroupName(out IntPtr pGroupName);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetLoginUserID(out IntPtr pUserID);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetNotices(string szQRYTYP, out IntPtr pNotices);

        /// <summary>
        /// Although named as a setter, it returns its outcome through pResult rather than a return
        /// value, so that buffer is the only place the outcome can be read.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void SetNoticeRead(string szMSGNBR, string szMSGCOD, out IntPtr pResult);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetNoticesTime();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetIdleTime(out IntPtr pIdleTime);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void OpenUserCheckForm();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int UploadIMG(string szFilePath);

        /// <summary>
        /// Returns an int alongside the out pointer, so one call yields both a code and a buffer.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int DownloadIMG(out IntPtr pImg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetUsreOnline(out IntPtr pUsreOnline);

        /// <summary>
        /// The handle crosses as a pointer-sized value, so it keeps its full width in a 64-bit
        /// process, unlike the int that GetFormCaption takes.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void SetLoginHandle(IntPtr hHandle);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void UploadAttachFile(string szFilePath, out IntPtr pFileNo);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int UploadPersonalAdPictures(string szPicturesInf);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void QueryPersonalAdPictures(out IntPtr pPersonalPictures);

        /// <summary>
        /// One call fills two out buffers, pFileInfo and pFileName; each is a distinct pointer and
        /// is read separately.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void DownloadAttachFile(string szFileNo, out IntPtr pFileInfo, out IntPtr pFileName);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void SetAppHandle(IntPtr hHandle);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void InitLoginNames(out IntPtr pLoginNames);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void CallFunc(string szProperty);

        /// <summary>
        /// The window is passed as an int, not an IntPtr, so a caller holding an IntPtr handle must
        /// convert it before calling.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetFormCaption(int iHandle, out IntPtr pCaption);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int IsShowLogo();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int IsShowBELBERIALogo();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetCBSVersion(out IntPtr pVersion);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetBnkSts(out IntPtr pBnkSts);

        /// <summary>
        /// The language is given here as an int, while SetCurrentLanguages takes it as an ANSI name
        /// string.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void SetCurrentLanguagesForCode(int iLanguageCode);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void DownloadHostFiles();

        /// <summary>
        /// Pairs an ANSI library name with an IntPtr handle, the form in which DllInvoke.HDllPtr
        /// can be passed on.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void SetDLLHandle(string szDllName, IntPtr hHandle);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void CancelIEAutoDetect();

        /// <summary>
        /// The bool return is read from a 4-byte BOOL, so any non-zero value from the library
        /// becomes true.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern bool isCertConnection(bool bSetSC);

        /// <summary>
        /// Returns an int code and, through pErrMsg, a message buffer; both come from the same
        /// call.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int checkPassword(string szPwd, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetOnlineUserTime();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetCommCfg(out IntPtr pCommCfg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetSysNotice(out IntPtr pSysNotice);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetBnkStsTime();

        /// <summary>
        /// szSource is converted to ANSI before the library sees it. The bytes signed are therefore
        /// that code page's encoding of the string, not its UTF-16 form, and the same text can give
        /// different bytes under a different system code page.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void Sign(string szSource, out IntPtr pSign);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetSignSite(out IntPtr pSignSite);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetHost(out IntPtr pHost);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void SetPatternVals(string szPatternVals);

        /// <summary>
        /// Export lookup is case-sensitive, so the lowercase initial of this and the other
        /// lowercase names must match the library's exports exactly.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getCidUrl(out IntPtr pCidUrl);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getUsResSet(out IntPtr pUsResSet);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getPanElsPam(out IntPtr pPanElsPam);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getUserRes(string szRESTYP, string szRESCOD, out IntPtr pUserRes);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getNoticesQuantity(out IntPtr pNoticesQuantity);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getBizInf(string szCltUid, out IntPtr pBizInf);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getKeyIdAndCheckPwd(string szPwd, out IntPtr pResult);

        /// <summary>
        /// Differs from UploadIMG only in the extra pFileNo out buffer; both take the path as ANSI
        /// and return an int.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int UploadIMGAndRetFileNo(string szFilePath, out IntPtr pFileNo);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetMenuUrl(string szMenuId, out IntPtr pMenuUrl);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetCardType();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getBranchInfo(out IntPtr pBranchInfo);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getPrjInfo(string szPrjcod, string szBranchNo, string szPrjNam, out IntPtr pPrjInfo);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getPrjLogoFileNo(string szPrjcod, out IntPtr pFileNo);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int IsMenuIndex();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int UploadPrjLogo(string szFilePath, string szPersonalizedLogo, string szPrjcod);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getLogoAut(out IntPtr pLogoAut);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getShowPrjLogo(out IntPtr pShowPrjLogo);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getPersonalizedLogo(out IntPtr pPersonalizedLogo);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getPersonalizedLogoForAdmin(string szPrjcod, out IntPtr pPersonalizedLogo);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void setShowPrjLogo(string szIsShow);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getPrjCod(out IntPtr pPrjCod);

        /// <summary>
        /// Returns an int like GetUpdate, and adds the pUpdateVersion buffer.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetUpdateAndVer(out IntPtr pUpdateVersion);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int LoginAndGetUrl(string szLgnNam, string szLgnPwd, string szIccPwd, string szCltUid, bool bCertLogin);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getDetectionName(out IntPtr pDetectionName);

        /// <summary>
        /// iID is a plain 32-bit int; two out buffers, pResult and pResultDetail, come back
        /// alongside the int code.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int getDetectionCheckByID(int iID, out IntPtr pResult, out IntPtr pResultDetail);

        /// <summary>
        /// All eight arguments are strings passed by position, so their order here must match the
        /// export's. The marshaller checks neither their count nor their order against the native
        /// function, and a mismatch would hand the library the wrong values without any error.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int LoginbyPsmAndGetUrl(string szLgnNam, string szLgnPwd, string szIccPwd, string szCltUid, string szPsmSiz, string szLoginType, string szUniPwd, string szVerCod);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int getUserChnRtv(out IntPtr pChnRtv, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int setUserChnOpn(string szMBLNBR, string szSTSMOB, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int setUserMobUlk(out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void getServerUrl(out IntPtr pServerUrl);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int getMobQrc(out IntPtr pMobQrc, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int getMobQrq(string szTKNNBR, out IntPtr pStsCod, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int getPamInf(string szPAMROT, string szPAMFAT, string szPAMSUB, out IntPtr pPamInf, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int getPamInfV3(string szPAMROT, string szPAMFAT, string szPAMSUB, out IntPtr pPamInf, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int setBuriedPoint(string szBuriedInf, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int ModUserINfo(string szFilePath, string szTELNBR, string szEMLADR, string szLGNNAM, string szUsrNam, string szMobilePhone, out IntPtr pFileNoMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int getPrjNam(out IntPtr pPrjNam, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetICNO(out IntPtr pICNO, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int getCetStsTime(out IntPtr pCetStsTime, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int getCetStsFlag(out IntPtr pCetStsFlag, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int getTitleShowMode(out IntPtr pTitleShowMode, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetUKeySts(string szIccNbr, out IntPtr pCetSts);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int getCetChkCrt(out IntPtr pCetChkCrt, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int getCetRtyTim(out IntPtr pCetRtyTim, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int getCetChkTim(out IntPtr pCetChkTim, out IntPtr pErrMsg);

        /// <summary>
        /// As with isCertConnection, the bool result is a 4-byte BOOL, and any non-zero value reads
        /// as true.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern bool SetUKeyStatus(string szIccNbr, string szState);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int getPamInfList(string szPAMROT, string szPAMFAT, string szPAMSUB, out IntPtr pPamInf, out IntPtr pErrMsg);

        /// <summary>
        /// Takes only szPAMROT, where getPamInfList takes three key strings; both fill the same
        /// pair of out buffers.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int getPamInfList2(string szPAMROT, out IntPtr pPamInf, out IntPtr pErrMsg);

        /// <summary>
        /// Takes no input and fills three out buffers, so everything it needs is held inside the
        /// library.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetTokenBeforeLogin(out IntPtr pReqTxt, out IntPtr pReqSig, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetTokenAfterLogin(out IntPtr pDataToken, out IntPtr pSigToken, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetUniLgnFlg(out IntPtr pUniLgnFlg, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetVerCod(string szUsrMob, string szUsrIpa, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetVerCod2(string szUsrMob, string szUsrIpa, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetQRCode(out IntPtr pQrcNbr, out IntPtr pQrCode, out IntPtr pErrMsg);

        /// <summary>
        /// Takes szQrcNbr in and fills four out buffers in one call, each to be read separately.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetQRCodeStatus(string szQrcNbr, out IntPtr pQrcSts, out IntPtr pUsHead, out IntPtr pErpDoc, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetRdmCod(out IntPtr pRdmCod, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetRdmCodStatus(out IntPtr pRdmCod, out IntPtr pRdmCodSts, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void GetNotDisplayUserMenu(out IntPtr pUsrMnu);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetRdmCodFlgAfterLogin(out IntPtr pRdmCodFlg, out IntPtr pRdmCod, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int SetAllowLogin(string szCltUid);

        /// <summary>
        /// The file length arrives through an out IntPtr like pFileNo, not as an int return.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int UploadFile(string szFilePath, out IntPtr pFileNo, out IntPtr pFileLength);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetAdvertInfo(string szInBNRNBR, string szPRJCOD, string szPOSDIR, string szBANRAG, out IntPtr pUPTADV, out IntPtr pOutBNRNBR, out IntPtr pADVTIMGEO, out IntPtr pErrMsg);

        /// <summary>
        /// iLoginType crosses as an int and szAccessKey as an ANSI string; as with the other login
        /// entries, the int result is the library's code.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int UniLogin(int iLoginType, string szAccessKey, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetMblFlg(out IntPtr pMblFlg, out IntPtr pErrMsg);

        /// <summary>
        /// Takes no arguments and returns only an int, so whatever it renews is state the library
        /// keeps between calls.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int RenewalUnifiedToken();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetFepStatus(out IntPtr pResponse, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetMacAddress(out IntPtr pMac, out IntPtr pErrMsg);

        /// <summary>
        /// Takes two strings and returns an int, with no error buffer, unlike the entries that pair
        /// an int with pErrMsg; a failure here is reported only through the code.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int SetIpMac(string szIP, string szMAC);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int CertUsrSMSVerifyFlg(out IntPtr pSMSVerifyFlg, out IntPtr pMblnbr, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int SetDevBaseBoard(string szCPUNBR, string szDVCNAM, string szMBDMFC, string szMBDNBR);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetC9Msg(out IntPtr pC9Msg, out IntPtr pErrMsg);

        /// <summary>
        /// Like RenewalUnifiedToken, it has no arguments, so it acts only on state held inside the
        /// library.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int RenewalC9Token();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetUnreadMsgNum(out IntPtr pUnreadMsgNum, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int QueryMigratedModule(out IntPtr pMigratedModule, out IntPtr pErrMsg);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int GetKeyNo(out IntPtr pKeyNo, out IntPtr pErrMsg);

        /// <summary>
        /// Four ANSI strings go in and an int comes out, with no buffer to release afterwards.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int SetUserVersionInfo(string szCLTVSN, string szBRWSER, string szDVCEOS, string szDVCOSV);
    }
}
