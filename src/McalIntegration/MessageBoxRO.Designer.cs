namespace McalIntegration
{
    partial class MessageBoxRO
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
            this.messageLabel = new System.Windows.Forms.Label();
            this.yesBtn = new System.Windows.Forms.Button();
            this.yesToAllBtn = new System.Windows.Forms.Button();
            this.noBtn = new System.Windows.Forms.Button();
            this.noToAllBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new System.Drawing.Point(12, 12);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(460, 150);
            this.messageLabel.TabIndex = 0;
            // 
            // yesBtn
            // 
            this.yesBtn.Location = new System.Drawing.Point(73, 172);
            this.yesBtn.Name = "yesBtn";
            this.yesBtn.Size = new System.Drawing.Size(80, 23);
            this.yesBtn.TabIndex = 1;
            this.yesBtn.Text = "Yes";
            this.yesBtn.UseVisualStyleBackColor = true;
            this.yesBtn.Click += new System.EventHandler(this.yesBtn_Click);
            // 
            // yesToAllBtn
            // 
            this.yesToAllBtn.Location = new System.Drawing.Point(159, 172);
            this.yesToAllBtn.Name = "yesToAllBtn";
            this.yesToAllBtn.Size = new System.Drawing.Size(80, 23);
            this.yesToAllBtn.TabIndex = 2;
            this.yesToAllBtn.Text = "Yes to All";
            this.yesToAllBtn.UseVisualStyleBackColor = true;
            this.yesToAllBtn.Click += new System.EventHandler(this.yesToAllBtn_Click);
            // 
            // noBtn
            // 
            this.noBtn.Location = new System.Drawing.Point(245, 172);
            this.noBtn.Name = "noBtn";
            this.noBtn.Size = new System.Drawing.Size(80, 23);
            this.noBtn.TabIndex = 3;
            this.noBtn.Text = "No";
            this.noBtn.UseVisualStyleBackColor = true;
            this.noBtn.Click += new System.EventHandler(this.noBtn_Click);
            // 
            // noToAllBtn
            // 
            this.noToAllBtn.Location = new System.Drawing.Point(331, 172);
            this.noToAllBtn.Name = "noToAllBtn";
            this.noToAllBtn.Size = new System.Drawing.Size(80, 23);
            this.noToAllBtn.TabIndex = 4;
            this.noToAllBtn.Text = "No to All";
            this.noToAllBtn.UseVisualStyleBackColor = true;
            this.noToAllBtn.Click += new System.EventHandler(this.noToAllBtn_Click);
            // 
            // MessageBoxRO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 207);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.yesBtn);
            this.Controls.Add(this.yesToAllBtn);
            this.Controls.Add(this.noBtn);
            this.Controls.Add(this.noToAllBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageBoxRO";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.Button yesBtn;
        private System.Windows.Forms.Button yesToAllBtn;
        private System.Windows.Forms.Button noBtn;
        private System.Windows.Forms.Button noToAllBtn;
    }
}
