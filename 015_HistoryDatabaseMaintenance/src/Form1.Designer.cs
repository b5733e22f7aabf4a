namespace HistoryDatabaseMaintenance
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.startDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.endDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.btnReindex = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.textHistoryDatabaseRootFolder = new System.Windows.Forms.TextBox();
            this.btnFixMissingNotesTables = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // startDateTimePicker
            // 
            this.startDateTimePicker.Enabled = false;
            this.startDateTimePicker.Location = new System.Drawing.Point(36, 49);
            this.startDateTimePicker.Name = "startDateTimePicker";
            this.startDateTimePicker.Size = new System.Drawing.Size(285, 22);
            this.startDateTimePicker.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Start:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(33, 103);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "End:";
            // 
            // endDateTimePicker
            // 
            this.endDateTimePicker.Enabled = false;
            this.endDateTimePicker.Location = new System.Drawing.Point(36, 122);
            this.endDateTimePicker.Name = "endDateTimePicker";
            this.endDateTimePicker.Size = new System.Drawing.Size(285, 22);
            this.endDateTimePicker.TabIndex = 3;
            // 
            // btnReindex
            // 
            this.btnReindex.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnReindex.Enabled = false;
            this.btnReindex.Location = new System.Drawing.Point(36, 271);
            this.btnReindex.Name = "btnReindex";
            this.btnReindex.Size = new System.Drawing.Size(201, 68);
            this.btnReindex.TabIndex = 4;
            this.btnReindex.Text = "Re-Index";
            this.btnReindex.UseVisualStyleBackColor = true;
            this.btnReindex.Click += new System.EventHandler(this.btnReindex_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(36, 181);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(186, 16);
            this.label3.TabIndex = 5;
            this.label3.Text = "History Database Root Folder";
            // 
            // textHistoryDatabaseRootFolder
            // 
            this.textHistoryDatabaseRootFolder.Enabled = false;
            this.textHistoryDatabaseRootFolder.Location = new System.Drawing.Point(36, 211);
            this.textHistoryDatabaseRootFolder.Name = "textHistoryDatabaseRootFolder";
            this.textHistoryDatabaseRootFolder.Size = new System.Drawing.Size(433, 22);
            this.textHistoryDatabaseRootFolder.TabIndex = 6;
            // 
            // btnFixMissingNotesTables
            // 
            this.btnFixMissingNotesTables.Enabled = false;
            this.btnFixMissingNotesTables.Location = new System.Drawing.Point(268, 271);
            this.btnFixMissingNotesTables.Name = "btnFixMissingNotesTables";
            this.btnFixMissingNotesTables.Size = new System.Drawing.Size(201, 68);
            this.btnFixMissingNotesTables.TabIndex = 7;
            this.btnFixMissingNotesTables.Text = "Fix Missing Notes Tables";
            this.btnFixMissingNotesTables.UseVisualStyleBackColor = true;
            this.btnFixMissingNotesTables.Click += new System.EventHandler(this.btnFixMissingNotesTables_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(37, 373);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(315, 34);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 8;
            this.progressBar1.Value = 50;
            this.progressBar1.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(37, 424);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(73, 16);
            this.lblStatus.TabIndex = 9;
            this.lblStatus.Text = "Initializing...";
            this.lblStatus.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(373, 373);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 34);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(505, 465);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnFixMissingNotesTables);
            this.Controls.Add(this.textHistoryDatabaseRootFolder);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnReindex);
            this.Controls.Add(this.endDateTimePicker);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.startDateTimePicker);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ObleRo History Database Maintenance";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DateTimePicker startDateTimePicker;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker endDateTimePicker;
        private System.Windows.Forms.Button btnReindex;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textHistoryDatabaseRootFolder;
        private System.Windows.Forms.Button btnFixMissingNotesTables;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnCancel;
    }
}
