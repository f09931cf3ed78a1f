/*
 * Windows Forms dialog that recomputes the recommended threshold whenever an input changes. Every
 * condition radio button, input text box and the Calc button leads into updateTh. updateTh reads
 * the selected condition, parses the permittivity, thickness and gap text, and calls the shared
 * ThresholdFormula. It writes the integer into textBoxThreshold. Choosing a cover material only
 * rewrites the permittivity text, and that box's TextChanged handler then recalculates.
 */
using System;
using System.Windows.Forms;


namespace JaltaNex
{
    /// <summary>
    /// スレッショルド計算クラス
    /// 型式、比誘電率、カバー厚、ギャップで計算
    /// </summary>
    public partial class thresholdRecommend : Form
    {
        ThresholdFormula tf = new ThresholdFormula();

        public thresholdRecommend()
        {
            InitializeComponent();

        }
        /// <summary>
        /// スレッショルド更新メソッド
        /// </summary>
        private void updateTh()
        {
            ThresholdFormula.condition _cnd = ThresholdFormula.condition.dry;

            // The condition stays dry when none of the three buttons is checked.
            if (radioButtonDry.Checked)
                _cnd = ThresholdFormula.condition.dry;
            else if (radioButtonWet1.Checked)
                _cnd = ThresholdFormula.condition.wet1;
            else if (radioButtonWet2.Checked)
                _cnd = ThresholdFormula.condition.wet2;

            try
            {
                // double.Parse uses the current culture. Text that does not parse, such as an
                // empty box while typing, throws and is caught below, so the previous threshold
                // stays on screen. An unknown model shows -1.
                textBoxThreshold.Text = tf.getThreshold(comboBoxModel.Text, double.Parse(textBoxRPerm.Text),  double.Parse(textBoxThick.Text), double.Parse(textBoxGap.Text), _cnd).ToString();
            }
            catch
            {
                //例外
            }
        }

        //ラジオボタン押下時に数値入力
        private void radioButtonGlass_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonGlass.Checked == true)
                textBoxRPerm.Text = "7.5";
        }
        private void radioButtonAcrylic_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonAcrylic.Checked == true)
                textBoxRPerm.Text = "3";
        }

        //ラジオボタン押下時に計算
        private void radioButtonDry_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires for the button losing its check, so this test limits
            // recalculation to the newly checked one.
            if (radioButtonDry.Checked == true)
            { updateTh(); }
        }

        private void radioButtonWet1_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonWet1.Checked == true)
            { updateTh(); }
        }

        private void radioButtonWet2_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonWet2.Checked == true)
            { updateTh(); }
        }
        //テキスト更新時に計算
        private void textBoxRPerm_TextChanged(object sender, EventArgs e)
        {
            updateTh();
        }

        private void textBoxThick_TextChanged(object sender, EventArgs e)
        {
            updateTh();
        }

        private void textBoxGap_TextChanged(object sender, EventArgs e)
        {
            updateTh();
        }

        private void buttonCalc_Click(object sender, EventArgs e)
        {
            //ボタン押下でも計算
            updateTh();
        }

        //Form起動時に初期化
        private void thresholdRecommend_Load(object sender, EventArgs e)
        {
            // Checking Dry computes with the designer defaults. Checking Glass then sets the
            // permittivity to 7.5, and its TextChanged handler computes again.
            radioButtonDry.Checked = true;
            radioButtonGlass.Checked = true;
        }
    }
}
