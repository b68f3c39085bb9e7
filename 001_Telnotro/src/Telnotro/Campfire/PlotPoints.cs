/*
 * Dialog for choosing the maximum number of points to plot, from 1440 to 10080 in one-day steps.
 * On load it selects the entry that matches the saved MaxPlotPoints setting. The caller reads
 * PlotPointsValue, which turns the chosen text back into a number. Both buttons only hide the
 * form; the DialogResult values set in the designer tell the caller which button was pressed.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Telnotro.Campfire
{
    public partial class PlotPoints : Form
    {
        #region private source
        private CampfireForm m_InstanceRef;
        #endregion


        #region public accessors

        public CampfireForm InstanceRef
        {
            get { return m_InstanceRef; }
            set { m_InstanceRef = value; }
        }

        #endregion

        #region constructor / destructor
        public PlotPoints()
        {
            InitializeComponent();
        }
        #endregion

        #region accessors

        /// <summary>
        /// Keeps the text before the first space and parses it, so "2880 (2 Days)" gives 2880. It
        /// then clamps the result to 60 through 10080. Every listed entry already falls inside that
        /// range. If nothing is selected, the text is empty and Convert.ToInt32 throws a
        /// FormatException.
        /// </summary>
        public int PlotPointsValue
        {
            get
            {
                string stringVal = NumPointsComboBox.Text;
                if (stringVal.Contains(' '))
                {
                    stringVal = stringVal.Substring(0, stringVal.IndexOf(' '));
                    stringVal = stringVal.Trim();
                }

                int intVal = Convert.ToInt32(stringVal);
                
                if (intVal < 60) intVal = 60;
                if (intVal > 10080) intVal = 10080;

                return intVal;
            }
        }
        #endregion
        
       
        #region event handlers

        /// <summary>
        /// Indicates the user wants to save his changes.
        /// </summary>
        private void OKPlotButtonClick(object sender, EventArgs e)
        {
            this.Visible = false;
        }

        /// <summary>
        /// Indicates the user wants to cancel and not save his changes.
        /// </summary>
        private void CancelButtonClick(object sender, EventArgs e)
        {
            this.Visible = false;
        }

        /// <summary>
        /// Selects the combo box entry matching the saved setting.
        /// </summary>
        private void PlotPoints_Load(object sender, EventArgs e)
        {
            // Each entry is cut at its first space and compared as a string. For example, a saved
            // value of 4320 selects "4320 (3 Days)". A saved value that matches no entry leaves
            // the box with no selection.
            int iVal = Properties.Settings.Default.MaxPlotPoints;
            string val = Convert.ToString(iVal);

            // find match in combo box
            for (int i = 0; i < NumPointsComboBox.Items.Count; i++)
            {
                string check = Convert.ToString(this.NumPointsComboBox.Items[i]);
                check = check.Substring(0, check.IndexOf(' '));
                check = check.Trim();
                if (val.Equals(check))
                {
                    NumPointsComboBox.Text = Convert.ToString(this.NumPointsComboBox.Items[i]);
                    break;
                }
            }
        }

        #endregion
    }
}
