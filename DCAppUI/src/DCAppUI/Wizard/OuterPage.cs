/*
 * A WizardPage subclass that adds no content of its own; its setup only creates a component
 * container, which Dispose releases before disposing the base page.
 */
using Pritebex.ObviZo;
using GarlaDor;

namespace DCAppUI.Wizard
{
    public class OuterPage : WizardPage
    {
        private System.ComponentModel.IContainer components;

        public OuterPage()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
} // namespace DCAppUI
