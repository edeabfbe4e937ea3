/*
 * Holds the dialog's shared state: static key-checking numbers and key blocks used by every
 * validation, plus the controls built in InitializeComponent.
 */
namespace FWSim.UI
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public partial class KeyEntryForm : Form
    {
        private static bool isReady;
        private static char[] keyAlphabet;
        internal static BigInteger Modulus;
        internal static BigInteger PublicExponent;
        internal static BigInteger GeneratorA;
        internal static BigInteger GeneratorB;
        /// <summary>
        /// Indexed by a key's 3-character id; a null slot or an out-of-range id rejects that key.
        /// </summary>
        internal static byte[][] KeyBlocks;
        private IContainer components;
        private Button actionButton;
        private TextBox keyTextBox;
        private Button cancelButton;
    }
}
