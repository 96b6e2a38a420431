using System.Windows.Forms;

namespace DCAppUI.Wizard
{
    /// <summary>
    /// One page of a wizard. It fills the page area of the wizard form, which shows one page at a
    /// time.
    /// </summary>
    public class WizardPage : UserControl
    {
        public WizardPage()
        {
            this.Dock = DockStyle.Fill;
        }
    }
}
