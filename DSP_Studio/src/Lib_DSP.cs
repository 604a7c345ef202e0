/*
 * Shows the equalizer presets in cajas.MemoriasLib and lets the user preview, rename, delete,
 * import, export and pick one. Update_List copies each preset name and its MemoriasLib index
 * ("pos") into tablaLista, which feeds the grid. A row click stores that index in m_Focus and
 * loads the preset's six bands into the eEQ preview. Every button action then works on
 * MemoriasLib[m_Focus]. Rename and import call Save_Lib with "Default.dspstudiolib3", and
 * DSP_Rename supplies the new name. The form has no border, so dragging its background moves it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace DSP_Studio
{
	/// <summary>
	/// Borderless dialog that lists the presets in cajas.MemoriasLib and previews one. Cancel stays
	/// true unless a preset is picked, and only then is Seleccionado non-null.
	/// </summary>
	public class DSP_Lib : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shared preset library. Every action indexes MemoriasLib with m_Focus, and delete and
		/// import change its length.
		/// </summary>
		public Cajas cajas=null;
		/// <summary>
		/// Source of config.Localize.Text, which gives every caption and prompt in both dialogs.
		/// </summary>
		public Configuracion config=null;
		/// <summary>
		/// Set only by bOk_Click, listaMemorias_CellDoubleClick and eEQ_DoubleClick, each time from
		/// a Clone of the focused preset.
		/// </summary>
		private Cajas.SetsEQ m_Seleccionado;

		/// <summary>
		/// Index into MemoriasLib of the previewed preset. It starts at 0 and Update_List pulls it
		/// back into range after the list shrinks.
		/// </summary>
		private int m_Focus;
		private bool m_Cancel;
		/// <summary>
		/// Follows cEQ through cEQ_CheckedChanged. Setting EQ_Only writes only this field and
		/// leaves the check box as it is.
		/// </summary>
		private bool m_EQ_Only;

		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Código generado por el Diseñador de Windows Forms
	
		// Required designer variable.
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// True from a MouseDown on the form until MouseUp, and only while true does MouseMove
        /// shift the form.
        /// </summary>
        private bool moure;

        /// <summary>
        /// Grab point, in form coordinates, recorded on the first MouseDown of a drag.
        /// </summary>
        private int basex;
        private int basey;
        /// <summary>
        /// Last mouse position seen by the form's mouse handlers.
        /// </summary>
        private int cX;
        private int cY;

        /// <summary>
        /// Preview graph. Its eq array receives six cloned bands whenever the previewed preset
        /// changes.
        /// </summary>
        private EqualizerV2 eEQ;
        private System.Windows.Forms.Button bOk;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bRename;
        private System.Windows.Forms.Button bDelete;
        private System.Data.DataSet datosLista;
        /// <summary>
        /// Rows are rebuilt by Update_List. "name" holds the preset name, "pos" its MemoriasLib
        /// index, and "val" is set to null.
        /// </summary>
        private System.Data.DataTable tablaLista;
        private System.Data.DataColumn datosLista_id;
        private System.Data.DataColumn datosLista_pos;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        /// <summary>
        /// Bound to tablaLista. Only the "id" column is visible and it fills the width, so
        /// CellPainting draws each row's name across the whole row.
        /// </summary>
        private System.Windows.Forms.DataGridView listaMemorias;
        private System.Windows.Forms.DataGridViewTextBoxColumn idDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn posDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn valDataGridViewTextBoxColumn;
        private System.Windows.Forms.CheckBox cEQ;
        private System.Windows.Forms.Button bExport;
        private System.Windows.Forms.Button bImport;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSP_Lib));
            this.bOk = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.bRename = new System.Windows.Forms.Button();
            this.bDelete = new System.Windows.Forms.Button();
            this.datosLista = new System.Data.DataSet();
            this.tablaLista = new System.Data.DataTable();
            this.datosLista_id = new System.Data.DataColumn();
            this.datosLista_pos = new System.Data.DataColumn();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.listaMemorias = new System.Windows.Forms.DataGridView();
            this.idDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.posDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.valDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cEQ = new System.Windows.Forms.CheckBox();
            this.eEQ = new DSP_Studio.EqualizerV2();
            this.bExport = new System.Windows.Forms.Button();
            this.bImport = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.datosLista)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablaLista)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listaMemorias)).BeginInit();
            this.SuspendLayout();
            // 
            // bOk
            // 
            this.bOk.Location = new System.Drawing.Point(428, 182);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(65, 23);
            this.bOk.TabIndex = 2;
            this.bOk.Text = "Select";
            this.bOk.UseVisualStyleBackColor = true;
            this.bOk.Click += new System.EventHandler(this.bOk_Click);
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(501, 182);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(65, 23);
            this.bCancel.TabIndex = 1;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // bRename
            // 
            this.bRename.Location = new System.Drawing.Point(282, 182);
            this.bRename.Name = "bRename";
            this.bRename.Size = new System.Drawing.Size(65, 23);
            this.bRename.TabIndex = 4;
            this.bRename.Text = "Rename";
            this.bRename.UseVisualStyleBackColor = true;
            this.bRename.Click += new System.EventHandler(this.bRename_Click);
            // 
            // bDelete
            // 
            this.bDelete.Location = new System.Drawing.Point(355, 182);
            this.bDelete.Name = "bDelete";
            this.bDelete.Size = new System.Drawing.Size(65, 23);
            this.bDelete.TabIndex = 3;
            this.bDelete.Text = "Delete";
            this.bDelete.UseVisualStyleBackColor = true;
            this.bDelete.Click += new System.EventHandler(this.bDelete_Click);
            // 
            // datosLista
            // 
            this.datosLista.DataSetName = "tablaLista";
            this.datosLista.Tables.AddRange(new System.Data.DataTable[] {
            this.tablaLista});
            // 
            // tablaLista
            // 
            this.tablaLista.Columns.AddRange(new System.Data.DataColumn[] {
            this.datosLista_id,
            this.datosLista_pos,
            this.dataColumn1,
            this.dataColumn2});
            this.tablaLista.TableName = "tablaLista";
            // 
            // datosLista_id
            // 
            this.datosLista_id.Caption = "id";
            this.datosLista_id.ColumnName = "id";
            // 
            // datosLista_pos
            // 
            this.datosLista_pos.Caption = "pos";
            this.datosLista_pos.ColumnName = "pos";
            // 
            // dataColumn1
            // 
            this.dataColumn1.Caption = "Name";
            this.dataColumn1.ColumnName = "name";
            // 
            // dataColumn2
            // 
            this.dataColumn2.Caption = "Val";
            this.dataColumn2.ColumnName = "val";
            // 
            // listaMemorias
            // 
            this.listaMemorias.AllowUserToAddRows = false;
            this.listaMemorias.AllowUserToDeleteRows = false;
            this.listaMemorias.AllowUserToResizeColumns = false;
            this.listaMemorias.AllowUserToResizeRows = false;
            this.listaMemorias.AutoGenerateColumns = false;
            this.listaMemorias.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.listaMemorias.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.listaMemorias.ColumnHeadersVisible = false;
            this.listaMemorias.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.idDataGridViewTextBoxColumn,
            this.posDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.valDataGridViewTextBoxColumn});
            this.listaMemorias.DataMember = "tablaLista";
            this.listaMemorias.DataSource = this.datosLista;
            this.listaMemorias.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.listaMemorias.Location = new System.Drawing.Point(327, 24);
            this.listaMemorias.MultiSelect = false;
            this.listaMemorias.Name = "listaMemorias";
            this.listaMemorias.ReadOnly = true;
            this.listaMemorias.RowHeadersVisible = false;
            this.listaMemorias.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.listaMemorias.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.listaMemorias.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
            this.listaMemorias.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.Black;
            this.listaMemorias.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Orange;
            this.listaMemorias.RowTemplate.Height = 32;
            this.listaMemorias.RowTemplate.ReadOnly = true;
            this.listaMemorias.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.listaMemorias.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.listaMemorias.Size = new System.Drawing.Size(239, 144);
            this.listaMemorias.TabIndex = 0;
            this.listaMemorias.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.listaMemorias_CellClick);
            this.listaMemorias.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.listaMemorias_CellDoubleClick);
            this.listaMemorias.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.listaMemorias_CellPainting);
            // 
            // idDataGridViewTextBoxColumn
            // 
            this.idDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.idDataGridViewTextBoxColumn.DataPropertyName = "id";
            this.idDataGridViewTextBoxColumn.HeaderText = "id";
            this.idDataGridViewTextBoxColumn.Name = "idDataGridViewTextBoxColumn";
            this.idDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // posDataGridViewTextBoxColumn
            // 
            this.posDataGridViewTextBoxColumn.DataPropertyName = "pos";
            this.posDataGridViewTextBoxColumn.HeaderText = "pos";
            this.posDataGridViewTextBoxColumn.Name = "posDataGridViewTextBoxColumn";
            this.posDataGridViewTextBoxColumn.ReadOnly = true;
            this.posDataGridViewTextBoxColumn.Visible = false;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            this.nameDataGridViewTextBoxColumn.Visible = false;
            // 
            // valDataGridViewTextBoxColumn
            // 
            this.valDataGridViewTextBoxColumn.DataPropertyName = "val";
            this.valDataGridViewTextBoxColumn.HeaderText = "val";
            this.valDataGridViewTextBoxColumn.Name = "valDataGridViewTextBoxColumn";
            this.valDataGridViewTextBoxColumn.ReadOnly = true;
            this.valDataGridViewTextBoxColumn.Visible = false;
            // 
            // cEQ
            // 
            this.cEQ.AutoSize = true;
            this.cEQ.BackColor = System.Drawing.Color.Transparent;
            this.cEQ.Checked = true;
            this.cEQ.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.cEQ.ForeColor = System.Drawing.Color.White;
            this.cEQ.Location = new System.Drawing.Point(24, 186);
            this.cEQ.Name = "cEQ";
            this.cEQ.Size = new System.Drawing.Size(65, 17);
            this.cEQ.TabIndex = 5;
            this.cEQ.Text = "Solo EQ";
            this.cEQ.UseVisualStyleBackColor = false;
            this.cEQ.CheckedChanged += new System.EventHandler(this.cEQ_CheckedChanged);
            // 
            // eEQ
            // 
            this.eEQ.AutoSize = true;
            this.eEQ.BackColor = System.Drawing.Color.Black;
            this.eEQ.EscalaX = 1;
            this.eEQ.EscalaY = 4;
            this.eEQ.Fs = 48000D;
            this.eEQ.Image = "";
            this.eEQ.Location = new System.Drawing.Point(24, 24);
            this.eEQ.Mode_Image = false;
            this.eEQ.ModoFull = false;
            this.eEQ.Name = "eEQ";
            this.eEQ.Preset = 1;
            this.eEQ.Size = new System.Drawing.Size(297, 144);
            this.eEQ.TabIndex = 1;
            this.eEQ.TabStop = false;
            this.eEQ.DoubleClick += new System.EventHandler(this.eEQ_DoubleClick);
            // 
            // bExport
            // 
            this.bExport.Location = new System.Drawing.Point(209, 182);
            this.bExport.Name = "bExport";
            this.bExport.Size = new System.Drawing.Size(65, 23);
            this.bExport.TabIndex = 6;
            this.bExport.Text = "Export";
            this.bExport.UseVisualStyleBackColor = true;
            this.bExport.Click += new System.EventHandler(this.bExport_Click);
            // 
            // bImport
            // 
            this.bImport.Location = new System.Drawing.Point(136, 182);
            this.bImport.Name = "bImport";
            this.bImport.Size = new System.Drawing.Size(65, 23);
            this.bImport.TabIndex = 7;
            this.bImport.Text = "Import";
            this.bImport.UseVisualStyleBackColor = true;
            this.bImport.Click += new System.EventHandler(this.bImport_Click);
            // 
            // DSP_Lib
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::DSP_Studio.Properties.Resources.DLG_Memories_background;
            this.ClientSize = new System.Drawing.Size(593, 236);
            this.Controls.Add(this.bImport);
            this.Controls.Add(this.bExport);
            this.Controls.Add(this.cEQ);
            this.Controls.Add(this.listaMemorias);
            this.Controls.Add(this.bOk);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bRename);
            this.Controls.Add(this.bDelete);
            this.Controls.Add(this.eEQ);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSP_Lib";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Libreria";
            this.Load += new System.EventHandler(this.DSP_Lib_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.datosLista)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablaLista)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listaMemorias)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		[DescriptionAttribute("Equalizer Only")]
		public bool EQ_Only
		{
			get
			{
				return m_EQ_Only;
			}
			set
			{
				m_EQ_Only=value;
			}
		}

		/// <summary>
		/// Null until a preset is chosen, and read-only for callers.
		/// </summary>
		[DescriptionAttribute("Seleccionado")]
		public Cajas.SetsEQ Seleccionado
		{
			get
			{
				return m_Seleccionado;
			}
		}
		
		[DescriptionAttribute("Cancel")]
		public bool Cancel
		{
			get
			{
				return m_Cancel;
			}
			set
			{
				m_Cancel=value;
			}
		}

		/// <summary>
		/// Rename, delete and import act directly on the Cajas object passed in, so the caller sees
		/// those changes even if the dialog is cancelled.
		/// </summary>
		public DSP_Lib(ref Configuracion _config,ref Cajas _cajas )
		{
			config=_config;
			cajas=_cajas;

			// Starts as cancelled, so closing by the Cancel button or any other path that never
			// sets it reports no selection.
			m_Cancel=true;
			m_Focus=0;
			m_Seleccionado=null;
			m_EQ_Only=false;

			moure=false;

			cY=0;
			cX=0;

			InitializeComponent();

			this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			this.SuspendLayout();
			
			// The designer leaves the box in the Indeterminate state. This resets it to unchecked,
			// and the CheckedChanged handler then keeps m_EQ_Only false.
			cEQ.Checked=false;
			
			this.ResumeLayout();
			
			Update_List();
			
			Localize() ;
		}
		
		/// <summary>
		/// Replaces designer captions with translated ones. The Import and Export buttons keep
		/// their designer texts.
		/// </summary>
		private void Localize() 
		{
			this.SuspendLayout();
			
			this.Text = config.Localize.Text("Libreria") ;

			bRename.Text = config.Localize.Text("Renombrar") ;
			bOk.Text = config.Localize.Text("Seleccionar") ;
			bDelete.Text = config.Localize.Text("Eliminar") ;
			bCancel.Text = config.Localize.Text("Cancelar") ;
			
			cEQ.Text = config.Localize.Text("Solo EQ") ;
			
			this.ResumeLayout();
		}
		
		/// <summary>
		/// Renames the preset at m_Focus. A cancelled rename box or a No or Cancel answer leaves
		/// the library untouched. The button is disabled when the library is empty.
		/// </summary>
		private void bRename_Click(object sender, System.EventArgs e)
		{
			// The current name is passed in so the rename box opens already filled with it.
			DSP_Rename g=new DSP_Rename(ref config,config.Localize.Text("Cambiar nombre por ..."),cajas.MemoriasLib[m_Focus].Name);						
			g.ShowDialog();
			if (g.Cancel==false)
			{
				if (System.Windows.Forms.MessageBox.Show(
					config.Localize.Text("¿Desea cambiar el nombre de esta ecualización por '") + g.Nombre + "'?",
					config.Localize.Text("¡Atención!"),System.Windows.Forms.MessageBoxButtons.YesNoCancel,
					System.Windows.Forms.MessageBoxIcon.Warning
					)==System.Windows.Forms.DialogResult.Yes) 
				{
					cajas.MemoriasLib[m_Focus].Name=g.Nombre;
					// The library is saved before the grid row is patched, so the stored name and
					// the shown name agree after success.
					cajas.Save_Lib("Default.dspstudiolib3");
					// Update_List adds rows in MemoriasLib order, so row index m_Focus is the same
					// preset as position m_Focus.
					tablaLista.Rows[m_Focus]["name"]=g.Nombre;
					// Only this one row is changed, so the list is not rebuilt and m_Focus stays
					// put.
					listaMemorias.Invalidate();
				}
			}
		}

		/// <summary>
		/// Rebuilds the grid from MemoriasLib, clamps m_Focus, selects that row, and redraws the
		/// preview. It is called by the constructor, delete and import.
		/// </summary>
		private void Update_List()
		{
			this.SuspendLayout();

			// Clearing first stops a rebuild from appending duplicate rows.
			tablaLista.Clear(); 
			for (int i=0;i<cajas.MemoriasLib.Length;i++)
			{
				DataRow dr = tablaLista.NewRow();
				dr["name"]=cajas.MemoriasLib[i].Name;
				// The index stored here is what the click handlers later read back as m_Focus.
				dr["pos"]=i;
				dr["val"]=null;
				tablaLista.Rows.Add(dr);			
			}
			listaMemorias.Invalidate();

			// Keeps the focus on a valid row after a delete. If the last of 5 rows (focus 4) is
			// removed, RowCount becomes 4 and focus moves to 3. An empty list gives 0.
			if (m_Focus>(listaMemorias.RowCount-1)) m_Focus--;
			if (m_Focus<0) m_Focus=0;
			if (listaMemorias.RowCount>0)
				listaMemorias.Rows[m_Focus].Selected=true;

			// With an empty library the preview keeps its previous bands. Otherwise it is loaded
			// from preset 0, whatever m_Focus is.
			if (cajas.MemoriasLib.Length!=0)
			{
				for (int i=0;i<6;i++) eEQ.eq[i]=(Cajas.SetEQV2) cajas.MemoriasLib[0].SetsV2[i].Clone();
			}
			
			// Same redraw sequence as in listaMemorias_CellClick.
			eEQ.Grafica(-1d);
			eEQ.Refresh();
			eEQ.Invalidate();
			
			this.ResumeLayout();
		}

		/// <summary>
		/// Deletes the preset at m_Focus after a Yes answer, then rebuilds the list, which moves
		/// m_Focus back into range.
		/// </summary>
		private void bDelete_Click(object sender, System.EventArgs e)
		{
			if (System.Windows.Forms.MessageBox.Show(
				config.Localize.Text("¿Desea eliminar esta ecualización?"),
				config.Localize.Text("¡Atención!"),System.Windows.Forms.MessageBoxButtons.YesNoCancel,
				System.Windows.Forms.MessageBoxIcon.Warning
				)==System.Windows.Forms.DialogResult.Yes) 
			{
				// Must come before Update_List, which reads the shortened MemoriasLib.
				cajas.Borrar_Memoria_Lib(m_Focus);
				Update_List();
				// With an empty library these buttons would index MemoriasLib[m_Focus] out of
				// range, so they are disabled.
				if (cajas.MemoriasLib.Length==0)
				{
					bRename.Enabled=false;
					bOk.Enabled=false;
					bDelete.Enabled=false;
					bExport.Enabled=false;
				}
			}		
		}

		/// <summary>
		/// Leaves m_Cancel true, so the caller sees no selection.
		/// </summary>
		private void bCancel_Click(object sender, System.EventArgs e)
		{
			Close();		
		}

		/// <summary>
		/// Relies on m_Focus being valid. The button is disabled whenever the library is empty.
		/// </summary>
		private void bOk_Click(object sender, System.EventArgs e)
		{
			m_Cancel=false;
			// A clone is returned so the caller's edits do not change the stored preset.
			m_Seleccionado=(Cajas.SetsEQ) cajas.MemoriasLib[m_Focus].Clone();
			Close();		
		}

		/// <summary>
		/// Attached to the form itself, so a drag starts only from areas not covered by a child
		/// control.
		/// </summary>
		private void ObjetoControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Stored on every press, unlike the grab point below.
			cX = e.X;
			cY = e.Y;
			// The grab point is recorded once per press. Because e.X is measured relative to the
			// form, the form moves with the mouse and the offset stays fixed.
			if (!moure)
			{
				moure=true;
				basex=e.X;
				basey=e.Y; 
			}
			this.BringToFront();
		}

		/// <summary>
		/// Moves the form by the mouse's offset from the grab point while a drag is active.
		/// </summary>
		private void ObjetoControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			cX = e.X;
			cY = e.Y;
			if (moure==true)
			{
				// If the grab point is (10,10) and the mouse is now at (15,12), the form moves 5
				// right and 2 down.
				int despX = basex - e.X;
				int despY = basey - e.Y;
                				
				this.Left = this.Left-despX;
				this.Top = this.Top-despY;

			}				
		}

		/// <summary>
		/// Ending the drag lets the next MouseDown record a fresh grab point.
		/// </summary>
		private void ObjetoControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			moure=false;
			
		}

		/// <summary>
		/// Row clicks move m_Focus and reload the preview. RowIndex is -1 for a header click, which
		/// is ignored.
		/// </summary>
		private void listaMemorias_CellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			if (e.RowIndex<0 ) return;
			// The preset index is read from the hidden "pos" column, not taken from the row index,
			// so it always addresses MemoriasLib.
			m_Focus=Convert.ToInt32(tablaLista.Rows[e.RowIndex]["pos"]);
			// All six bands are copied, index 0 to 5, into the preview's eq array.
			for (int i=0;i<6;i++) eEQ.eq[i]=(Cajas.SetEQV2) cajas.MemoriasLib[m_Focus].SetsV2[i].Clone();
			eEQ.Grafica(-1d);
			eEQ.Refresh();
			eEQ.Invalidate();
		}

		/// <summary>
		/// Picks the double-clicked preset at once, the same as clicking it and then pressing
		/// Select.
		/// </summary>
		private void listaMemorias_CellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			if (e.RowIndex<0 ) return;
			m_Focus=Convert.ToInt32(tablaLista.Rows[e.RowIndex]["pos"]);

			m_Cancel=false;
			m_Seleccionado=(Cajas.SetsEQ) cajas.MemoriasLib[m_Focus].Clone();

			Close();		
		}

		/// <summary>
		/// Owner-draws every cell: a white rectangle, a black outline, an inner fill in the style's
		/// colors, then the row's name.
		/// </summary>
		private void listaMemorias_CellPainting(object sender, System.Windows.Forms.DataGridViewCellPaintingEventArgs e)
		{
			// Marked handled before the header check, so the grid never paints default content for
			// any cell.
			e.Handled=true;
			
			if (e.RowIndex<0 ) return;

			System.Drawing.SolidBrush color;
			System.Drawing.SolidBrush maincolor;
			// Font, pen and brushes are created anew on each paint call.
			System.Drawing.Font fuente=new Font("Arial",8);
			
			int columna=e.ColumnIndex;
			int fila=e.RowIndex;

			System.Drawing.Pen p=new Pen(System.Drawing.Color.Black,1);
			Rectangle r =e.CellBounds;
			// Forced to 32 pixels to match RowTemplate.Height.
			r.Height=32;

			// The outline is drawn after the white fill, and the inner fill is inset by one pixel
			// so the outline stays visible. A 239-pixel-wide cell at x=0 gets its inner fill from
			// x=1, 238 pixels wide.
			e.Graphics.FillRectangle(System.Drawing.Brushes.White,r);
			e.Graphics.DrawRectangle(p,r);

			// Selected rows use SelectionBackColor and SelectionForeColor, which the designer sets
			// to black and orange. Other rows use BackColor and ForeColor, set to dark grey and
			// white.
			if ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected) 
			{
				color=new SolidBrush(e.CellStyle.SelectionBackColor);
				maincolor=new SolidBrush(e.CellStyle.SelectionForeColor);
			}
			else 
			{
				color=new SolidBrush(e.CellStyle.BackColor);
				maincolor=new SolidBrush(e.CellStyle.ForeColor);
			}
			
			e.Graphics.FillRectangle(color,r.Left+1,r.Top+1,r.Width-1,r.Height-1);
			
			// The text comes from the "name" column of tablaLista, not from the cell's own value,
			// so every column of a row shows the same name.
			String s=(String) tablaLista.Rows[fila]["name"];
			e.Graphics.DrawString(s,fuente,maincolor,r.X+4,r.Y+10,System.Drawing.StringFormat.GenericDefault);
						
			e.Handled=true;
		}

		/// <summary>
		/// Double-clicking the preview selects the preset it shows, which is the focused one after
		/// any row click.
		/// </summary>
		private void eEQ_DoubleClick(object sender, System.EventArgs e)
		{
			// With no presets, a double-click just closes, and Cancel stays true.
			if (cajas.MemoriasLib.Length!=0)
			{
				m_Cancel=false;
				m_Seleccionado=(Cajas.SetsEQ) cajas.MemoriasLib[m_Focus].Clone();
			}
			Close();		
		}

		/// <summary>
		/// Keeps m_EQ_Only equal to the box, including the reset to unchecked in the constructor.
		/// </summary>
		private void cEQ_CheckedChanged(object sender, System.EventArgs e)
		{
			m_EQ_Only=cEQ.Checked;
		}

		private void DSP_Lib_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		/// <summary>
		/// The constructor has already filled the list. An empty library disables the four buttons
		/// that index MemoriasLib[m_Focus].
		/// </summary>
		private void DSP_Lib_Load(object sender, System.EventArgs e)
		{
			if (cajas.MemoriasLib.Length==0)
			{
				bRename.Enabled=false;
				bOk.Enabled=false;
				bDelete.Enabled=false;
				bExport.Enabled=false;
			}
		
		}

		/// <summary>
		/// Imports a library file into cajas, saves it, and rebuilds the list. The last line then
		/// re-enables or disables the four buttons according to whether presets now exist.
		/// </summary>
		private void bImport_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog u = new OpenFileDialog();
			u.Title=config.Localize.Text("Recuperar");
			u.FileName="";
			u.DefaultExt = "*.dspstudiolib3";
			u.Filter = "DSP Studio Lib 2|*.dspstudiolib3";
			u.ShowDialog();
			// FileName remains empty when the dialog is dismissed, so the empty name is what
			// detects a cancel here.
			if (u.FileName== "") return;
			
			cajas.Import_Memoria_Lib(u.FileName);
			cajas.Save_Lib("Default.dspstudiolib3");
			Update_List();
			// This can re-enable buttons that Load or Delete disabled once an import adds presets.
			bRename.Enabled=bOk.Enabled=bDelete.Enabled=bExport.Enabled=cajas.MemoriasLib.Length!=0;
		}

		/// <summary>
		/// Asks for a target file and exports the focused preset. An empty file name, as with a
		/// dismissed dialog, exports nothing.
		/// </summary>
		private void bExport_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog u = new SaveFileDialog();
			u.Title=config.Localize.Text("Guardar como...");
			u.FileName="";
			u.DefaultExt = "*.dspstudiolib3";
			u.Filter = "DSP Studio Lib 2|*.dspstudiolib3";
			u.ShowDialog();
			if (u.FileName== "") return;

			// Only the focused preset is written to the file.
			cajas.Export_Memoria_Lib(m_Focus,u.FileName);
		}

	}

    /// <summary>
    /// Small dialog that edits a preset name. On confirm the name is cut to 8 characters and
    /// uppercased. Cancel stays true unless Rename or Enter is used.
    /// </summary>
    public class DSP_Rename : System.Windows.Forms.Form
    {
    	/// <summary>
    	/// Supplies the translated caption, label and button texts.
    	/// </summary>
    	public Configuracion config=null;
        /// <summary>
        /// Translation key for the window caption, looked up once in Localize.
        /// </summary>
        private string m_Titulo;
		/// <summary>
		/// Result name. It keeps its initial value unless Rename or Enter confirms.
		/// </summary>
		private string m_Nombre;
		private bool m_Cancel;
		
		private System.ComponentModel.IContainer components = null;

        private Label lName;
        private TextBox eNombre;
        private Button bCancel;
        private Button bRename;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSP_Rename));
            this.lName = new System.Windows.Forms.Label();
            this.eNombre = new System.Windows.Forms.TextBox();
            this.bCancel = new System.Windows.Forms.Button();
            this.bRename = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lName
            // 
            this.lName.AutoSize = true;
            this.lName.Location = new System.Drawing.Point(13, 13);
            this.lName.Name = "lName";
            this.lName.Size = new System.Drawing.Size(44, 13);
            this.lName.TabIndex = 0;
            this.lName.Text = "Nombre";
            // 
            // eNombre
            // 
            this.eNombre.Location = new System.Drawing.Point(13, 30);
            this.eNombre.Name = "eNombre";
            this.eNombre.Size = new System.Drawing.Size(360, 20);
            this.eNombre.TabIndex = 0;
            this.eNombre.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.eNombre_KeyPress);
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(297, 63);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 1;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // bRename
            // 
            this.bRename.Location = new System.Drawing.Point(216, 63);
            this.bRename.Name = "bRename";
            this.bRename.Size = new System.Drawing.Size(75, 23);
            this.bRename.TabIndex = 2;
            this.bRename.Text = "Rename";
            this.bRename.UseVisualStyleBackColor = true;
            this.bRename.Click += new System.EventHandler(this.bRename_Click);
            // 
            // DSP_Rename
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 98);
            this.Controls.Add(this.bRename);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.eNombre);
            this.Controls.Add(this.lName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSP_Rename";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        
        #region Definición de variables

		/// <summary>
		/// Setting this after construction does not change the caption, which only Localize sets.
		/// </summary>
		[DescriptionAttribute("Titulo")]
		public string Titulo 
		{
			get 
				{
					return m_Titulo;
				}
			set 
				{
					m_Titulo=value;
					Invalidate();
				}
			}

		[DescriptionAttribute("Nombre")]
		public string Nombre 
		{
			get 
				{
					return m_Nombre;
				}
			set 
				{
					m_Nombre=value;
					Invalidate();
				}
			}

		[DescriptionAttribute("Cancel")]
		public bool Cancel 
		{
			get 
			{
				return m_Cancel;
			}
			set 
			{
				m_Cancel=value;
				Invalidate();
			}
		}

        #endregion

		/// <summary>
		/// Opens with an empty text box, and Nombre stays "" unless the user confirms.
		/// </summary>
		public DSP_Rename(ref Configuracion _config,string _titulo)
		{
			config=_config;
			
			m_Nombre="";
			m_Titulo=_titulo;
			m_Cancel=true;

			InitializeComponent();
				
			Localize() ;
		}

		/// <summary>
		/// Prefills both Nombre and the text box with the current name. A cancel therefore still
		/// reports that name.
		/// </summary>
		public DSP_Rename(ref Configuracion _config,string _titulo,string _name)
		{
			config=_config;

			m_Titulo=_titulo;
			m_Nombre=_name;
			m_Cancel=true;

			InitializeComponent();
			
			this.SuspendLayout() ;
			
			eNombre.Text = _name ;
			
			this.ResumeLayout(false) ;
			
			Localize() ;

		}
		
		/// <summary>
		/// Uses m_Titulo as a translation key for the window caption.
		/// </summary>
		private void Localize()
		{
			this.SuspendLayout();

			this.Text = config.Localize.Text(m_Titulo) ;
			
			lName.Text = config.Localize.Text("Nombre");
			bCancel.Text = config.Localize.Text("Cancelar");
			bRename.Text = config.Localize.Text("Renombrar");					

			this.ResumeLayout();		
		}

		/// <summary>
		/// Confirms the edit: it clears Cancel, trims and uppercases the text, stores it in Nombre,
		/// and closes.
		/// </summary>
		private void bRename_Click(object sender, System.EventArgs e)
		{
			m_Cancel=false;
			// Pasted text skips the KeyPress filter, so length and case are enforced again here.
			// For example, "lowshelf1" becomes "LOWSHELF".
			if(eNombre.Text.Length>8) eNombre.Text = eNombre.Text.Substring(0,8);
			eNombre.Text = eNombre.Text.ToUpper() ;
			m_Nombre=eNombre.Text;
			Close();
		}

		/// <summary>
		/// Closes with Cancel still true, so the caller ignores Nombre.
		/// </summary>
		private void bCancel_Click(object sender, System.EventArgs e)
		{
			Close();		
		}

		/// <summary>
		/// Filters typing to uppercase letters, digits and a few punctuation marks, with at most 8
		/// characters. A rejected key is replaced by character 0, which is how the code refuses it.
		/// </summary>
		private void eNombre_KeyPress(object sender, KeyPressEventArgs e)
		{
			int intAllow=0; // 1 = insert, 2=erase

			// Escape closes with Cancel still true.
			if ((int)e.KeyChar==27)
			{
				Close();
				return;
			}

			// Enter confirms exactly like the Rename button.
			if ((int)e.KeyChar==13)
			{	
				m_Cancel=false;
				if (eNombre.Text.Length>8) eNombre.Text=eNombre.Text.Substring(0,8);
				eNombre.Text = eNombre.Text.ToUpper() ;
				m_Nombre=eNombre.Text;
				Close();
				return;			
			}

			if ((e.KeyChar >= 'a') && (e.KeyChar <= 'z' )) 
			{
				// Lowercase letters are turned to uppercase as they are typed.
				e.KeyChar = Char.ToUpper(e.KeyChar) ;
				intAllow=1 ;
			}
			// Also runs for letters just converted above, and simply sets the same value again.
			if ((e.KeyChar >= 'A') && (e.KeyChar <= 'Z' )) intAllow=1;
			if ((e.KeyChar >= '0') && (e.KeyChar <='9')) intAllow=1;
			if (e.KeyChar=='.') intAllow=1;
			if (e.KeyChar=='-') intAllow=1;
			if (e.KeyChar=='(') intAllow=1;
			if (e.KeyChar==')') intAllow=1;
            if (e.KeyChar == '=') intAllow = 1;
			if (e.KeyChar==':') intAllow=1;
			if (e.KeyChar==',') intAllow=1;
			if (e.KeyChar==';') intAllow=1;
			// Backspace is marked 2 so the length check below never blocks it.
			if (e.KeyChar==8) intAllow=2;
			// The apostrophe is marked 2 like Backspace, so it passes even at 8 characters.
			// Confirmation still trims the text to 8.
			if (e.KeyChar=='\'') intAllow=2;	// comilla simple
            
			// Si es un caracter permitido, pero estamos en el limite... 
			if (intAllow==1 && eNombre.SelectedText=="" && eNombre.Text.Length>=8) intAllow=0;
			
			// Si no es valido, lo eliminamos
			if (intAllow==0)	e.KeyChar = (char)0 ;			
		}

    }
}
