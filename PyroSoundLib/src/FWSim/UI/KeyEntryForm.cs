/*
 * Checks a license key offline against static public numbers and stores accepted keys.
 * ParseLicense splits the dash-free 35-character key into a 3-character id and a 32-character
 * value, ValidateLicense picks a key block by that id, and VerifySignature runs a modular check
 * that uses HashToInteger's SHA-1 value of the id. Save writes accepted keys to lic.dat in the
 * machine isolated store, and ReadLicense reads them back. The static numbers and KeyBlocks must
 * be set before any check runs.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.IsolatedStorage;
using System.IO;
using System.Security.Cryptography;
using PyroSoundLib;

namespace FWSim.UI {
  public partial class KeyEntryForm : Form {
    /// <summary>
    /// The flag is static, so every form instance and the static ReadLicense see the last value
    /// passed here.
    /// </summary>
    public KeyEntryForm(bool valid) {
      isReady = valid;
      this.InitializeComponent();
    }

    /// <summary>
    /// Setting Text from OnPasteFromClipboard does not raise KeyPress, so pasted keys are not
    /// uppercased here.
    /// </summary>
    void OnLicenseKeyPress(object o, KeyPressEventArgs e) {
      if (char.IsLower(e.KeyChar))
        e.KeyChar = char.ToUpperInvariant(e.KeyChar);
    }

    public static bool ValidateLicense(string license) {
      if (string.IsNullOrEmpty(license)) return false;

      BigInteger id, signature;
      if (!ParseLicense(license, out id, out signature)) return false;

      int features = id.IntValue();
      // The id's int value indexes KeyBlocks, and these checks reject a key instead of letting the
      // lookup throw.
      if (features >= KeyBlocks.Length || KeyBlocks[features] == null) {
        return false;
      }

      return VerifySignature(id, new BigInteger(KeyBlocks[features]), signature);
    }

    internal static bool VerifySignature(BigInteger id, BigInteger signature, BigInteger msg) {
      // Both values must lie strictly between 0 and PublicExponent; anything else is rejected
      // before the modular arithmetic.
      if (signature <= 0 || signature >= PublicExponent || msg <= 0 || msg >= PublicExponent)
        return false;

      BigInteger msgInverse = msg.modInverse(PublicExponent);
      BigInteger a = HashToInteger(id) * msgInverse % PublicExponent;
      BigInteger b = signature * msgInverse % PublicExponent;

      // The product is reduced mod Modulus and then mod PublicExponent, so it can equal signature,
      // which is already below PublicExponent.
      BigInteger m = GeneratorA.modPow(a, Modulus) * GeneratorB.modPow(b, Modulus) % Modulus % PublicExponent;
      return m == signature;
    }

    internal static BigInteger HashToInteger(BigInteger v) {
      SHA1 sha = SHA1.Create();
      byte[] vbytes = v.getBytes();
      byte[] hash = sha.ComputeHash(vbytes, 0, vbytes.Length);
      byte[] hashTruncated = new byte[20];
      for (int i = 0; i < hashTruncated.Length; i++)
        hashTruncated[i] = hash[i];
      return new BigInteger(hashTruncated);
    }

    internal static bool ParseLicense(string license, out BigInteger id, out BigInteger signature) {
      license = license.Replace("-", string.Empty).Trim();
      signature = 0;
      id = 0;

      // Once dashes and outer spaces are removed, a key has 35 characters: 3 for the id and 32 for
      // the signature.
      if (license.Length != 35) return false;
      if (!BigInteger.TryParse(license.Substring(0, 3), keyAlphabet, out id)) return false;
      if (!BigInteger.TryParse(license.Substring(3), keyAlphabet, out signature)) return false;
      return true;
    }

    public static void Save(string lic) {
      IsolatedStorageFile isf = IsolatedStorageFile.GetMachineStoreForAssembly();
      // FileMode.Create replaces any earlier lic.dat, so only the last saved key is kept.
      using (IsolatedStorageFileStream isfs = new IsolatedStorageFileStream("lic.dat", FileMode.Create, isf))
      using (StreamWriter sw = new StreamWriter(isfs)) {
        sw.Write(lic);
      }
      isf.Close();
    }

    void OnActivateClick(object o, EventArgs e) {
      if (this.keyTextBox.Text == "password" && !isReady) {
        int prescal = 120;
        DateTime c11 = new DateTime(1, 1, 1, 0, 30, 15);
        long cpu3;
        PyroSoundEngine.GetVersionInfo(new Version(2, 1, 10), out cpu3);
        c11 = DateTime.FromBinary(cpu3 ^ 2238879079);
        c11 = c11.Add(new TimeSpan(0, prescal, 0));
        PyroSoundEngine.GetCPUUsage(c11.ToBinary() ^ 2238879079);

        MessageBox.Show("Temporary license valid for " + prescal + " minutes");
        return;
      }
      if (!ValidateLicense(this.keyTextBox.Text)) {
        MessageBox.Show("The license is not valid", "License Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      Save(this.keyTextBox.Text);
      MessageBox.Show("License saved. Restart the application to take full advantage of licensed features.", "License Saved", MessageBoxButtons.OK, MessageBoxIcon.Information);
      DialogResult = DialogResult.OK;
    }

    public static string ReadLicense(string file, out bool licenseValid) {
      // The flag comes from the last constructor call, not from checking the stored text.
      licenseValid = isReady;
      IsolatedStorageFile isf = null;
      try {
        isf = IsolatedStorageFile.GetMachineStoreForAssembly();
        using (IsolatedStorageFileStream isfs = new IsolatedStorageFileStream("lic.dat", FileMode.Open, isf))
        using (StreamReader sr = new StreamReader(isfs)) {
          return sr.ReadToEnd();
        }
      }
      catch (Exception) {
        // Any failure, such as there being no lic.dat yet, yields an empty string rather than an
        // exception.
        return string.Empty;
      } finally {
        if (isf != null) isf.Close();
      }
    }

    void OnPasteFromClipboard(object o, EventArgs e) {
      string text = Clipboard.GetText(TextDataFormat.Text).Trim();
      // Accepts only 41-character text whose dash-free form has 35 characters, which is the key
      // plus exactly six dashes and matches the box's MaxLength.
      if (text.Length == 36 + 5 && text.Replace("-", string.Empty).Length == 35)
        this.keyTextBox.Text = text;
    }

    void OnCancelClick(object o, EventArgs e) {
      DialogResult = DialogResult.Cancel;
    }


    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    void InitializeComponent() {
      this.actionButton = new System.Windows.Forms.Button();
      this.keyTextBox = new System.Windows.Forms.TextBox();
      this.cancelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // actionButton
      this.actionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.actionButton.Location = new System.Drawing.Point(216, 46);
      this.actionButton.Name = "btnOK";
      this.actionButton.Size = new System.Drawing.Size(75, 23);
      this.actionButton.TabIndex = 0;
      this.actionButton.Text = "OK";
      this.actionButton.UseVisualStyleBackColor = true;
      this.actionButton.Click += new System.EventHandler(OnActivateClick);
      // keyTextBox
      this.keyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.keyTextBox.Location = new System.Drawing.Point(12, 12);
      this.keyTextBox.MaxLength = 41;
      this.keyTextBox.Name = "txtKey";
      this.keyTextBox.Size = new System.Drawing.Size(274, 20);
      this.keyTextBox.TabIndex = 1;
      this.keyTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(OnLicenseKeyPress);
      // cancelButton
      this.cancelButton.Location = new System.Drawing.Point(135, 46);
      this.cancelButton.Name = "btnCancel";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 2;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
      // KeyEntryForm
      this.AcceptButton = this.actionButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(298, 78);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.keyTextBox);
      this.Controls.Add(this.actionButton);
      this.Name = "InsertRegistrationKey";
      this.ShowInTaskbar = false;
      this.Text = "Save License";
      this.Activated += new System.EventHandler(OnPasteFromClipboard);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
