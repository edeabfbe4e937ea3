/*
 * A display-settings dialog whose read-only properties report the user's choices from the controls
 * built in the designer part. The Load handler preselects a resolution, and the Run button returns
 * DialogResult.OK, after which callers read the properties.
 */
using System;
using System.Windows.Forms;

namespace Nostalgia.Windows
{
	public partial class SettingsWindow : Form
	{
		public bool Fullscreen
		{
			get
			{
				return fullscreenCheckbox.Checked;
			}
		}

		public bool VSync
		{
			get
			{
				return vsyncCheckbox.Checked;
			}
		}

		public int Quality
		{
			get
			{
				// The spinner allows whole values from its default minimum of 0 up to 4, so the
				// result is 0 to 4.
				return Convert.ToInt32(qualitySpinner.Value);
			}
		}

		public int WindowHeight
		{
			get
			{
				// Each check compares against the exact item text, so renaming a designer item
				// without updating it here falls through to the default.
				if(resolutionCombobox.SelectedItem.Equals("800 x 600"))
					return 600;

				if(resolutionCombobox.SelectedItem.Equals("1024 x 768"))
					return 768;

				if(resolutionCombobox.SelectedItem.Equals("1280 x 720"))
					return 720;

				if(resolutionCombobox.SelectedItem.Equals("1280 x 1024"))
					return 1024;

				if(resolutionCombobox.SelectedItem.Equals("1400 x 1050"))
					return 1050;

				if(resolutionCombobox.SelectedItem.Equals("1920 x 1080"))
					return 1080;

				if(resolutionCombobox.SelectedItem.Equals("1920 x 1200"))
					return 1200;

				// This fallback pairs with WindowWidth's 1280 to give 1280 x 1024.
				return 1024;
			}
		}

		public int WindowWidth
		{
			get
			{
				if(resolutionCombobox.SelectedItem.Equals("800 x 600"))
					return 800;

				if(resolutionCombobox.SelectedItem.Equals("1024 x 768"))
					return 1024;

				if(resolutionCombobox.SelectedItem.Equals("1280 x 720"))
					return 1280;

				if(resolutionCombobox.SelectedItem.Equals("1280 x 1024"))
					return 1280;

				if(resolutionCombobox.SelectedItem.Equals("1400 x 1050"))
					return 1400;

				if(resolutionCombobox.SelectedItem.Equals("1920 x 1080"))
					return 1920;

				if(resolutionCombobox.SelectedItem.Equals("1920 x 1200"))
					return 1920;

				return 1280;
			}
		}

		public SettingsWindow()
		{
			InitializeComponent();
		}

		private void SettingsWindow_Load(object sender, EventArgs e)
		{
			// Preselecting an item keeps SelectedItem non-null before the size properties call
			// Equals on it.
			resolutionCombobox.SelectedItem = "1280 x 1024";
		}
	}
}
