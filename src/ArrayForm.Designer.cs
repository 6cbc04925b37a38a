namespace TelnoNia
{
    partial class ArrayForm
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
            this.ShowAllButton = new System.Windows.Forms.Button();
            this.FromTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ToTextBox = new System.Windows.Forms.TextBox();
            this.Separator = new System.Windows.Forms.Label();
            this.ShowElements = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ShowAllButton
            // 
            this.ShowAllButton.Location = new System.Drawing.Point(10, 12);
            this.ShowAllButton.Name = "ShowAllButton";
            this.ShowAllButton.Size = new System.Drawing.Size(104, 21);
            this.ShowAllButton.TabIndex = 0;
            this.ShowAllButton.Text = "Show All Elements";
            this.ShowAllButton.UseVisualStyleBackColor = true;
            this.ShowAllButton.Click += new System.EventHandler(this.ShowAllButton_Click);
            // 
            // FromTextBox
            // 
            this.FromTextBox.Location = new System.Drawing.Point(113, 51);
            this.FromTextBox.Name = "FromTextBox";
            this.FromTextBox.Size = new System.Drawing.Size(50, 20);
            this.FromTextBox.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(169, 55);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(43, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "through";
            // 
            // ToTextBox
            // 
            this.ToTextBox.Location = new System.Drawing.Point(218, 52);
            this.ToTextBox.Name = "ToTextBox";
            this.ToTextBox.Size = new System.Drawing.Size(50, 20);
            this.ToTextBox.TabIndex = 5;
            // 
            // Separator
            // 
            this.Separator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Separator.Location = new System.Drawing.Point(10, 41);
            this.Separator.Name = "Separator";
            this.Separator.Size = new System.Drawing.Size(290, 2);
            this.Separator.TabIndex = 6;
            this.Separator.Text = "label1";
            // 
            // ShowElements
            // 
            this.ShowElements.Location = new System.Drawing.Point(10, 51);
            this.ShowElements.Name = "ShowElements";
            this.ShowElements.Size = new System.Drawing.Size(91, 20);
            this.ShowElements.TabIndex = 7;
            this.ShowElements.Text = "Show Elements";
            this.ShowElements.UseVisualStyleBackColor = true;
            this.ShowElements.Click += new System.EventHandler(this.ShowElements_Click);
            // 
            // ArrayForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.ClientSize = new System.Drawing.Size(310, 81);
            this.Controls.Add(this.ShowElements);
            this.Controls.Add(this.Separator);
            this.Controls.Add(this.ToTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.FromTextBox);
            this.Controls.Add(this.ShowAllButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "ArrayForm";
            this.Text = "ArrayForm";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ArrayForm_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button ShowAllButton;
        public System.Windows.Forms.TextBox FromTextBox;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.TextBox ToTextBox;
        private System.Windows.Forms.Label Separator;
        private System.Windows.Forms.Button ShowElements;
    }
}
