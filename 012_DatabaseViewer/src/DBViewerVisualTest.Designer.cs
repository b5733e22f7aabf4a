namespace DatabaseViewer
{
    partial class DBViewerVisualTest
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.table = new DatabaseViewer.HistoryEventListControl();
            this.SuspendLayout();
            // 
            // table
            // 
            this.table.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.table.Location = new System.Drawing.Point( 12, 12 );
            this.table.Name = "table";
            this.table.Size = new System.Drawing.Size( 789, 502 );
            this.table.TabIndex = 0;
            this.table.VisibleChannel = true;
            this.table.VisibleChannelZone = true;
            this.table.VisibleDescription = true;
            this.table.VisibleStreetAddress = false;
            this.table.VisibleGateway = true;
            this.table.VisibleTimestamp = true;
            this.table.VisibleZone = true;
            // 
            // DBViewerVisualTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 813, 526 );
            this.Controls.Add( this.table );
            this.Name = "DBViewerVisualTest";
            this.Text = "DBViewerVisualTest";
            this.ResumeLayout( false );

        }

        #endregion

        private HistoryEventListControl table;
    }
}
