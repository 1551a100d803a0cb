namespace App
{
    partial class ConversionForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ruleList = new System.Windows.Forms.ListView();
            this.folderColumn = new System.Windows.Forms.ColumnHeader();
            this.programTypeColumn = new System.Windows.Forms.ColumnHeader();
            this.sourceColumn = new System.Windows.Forms.ColumnHeader();
            this.watcherColumn = new System.Windows.Forms.ColumnHeader();
            this.editButton = new System.Windows.Forms.Button();
            this.logBox = new System.Windows.Forms.TextBox();
            this.trayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.SuspendLayout();
            // 
            // ruleList
            // 
            this.ruleList.CheckBoxes = true;
            this.ruleList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.folderColumn,
            this.programTypeColumn,
            this.sourceColumn,
            this.watcherColumn});
            this.ruleList.FullRowSelect = true;
            this.ruleList.HideSelection = false;
            this.ruleList.Location = new System.Drawing.Point(12, 12);
            this.ruleList.MultiSelect = false;
            this.ruleList.Name = "ruleList";
            this.ruleList.Size = new System.Drawing.Size(560, 150);
            this.ruleList.TabIndex = 0;
            this.ruleList.UseCompatibleStateImageBehavior = false;
            this.ruleList.View = System.Windows.Forms.View.Details;
            // 
            // folderColumn
            // 
            this.folderColumn.Text = "Folder";
            this.folderColumn.Width = 250;
            // 
            // programTypeColumn
            // 
            this.programTypeColumn.Text = "Program type";
            this.programTypeColumn.Width = 110;
            // 
            // sourceColumn
            // 
            this.sourceColumn.Text = "Source";
            this.sourceColumn.Width = 120;
            // 
            // watcherColumn
            // 
            this.watcherColumn.Text = "Watcher";
            this.watcherColumn.Width = 70;
            // 
            // editButton
            // 
            this.editButton.Location = new System.Drawing.Point(12, 168);
            this.editButton.Name = "editButton";
            this.editButton.Size = new System.Drawing.Size(75, 23);
            this.editButton.TabIndex = 1;
            this.editButton.Text = "&Edit...";
            this.editButton.UseVisualStyleBackColor = true;
            this.editButton.Click += new System.EventHandler(this.editButton_Click);
            // 
            // logBox
            // 
            this.logBox.Location = new System.Drawing.Point(12, 197);
            this.logBox.Multiline = true;
            this.logBox.Name = "logBox";
            this.logBox.ReadOnly = true;
            this.logBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.logBox.Size = new System.Drawing.Size(560, 152);
            this.logBox.TabIndex = 2;
            // 
            // trayIcon
            // 
            this.trayIcon.Icon = System.Drawing.SystemIcons.Application;
            this.trayIcon.Text = "Converter";
            this.trayIcon.Visible = true;
            // 
            // ConversionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 361);
            this.Controls.Add(this.logBox);
            this.Controls.Add(this.editButton);
            this.Controls.Add(this.ruleList);
            this.Name = "ConversionForm";
            this.Text = "Converter";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListView ruleList;
        private System.Windows.Forms.ColumnHeader folderColumn;
        private System.Windows.Forms.ColumnHeader programTypeColumn;
        private System.Windows.Forms.ColumnHeader sourceColumn;
        private System.Windows.Forms.ColumnHeader watcherColumn;
        private System.Windows.Forms.Button editButton;
        private System.Windows.Forms.TextBox logBox;
        private System.Windows.Forms.NotifyIcon trayIcon;
    }
}
