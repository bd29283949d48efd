using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace JALTAVIK
{
    /// <summary>
    /// About dialog: the program's name and version, and an OK button.
    /// </summary>
    public class frAbout : Form
    {
        public frAbout()
        {
            // The version comes from this assembly's metadata, so the text follows the build and
            // is not typed in by hand.
            AssemblyName an = typeof(frAbout).Assembly.GetName();
            Text = "About";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 110);

            Label lbAbout = new Label
            {
                Text = string.Format("Nova Scotia Growth and Yield Model\nVersion {0}", an.Version),
                TextAlign = ContentAlignment.MiddleCenter,
                Location = new Point(10, 10),
                Size = new Size(340, 50)
            };
            // An x of 143 centres the 75-wide button in the 360-wide client area: (360 - 75) / 2 =
            // 142.5.
            Button btOk = new Button
            {
                Text = "OK",
                DialogResult = DialogResult.OK,
                Location = new Point(143, 70),
                Size = new Size(75, 25)
            };
            Controls.Add(lbAbout);
            Controls.Add(btOk);
            // OK is both the accept and the cancel button, so Enter and Esc both close the dialog
            // with DialogResult.OK.
            AcceptButton = btOk;
            CancelButton = btOk;
        }
    }
}
