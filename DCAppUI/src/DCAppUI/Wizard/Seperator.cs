/*
 * A user control that never takes focus and paints a two-pixel etched line, dark above light,
 * along its top or bottom edge as Edge selects. Changing a colour or the edge, or resizing the
 * control, repaints it straight away.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DCAppUI.Wizard
{
    /// <summary>
    /// Represents a seperator line which can be used to seperate sections in the user interface
    /// </summary>
    public class Seperator : UserControl
    {
        /// <summary>
        /// OnPaint draws only for Top or Bottom. Any other value leaves the control blank.
        /// </summary>
        private EtchEdge _edge;


        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Constructor. Initilizes the component.
        /// </summary>
        public Seperator()
        {
            InitializeComponent();

            // Do not allow us to get focus at all
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// The colours default to system control shades. Both properties are private, so only this
        /// class can change them.
        /// </summary>
        private Color _darkColor = SystemColors.ControlDark;
        [Category("Appearance")]
        private Color DarkColor
        {
            get
            {
                return _darkColor;
            }
            set
            {
                _darkColor = value;
                // Refresh repaints at once instead of waiting for the next paint cycle.
                Refresh();
            }
        }

        private Color _lightColor = SystemColors.ControlLightLight;
        [Category("Appearance")]
        private Color LightColor
        {
            get
            {
                return _lightColor;
            }
            set
            {
                _lightColor = value;
                Refresh();
            }
        }
        [Category("Appearance")]
        public EtchEdge Edge
        {
            get
            {
                return _edge;
            }
            set
            {
                _edge = value;
                Refresh();

            }
        }

        /// <summary>
        /// Top draws dark at y=0 and light at y=1. Bottom with Height 10 draws dark at y=8 and
        /// light at y=9. Both lines span the full width. The pens and brushes are disposed after
        /// drawing.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Brush lightBrush = new SolidBrush(_lightColor);
            Brush darkBrush = new SolidBrush(_darkColor);

            Pen lightPen = new Pen(lightBrush, 1);
            Pen darkPen = new Pen(darkBrush, 1);

            if (Edge == EtchEdge.Top)
            {
                e.Graphics.DrawLine(darkPen, 0, 0, Width, 0);
                e.Graphics.DrawLine(lightPen, 0, 1, Width, 1);
            }
            else if (Edge == EtchEdge.Bottom)
            {
                e.Graphics.DrawLine(darkPen, 0, Height - 2, Width, Height - 2);
                e.Graphics.DrawLine(lightPen, 0, Height - 1, Width, Height - 1);
            }
            lightPen.Dispose();
            darkPen.Dispose();
            lightBrush.Dispose();
            darkBrush.Dispose();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Repaints because the lines depend on Width, and the bottom line also on Height.
            this.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
  }
}
