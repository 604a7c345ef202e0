/*
 * A borderless start window that the user can drag around the screen. It offers the last project,
 * a new one, a load from disk, an import, and an exit or continue button that the constructor's
 * flag selects. Each handler stores an answer string in m_Respuesta, and for load and import the
 * picked path in m_File, then closes the form so the caller can read Respuesta and File. Mouse
 * down, move and up on the form share moure, basex and basey to drag the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace DSP_Studio
{
	public class wizOpen : System.Windows.Forms.Form
	{
        //Variables
        public Configuracion config;

        /// <summary>
		/// Variables del módulo.
		/// </summary>

        private bool m_ModoExit;

        private string m_File;
        private string m_Respuesta;

        /// <summary>
        /// True between a press and a release on the form background; MouseMove moves the window
        /// only while it is true.
        /// </summary>
        private bool moure;
		private int basex;
		private int basey;

		/// <summary>
		/// Last mouse position in client coordinates, updated on press and on move.
		/// </summary>
		private int cX;
		private int cY;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private IconButtonVista bLast;
		private IconButtonVista bNew;
		private IconButtonVista bLoad;
		private IconButtonVista bExit;
		private IconButtonVista bImport;

		public wizOpen(ref Configuracion _config, bool exit)
        {
            config = _config;
            m_ModoExit = exit;

			m_File= "";
			// Defaults to "exit", so a form closed without a button press reports exit even when
			// m_ModoExit is false.
			m_Respuesta= "exit";
			moure= false;

			cY= 0;
			cX= 0;

			InitializeComponent();

            // Double buffering with user painting is enabled only when config.Modo_Fast is false.
            if (!config.Modo_Fast)
            {
                this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            }

            Localize();
		}

        public void Localize()
        {
            this.SuspendLayout();
            bLast.Title = config.Localize.Text("Último");
            bLast.Description = config.Localize.Text("Abrir el último proyecto");
            bNew.Title = config.Localize.Text("Nuevo");
            bNew.Description = config.Localize.Text("Crear un nuevo proyecto");
            bLoad.Title = config.Localize.Text("Recuperar");
            bLoad.Description = config.Localize.Text("Recuperar un proyecto de disco");
            bImport.Title = config.Localize.Text("Importar");
            bImport.Description = config.Localize.Text("Crear un nuevo proyecto basado en uno anterior");
            // Only bExit depends on the mode: its title changes and its description stays the
            // same.
            if(m_ModoExit)
            {
                bExit.Title = config.Localize.Text("Salir");
                bExit.Description = config.Localize.Text("Continuar sin ningún cambio");
            }
            else
            {
                bExit.Title = config.Localize.Text("Continuar");
                bExit.Description = config.Localize.Text("Continuar sin ningún cambio");
            }
            this.ResumeLayout();
        }

		/// <summary>
		/// Propiedades del formulario
		/// </summary>

		[DescriptionAttribute("File")]
		public string File
		{
			get
			{
				return m_File;
			}
			set
			{
				if(m_File != value)
				{
					m_File = value;
					this.Invalidate();
				}
			}
		}

		[DescriptionAttribute("Respuesta")]
		public string Respuesta
		{
			get
			{
				return m_Respuesta;
			}
			set
			{
				if(m_Respuesta != value)
				{
					m_Respuesta = value;
					this.Invalidate();
				}
			}
		}

		private void ObjetoControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			cX= e.X;
			cY= e.Y;

			if (moure == false)
			{
				moure = true;
				// The grab point is saved once per press, as the cursor's offset inside the form.
				basex = e.X;
				basey = e.Y;
			}
			
			this.BringToFront();
		}

		private void ObjetoControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		cX= e.X;
		cY= e.Y;

			if (moure)
			{
				// The form follows the cursor, so the cursor stays near the grab point and the gap
				// equals the latest movement. For example, with a grab at (10,10) and the cursor
				// at (15,12), editx is -5 and edity is -2, so Left grows by 5 and Top by 2.
				int editx = basex - e.X;
				int edity = basey - e.Y;
				this.Left -= editx;
				this.Top -= edity;
			}
		}

		private void ObjetoControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			moure = false;
		}

		/// <summary>
		/// Eventos del módulo
		/// </summary>
		private void bLast_Click (object sender, System.EventArgs e)
		{
            this.m_Respuesta = "last";
            this.Close ();
			return;
		}

        private void bNew_Click (object sender, System.EventArgs e)
        {
            this.m_Respuesta = "new";
            this.Close ();
            return;
        }

        private void bLoad_Click(object sender, System.EventArgs e)
        {
			OpenFileDialog diag_open= new OpenFileDialog ();
			diag_open.Title= config.Localize.Text("Recuperar");
			diag_open.FileName="";
			diag_open.DefaultExt="*.dspstudio";
			diag_open.Filter="DSP Studio|*.dspstudio";
			diag_open.ShowDialog ();
			if(diag_open.FileName=="")
			{
				return;
			}
			m_File= diag_open.FileName;
			m_Respuesta= "load";
			this.Close ();
			return;
        }

		private void bImport_Click (object sender, System.EventArgs e)
		{
			OpenFileDialog diag_open= new OpenFileDialog ();
			diag_open.Title= config.Localize.Text("Importar");
			diag_open.FileName="";
			diag_open.DefaultExt="*.dspstudio";
			diag_open.Filter="DSP Studio|*.dspstudio";
			diag_open.ShowDialog ();
			if(diag_open.FileName=="")
			{
				return;
			}
			m_File= diag_open.FileName;
			m_Respuesta= "import";
			this.Close ();
			return;
		}

        private void bExit_Click (object sender, System.EventArgs e)
        {
            if (m_ModoExit)
            {
                m_Respuesta = "exit";
            }
            else
            {
                m_Respuesta = "continue";
            }
            this.Close ();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds five buttons on a centred 592 by 235 client area and hides bImport. The drag
		/// events are wired to the form only, so dragging works from the background and not from
		/// the buttons.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wizOpen));
			this.bImport = new DSP_Studio.IconButtonVista();
			this.bExit = new DSP_Studio.IconButtonVista();
			this.bLoad = new DSP_Studio.IconButtonVista();
			this.bNew = new DSP_Studio.IconButtonVista();
			this.bLast = new DSP_Studio.IconButtonVista();
			this.SuspendLayout();
			//
			// bImport
			//
			this.bImport.BackColor = System.Drawing.Color.Transparent;
			this.bImport.Description = "";
			this.bImport.FlatAppearance.BorderSize = 0;
			this.bImport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.bImport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.bImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bImport.Icono_Transparent = true;
			this.bImport.Img = global::DSP_Studio.Properties.Resources.Import_normal;
			this.bImport.ImgChecked = null;
			this.bImport.ImgClicked = global::DSP_Studio.Properties.Resources.Import_click;
			this.bImport.ImgDisabled = global::DSP_Studio.Properties.Resources.Import_click_off;
			this.bImport.ImgMouseOver = global::DSP_Studio.Properties.Resources.Import_over;
			this.bImport.Location = new System.Drawing.Point(397, 130);
			this.bImport.Name = "bImport";
			this.bImport.Size = new System.Drawing.Size(154, 46);
			this.bImport.Solo_Imagen = false;
			this.bImport.TabIndex = 7;
			this.bImport.Title = "";
			this.bImport.UseVisualStyleBackColor = true;
			this.bImport.Visible = false;
			this.bImport.Click += new System.EventHandler(this.bImport_Click);
			//
			// bExit
			//
			this.bExit.BackColor = System.Drawing.Color.Transparent;
			this.bExit.Description = "";
			this.bExit.FlatAppearance.BorderSize = 0;
			this.bExit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.bExit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.bExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bExit.Icono_Transparent = true;
			this.bExit.Img = global::DSP_Studio.Properties.Resources.Continue_normal;
			this.bExit.ImgChecked = null;
			this.bExit.ImgClicked = global::DSP_Studio.Properties.Resources.Continue_click;
			this.bExit.ImgDisabled = global::DSP_Studio.Properties.Resources.Continue_off;
			this.bExit.ImgMouseOver = global::DSP_Studio.Properties.Resources.Continue_over;
			this.bExit.Location = new System.Drawing.Point(41, 58);
			this.bExit.Name = "bExit";
			this.bExit.Size = new System.Drawing.Size(154, 46);
			this.bExit.Solo_Imagen = false;
			this.bExit.TabIndex = 6;
			this.bExit.Title = "";
			this.bExit.UseVisualStyleBackColor = true;
			this.bExit.Click += new System.EventHandler(this.bExit_Click);
			//
			// bLoad
			//
			this.bLoad.BackColor = System.Drawing.Color.Transparent;
			this.bLoad.Description = "";
			this.bLoad.FlatAppearance.BorderSize = 0;
			this.bLoad.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.bLoad.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.bLoad.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bLoad.Icono_Transparent = true;
			this.bLoad.Img = global::DSP_Studio.Properties.Resources.Load_project_normal;
			this.bLoad.ImgChecked = null;
			this.bLoad.ImgClicked = global::DSP_Studio.Properties.Resources.Last_project_click;
			this.bLoad.ImgDisabled = global::DSP_Studio.Properties.Resources.Load_project_off;
			this.bLoad.ImgMouseOver = global::DSP_Studio.Properties.Resources.Load_project_over;
			this.bLoad.Location = new System.Drawing.Point(219, 130);
			this.bLoad.Name = "bLoad";
			this.bLoad.Size = new System.Drawing.Size(154, 46);
			this.bLoad.Solo_Imagen = false;
			this.bLoad.TabIndex = 5;
			this.bLoad.Title = "";
			this.bLoad.UseVisualStyleBackColor = true;
			this.bLoad.Click += new System.EventHandler(this.bLoad_Click);
			//
			// bNew
			//
			this.bNew.BackColor = System.Drawing.Color.Transparent;
			this.bNew.Description = "";
			this.bNew.FlatAppearance.BorderSize = 0;
			this.bNew.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.bNew.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.bNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bNew.Icono_Transparent = true;
			this.bNew.Img = global::DSP_Studio.Properties.Resources.New_project_normal;
			this.bNew.ImgChecked = null;
			this.bNew.ImgClicked = global::DSP_Studio.Properties.Resources.New_project_add;
			this.bNew.ImgDisabled = global::DSP_Studio.Properties.Resources.New_project_off;
			this.bNew.ImgMouseOver = global::DSP_Studio.Properties.Resources.New_project_over;
			this.bNew.Location = new System.Drawing.Point(219, 58);
			this.bNew.Name = "bNew";
			this.bNew.Size = new System.Drawing.Size(154, 46);
			this.bNew.Solo_Imagen = false;
			this.bNew.TabIndex = 4;
			this.bNew.Title = "";
			this.bNew.UseVisualStyleBackColor = true;
			this.bNew.Click += new System.EventHandler(this.bNew_Click);
			//
			// bLast
			//
			this.bLast.BackColor = System.Drawing.Color.Transparent;
			this.bLast.Description = "";
			this.bLast.FlatAppearance.BorderSize = 0;
			this.bLast.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.bLast.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.bLast.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bLast.Icono_Transparent = true;
			this.bLast.Img = global::DSP_Studio.Properties.Resources.Last_project_normal;
			this.bLast.ImgChecked = null;
			this.bLast.ImgClicked = global::DSP_Studio.Properties.Resources.Last_project_click;
			this.bLast.ImgDisabled = global::DSP_Studio.Properties.Resources.Last_project_off;
			this.bLast.ImgMouseOver = global::DSP_Studio.Properties.Resources.Last_project_over;
			this.bLast.Location = new System.Drawing.Point(41, 130);
			this.bLast.Name = "bLast";
			this.bLast.Size = new System.Drawing.Size(154, 46);
			this.bLast.Solo_Imagen = false;
			this.bLast.TabIndex = 3;
			this.bLast.Title = "";
			this.bLast.UseVisualStyleBackColor = false;
			this.bLast.Click += new System.EventHandler(this.bLast_Click);
			//
			// wizOpen
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(592, 235);
			this.Controls.Add(this.bImport);
			this.Controls.Add(this.bExit);
			this.Controls.Add(this.bLoad);
			this.Controls.Add(this.bNew);
			this.Controls.Add(this.bLast);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "wizOpen";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseUp);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
