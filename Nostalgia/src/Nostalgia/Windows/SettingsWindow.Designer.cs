using System;

namespace Nostalgia.Windows
{
	partial class SettingsWindow
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			
			base.Dispose(disposing);
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsWindow));
			this.resolutionLabel = new System.Windows.Forms.Label();
			this.resolutionCombobox = new System.Windows.Forms.ComboBox();
			this.fullscreenCheckbox = new System.Windows.Forms.CheckBox();
			this.qualitySpinner = new System.Windows.Forms.NumericUpDown();
			this.qualityLabel = new System.Windows.Forms.Label();
			this.vsyncCheckbox = new System.Windows.Forms.CheckBox();
			this.runButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.qualitySpinner)).BeginInit();
			this.SuspendLayout();
			// 
			// resolutionLabel
			// 
			this.resolutionLabel.AutoSize = true;
			this.resolutionLabel.Location = new System.Drawing.Point(12, 15);
			this.resolutionLabel.Name = "resolutionLabel";
			this.resolutionLabel.Size = new System.Drawing.Size(60, 13);
			this.resolutionLabel.TabIndex = 0;
			this.resolutionLabel.Text = "Resolution:";
			// 
			// resolutionCombobox
			// 
			this.resolutionCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.resolutionCombobox.FormattingEnabled = true;
			this.resolutionCombobox.Items.AddRange(new object[] {
            "800 x 600",
            "1024 x 768",
            "1280 x 720",
            "1280 x 1024",
            "1400 x 1050",
            "1920 x 1080",
            "1920 x 1200"});
			this.resolutionCombobox.Location = new System.Drawing.Point(78, 12);
			this.resolutionCombobox.Name = "resolutionCombobox";
			this.resolutionCombobox.Size = new System.Drawing.Size(98, 21);
			this.resolutionCombobox.TabIndex = 1;
			// 
			// fullscreenCheckbox
			// 
			this.fullscreenCheckbox.AutoSize = true;
			this.fullscreenCheckbox.Location = new System.Drawing.Point(191, 14);
			this.fullscreenCheckbox.Name = "fullscreenCheckbox";
			this.fullscreenCheckbox.Size = new System.Drawing.Size(74, 17);
			this.fullscreenCheckbox.TabIndex = 2;
			this.fullscreenCheckbox.Text = "Fullscreen";
			this.fullscreenCheckbox.UseVisualStyleBackColor = true;
			// 
			// qualitySpinner
			// 
			this.qualitySpinner.Location = new System.Drawing.Point(110, 51);
			this.qualitySpinner.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
			this.qualitySpinner.Name = "qualitySpinner";
			this.qualitySpinner.Size = new System.Drawing.Size(66, 20);
			this.qualitySpinner.TabIndex = 3;
			this.qualitySpinner.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
			// 
			// qualityLabel
			// 
			this.qualityLabel.AutoSize = true;
			this.qualityLabel.Location = new System.Drawing.Point(12, 53);
			this.qualityLabel.Name = "qualityLabel";
			this.qualityLabel.Size = new System.Drawing.Size(92, 13);
			this.qualityLabel.TabIndex = 4;
			this.qualityLabel.Text = "Rendering quality:";
			// 
			// vsyncCheckbox
			// 
			this.vsyncCheckbox.AutoSize = true;
			this.vsyncCheckbox.Location = new System.Drawing.Point(191, 52);
			this.vsyncCheckbox.Name = "vsyncCheckbox";
			this.vsyncCheckbox.Size = new System.Drawing.Size(137, 17);
			this.vsyncCheckbox.TabIndex = 5;
			this.vsyncCheckbox.Text = "Vertical synchronization";
			this.vsyncCheckbox.UseVisualStyleBackColor = true;
			// 
			// runButton
			// 
			this.runButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.runButton.Location = new System.Drawing.Point(191, 85);
			this.runButton.Name = "runButton";
			this.runButton.Size = new System.Drawing.Size(137, 25);
			this.runButton.TabIndex = 7;
			this.runButton.Text = "Run";
			this.runButton.UseVisualStyleBackColor = true;
			// 
			// SettingsWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(340, 123);
			this.Controls.Add(this.runButton);
			this.Controls.Add(this.vsyncCheckbox);
			this.Controls.Add(this.qualityLabel);
			this.Controls.Add(this.qualitySpinner);
			this.Controls.Add(this.fullscreenCheckbox);
			this.Controls.Add(this.resolutionCombobox);
			this.Controls.Add(this.resolutionLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "SettingsWindow";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Display settings";
			this.Load += new System.EventHandler(this.SettingsWindow_Load);
			((System.ComponentModel.ISupportInitialize)(this.qualitySpinner)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label resolutionLabel;
		private System.Windows.Forms.ComboBox resolutionCombobox;
		private System.Windows.Forms.CheckBox fullscreenCheckbox;
		private System.Windows.Forms.NumericUpDown qualitySpinner;
		private System.Windows.Forms.Label qualityLabel;
		private System.Windows.Forms.CheckBox vsyncCheckbox;
		private System.Windows.Forms.Button runButton;
	}
}
