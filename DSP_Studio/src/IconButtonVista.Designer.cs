namespace DSP_Studio 
{

using System;
using System.Windows.Forms;
partial class IconButtonVista {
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
		if (disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Designer generated code
	
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
			this.SuspendLayout();
			// 
			// IconButton
			// 
			this.UseVisualStyleBackColor = false;
			this.BackColor = System.Drawing.Color.Transparent;
			this.FlatAppearance.BorderSize = 0;
			this.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.MouseLeave += new System.EventHandler(this.bBoton_MouseLeave);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.bBoton_Paint);
			this.MouseHover += new System.EventHandler(this.bBoton_MouseHover);
			this.MouseEnter += new System.EventHandler(this.bBoton_MouseEnter);
			this.BackColor = System.Drawing.Color.Transparent;
			this.Name = "IconButton";
			this.Size = new System.Drawing.Size(64, 64);
			this.ResumeLayout(false);
	}
	
	#endregion
}
}
