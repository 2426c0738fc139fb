namespace SellaTro.Entity
{
   /// <summary>
   /// Background picture. IsUpload and FilePath apply only to uploads. The others come from the
   /// server.
   /// </summary>
   public class BgroudPic
    {
        public BgroudPic() { }

        /// <summary>
        /// 图片编号
        /// </summary>
        public string FILNAM { get; set; }

        /// <summary>
        /// 锁定端标记
        /// </summary>
        public string LOCIND { get; set; }

        /// <summary>
        /// 图片标记
        /// </summary>
        public string FILENO { get; set; }

        /// <summary>
        /// 背景图片上传
        /// </summary>
        public bool IsUpload { get; set; }

        /// <summary>
        /// 背景图片上传用，上传文件的路径
        /// </summary>
        public string FilePath { get; set; }
    }
}
