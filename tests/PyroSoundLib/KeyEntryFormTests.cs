using System;
using FWSim.UI;
using Microsoft.Win32;
using PyroSoundLib;
using Xunit;

public class KeyEntryFormTests
{
	[Theory]
	[InlineData("")]
	[InlineData("ABCDE-FGHIJ")]
	[InlineData("ABCDEF-GHIJKL-MNOPQR-STUVWX-YZ2345-67892")]
	public void EveryKeyIsRefused(string key)
	{
		Assert.False(KeyEntryForm.ValidateLicense(key));
	}

	[Fact]
	public void TrialTimerExpiresAfterSevenDays()
	{
		// CreateSubKey opens the key under the current user, or creates it, and the value held
		// before the test is kept so that the finally block can put it back.
		RegistryKey timer = Registry.CurrentUser.CreateSubKey(@"Software\DxLoader\Q6sJStL");
		object before = timer.GetValue("Q6sJStL");
		try
		{
			// With the value gone, the next call is a first run: it returns a stamp within a
			// minute of now, read back with DateTime.FromBinary, and a second call returns that
			// same stamp rather than a new one.
			timer.DeleteValue("Q6sJStL", false);
			long build;
			long first = PyroSoundEngine.GetVersionInfo(new Version(2, 1, 10), out build);
			Assert.InRange(DateTime.Now - DateTime.FromBinary(first), TimeSpan.Zero, TimeSpan.FromMinutes(1));
			Assert.Equal(first, PyroSoundEngine.GetVersionInfo(new Version(2, 1, 10), out build));

			// A stamp 7.5 days old still gives a value other than -1, and one 8.5 days old gives
			// -1, so the cut-off lies between those two ages.
			timer.SetValue("Q6sJStL", DateTime.Now.AddDays(-7.5).ToBinary(), RegistryValueKind.QWord);
			Assert.NotEqual(-1, PyroSoundEngine.GetVersionInfo(new Version(2, 1, 10), out build));
			timer.SetValue("Q6sJStL", DateTime.Now.AddDays(-8.5).ToBinary(), RegistryValueKind.QWord);
			Assert.Equal(-1, PyroSoundEngine.GetVersionInfo(new Version(2, 1, 10), out build));
		}
		finally
		{
			// Restores the state found before the test: the value is removed if there was none, or
			// else written back as a QWord.
			if (before == null)
				timer.DeleteValue("Q6sJStL", false);
			else
				timer.SetValue("Q6sJStL", before, RegistryValueKind.QWord);
			timer.Close();
		}
	}
}
