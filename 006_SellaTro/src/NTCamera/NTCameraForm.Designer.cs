namespace SellaTro.NTCamera
{
    partial class NTCameraForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NTCameraForm));
            this.NT_Camera = new AxSEALCAPNTWEBLib.AxSealCapNtWeb();
            this.lblTitle = new System.Windows.Forms.Label();
            this.grpLine = new System.Windows.Forms.GroupBox();
            this.lvImageList = new System.Windows.Forms.ListView();
            this.picDelete = new System.Windows.Forms.PictureBox();
            this.picShowPreview = new System.Windows.Forms.PictureBox();
            this.btnMergePic = new System.Windows.Forms.Button();
            this.btnShot = new System.Windows.Forms.Button();
            this.checkMergeMode = new System.Windows.Forms.CheckBox();
            this.picPreview = new System.Windows.Forms.PictureBox();
            this.comboSelectCamera = new System.Windows.Forms.ComboBox();
            this.lblSelCamera = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.pnlBorder = new System.Windows.Forms.Panel();
            this.btnUpload = new System.Windows.Forms.Button();
            this.picClose = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.NT_Camera)).BeginInit();
            this.grpLine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDelete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picShowPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).BeginInit();
            this.pnlBorder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.SuspendLayout();
            // 
            // NT_Camera
            // 
            this.NT_Camera.Enabled = true;
            this.NT_Camera.Location = new System.Drawing.Point(271, 124);
            this.NT_Camera.Name = "NT_Camera";
            this.NT_Camera.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("NT_Camera.OcxState")));
            this.NT_Camera.Size = new System.Drawing.Size(495, 298);
            this.NT_Camera.TabIndex = 0;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(12, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(76, 16);
            this.lblTitle.TabIndex = 6;
            this.lblTitle.Text = "拍摄附件";
            // 
            // grpLine
            // 
            this.grpLine.Controls.Add(this.lvImageList);
            this.grpLine.Controls.Add(this.picDelete);
            this.grpLine.Controls.Add(this.picShowPreview);
            this.grpLine.Controls.Add(this.btnMergePic);
            this.grpLine.Controls.Add(this.btnShot);
            this.grpLine.Controls.Add(this.checkMergeMode);
            this.grpLine.Controls.Add(this.picPreview);
            this.grpLine.Controls.Add(this.comboSelectCamera);
            this.grpLine.Controls.Add(this.lblSelCamera);
            this.grpLine.Location = new System.Drawing.Point(1, 42);
            this.grpLine.Margin = new System.Windows.Forms.Padding(0);
            this.grpLine.Name = "grpLine";
            this.grpLine.Size = new System.Drawing.Size(798, 400);
            this.grpLine.TabIndex = 8;
            this.grpLine.TabStop = false;
            // 
            // lvImageList
            // 
            this.lvImageList.HideSelection = false;
            this.lvImageList.Location = new System.Drawing.Point(14, 23);
            this.lvImageList.Name = "lvImageList";
            this.lvImageList.Size = new System.Drawing.Size(236, 357);
            this.lvImageList.TabIndex = 13;
            this.lvImageList.UseCompatibleStateImageBehavior = false;
            this.lvImageList.SelectedIndexChanged += new System.EventHandler(this.lvImageList_SelectedIndexChanged);
            // 
            // picDelete
            // 
            this.picDelete.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picDelete.Image = global::SellaTro.Properties.Resources.btn_NTCame_Delete;
            this.picDelete.Location = new System.Drawing.Point(741, 49);
            this.picDelete.Name = "picDelete";
            this.picDelete.Size = new System.Drawing.Size(24, 24);
            this.picDelete.TabIndex = 12;
            this.picDelete.TabStop = false;
            this.picDelete.Click += new System.EventHandler(this.picDelete_Click);
            // 
            // picShowPreview
            // 
            this.picShowPreview.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picShowPreview.Image = global::SellaTro.Properties.Resources.btn_NTCamera_Toggle;
            this.picShowPreview.Location = new System.Drawing.Point(270, 52);
            this.picShowPreview.Name = "picShowPreview";
            this.picShowPreview.Size = new System.Drawing.Size(24, 24);
            this.picShowPreview.TabIndex = 9;
            this.picShowPreview.TabStop = false;
            this.picShowPreview.Click += new System.EventHandler(this.picShowPreview_Click);
            // 
            // btnMergePic
            // 
            this.btnMergePic.BackColor = System.Drawing.Color.Transparent;
            this.btnMergePic.BackgroundImage = global::SellaTro.Properties.Resources.btn_NTCamera_blue;
            this.btnMergePic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnMergePic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMergePic.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.btnMergePic.FlatAppearance.BorderSize = 0;
            this.btnMergePic.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMergePic.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMergePic.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMergePic.ForeColor = System.Drawing.Color.White;
            this.btnMergePic.Location = new System.Drawing.Point(656, 15);
            this.btnMergePic.Name = "btnMergePic";
            this.btnMergePic.Size = new System.Drawing.Size(74, 28);
            this.btnMergePic.TabIndex = 11;
            this.btnMergePic.Text = "图片合并";
            this.btnMergePic.UseVisualStyleBackColor = false;
            this.btnMergePic.Click += new System.EventHandler(this.btnMergePic_Click);
            // 
            // btnShot
            // 
            this.btnShot.BackColor = System.Drawing.Color.Transparent;
            this.btnShot.BackgroundImage = global::SellaTro.Properties.Resources.btn_NTCamera_blue;
            this.btnShot.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnShot.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnShot.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.btnShot.FlatAppearance.BorderSize = 0;
            this.btnShot.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnShot.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnShot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnShot.ForeColor = System.Drawing.Color.White;
            this.btnShot.Location = new System.Drawing.Point(460, 15);
            this.btnShot.Name = "btnShot";
            this.btnShot.Size = new System.Drawing.Size(74, 28);
            this.btnShot.TabIndex = 10;
            this.btnShot.Text = "拍摄";
            this.btnShot.UseVisualStyleBackColor = false;
            this.btnShot.Click += new System.EventHandler(this.btnShot_Click);
            // 
            // checkMergeMode
            // 
            this.checkMergeMode.AutoSize = true;
            this.checkMergeMode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.checkMergeMode.Location = new System.Drawing.Point(554, 22);
            this.checkMergeMode.Name = "checkMergeMode";
            this.checkMergeMode.Size = new System.Drawing.Size(96, 16);
            this.checkMergeMode.TabIndex = 2;
            this.checkMergeMode.Text = "合并模式拍照";
            this.checkMergeMode.UseVisualStyleBackColor = true;
            this.checkMergeMode.CheckedChanged += new System.EventHandler(this.checkMergeMode_CheckedChanged);
            // 
            // picPreview
            // 
            this.picPreview.Location = new System.Drawing.Point(270, 82);
            this.picPreview.Name = "picPreview";
            this.picPreview.Size = new System.Drawing.Size(520, 310);
            this.picPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picPreview.TabIndex = 4;
            this.picPreview.TabStop = false;
            // 
            // comboSelectCamera
            // 
            this.comboSelectCamera.FormattingEnabled = true;
            this.comboSelectCamera.Location = new System.Drawing.Point(339, 20);
            this.comboSelectCamera.Name = "comboSelectCamera";
            this.comboSelectCamera.Size = new System.Drawing.Size(104, 20);
            this.comboSelectCamera.TabIndex = 1;
            this.comboSelectCamera.SelectedIndexChanged += new System.EventHandler(this.comboSelectCamera_SelectedIndexChanged);
            // 
            // lblSelCamera
            // 
            this.lblSelCamera.AutoSize = true;
            this.lblSelCamera.Location = new System.Drawing.Point(268, 23);
            this.lblSelCamera.Name = "lblSelCamera";
            this.lblSelCamera.Size = new System.Drawing.Size(65, 12);
            this.lblSelCamera.TabIndex = 0;
            this.lblSelCamera.Text = "选择摄像头";
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // pnlBorder
            // 
            this.pnlBorder.BackColor = System.Drawing.Color.White;
            this.pnlBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlBorder.Controls.Add(this.btnUpload);
            this.pnlBorder.Location = new System.Drawing.Point(0, 0);
            this.pnlBorder.Name = "pnlBorder";
            this.pnlBorder.Size = new System.Drawing.Size(800, 500);
            this.pnlBorder.TabIndex = 0;
            // 
            // btnUpload
            // 
            this.btnUpload.BackColor = System.Drawing.Color.Transparent;
            this.btnUpload.BackgroundImage = global::SellaTro.Properties.Resources.btn_NTCamera_blue;
            this.btnUpload.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnUpload.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnUpload.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.btnUpload.FlatAppearance.BorderSize = 0;
            this.btnUpload.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnUpload.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnUpload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUpload.ForeColor = System.Drawing.Color.White;
            this.btnUpload.Location = new System.Drawing.Point(350, 459);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Size = new System.Drawing.Size(74, 28);
            this.btnUpload.TabIndex = 12;
            this.btnUpload.Text = "上传";
            this.btnUpload.UseVisualStyleBackColor = false;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // picClose
            // 
            this.picClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picClose.Image = global::SellaTro.Properties.Resources.btn_download_closed;
            this.picClose.Location = new System.Drawing.Point(758, 1);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(41, 41);
            this.picClose.TabIndex = 7;
            this.picClose.TabStop = false;
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // NTCameraForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.NT_Camera);
            this.Controls.Add(this.grpLine);
            this.Controls.Add(this.pnlBorder);
            this.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NTCameraForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "拍摄附件";
            this.Load += new System.EventHandler(this.NTCameraForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.NT_Camera)).EndInit();
            this.grpLine.ResumeLayout(false);
            this.grpLine.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDelete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picShowPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).EndInit();
            this.pnlBorder.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private AxSEALCAPNTWEBLib.AxSealCapNtWeb NT_Camera;
        private System.Windows.Forms.PictureBox picPreview;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.GroupBox grpLine;
        private System.Windows.Forms.Panel pnlBorder;
        private System.Windows.Forms.Label lblSelCamera;
        private System.Windows.Forms.CheckBox checkMergeMode;
        private System.Windows.Forms.ComboBox comboSelectCamera;
        private System.Windows.Forms.Button btnShot;
        private System.Windows.Forms.Button btnMergePic;
        private System.Windows.Forms.Button btnUpload;
        private System.Windows.Forms.PictureBox picDelete;
        private System.Windows.Forms.PictureBox picShowPreview;
        private System.Windows.Forms.ListView lvImageList;
        private System.Windows.Forms.ImageList imageList1;
    }
}
