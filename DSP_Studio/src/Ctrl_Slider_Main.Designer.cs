namespace DSP_Studio
{
    public partial class Ctrl_Slider_Main
    {
        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pSlider;
        private System.Windows.Forms.Panel pTop;
        private System.Windows.Forms.Panel pMenu;
        private System.Windows.Forms.Panel pBottom;
        private System.Windows.Forms.ImageList ImgM;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(Ctrl_Slider_Main));
            this.pSlider = new System.Windows.Forms.Panel();
            this.pTop = new System.Windows.Forms.Panel();
            this.pTab = new System.Windows.Forms.Panel();
            this.pMenu = new System.Windows.Forms.Panel();
            this.pBottom = new System.Windows.Forms.Panel();
            this.ImgM = new System.Windows.Forms.ImageList(this.components);
            this.pDSP_Layout = new DSP_Menu_Layout();
            this.pDSP_Group = new DSP_Menu_Grup();
            this.pDSP_Info = new DSP_Menu_Info();
            this.pMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // pSlider
            // 
            this.pSlider.BackgroundImage =
                ((System.Drawing.Image)(resources.GetObject("pSlider.BackgroundImage")));
            this.pSlider.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pSlider.Dock = System.Windows.Forms.DockStyle.Left;
            this.pSlider.Location = new System.Drawing.Point(0, 0);
            this.pSlider.Name = "pSlider";
            this.pSlider.Size = new System.Drawing.Size(22, 600);
            this.pSlider.TabIndex = 0;
            this.pSlider.Click += new System.EventHandler(this.pSlider_Click);
            this.pSlider.DoubleClick += new System.EventHandler(this.pSlider_Click);
            // 
            // pTop
            // 
            this.pTop.BackColor = System.Drawing.Color.FromArgb(255, 164, 1);
            this.pTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pTop.Location = new System.Drawing.Point(22, 0);
            this.pTop.Name = "pTop";
            this.pTop.Size = new System.Drawing.Size(296, 10);
            this.pTop.TabIndex = 1;
            // 
            // pTab
            // 
            this.pTab.BackColor = System.Drawing.Color.FromArgb(255, 164, 1);
            this.pTab.Dock = System.Windows.Forms.DockStyle.Top;
            this.pTab.Location = new System.Drawing.Point(22, 10);
            this.pTab.Name = "pTab";
            this.pTab.Size = new System.Drawing.Size(296, 22);
            this.pTab.TabIndex = 2;
            this.pTab.Paint += new System.Windows.Forms.PaintEventHandler(this.pTab_Paint);
            this.pTab.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pTab_MouseDown);
            // 
            // pMenu
            // 
            this.pMenu.BackColor = System.Drawing.Color.FromArgb(255, 164, 1);
            this.pMenu.Controls.Add(this.pDSP_Layout);
            this.pMenu.Controls.Add(this.pDSP_Group);
            this.pMenu.Controls.Add(this.pDSP_Info);
            this.pMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pMenu.Location = new System.Drawing.Point(22, 32);
            this.pMenu.Name = "pMenu";
            this.pMenu.Size = new System.Drawing.Size(296, 568);
            this.pMenu.TabIndex = 3;
            // 
            // pBottom
            // 
            this.pBottom.BackColor = System.Drawing.Color.FromArgb(255, 164, 1);
            this.pBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pBottom.Location = new System.Drawing.Point(22, 590);
            this.pBottom.Name = "pBottom";
            this.pBottom.Size = new System.Drawing.Size(296, 10);
            this.pBottom.TabIndex = 4;
            // 
            // ImgM
            // 
            this.ImgM.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImgM.ImageStream")));
            this.ImgM.TransparentColor = System.Drawing.Color.Transparent;
            this.ImgM.Images.SetKeyName(0, "Tab_layout_on.png");
            this.ImgM.Images.SetKeyName(1, "Tab_info_on.png");
            this.ImgM.Images.SetKeyName(2, "Tab_group_on.png");
            this.ImgM.Images.SetKeyName(3, "Tab_layout_off.png");
            this.ImgM.Images.SetKeyName(4, "Tab_info_off.png");
            this.ImgM.Images.SetKeyName(5, "Tab_group_off.png");
            // 
            // pDSP_Layout
            // 
            this.pDSP_Layout.BackColor = System.Drawing.Color.FromArgb(255, 164, 1);
            this.pDSP_Layout.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pDSP_Layout.Location = new System.Drawing.Point(77, 3);
            this.pDSP_Layout.Name = "pDSP_Layout";
            this.pDSP_Layout.Size = new System.Drawing.Size(297, 549);
            this.pDSP_Layout.TabIndex = 2;
            // 
            // pDSP_Group
            // 
            this.pDSP_Group.BackColor = System.Drawing.Color.FromArgb(255, 164, 1);
            this.pDSP_Group.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pDSP_Group.Location = new System.Drawing.Point(23, 25);
            this.pDSP_Group.Name = "pDSP_Group";
            this.pDSP_Group.Size = new System.Drawing.Size(297, 600);
            this.pDSP_Group.TabIndex = 1;
            // 
            // pDSP_Info
            // 
            this.pDSP_Info.BackColor = System.Drawing.Color.FromArgb(255, 164, 1);
            this.pDSP_Info.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pDSP_Info.Location = new System.Drawing.Point(56, 6);
            this.pDSP_Info.Name = "pDSP_Info";
            this.pDSP_Info.Size = new System.Drawing.Size(297, 600);
            this.pDSP_Info.TabIndex = 0;
            this.pDSP_Info.VisibleChanged += new System.EventHandler(this.pDSP_Info_VisibleChanged);
            // 
            // Ctrl_Slider_Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(63, 63, 63);
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.pBottom);
            this.Controls.Add(this.pMenu);
            this.Controls.Add(this.pTab);
            this.Controls.Add(this.pTop);
            this.Controls.Add(this.pSlider);
            this.DoubleBuffered = true;
            this.Name = "Ctrl_Slider_Main";
            this.Size = new System.Drawing.Size(318, 600);
            this.pMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
