namespace DSP_Studio
{
    public partial class Ctrl_Presets
    {
        #region Component Designer generated code

                private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView listaMemorias;
        private System.Data.DataSet datosLista;
        private System.Data.DataTable tablaLista;
        private System.Data.DataColumn datosLista_id;
        private System.Data.DataColumn datosLista_pos;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn drv;
        private System.Windows.Forms.DataGridViewTextBoxColumn idDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn posDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn valDataGridViewTextBoxColumn;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Ctrl_Presets));
            var dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            datosLista = new System.Data.DataSet();
            tablaLista = new System.Data.DataTable();
            datosLista_id = new System.Data.DataColumn();
            datosLista_pos = new System.Data.DataColumn();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            listaMemorias = new System.Windows.Forms.DataGridView();
            this.drv = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.idDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.posDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.valDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(datosLista)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(tablaLista)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(listaMemorias)).BeginInit();
            this.SuspendLayout();
            // 
            // datosLista
            // 
            datosLista.DataSetName = "tablaLista";
            datosLista.Tables.AddRange(new System.Data.DataTable[] {
            tablaLista});
            // 
            // tablaLista
            // 
            tablaLista.Columns.AddRange(new System.Data.DataColumn[] {
            datosLista_id,
            datosLista_pos,
            this.dataColumn1,
            this.dataColumn2});
            tablaLista.TableName = "tablaLista";
            // 
            // datosLista_id
            // 
            datosLista_id.Caption = "id";
            datosLista_id.ColumnName = "id";
            // 
            // datosLista_pos
            // 
            datosLista_pos.Caption = "pos";
            datosLista_pos.ColumnName = "pos";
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
            listaMemorias.AllowUserToAddRows = false;
            listaMemorias.AllowUserToDeleteRows = false;
            listaMemorias.AllowUserToResizeColumns = false;
            listaMemorias.AllowUserToResizeRows = false;
            listaMemorias.AutoGenerateColumns = false;
            listaMemorias.BackgroundColor = System.Drawing.Color.FromArgb(63,63,63);
            listaMemorias.BorderStyle = System.Windows.Forms.BorderStyle.None;
            listaMemorias.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            listaMemorias.ColumnHeadersHeight = 13;
            listaMemorias.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            listaMemorias.ColumnHeadersVisible = false;
            listaMemorias.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.drv,
            this.idDataGridViewTextBoxColumn,
            this.posDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.valDataGridViewTextBoxColumn});
            listaMemorias.DataMember = "tablaLista";
            listaMemorias.DataSource = datosLista;
            listaMemorias.GridColor = System.Drawing.Color.FromArgb(63, 63, 63);
            listaMemorias.Location = new System.Drawing.Point(5, 17);
            listaMemorias.MultiSelect = false;
            listaMemorias.Name = "listaMemorias";
            listaMemorias.ReadOnly = true;
            listaMemorias.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            listaMemorias.RowHeadersVisible = false;
            listaMemorias.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            // A font that fits the 13 px rows: Mono draws no text in a row lower than its font.
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Arial", 7F);
            listaMemorias.RowsDefaultCellStyle = dataGridViewCellStyle4;
            listaMemorias.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(63, 63, 63);
            listaMemorias.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
            listaMemorias.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(63, 63, 63);
            listaMemorias.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Orange;
            listaMemorias.RowTemplate.Height = 13;
            listaMemorias.RowTemplate.ReadOnly = true;
            listaMemorias.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            listaMemorias.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            listaMemorias.Size = new System.Drawing.Size(210, 40);
            listaMemorias.TabIndex = 10;
            listaMemorias.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(listaMemorias_CellDoubleClick);
            listaMemorias.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(listaMemorias_CellEnter);
            listaMemorias.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(listaMemorias_CellPainting);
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
            // Ctrl_Presets
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(63, 63, 63);
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(listaMemorias);
            this.ForeColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Ctrl_Presets";
            this.Size = new System.Drawing.Size(221, 61);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Ctrl_Presets_Paint);
            ((System.ComponentModel.ISupportInitialize)(datosLista)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(tablaLista)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(listaMemorias)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
