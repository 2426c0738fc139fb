/*
 * Keeps local copies of background pictures and a head photo, and sends picture changes through
 * FMBaseDllBLL. GetTopPicList fetches each picture missing from the Images folder, then sorts the
 * list by LOCIND. UploadPic sends pending files from Images\ImagesTmp, then posts a text listing
 * of the list built by GetsPicturesInf. Folders come from the base directory with its trailing
 * separator and the four characters before it removed. Most failures are swallowed and become
 * empty lists, empty strings, null or false.
 */
using SellaTro.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SellaTro.CBSDll
{
    public class TopPicChangeBll
    {


        public static List<BgroudPic> GetTopPicList(List<BgroudPic> PicList)
        {
            try
            {
                foreach (var item in PicList)
                {
                    DownLoadImg(item);
                }

                // An empty list is returned as is. OrderBy is a stable sort, so pictures with
                // equal LOCIND keep their input order.
                return PicList.Count() == 0 ? PicList : PicList.OrderBy(r => r.LOCIND).ToList();
            }
            catch
            {

                // Any exception yields a new empty list, not the caller's list.
                return new List<BgroudPic>();
            }

        }
        public static List<BgroudPic> GetTopPicList()
        {
            try
            {
                List<BgroudPic> list = FMBaseDllBLL.QueryPersonalAdPictures();
                foreach (var item in list)
                {
                    DownLoadImg(item);
                }

                // Pictures whose download failed are still returned, because DownLoadImg swallows
                // its own errors.
                return list.Count() == 0 ? list : list.OrderBy(r => r.LOCIND).ToList();
            }
            catch
            {

                return new List<BgroudPic>();
            }

        }
        private static void DownLoadImg(BgroudPic pic)
        {
            try
            {

                string path = AppDomain.CurrentDomain.BaseDirectory;
                // For "C:\App\bin\" the index is 10, so Substring(0, 6) gives "C:\App" and the
                // folder is "C:\App\Images\".
                int index = path.LastIndexOf(@"\");
                path = path.Substring(0, index - 4) + @"\Images\";
                string path1 = "";

                // Presence is checked by file name only, so an existing file with the same FILNAM
                // is never refreshed.
                if (!System.IO.File.Exists(path + pic.FILNAM))
                {
                    byte[] resByte = FMBaseDllBLL.DownloadAttachFile(pic.FILENO, out path1);
                    if (!System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }
                    // The file was just found missing, so OpenOrCreate always creates it here.
                    System.IO.FileStream fs = new System.IO.FileStream(path + pic.FILNAM, System.IO.FileMode.OpenOrCreate);
                    System.IO.BinaryWriter w = new System.IO.BinaryWriter(fs);
                    w.Write(resByte);
                    w.Close();
                    fs.Close();
                }
            }
            catch
            {

            }
        }
        public static string GetsPicturesInf(List<BgroudPic> PicList)
        {
            StringBuilder strb = new StringBuilder();



            foreach (var item in PicList)
            {

                // Only the first entry has no leading line break. Every later entry gets "\r\n"
                // before and after it, so for entries A, B and C a blank line separates B from C.
                if (strb.Length == 0)
                {
                    strb.Append(String.Format("FILNAM={0} ;LOCIND={1} ;FILENO={2}", item.FILNAM, item.LOCIND, item.FILENO));
                }
                else
                {
                    strb.Append(String.Format("\r\nFILNAM={0} ;LOCIND={1} ;FILENO={2}\r\n", item.FILNAM, item.LOCIND, item.FILENO));
                }
            }
            return strb.ToString();
        }
        public static bool UploadPic(List<BgroudPic> PicList, out string error)
        {
            error = "";
            List<BgroudPic> listRes = new List<BgroudPic>();
            bool flag = true;
            foreach (var item in PicList)
            {
                BgroudPic pic = item;
                // Only items not yet flagged IsUpload are sent; the others are added to the
                // listing unchanged.
                if (!item.IsUpload)
                {
                    string path = AppDomain.CurrentDomain.BaseDirectory;
                    int index = path.LastIndexOf(@"\");
                    string FILENO = SellaTro.CBSDll.FMBaseDllBLL.UploadAttachFile(path.Substring(0, index - 4) + @"\Images\ImagesTmp\" + item.FILNAM);


                    if (!String.IsNullOrEmpty(FILENO))
                    {
                        pic.IsUpload = true;
                        pic.FILENO = FILENO;
                    }
                    else
                    {
                        flag = false;
                        // Stopping at the first failed upload skips the listing call, so the
                        // server list is only replaced when every pending file got a file number.
                        break;
                    }


                }
                listRes.Add(pic);
            }
            if (flag)
            {
                // The whole list is sent, including pictures uploaded earlier.
                bool result = FMBaseDllBLL.UploadPersonalAdPictures(GetsPicturesInf(listRes));
                if (!result)
                {
                    error = "背景列表上传失败，请重新上传";
                }
                return result;
            }
            else
            {
                error = "文件上传失败,请重新上传";
                return false;
            }



        }
        public static byte[] DownHeadPhotoByte(string strUsrNumber)
        {
            try
            {
                return FMBaseDllBLL.DownloadIMG();
            }
            catch (Exception)
            {

                // Any download error gives null instead of bytes.
                return null;
            }
        }
        public static string DownHeadPhoto(string strUsrNumber)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            int index = path.LastIndexOf(@"\");
            // For base "C:\App\bin\" and user 42 this is "C:\App\SysData\42\Image".
            path = path.Substring(0, index - 4) + @"\SysData\" + strUsrNumber + @"\Image";
            string path1 = "";
            try
            {
                byte[] b = FMBaseDllBLL.DownloadIMG();
                try
                {
                    if (!System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }


                    // FileMode.Create truncates any earlier head photo.
                    System.IO.FileStream fs = new System.IO.FileStream(path + @"\headPhoto.png", System.IO.FileMode.Create);
                    System.IO.BinaryWriter w = new System.IO.BinaryWriter(fs);
                    w.Write(b);
                    w.Close();
                    fs.Close();
                    path1 = path + @"\headPhoto.png";
                }
                catch
                {

                    // If writing to the main folder fails, the bytes go to an ImgTmp subfolder,
                    // but path1 stays empty, so the caller receives "".
                    if (!System.IO.Directory.Exists(path + @"\ImgTmp"))
                    {
                        System.IO.Directory.CreateDirectory(path + @"\ImgTmp");
                    }


                    System.IO.FileStream fs = new System.IO.FileStream(path + @"\ImgTmp\headPhoto.png", System.IO.FileMode.Create);
                    System.IO.BinaryWriter w = new System.IO.BinaryWriter(fs);
                    w.Write(b);
                    w.Close();
                    fs.Close();
                }



                return path1;
            }
            catch
            {
                // A failed download, or a failure in the fallback write, returns an empty string.
                return "";
            }




        }



    }
}
