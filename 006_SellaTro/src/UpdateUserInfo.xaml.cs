/*
 * Dialog for editing the logged-in user's profile: name, e-mail, phone, user name, mobile number
 * and avatar. The constructor fills the fields from lgObj and shows the mobile-verification state.
 * Picking a picture only previews it and remembers the path. Confirming validates the fields and
 * queues UploadPhoto on a worker thread with six values. On success UploadPhoto updates lgObj,
 * caches the images locally, then switches to the UI thread to update the owner MainFrm's avatar
 * and verification flag. IsUploading and lastUploadTim are shared between the click handler and
 * the worker.
 */
using SellaTro.CBSDll;
using SellaTro.Entity;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SellaTro
{
	public partial class UpdateUserInfo : Window
	{
		/// <summary>
		/// Empty means no new picture was chosen, and UploadPhoto then skips all image steps.
		/// </summary>
		private string selectedFilePath
		{
			get;
			set;
		} = "";


		/// <summary>
		/// Kept after the pick because UploadPhoto reads SafeFileName from it for the local file
		/// extension.
		/// </summary>
		private OpenFileDialog dialog;

		private LoginInitObj lgObj;

		/// <summary>
		/// Set before the upload work is queued; UploadPhoto clears it on success, on failure and
		/// on exception.
		/// </summary>
		private bool IsUploading;

		private long lastUploadTim;

		public UpdateUserInfo()
		{
			this.InitializeComponent();
			this.initLanguage();
		}

		/// <summary>
		/// The avatar is loaded only when a thumbnail ID exists. The verification status from
		/// strMblFlg is shown only for a stored mobile number of 11 digits starting with 1 and then
		/// 3–9; otherwise the status panel is hidden.
		/// </summary>
		public UpdateUserInfo(LoginInitObj _lgObj, string strMblFlg)
			: this()
		{
			this.lgObj = _lgObj;
			if (lgObj.LoginUser.IMGLOG != null)
			{
				this.BindContrals(lgObj.LoginUser.IMGLOG);
			}
			this.txtEMail.Text = this.lgObj.LoginUser.EMLADR;
			this.txtName.Text = this.lgObj.LoginUser.LGNNAM;
			this.txtTel.Text = this.lgObj.LoginUser.TELNBR;
			this.txtUsrNbr.Text = this.lgObj.LoginUser.USRNBR;
			this.txtUsrNam.Text = this.lgObj.LoginUser.USRNAM;
			this.txtMobilePhone.Text = this.lgObj.LoginUser.MBLNBR;
			if (!string.IsNullOrEmpty(this.lgObj.LoginUser.MBLNBR) && Regex.IsMatch(this.lgObj.LoginUser.MBLNBR, "^[1][3,4,5,6,7,8,9][0-9]{9}$"))
			{
				this.ChangePhoneAuthStatus(strMblFlg);
			}
			else
			{
				this.ChangePhoneAuthStatus(null);
			}
		}

		private void initLanguage()
		{
			LanguageStr.ChangeLanguage_ContentControl1("WSMB047", this.lbTitle, base.Dispatcher);
			LanguageStr.ChangeLanguage_ContentControl1("WSMB056", this.lbUpdHead, base.Dispatcher);
			LanguageStr.ChangeLanguage_ContentControl1("WSMB048", this.lbName, base.Dispatcher);
			LanguageStr.ChangeLanguage_ContentControl1("WSMB050", this.lbEmail, base.Dispatcher);
			LanguageStr.ChangeLanguage_ContentControl1("WSMB049", this.lbTel, base.Dispatcher);
			LanguageStr.ChangeLanguage_ContentControl1("WSMB059", this.lbUsrNbr, base.Dispatcher);
			LanguageStr.ChangeLanguage_ContentControl1("WSMB060", this.lbUsrNam, base.Dispatcher);
			LanguageStr.ChangeLanguage_ContentControl1("WSMB061", this.lbMobilePhone, base.Dispatcher);
			this.btnSure.BtnText = LanguageStr.getTranStr("WSMG004");
			this.tbAuthLink.Text = LanguageStr.getLocalTrans("YCUI162");
		}

		/// <summary>
		/// Uses the same per-user image folder as the main window (base directory minus its last
		/// folder, then SysData\&lt;USRNBR&gt;\Image\). It opens the cached file for the given ID
		/// and sets it as the avatar. If the file is missing, the error is logged and the default
		/// background stays.
		/// </summary>
		private void BindContrals(string headImgId)
		{
			try
			{
				string imageDir = AppDomain.CurrentDomain.BaseDirectory;
				int slashIndex = imageDir.LastIndexOf("\\");
				imageDir = imageDir.Substring(0, slashIndex - 4) + "\\SysData\\" + this.lgObj.LoginUser.USRNBR + "\\Image\\";
				string fileName = SysCom.IsFileExistsInPath(headImgId, imageDir);
				Stream stream = File.Open(imageDir + fileName, FileMode.Open);
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				// OnLoad reads the whole image during EndInit, so the stream can be closed right
				// after without breaking the image.
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = stream;
				bitmapImage.EndInit();
				stream.Close();
				ImageBrush imageBrush = new ImageBrush
				{
					ImageSource = bitmapImage
				};
				this.bdHead.Background = imageBrush;
			}
			catch (Exception ex)
			{
				LogHelper.WriteDebugLogEX(ex.Message + ex.StackTrace);
			}
		}

		private void DockPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				this.DragMove();
			}
		}

		private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.Close();
		}

		private void bdHead_MouseEnter(object sender, MouseEventArgs e)
		{
			this.bdUpHead.Visibility = Visibility.Visible;
		}

		private void bdUpHead_MouseLeave(object sender, MouseEventArgs e)
		{
			this.bdUpHead.Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// Lets the user pick a picture and shows it as a preview only; nothing is uploaded until
		/// confirm. The extension is lower-cased and must occur in the filter text, so ".PNG"
		/// passes as ".png".
		/// </summary>
		private void bdUpHead_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				this.dialog = new OpenFileDialog();
				string filter = "*.bmp;*.png;*.gif;*.jpg|*.bmp;*.png;*.gif;*.jpg";
				this.dialog.Filter = filter;
				this.dialog.Multiselect = false;
				this.dialog.DereferenceLinks = false;
				bool? flag = dialog.ShowDialog();
				if (flag == true && this.dialog.FileName != null && this.dialog.FileName != "")
				{
					string extension = Path.GetExtension(this.dialog.FileName).ToLower();
					if (filter.IndexOf(extension) < 0)
					{
						return;
					}
					this.selectedFilePath = this.dialog.FileName;
					// Opened with FileShare.ReadWrite so a file that another program still has
					// open can still be read.
					Stream stream = File.Open(this.selectedFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					BitmapImage bitmapImage = new BitmapImage();
					bitmapImage.BeginInit();
					bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
					bitmapImage.StreamSource = stream;
					bitmapImage.EndInit();
					stream.Close();
					ImageBrush imageBrush = new ImageBrush
					{
						ImageSource = bitmapImage
					};
					this.bdHead.Background = imageBrush;
				}
			}
			catch (Exception ex)
			{
				LogHelper.WriteDebugLogEX(ex.Message + ex.StackTrace);
			}
		}

		private void btnSure_MouseDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				// A click is ignored only when it comes within 1000 of the last recorded one and
				// an upload is still running. Otherwise validation runs again.
				if (SysCom.Time() - this.lastUploadTim < 1000L && this.IsUploading)
				{
					return;
				}
				string name = this.txtName.Text;
				string email = this.txtEMail.Text;
				string tel = this.txtTel.Text;
				string userName = this.txtUsrNam.Text;
				string mobilePhone = this.txtMobilePhone.Text;
				// Checks run in order and stop at the first failure, focusing that field: name
				// required, then phone, mobile and e-mail, each optional but pattern-checked when
				// filled.
				if (string.IsNullOrEmpty(name))
				{
					MsgBox.Show(2, "WSMB001", true, "WSMB055", this, true);
					this.txtName.Focus();
				}
				else if (!string.IsNullOrEmpty(tel) && !Regex.IsMatch(tel, "^(\\d{3,4}-)?\\d{6,8}$"))
				{
					MsgBox.Show(2, "WSMB001", true, "WSMB062", this, true);
					this.txtTel.Focus();
				}
				else if (!string.IsNullOrEmpty(mobilePhone) && !Regex.IsMatch(mobilePhone, "^1[3456789]\\d{9}$"))
				{
					MsgBox.Show(2, "WSMB001", true, "WSMB063", this, true);
					this.txtMobilePhone.Focus();
				}
				else
				{
					Regex regex = new Regex("^[a-z0-9A-Z]+[-|a-z0-9A-Z._]+@([a-z0-9A-Z]+(-[a-z0-9A-Z]+)?\\.)+[a-z]{2,}$");
					if (!string.IsNullOrEmpty(email) && !regex.IsMatch(email))
					{
						MsgBox.Show(2, "WSMB001", true, "WSMB051", this, true);
						this.txtEMail.Focus();
					}
					else
					{
						if (!this.IsUploading)
						{
							// A new picture over 3774873 bytes is rejected before any upload
							// starts.
							if (!string.IsNullOrEmpty(this.selectedFilePath) && !this.checkFileLength(this.selectedFilePath))
							{
								MsgBox.Show(2, "WSMB001", true, "WSMB058", this, true);
								return;
							}
							this.IsUploading = true;
							// The array order (file path, phone, e-mail, name, user name, mobile)
							// is the index order UploadPhoto reads.
							WorkThread.SendWorkMessage(this.UploadPhoto, new object[6]
							{
								this.selectedFilePath,
								tel,
								email,
								name,
								userName,
								mobilePhone
							});
						}
						// Updated even when an upload is already running, so rapid repeated clicks
						// keep extending the ignore window.
						this.lastUploadTim = SysCom.Time();
					}
				}
			}
			catch (Exception ex)
			{
				MsgBox.Show(2, "WSMB001", true, "WSMB054" + ex.Message, this, true);
			}
		}

		/// <summary>
		/// Runs on the worker thread. After a successful server call it updates lgObj, then caches
		/// the thumbnail in two places and copies the original picture. It then hands all UI work
		/// to the dispatcher. On a failed call it only clears IsUploading, with no message.
		/// </summary>
		private void UploadPhoto(object[] parms)
		{
			try
			{
				string fileNoStr = "";
				// On success, fileNoStr receives the server's file-number string, which GetFileNo
				// parses into IMGORG and IMGLOG.
				if (FMBaseDllBLL.UpIMGAndSetUIF(parms[0].ToString(), parms[1].ToString(), parms[2].ToString(), parms[3].ToString(), parms[4].ToString(), parms[5].ToString(), out fileNoStr))
				{
					// The old number is kept so the UI step can tell whether the mobile number
					// changed.
					string strOldMblNbr = this.lgObj.LoginUser.MBLNBR;
					this.lgObj.LoginUser.TELNBR = parms[1].ToString();
					this.lgObj.LoginUser.EMLADR = parms[2].ToString();
					this.lgObj.LoginUser.LGNNAM = parms[3].ToString();
					this.lgObj.LoginUser.USRNAM = parms[4].ToString();
					this.lgObj.LoginUser.MBLNBR = parms[5].ToString();
					if (!string.IsNullOrEmpty(parms[0].ToString()))
					{
						this.GetFileNo(fileNoStr);
						// Image files are written only when both IDs were parsed from the server
						// reply.
						if (!string.IsNullOrEmpty(this.lgObj.LoginUser.IMGORG) && !string.IsNullOrEmpty(this.lgObj.LoginUser.IMGLOG))
						{
							string imageDir = AppDomain.CurrentDomain.BaseDirectory;
							int slashIndex = imageDir.LastIndexOf("\\");
							imageDir = imageDir.Substring(0, slashIndex - 4) + "\\SysData\\" + this.lgObj.LoginUser.USRNBR + "\\Image\\";
							if (!Directory.Exists(imageDir))
							{
								Directory.CreateDirectory(imageDir);
							}
							// The original picture is saved as IMGORG plus the extension of the
							// picked file, and the thumbnail as IMGLOG plus the extension of the
							// downloaded file name.
							string localFileName = this.lgObj.LoginUser.IMGORG + Path.GetExtension(this.dialog.SafeFileName);
							string strFileName = "";
							byte[] array = FMBaseDllBLL.DownloadAttachFile(this.lgObj.LoginUser.IMGLOG, out strFileName);
							string extension = Path.GetExtension(strFileName);
							LogHelper.WriteInfoLog("上传成功，调用接口下载缩略图，缩略图ID为:" + this.lgObj.LoginUser.IMGLOG + "，保存地址为:" + imageDir + this.lgObj.LoginUser.IMGLOG + extension);
							File.WriteAllBytes(imageDir + this.lgObj.LoginUser.IMGLOG + extension, array);
							LogHelper.WriteInfoLog("上传成功，复制到在线列表:" + this.lgObj.LoginUser.IMGLOG + "，保存地址为:" + SysConfig.FriendPicFilePath + this.lgObj.LoginUser.USRNBR + "_" + this.lgObj.LoginUser.IMGLOG + extension);
							// A second copy of the thumbnail goes to the shared friend-picture
							// folder, named <USRNBR>_<IMGLOG><extension>.
							File.WriteAllBytes(SysConfig.FriendPicFilePath + this.lgObj.LoginUser.USRNBR + "_" + this.lgObj.LoginUser.IMGLOG + extension, array);
							File.Copy(this.selectedFilePath, imageDir + localFileName, true);
						}
					}
					// UI work runs on the dispatcher. It expects Owner to be a MainFrm and copies
					// this dialog's avatar to it.
					base.Dispatcher.BeginInvoke((Action)delegate
					{
						MainFrm mainFrm = base.Owner as MainFrm;
						mainFrm.MinUserTopImg.Background = this.bdHead.Background;
						if (this.dialog != null)
						{
							this.dialog.FileName = "";
						}
						this.IsUploading = false;
						// A changed mobile number resets the owner's verified flag to "0". For a
						// new non-empty number the user is asked; answer 2 opens the verification
						// dialog, and its success sets the flag to "1". An emptied number just
						// shows the success message.
						if (strOldMblNbr != parms[5].ToString())
						{
							mainFrm.m_strMblFlg = "0";
							if (string.IsNullOrEmpty(parms[5].ToString()))
							{
								this.ChangePhoneAuthStatus(null);
							}
							else
							{
								this.ChangePhoneAuthStatus("0");
							}
							if (!string.IsNullOrEmpty(parms[5].ToString()))
							{
								int choice = MsgBox.Show(5, "WSMB001", false, "YCUI168", this, true);
								this.Close();
								if (2 == choice)
								{
									MainFromSize mainFromSize = mainFrm.GetMainFrmParam();
									ShowUnifiedUserLock showUnifiedUserLock = new ShowUnifiedUserLock(this.lgObj.LoginUser.MBLNBR, mainFrm.m_strMblFlg, mainFrm, mainFromSize, isUpdate: true);
									if (showUnifiedUserLock.ShowDialog().Value)
									{
										mainFrm.m_strMblFlg = "1";
									}
								}
							}
							else
							{
								MsgBox.Show(2, "WSMB001", false, "WSMB053", this, true);
								this.Close();
							}
						}
						else
						{
							MsgBox.Show(2, "WSMB001", false, "WSMB053", this, true);
							this.Close();
						}
					}, new object[0]);
				}
				else
				{
					this.IsUploading = false;
				}
			}
			catch (Exception ex)
			{
				this.IsUploading = false;
				LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
			}
		}

		/// <summary>
		/// "1" shows the verified icon and hides the verify link. "0" shows the unverified icon and
		/// the link, with a 4-unit left margin in English. Null or any other value hides the whole
		/// status panel.
		/// </summary>
		private void ChangePhoneAuthStatus(string status)
		{
			if (!string.IsNullOrEmpty(status) && status.Equals("1"))
			{
				this.dpAuthInfo.Visibility = Visibility.Visible;
				this.imgAuth.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/Certified.png"));
				this.tbAuthState.Text = LanguageStr.getLocalTrans("YCUI160");
				this.tbAuth.Visibility = Visibility.Collapsed;
			}
			else if (!string.IsNullOrEmpty(status) && status.Equals("0"))
			{
				this.dpAuthInfo.Visibility = Visibility.Visible;
				this.imgAuth.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/NotCertified.png"));
				this.tbAuthState.Text = LanguageStr.getLocalTrans("YCUI161");
				this.tbAuth.Visibility = Visibility.Visible;
				if (this.lgObj.LanguageCode.Equals(SysCom.LANG_CODE_EN))
				{
					this.tbAuth.Margin = new Thickness(4.0, 0.0, 0.0, 0.0);
				}
				else
				{
					this.tbAuth.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
				}
			}
			else
			{
				this.dpAuthInfo.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Returns false only for files over 3774873 bytes. A missing file throws from
		/// FileInfo.Length, which the confirm handler's catch reports.
		/// </summary>
		private bool checkFileLength(string strFilePath)
		{
			FileInfo fileInfo = new FileInfo(strFilePath);
			if (fileInfo.Length > 3774873)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Expects two comma-separated key=value parts, such as "a=123,b=456": the first value
		/// becomes IMGORG ("123") and the second IMGLOG ("456"). Without a comma nothing changes,
		/// and a part whose '=' is missing or first keeps its old value.
		/// </summary>
		private void GetFileNo(string szFileNoStr)
		{
			if (!string.IsNullOrEmpty(szFileNoStr) && szFileNoStr.Contains(','))
			{
				string[] array = szFileNoStr.Split(new char[1]
				{
					','
				});
				array[0] = array[0].TrimEnd(',');
				if (array[0].LastIndexOf('=') > 0)
				{
					this.lgObj.LoginUser.IMGORG = array[0].Substring(array[0].LastIndexOf('=') + 1);
				}
				if (array[1].LastIndexOf('=') > 0)
				{
					this.lgObj.LoginUser.IMGLOG = array[1].Substring(array[1].LastIndexOf('=') + 1);
				}
			}
		}

		private void Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			// Verification uses the saved number, so an edited but unsaved number is refused with
			// a message instead.
			if (!string.IsNullOrEmpty(this.lgObj.LoginUser.MBLNBR) && this.lgObj.LoginUser.MBLNBR != this.txtMobilePhone.Text)
			{
				MsgBox.Show(2, "WSMB001", true, "YCUI165", this, true);
				return;
			}
			MainFrm mainFrm = base.Owner as MainFrm;
			// An empty or malformed saved number does nothing. A successful verification sets the
			// owner's flag to "1" and shows the verified state here.
			if (!string.IsNullOrEmpty(this.lgObj.LoginUser.MBLNBR) && Regex.IsMatch(this.lgObj.LoginUser.MBLNBR, "^[1][3,4,5,6,7,8,9][0-9]{9}$"))
			{
				MainFromSize mainFromSize = mainFrm.GetMainFrmParam();
				ShowUnifiedUserLock showUnifiedUserLock = new ShowUnifiedUserLock(this.lgObj.LoginUser.MBLNBR, mainFrm.m_strMblFlg, mainFrm, mainFromSize, isUpdate: true);
				if (showUnifiedUserLock.ShowDialog().Value)
				{
					mainFrm.m_strMblFlg = "1";
					this.ChangePhoneAuthStatus("1");
				}
			}
		}
	}
}
