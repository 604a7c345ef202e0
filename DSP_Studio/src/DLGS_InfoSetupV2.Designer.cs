namespace DSP_Studio
{
    partial class DLGS_InfoSetupV2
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DLGS_InfoSetupV2));
            this.bOK = new System.Windows.Forms.Button();
            this.iMODEL = new System.Windows.Forms.Label();
            this.oLEDS = new System.Windows.Forms.CheckBox();
            this.oECO_OFF = new System.Windows.Forms.RadioButton();
            this.oECO_AUTO = new System.Windows.Forms.RadioButton();
            this.lECO = new System.Windows.Forms.Label();
            this.lTILT = new System.Windows.Forms.Label();
            this.eTILT = new System.Windows.Forms.NumericUpDown();
            this.bTILT = new System.Windows.Forms.Button();
            this.timerUPDATE = new System.Windows.Forms.Timer(this.components);
            this.vTILT = new System.Windows.Forms.Label();
            this.lIP = new System.Windows.Forms.Label();
            this.eIP1 = new System.Windows.Forms.NumericUpDown();
            this.eIP2 = new System.Windows.Forms.NumericUpDown();
            this.eIP3 = new System.Windows.Forms.NumericUpDown();
            this.eIP4 = new System.Windows.Forms.NumericUpDown();
            this.bIP = new System.Windows.Forms.Button();
            this.oECO_ON = new System.Windows.Forms.RadioButton();
            this.oDANTE_Dante = new System.Windows.Forms.RadioButton();
            this.lDANTE = new System.Windows.Forms.Label();
            this.oDANTE_Auto = new System.Windows.Forms.RadioButton();
            this.oDANTE_Analog = new System.Windows.Forms.RadioButton();
            this.oALC_Auto = new System.Windows.Forms.RadioButton();
            this.lALC = new System.Windows.Forms.Label();
            this.oALC_Off = new System.Windows.Forms.RadioButton();
            this.gSource = new System.Windows.Forms.GroupBox();
            this.gECO = new System.Windows.Forms.GroupBox();
            this.gALC = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.eTILT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eIP1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eIP2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eIP3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eIP4)).BeginInit();
            this.gSource.SuspendLayout();
            this.gECO.SuspendLayout();
            this.gALC.SuspendLayout();
            this.SuspendLayout();
            // 
            // bOK
            // 
            this.bOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(111)))), ((int)(((byte)(111)))));
            this.bOK.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this.bOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this.bOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bOK.ForeColor = System.Drawing.Color.White;
            this.bOK.Location = new System.Drawing.Point(276, 423);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(70, 23);
            this.bOK.TabIndex = 16;
            this.bOK.Text = "OK";
            this.bOK.UseVisualStyleBackColor = false;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // iMODEL
            // 
            this.iMODEL.AutoSize = true;
            this.iMODEL.BackColor = System.Drawing.Color.Transparent;
            this.iMODEL.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
            this.iMODEL.ForeColor = System.Drawing.Color.White;
            this.iMODEL.Location = new System.Drawing.Point(17, 25);
            this.iMODEL.Name = "iMODEL";
            this.iMODEL.Size = new System.Drawing.Size(100, 29);
            this.iMODEL.TabIndex = 23;
            this.iMODEL.Text = "X212AF";
            // 
            // oLEDS
            // 
            this.oLEDS.AutoSize = true;
            this.oLEDS.BackColor = System.Drawing.Color.Transparent;
            this.oLEDS.CausesValidation = false;
            this.oLEDS.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.oLEDS.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.oLEDS.ForeColor = System.Drawing.Color.White;
            this.oLEDS.Location = new System.Drawing.Point(23, 105);
            this.oLEDS.Name = "oLEDS";
            this.oLEDS.Size = new System.Drawing.Size(155, 21);
            this.oLEDS.TabIndex = 5;
            this.oLEDS.Text = "Disable Signal LEDs";
            this.oLEDS.UseVisualStyleBackColor = false;
            this.oLEDS.CheckedChanged += new System.EventHandler(this.oLEDS_CheckedChanged);
            // 
            // oECO_OFF
            // 
            this.oECO_OFF.AutoSize = true;
            this.oECO_OFF.BackColor = System.Drawing.Color.Transparent;
            this.oECO_OFF.Checked = true;
            this.oECO_OFF.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.oECO_OFF.ForeColor = System.Drawing.Color.White;
            this.oECO_OFF.Location = new System.Drawing.Point(124, 10);
            this.oECO_OFF.Name = "oECO_OFF";
            this.oECO_OFF.Size = new System.Drawing.Size(103, 21);
            this.oECO_OFF.TabIndex = 9;
            this.oECO_OFF.TabStop = true;
            this.oECO_OFF.Text = "POWER ON";
            this.oECO_OFF.UseVisualStyleBackColor = false;
            this.oECO_OFF.CheckedChanged += new System.EventHandler(this.oECO_OFF_CheckedChanged);
            // 
            // oECO_AUTO
            // 
            this.oECO_AUTO.AutoSize = true;
            this.oECO_AUTO.BackColor = System.Drawing.Color.Transparent;
            this.oECO_AUTO.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.oECO_AUTO.ForeColor = System.Drawing.Color.White;
            this.oECO_AUTO.Location = new System.Drawing.Point(124, 59);
            this.oECO_AUTO.Name = "oECO_AUTO";
            this.oECO_AUTO.Size = new System.Drawing.Size(65, 21);
            this.oECO_AUTO.TabIndex = 11;
            this.oECO_AUTO.Text = "AUTO";
            this.oECO_AUTO.UseVisualStyleBackColor = false;
            this.oECO_AUTO.CheckedChanged += new System.EventHandler(this.oECO_AUTO_CheckedChanged);
            // 
            // lECO
            // 
            this.lECO.AutoSize = true;
            this.lECO.BackColor = System.Drawing.Color.Transparent;
            this.lECO.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lECO.ForeColor = System.Drawing.Color.White;
            this.lECO.Location = new System.Drawing.Point(17, 12);
            this.lECO.Name = "lECO";
            this.lECO.Size = new System.Drawing.Size(76, 17);
            this.lECO.TabIndex = 27;
            this.lECO.Text = "ECO Mode";
            // 
            // lTILT
            // 
            this.lTILT.AutoSize = true;
            this.lTILT.BackColor = System.Drawing.Color.Transparent;
            this.lTILT.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lTILT.ForeColor = System.Drawing.Color.White;
            this.lTILT.Location = new System.Drawing.Point(120, 387);
            this.lTILT.Name = "lTILT";
            this.lTILT.Size = new System.Drawing.Size(75, 17);
            this.lTILT.TabIndex = 28;
            this.lTILT.Text = "Calibration";
            // 
            // eTILT
            // 
            this.eTILT.BackColor = System.Drawing.Color.DarkSlateGray;
            this.eTILT.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eTILT.DecimalPlaces = 1;
            this.eTILT.Font = new System.Drawing.Font("Calibri", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.eTILT.ForeColor = System.Drawing.Color.White;
            this.eTILT.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.eTILT.Location = new System.Drawing.Point(200, 383);
            this.eTILT.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.eTILT.Minimum = new decimal(new int[] {
            90,
            0,
            0,
            -2147483648});
            this.eTILT.Name = "eTILT";
            this.eTILT.Size = new System.Drawing.Size(58, 25);
            this.eTILT.TabIndex = 14;
            this.eTILT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // bTILT
            // 
            this.bTILT.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(111)))), ((int)(((byte)(111)))));
            this.bTILT.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bTILT.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this.bTILT.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this.bTILT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bTILT.ForeColor = System.Drawing.Color.White;
            this.bTILT.Location = new System.Drawing.Point(265, 384);
            this.bTILT.Name = "bTILT";
            this.bTILT.Size = new System.Drawing.Size(81, 23);
            this.bTILT.TabIndex = 15;
            this.bTILT.Text = "CALIBRATE";
            this.bTILT.UseVisualStyleBackColor = false;
            this.bTILT.Click += new System.EventHandler(this.bTILT_Click);
            // 
            // timerUPDATE
            // 
            this.timerUPDATE.Tick += new System.EventHandler(this.timerUPDATE_Tick);
            // 
            // vTILT
            // 
            this.vTILT.AutoSize = true;
            this.vTILT.BackColor = System.Drawing.Color.Transparent;
            this.vTILT.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vTILT.ForeColor = System.Drawing.Color.White;
            this.vTILT.Location = new System.Drawing.Point(25, 387);
            this.vTILT.Name = "vTILT";
            this.vTILT.Size = new System.Drawing.Size(25, 17);
            this.vTILT.TabIndex = 30;
            this.vTILT.Text = "0 º";
            // 
            // lIP
            // 
            this.lIP.AutoSize = true;
            this.lIP.BackColor = System.Drawing.Color.Transparent;
            this.lIP.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lIP.ForeColor = System.Drawing.Color.White;
            this.lIP.Location = new System.Drawing.Point(25, 70);
            this.lIP.Name = "lIP";
            this.lIP.Size = new System.Drawing.Size(71, 17);
            this.lIP.TabIndex = 31;
            this.lIP.Text = "Current IP";
            // 
            // eIP1
            // 
            this.eIP1.BackColor = System.Drawing.Color.DarkSlateGray;
            this.eIP1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eIP1.Font = new System.Drawing.Font("Calibri", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.eIP1.ForeColor = System.Drawing.Color.White;
            this.eIP1.Location = new System.Drawing.Point(102, 68);
            this.eIP1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.eIP1.Name = "eIP1";
            this.eIP1.Size = new System.Drawing.Size(50, 25);
            this.eIP1.TabIndex = 0;
            this.eIP1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // eIP2
            // 
            this.eIP2.BackColor = System.Drawing.Color.DarkSlateGray;
            this.eIP2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eIP2.Font = new System.Drawing.Font("Calibri", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.eIP2.ForeColor = System.Drawing.Color.White;
            this.eIP2.Location = new System.Drawing.Point(152, 68);
            this.eIP2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.eIP2.Name = "eIP2";
            this.eIP2.Size = new System.Drawing.Size(50, 25);
            this.eIP2.TabIndex = 1;
            this.eIP2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // eIP3
            // 
            this.eIP3.BackColor = System.Drawing.Color.DarkSlateGray;
            this.eIP3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eIP3.Font = new System.Drawing.Font("Calibri", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.eIP3.ForeColor = System.Drawing.Color.White;
            this.eIP3.Location = new System.Drawing.Point(202, 68);
            this.eIP3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.eIP3.Name = "eIP3";
            this.eIP3.Size = new System.Drawing.Size(50, 25);
            this.eIP3.TabIndex = 2;
            this.eIP3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // eIP4
            // 
            this.eIP4.BackColor = System.Drawing.Color.DarkSlateGray;
            this.eIP4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eIP4.Font = new System.Drawing.Font("Calibri", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.eIP4.ForeColor = System.Drawing.Color.White;
            this.eIP4.Location = new System.Drawing.Point(252, 68);
            this.eIP4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.eIP4.Name = "eIP4";
            this.eIP4.Size = new System.Drawing.Size(50, 25);
            this.eIP4.TabIndex = 3;
            this.eIP4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // bIP
            // 
            this.bIP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(111)))), ((int)(((byte)(111)))));
            this.bIP.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bIP.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this.bIP.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this.bIP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bIP.ForeColor = System.Drawing.Color.White;
            this.bIP.Location = new System.Drawing.Point(308, 69);
            this.bIP.Name = "bIP";
            this.bIP.Size = new System.Drawing.Size(38, 23);
            this.bIP.TabIndex = 4;
            this.bIP.Text = "IP";
            this.bIP.UseVisualStyleBackColor = false;
            this.bIP.Click += new System.EventHandler(this.bIP_Click);
            // 
            // oECO_ON
            // 
            this.oECO_ON.AutoSize = true;
            this.oECO_ON.BackColor = System.Drawing.Color.Transparent;
            this.oECO_ON.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.oECO_ON.ForeColor = System.Drawing.Color.White;
            this.oECO_ON.Location = new System.Drawing.Point(124, 35);
            this.oECO_ON.Name = "oECO_ON";
            this.oECO_ON.Size = new System.Drawing.Size(91, 21);
            this.oECO_ON.TabIndex = 10;
            this.oECO_ON.Text = "STANDBY";
            this.oECO_ON.UseVisualStyleBackColor = false;
            this.oECO_ON.CheckedChanged += new System.EventHandler(this.oECO_ON_CheckedChanged);
            // 
            // oDANTE_Dante
            // 
            this.oDANTE_Dante.AutoSize = true;
            this.oDANTE_Dante.BackColor = System.Drawing.Color.Transparent;
            this.oDANTE_Dante.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.oDANTE_Dante.ForeColor = System.Drawing.Color.White;
            this.oDANTE_Dante.Location = new System.Drawing.Point(123, 35);
            this.oDANTE_Dante.Name = "oDANTE_Dante";
            this.oDANTE_Dante.Size = new System.Drawing.Size(73, 21);
            this.oDANTE_Dante.TabIndex = 7;
            this.oDANTE_Dante.Text = "DANTE";
            this.oDANTE_Dante.UseVisualStyleBackColor = false;
            this.oDANTE_Dante.CheckedChanged += new System.EventHandler(this.oDANTE_Dante_CheckedChanged);
            // 
            // lDANTE
            // 
            this.lDANTE.AutoSize = true;
            this.lDANTE.BackColor = System.Drawing.Color.Transparent;
            this.lDANTE.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lDANTE.ForeColor = System.Drawing.Color.White;
            this.lDANTE.Location = new System.Drawing.Point(16, 12);
            this.lDANTE.Name = "lDANTE";
            this.lDANTE.Size = new System.Drawing.Size(39, 17);
            this.lDANTE.TabIndex = 40;
            this.lDANTE.Text = "Input";
            // 
            // oDANTE_Auto
            // 
            this.oDANTE_Auto.AutoSize = true;
            this.oDANTE_Auto.BackColor = System.Drawing.Color.Transparent;
            this.oDANTE_Auto.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.oDANTE_Auto.ForeColor = System.Drawing.Color.White;
            this.oDANTE_Auto.Location = new System.Drawing.Point(123, 59);
            this.oDANTE_Auto.Name = "oDANTE_Auto";
            this.oDANTE_Auto.Size = new System.Drawing.Size(65, 21);
            this.oDANTE_Auto.TabIndex = 8;
            this.oDANTE_Auto.Text = "AUTO";
            this.oDANTE_Auto.UseVisualStyleBackColor = false;
            this.oDANTE_Auto.CheckedChanged += new System.EventHandler(this.oDANTE_Auto_CheckedChanged);
            // 
            // oDANTE_Analog
            // 
            this.oDANTE_Analog.AutoSize = true;
            this.oDANTE_Analog.BackColor = System.Drawing.Color.Transparent;
            this.oDANTE_Analog.Checked = true;
            this.oDANTE_Analog.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.oDANTE_Analog.ForeColor = System.Drawing.Color.White;
            this.oDANTE_Analog.Location = new System.Drawing.Point(123, 10);
            this.oDANTE_Analog.Name = "oDANTE_Analog";
            this.oDANTE_Analog.Size = new System.Drawing.Size(84, 21);
            this.oDANTE_Analog.TabIndex = 6;
            this.oDANTE_Analog.TabStop = true;
            this.oDANTE_Analog.Text = "ANALOG";
            this.oDANTE_Analog.UseVisualStyleBackColor = false;
            this.oDANTE_Analog.CheckedChanged += new System.EventHandler(this.oDANTE_Analog_CheckedChanged);
            // 
            // oALC_Auto
            // 
            this.oALC_Auto.AutoSize = true;
            this.oALC_Auto.BackColor = System.Drawing.Color.Transparent;
            this.oALC_Auto.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.oALC_Auto.ForeColor = System.Drawing.Color.White;
            this.oALC_Auto.Location = new System.Drawing.Point(130, 35);
            this.oALC_Auto.Name = "oALC_Auto";
            this.oALC_Auto.Size = new System.Drawing.Size(65, 21);
            this.oALC_Auto.TabIndex = 13;
            this.oALC_Auto.Text = "AUTO";
            this.oALC_Auto.UseVisualStyleBackColor = false;
            this.oALC_Auto.CheckedChanged += new System.EventHandler(this.oALC_Auto_CheckedChanged);
            // 
            // lALC
            // 
            this.lALC.AutoSize = true;
            this.lALC.BackColor = System.Drawing.Color.Transparent;
            this.lALC.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lALC.ForeColor = System.Drawing.Color.White;
            this.lALC.Location = new System.Drawing.Point(23, 12);
            this.lALC.Name = "lALC";
            this.lALC.Size = new System.Drawing.Size(34, 17);
            this.lALC.TabIndex = 43;
            this.lALC.Text = "ALC";
            // 
            // oALC_Off
            // 
            this.oALC_Off.AutoSize = true;
            this.oALC_Off.BackColor = System.Drawing.Color.Transparent;
            this.oALC_Off.Checked = true;
            this.oALC_Off.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.oALC_Off.ForeColor = System.Drawing.Color.White;
            this.oALC_Off.Location = new System.Drawing.Point(130, 10);
            this.oALC_Off.Name = "oALC_Off";
            this.oALC_Off.Size = new System.Drawing.Size(53, 21);
            this.oALC_Off.TabIndex = 12;
            this.oALC_Off.TabStop = true;
            this.oALC_Off.Text = "OFF";
            this.oALC_Off.UseVisualStyleBackColor = false;
            this.oALC_Off.CheckedChanged += new System.EventHandler(this.oALC_Off_CheckedChanged);
            // 
            // gSource
            // 
            this.gSource.BackgroundImage = global::DSP_Studio.Properties.Resources.Layout_Setup_sense_marc;
            this.gSource.Controls.Add(this.oDANTE_Dante);
            this.gSource.Controls.Add(this.oDANTE_Analog);
            this.gSource.Controls.Add(this.oDANTE_Auto);
            this.gSource.Controls.Add(this.lDANTE);
            this.gSource.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gSource.Location = new System.Drawing.Point(23, 214);
            this.gSource.Margin = new System.Windows.Forms.Padding(0);
            this.gSource.Name = "gSource";
            this.gSource.Padding = new System.Windows.Forms.Padding(0);
            this.gSource.Size = new System.Drawing.Size(324, 89);
            this.gSource.TabIndex = 44;
            this.gSource.TabStop = false;
            // 
            // gECO
            // 
            this.gECO.BackgroundImage = global::DSP_Studio.Properties.Resources.Layout_Setup_sense_marc;
            this.gECO.Controls.Add(this.oECO_ON);
            this.gECO.Controls.Add(this.oECO_OFF);
            this.gECO.Controls.Add(this.oECO_AUTO);
            this.gECO.Controls.Add(this.lECO);
            this.gECO.Location = new System.Drawing.Point(23, 125);
            this.gECO.Name = "gECO";
            this.gECO.Size = new System.Drawing.Size(324, 86);
            this.gECO.TabIndex = 45;
            this.gECO.TabStop = false;
            // 
            // gALC
            // 
            this.gALC.BackgroundImage = global::DSP_Studio.Properties.Resources.Layout_Setup_sense_marc;
            this.gALC.Controls.Add(this.oALC_Off);
            this.gALC.Controls.Add(this.lALC);
            this.gALC.Controls.Add(this.oALC_Auto);
            this.gALC.Location = new System.Drawing.Point(23, 306);
            this.gALC.Name = "gALC";
            this.gALC.Size = new System.Drawing.Size(324, 61);
            this.gALC.TabIndex = 46;
            this.gALC.TabStop = false;
            // 
            // DLGS_InfoSetupV2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.BackgroundImage = global::DSP_Studio.Properties.Resources.Layout_Setup;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(365, 459);
            this.Controls.Add(this.gALC);
            this.Controls.Add(this.gECO);
            this.Controls.Add(this.gSource);
            this.Controls.Add(this.bIP);
            this.Controls.Add(this.eIP4);
            this.Controls.Add(this.eIP3);
            this.Controls.Add(this.eIP2);
            this.Controls.Add(this.eIP1);
            this.Controls.Add(this.lIP);
            this.Controls.Add(this.vTILT);
            this.Controls.Add(this.bTILT);
            this.Controls.Add(this.eTILT);
            this.Controls.Add(this.lTILT);
            this.Controls.Add(this.oLEDS);
            this.Controls.Add(this.iMODEL);
            this.Controls.Add(this.bOK);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DLGS_InfoSetupV2";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DSP_Gestion_Memorias";
            this.TransparencyKey = System.Drawing.SystemColors.Info;
            this.Load += new System.EventHandler(this.DSP_Gestion_Memorias_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DSP_Gestion_Memorias_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.eTILT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eIP1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eIP2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eIP3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eIP4)).EndInit();
            this.gSource.ResumeLayout(false);
            this.gSource.PerformLayout();
            this.gECO.ResumeLayout(false);
            this.gECO.PerformLayout();
            this.gALC.ResumeLayout(false);
            this.gALC.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Label iMODEL;
        private System.Windows.Forms.CheckBox oLEDS;
        private System.Windows.Forms.RadioButton oECO_OFF;
        private System.Windows.Forms.RadioButton oECO_AUTO;
        private System.Windows.Forms.Label lECO;
        private System.Windows.Forms.Label lTILT;
        private System.Windows.Forms.NumericUpDown eTILT;
        private System.Windows.Forms.Button bTILT;
        private System.Windows.Forms.Timer timerUPDATE;
        private System.Windows.Forms.Label vTILT;
        private System.Windows.Forms.Label lIP;
        private System.Windows.Forms.NumericUpDown eIP1;
        private System.Windows.Forms.NumericUpDown eIP2;
        private System.Windows.Forms.NumericUpDown eIP3;
        private System.Windows.Forms.NumericUpDown eIP4;
        private System.Windows.Forms.Button bIP;
        private System.Windows.Forms.RadioButton oECO_ON;
        private System.Windows.Forms.RadioButton oDANTE_Dante;
        private System.Windows.Forms.Label lDANTE;
        private System.Windows.Forms.RadioButton oDANTE_Auto;
        private System.Windows.Forms.RadioButton oDANTE_Analog;
        private System.Windows.Forms.RadioButton oALC_Auto;
        private System.Windows.Forms.Label lALC;
        private System.Windows.Forms.RadioButton oALC_Off;
        private System.Windows.Forms.GroupBox gSource;
        private System.Windows.Forms.GroupBox gECO;
        private System.Windows.Forms.GroupBox gALC;
    }
}
