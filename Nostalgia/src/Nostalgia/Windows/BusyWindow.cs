/*
 * Shows a fixed dialog with a status label and progress bar; callers set the bar's limits, then
 * push label text and increments, each of which repaints the form at once.
 */
using System.Windows.Forms;

namespace Nostalgia.Windows
{
	public class BusyWindow : Form
	{
		private System.ComponentModel.IContainer components;
		private ProgressBar progressBar;
		private Label elementLabel;


		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BusyWindow));
			this.progressBar = new ProgressBar();
			this.elementLabel = new Label();
			this.SuspendLayout();
			this.progressBar.Cursor = Cursors.WaitCursor;
			this.progressBar.Location = new System.Drawing.Point(12, 78);
			this.progressBar.Name = "pbProgress";
			this.progressBar.Size = new System.Drawing.Size(306, 23);
			this.progressBar.Style = ProgressBarStyle.Continuous;
			this.progressBar.TabIndex = 0;
			this.progressBar.UseWaitCursor = true;
			this.elementLabel.AutoSize = true;
			this.elementLabel.Location = new System.Drawing.Point(12, 9);
			this.elementLabel.Name = "lbElement";
			this.elementLabel.Size = new System.Drawing.Size(0, 13);
			this.elementLabel.TabIndex = 1;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(330, 113);
			this.ControlBox = false;
			this.Controls.Add(this.elementLabel);
			this.Controls.Add(this.progressBar);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "BusyWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Loading...";
			this.FormClosed += new FormClosedEventHandler(BusyWindow_FormClosed);
			this.Load += new System.EventHandler(BusyWindow_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public BusyWindow()
		{
			InitializeComponent();
		}

		public void IncrementProgress()
		{
			this.progressBar.Increment(1);
			// Refresh repaints immediately instead of waiting for the message loop to handle the
			// invalidation.
			this.Refresh();
		}
		public void IncrementProgress(int value)
		{
			this.progressBar.Increment(value);
			this.Refresh();
		}

		public void SetLoadingText(string text)
		{
			this.elementLabel.Text = text;
			this.Refresh();
		}

		/// <summary>
		/// Nothing is repainted here, so new limits appear on the next increment or text change.
		/// </summary>
		public void SetProgressbarLimits(int minimum, int maximum)
		{
			this.progressBar.Minimum = minimum;
			this.progressBar.Maximum = maximum;
		}

		private void BusyWindow_Load(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
		}

		private void BusyWindow_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.Cursor = Cursors.Arrow;
		}
	}
}
