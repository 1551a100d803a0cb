namespace App
{
    partial class DeviceFilePage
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
            this.label1 = new System.Windows.Forms.Label();
            this.dbfFileNameNew = new System.Windows.Forms.TextBox();
            this.dbfFileNameExisting = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(186, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(346, 30);
            this.label1.TabIndex = 0;
            this.label1.Text = "DBF File Name";
            // 
            // dbfFileNameNew
            // 
            this.dbfFileNameNew.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.dbfFileNameNew.Location = new System.Drawing.Point(189, 101);
            this.dbfFileNameNew.MaxLength = 8;
            this.dbfFileNameNew.Name = "dbfFileNameNew";
            this.dbfFileNameNew.Size = new System.Drawing.Size(100, 21);
            this.dbfFileNameNew.TabIndex = 3;
            this.dbfFileNameNew.TextChanged += new System.EventHandler(this.dbfFileNameNew_TextChanged);
            // 
            // dbfFileNameExisting
            // 
            this.dbfFileNameExisting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dbfFileNameExisting.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.dbfFileNameExisting.FormattingEnabled = true;
            this.dbfFileNameExisting.Location = new System.Drawing.Point(189, 73);
            this.dbfFileNameExisting.Name = "dbfFileNameExisting";
            this.dbfFileNameExisting.Size = new System.Drawing.Size(150, 21);
            this.dbfFileNameExisting.TabIndex = 2;
            this.dbfFileNameExisting.SelectedIndexChanged += new System.EventHandler(this.dbfFileNameExisting_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label2.Location = new System.Drawing.Point(187, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(184, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Select database (DBF) file name:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = LocalizedStrings.RuleWizard06;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(170, 288);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // DeviceFilePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.dbfFileNameNew);
            this.Controls.Add(this.dbfFileNameExisting);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.Name = "RuleWizardDeviceFileNamePage";
            this.Size = new System.Drawing.Size(550, 288);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox dbfFileNameExisting;
        private System.Windows.Forms.TextBox dbfFileNameNew;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
