/*
 * A wizard page offering three kinds of new profile. Clicking a button stores the chosen type and
 * asks the parent form to advance. UpdateData later turns that choice into the connection settings
 * of the shared profile object. Init clears the button backgrounds and image whites after
 * construction. Each button also swaps its border to gray while hovered and restores the saved
 * color on leave.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Pritebex.ObviZo;
using DCAppUI;

namespace DCAppUI.DalriRo
{
    public partial class UserCtrlNewProfile1 : UserControl
    {
        ProfileType _selType;
        FrmNewProfile _parent;
        DCProfile _workProfile;     //profile

        /// <summary>
        /// Keeps the parent form, used by Next, and the profile that UpdateData later edits.
        /// </summary>
        public UserCtrlNewProfile1(FrmNewProfile parent, DCProfile profile)
        {
            _parent = parent;

            InitializeComponent();

            _workProfile = profile;
        }

        public void Init()
        {
            //we need this so the transparent color wont be sgreen when its on butotn mouse over
            btnNewProfileAuto.BackColor = Color.Transparent;
            btnNewProfileManual.BackColor = Color.Transparent;
            btnNewProfileAdHoc.BackColor = Color.Transparent;

            // Each image that is present is changed in place so its white pixels become clear
            // against the transparent button; a null image is skipped, and the cast assumes the
            // image is a Bitmap.
            Bitmap p = (Bitmap)btnNewProfileAuto.Image;
            if (p != null)
            {
                p.MakeTransparent(Color.White);
            }
            p = (Bitmap)btnNewProfileManual.Image;
            if (p != null)
            {
                p.MakeTransparent(Color.White);
            }
            p = (Bitmap)btnNewProfileAdHoc.Image;
            if (p != null)
            {
                p.MakeTransparent(Color.White);
            }
        }

        /// <summary>
        /// Maps the stored choice onto the profile: Auto sets autoConnect true with infrastructure,
        /// Manual sets it false with infrastructure, and Adhoc sets it false with ad hoc. Any other
        /// value leaves the profile unchanged, and the result is true in every case.
        /// </summary>
        public bool UpdateData()
        {
            ProfileType type = GetProfileType();
            if (type == ProfileType.Auto)
            {
                _workProfile.autoConnect = true;
                _workProfile.networkType = DCNetworkType.DC_Infrastructure;
            }
            else if (type == ProfileType.Manual)
            {
                _workProfile.autoConnect = false;
                _workProfile.networkType = DCNetworkType.DC_Infrastructure;
            }
            else if (type == ProfileType.Adhoc)
            {
                _workProfile.autoConnect = false;
                _workProfile.networkType = DCNetworkType.DC_AdHoc;
            }
            return true;
        }

        public bool LoadData()
        {
            return true;
        }

        public void Next()
        {
            _parent.Next();
        }

        public ProfileType GetProfileType()
        {
            return _selType;
        }

        private void SetProfileType(ProfileType type)
        {
            _selType = type;
        }

        /// <summary>
        /// The type is set before Next so that anything reading GetProfileType during the step
        /// change sees the new choice; the same order holds for the other two buttons.
        /// </summary>
        private void btnNewProfileAuto_Click(object sender, EventArgs e)
        {
            SetProfileType(ProfileType.Auto);
            Next();
        }

        private void btnNewProfileManual_Click(object sender, EventArgs e)
        {
            SetProfileType(ProfileType.Manual);
            Next();
        }

        private void btnNewProfileAdHoc_Click(object sender, EventArgs e)
        {
            SetProfileType(ProfileType.Adhoc);
            Next();
        }

        /// <summary>
        /// Holds the border color from before the hover; White is both the start value and the mark
        /// for nothing saved.
        /// </summary>
        Color btnNewProfileAuto_saved = Color.White;
        private void btnNewProfileAuto_MouseHover(object sender, EventArgs e)
        {
            btnNewProfileAuto_saved = btnNewProfileAuto.FlatAppearance.BorderColor;
            btnNewProfileAuto.FlatAppearance.BorderColor = Color.Gray;
        }

        private void btnNewProfileAuto_MouseLeave(object sender, EventArgs e)
        {
            // The restore runs only when the saved color is not equal to White, so a leave with no
            // earlier hover leaves the border as it is.
            if (btnNewProfileAuto_saved != Color.White)
            {
                btnNewProfileAuto.FlatAppearance.BorderColor = btnNewProfileAuto_saved;
            }
        }

        Color btnNewProfileManual_saved = Color.White;
        private void btnNewProfileManual_MouseHover(object sender, EventArgs e)
        {
            btnNewProfileManual_saved = btnNewProfileManual.FlatAppearance.BorderColor;
            btnNewProfileManual.FlatAppearance.BorderColor = Color.Gray;
        }

        private void btnNewProfileManual_MouseLeave(object sender, EventArgs e)
        {
            if (btnNewProfileManual_saved != Color.White)
            {
                btnNewProfileManual.FlatAppearance.BorderColor = btnNewProfileManual_saved;
            }
        }

        Color btnNewProfileAdHoc_saved = Color.White;
        private void btnNewProfileAdHoc_MouseHover(object sender, EventArgs e)
        {
            btnNewProfileAdHoc_saved = btnNewProfileAdHoc.FlatAppearance.BorderColor;
            btnNewProfileAdHoc.FlatAppearance.BorderColor = Color.Gray;
        }

        private void btnNewProfileAdHoc_MouseLeave(object sender, EventArgs e)
        {
            if (btnNewProfileAdHoc_saved != Color.White)
            {
                btnNewProfileAdHoc.FlatAppearance.BorderColor = btnNewProfileAdHoc_saved;
            }
        }




    }
}
