namespace SPTOMXFExport
{
	partial class ExportDlg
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
            this.Jobname = new System.Windows.Forms.TextBox();
            this.Batchname = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.targetFilename = new System.Windows.Forms.Label();
            this.OKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Jobname
            // 
            this.Jobname.Location = new System.Drawing.Point(110, 31);
            this.Jobname.Name = "Jobname";
            this.Jobname.Size = new System.Drawing.Size(197, 20);
            this.Jobname.TabIndex = 0;
            // 
            // Batchname
            // 
            this.Batchname.Location = new System.Drawing.Point(110, 58);
            this.Batchname.Name = "Batchname";
            this.Batchname.Size = new System.Drawing.Size(197, 20);
            this.Batchname.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Job Name";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(66, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Batch Name";
            // 
            // targetFilename
            // 
            this.targetFilename.AutoSize = true;
            this.targetFilename.Location = new System.Drawing.Point(107, 9);
            this.targetFilename.MaximumSize = new System.Drawing.Size(200, 0);
            this.targetFilename.MinimumSize = new System.Drawing.Size(200, 0);
            this.targetFilename.Name = "targetFilename";
            this.targetFilename.Size = new System.Drawing.Size(200, 13);
            this.targetFilename.TabIndex = 4;
            this.targetFilename.Text = "";
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(232, 101);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 5;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // ExportDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(323, 136);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.targetFilename);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Batchname);
            this.Controls.Add(this.Jobname);
            this.Name = "ExportDlg";
            this.Text = "Export To MXF";
            this.Load += new System.EventHandler(this.ExportDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox Jobname;
		private System.Windows.Forms.TextBox Batchname;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label targetFilename;
        private System.Windows.Forms.Button OKButton;
	}
}
