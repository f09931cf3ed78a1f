/*
 * Form whose constructor only runs InitializeComponent to build its controls.
 */
using System;
using System.Windows.Forms;

namespace GTOMP
{
    public partial class PM_Option : Form
    {
        internal PM_Option()
        {
            InitializeComponent();
        }
    }
}
