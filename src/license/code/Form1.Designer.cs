namespace sc_license
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.tb_source_file = new System.Windows.Forms.TextBox();
            this.openKEYFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.but_browse_KEY_source = new System.Windows.Forms.Button();
            this.but_upload = new System.Windows.Forms.Button();
            this.richTextBox_sc_config_output = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tb_serverID = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 359);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "License path:";
            // 
            // tb_source_file
            // 
            this.tb_source_file.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_source_file.Location = new System.Drawing.Point(89, 356);
            this.tb_source_file.Name = "tb_source_file";
            this.tb_source_file.Size = new System.Drawing.Size(480, 20);
            this.tb_source_file.TabIndex = 1;
            // 
            // openKEYFileDialog
            // 
            this.openKEYFileDialog.Filter = "KEY files|*.key|All files|*.*";
            this.openKEYFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.openKEYFileDialog_FileOk);
            // 
            // but_browse_KEY_source
            // 
            this.but_browse_KEY_source.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.but_browse_KEY_source.Location = new System.Drawing.Point(575, 354);
            this.but_browse_KEY_source.Name = "but_browse_KEY_source";
            this.but_browse_KEY_source.Size = new System.Drawing.Size(87, 22);
            this.but_browse_KEY_source.TabIndex = 2;
            this.but_browse_KEY_source.Text = "Browse";
            this.but_browse_KEY_source.UseVisualStyleBackColor = true;
            this.but_browse_KEY_source.Click += new System.EventHandler(this.but_browse_KEY_source_Click);
            // 
            // but_upload
            // 
            this.but_upload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.but_upload.Location = new System.Drawing.Point(668, 354);
            this.but_upload.Name = "but_upload";
            this.but_upload.Size = new System.Drawing.Size(87, 22);
            this.but_upload.TabIndex = 2;
            this.but_upload.Text = "Upload";
            this.but_upload.UseVisualStyleBackColor = true;
            this.but_upload.Click += new System.EventHandler(this.but_upload_Click);
            // 
            // richTextBox_sc_config_output
            // 
            this.richTextBox_sc_config_output.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox_sc_config_output.Location = new System.Drawing.Point(10, 12);
            this.richTextBox_sc_config_output.Name = "richTextBox_sc_config_output";
            this.richTextBox_sc_config_output.ReadOnly = true;
            this.richTextBox_sc_config_output.Size = new System.Drawing.Size(741, 312);
            this.richTextBox_sc_config_output.TabIndex = 3;
            this.richTextBox_sc_config_output.Text = "";
            this.richTextBox_sc_config_output.Resize += new System.EventHandler(this.richTextBox_sc_config_output_Resize);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 333);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Server ID:";
            // 
            // tb_serverID
            // 
            this.tb_serverID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_serverID.Location = new System.Drawing.Point(89, 330);
            this.tb_serverID.Name = "tb_serverID";
            this.tb_serverID.ReadOnly = true;
            this.tb_serverID.Size = new System.Drawing.Size(480, 20);
            this.tb_serverID.TabIndex = 1;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(763, 381);
            this.Controls.Add(this.richTextBox_sc_config_output);
            this.Controls.Add(this.but_upload);
            this.Controls.Add(this.but_browse_KEY_source);
            this.Controls.Add(this.tb_serverID);
            this.Controls.Add(this.tb_source_file);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Lift8 Server license tool";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tb_source_file;
        private System.Windows.Forms.OpenFileDialog openKEYFileDialog;
        private System.Windows.Forms.Button but_browse_KEY_source;
        private System.Windows.Forms.Button but_upload;
        private System.Windows.Forms.RichTextBox richTextBox_sc_config_output;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tb_serverID;
    }
}
