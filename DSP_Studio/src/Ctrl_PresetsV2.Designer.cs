using System.ComponentModel;
namespace DSP_Studio
{
    partial class Ctrl_PresetsV2
    {
        /// <summary> 
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.datosLista = new System.Data.DataSet();
            this.tablaLista = new System.Data.DataTable();
            this.datosLista_id = new System.Data.DataColumn();
            this.datosLista_pos = new System.Data.DataColumn();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.listaMemorias = new System.Windows.Forms.DataGridView();
            this.drv = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.idDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.posDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.valDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.datosLista)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablaLista)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listaMemorias)).BeginInit();
            this.SuspendLayout();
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
            this.listaMemorias.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listaMemorias.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.listaMemorias.ColumnHeadersHeight = 13;
            this.listaMemorias.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.listaMemorias.ColumnHeadersVisible = false;
            this.listaMemorias.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.drv,
            this.idDataGridViewTextBoxColumn,
            this.posDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.valDataGridViewTextBoxColumn});
            this.listaMemorias.DataMember = "tablaLista";
            this.listaMemorias.DataSource = this.datosLista;
            this.listaMemorias.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.listaMemorias.Location = new System.Drawing.Point(5, 17);
            this.listaMemorias.MultiSelect = false;
            this.listaMemorias.Name = "listaMemorias";
            this.listaMemorias.ReadOnly = true;
            this.listaMemorias.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.listaMemorias.RowHeadersVisible = false;
            this.listaMemorias.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            // A font that fits the 13 px rows: Mono draws no text in a row lower than its font.
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Arial", 7F);
            this.listaMemorias.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.listaMemorias.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.listaMemorias.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
            this.listaMemorias.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.listaMemorias.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Orange;
            this.listaMemorias.RowTemplate.Height = 13;
            this.listaMemorias.RowTemplate.ReadOnly = true;
            this.listaMemorias.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.listaMemorias.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.listaMemorias.Size = new System.Drawing.Size(210, 90);
            this.listaMemorias.TabIndex = 10;
            this.listaMemorias.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.listaMemorias_CellDoubleClick);
            this.listaMemorias.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.listaMemorias_CellEnter);
            this.listaMemorias.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.listaMemorias_CellPainting);
            // 
            // drv
            // 
            this.drv.DataPropertyName = "drv";
            this.drv.HeaderText = "drv";
            this.drv.Name = "drv";
            this.drv.ReadOnly = true;
            this.drv.Visible = false;
            // 
            // idDataGridViewTextBoxColumn
            // 
            this.idDataGridViewTextBoxColumn.DataPropertyName = "id";
            this.idDataGridViewTextBoxColumn.HeaderText = "id";
            this.idDataGridViewTextBoxColumn.Name = "idDataGridViewTextBoxColumn";
            this.idDataGridViewTextBoxColumn.ReadOnly = true;
            this.idDataGridViewTextBoxColumn.Visible = false;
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
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // valDataGridViewTextBoxColumn
            // 
            this.valDataGridViewTextBoxColumn.DataPropertyName = "val";
            this.valDataGridViewTextBoxColumn.HeaderText = "val";
            this.valDataGridViewTextBoxColumn.Name = "valDataGridViewTextBoxColumn";
            this.valDataGridViewTextBoxColumn.ReadOnly = true;
            this.valDataGridViewTextBoxColumn.Visible = false;
            // 
            // Ctrl_PresetsV2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.BackgroundImage = global::DSP_Studio.Properties.Resources.PRESET_V2;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.listaMemorias);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Ctrl_PresetsV2";
            this.Size = new System.Drawing.Size(221, 111);
            this.Load += new System.EventHandler(this.Ctrl_PresetsV2_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Ctrl_Presets_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.datosLista)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablaLista)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listaMemorias)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Data.DataSet datosLista;
        private System.Data.DataTable tablaLista;
        private System.Data.DataColumn datosLista_id;
        private System.Data.DataColumn datosLista_pos;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        private System.Windows.Forms.DataGridView listaMemorias;
        private System.Windows.Forms.DataGridViewTextBoxColumn drv;
        private System.Windows.Forms.DataGridViewTextBoxColumn idDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn posDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn valDataGridViewTextBoxColumn;
    }
}
