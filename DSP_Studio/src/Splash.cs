/*
 * Shows a borderless start-up form whose look comes from a skin file applied by Skins.Skin_Parser,
 * with the "version" text filled in from versio. When the timer is on, the first tick of the 5000
 * ms timer closes it. A key press or a mouse click also closes it earlier. A key press made with
 * Ctrl held sets safe before closing, and the caller reads that flag after Application.Run
 * returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Jalvodor;

namespace DSP_Studio
{
    public class Splash : Form //Windows.Forms.Form
    {
        private Timer timeout;
        private System.ComponentModel.IContainer components;

        private string versio = "Version 3.1 Build 5";

        public bool safe;
        private bool timer;

        public Splash(string _localize, string _skin, bool _timer)
        {
            InitializeComponent();
            safe = false;
            timer = _timer;
            Form f = this;
            // `this` cannot be passed by ref, so a local Form variable carries the form into the
            // skin routines.
            Skins.Skin_Parser(ref f, _localize, _skin);
            Skins.Subst_Text(ref f, "version", versio);
        }
        public Splash(string _localize, string _skin)
        {
            InitializeComponent();
            safe = false;
            timer = true;
            Form f = this;
            Skins.Skin_Parser(ref f, _localize, _skin);
            Skins.Subst_Text(ref f, "version", versio);
        }

        private void Splash_Load(object sender, EventArgs e)
        {
            // With the timer off, the form stays open until a key press or mouse click closes it.
            if (timer)
            {
                timeout.Enabled = true;
            }
        }

        /// <summary>
        /// Interval is set to 5000 in InitializeComponent and is not changed afterwards, so the
        /// test passes and every call closes the form.
        /// </summary>
        void check_timeout()
        {
            if(timeout.Interval > 1000)
            {
                timeout.Enabled = false;
                this.Close();
            }
        }

        private void timeout_Tick(object sender, EventArgs e)
        {
            check_timeout();
        }

        private void Splash_KeyDown(object sender, KeyEventArgs e)
        {
            // safe has to be set before check_timeout closes the form, or the caller would read it
            // as false.
            if (e.Control) safe = true;
            check_timeout();
        }

        private void Splash_MouseClick(object sender, MouseEventArgs e)
        {
            check_timeout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Splash));
            this.timeout = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timeout
            // 
            this.timeout.Interval = 5000;
            this.timeout.Tick += new System.EventHandler(this.timeout_Tick);
            // 
            // Splash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(411, 131);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Splash";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Splash";
            this.Load += new System.EventHandler(this.Splash_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Splash_KeyDown);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Splash_MouseClick);
            this.ResumeLayout(false);
        }
    }
}
