/*
 * Computes a recommended touch-panel threshold for a fixed set of model strings. getThreshold
 * picks a per-model coefficient and glass thickness, with a horizontal distance of 0.3 for every
 * model. It passes these, with the caller's permittivity, cover thickness and gap, to calc, which
 * reduces them to an integer. A model that is not listed yields -1.
 */
using System;

namespace JaltaNex
{
    /// <summary>
    /// QUARETIA タッチパネルスレッショルド推奨計算クラス
    /// </summary>
    class ThresholdFormula
    {
        /// <summary>
        /// 型式
        /// </summary>
        public string model;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ThresholdFormula()
        {

        }

        /// <summary>
        /// 指定した型式、比誘電率、ギャップ等からスレッショルドを計算してintで返す
        /// </summary>
        /// <param name="_model"></param>
        /// <param name="RPer">カバーの比誘電率</param>
        /// <param name="thick"></param>
        /// <param name="gap"></param>
        /// <param name="_cnd"></param>
        /// <returns></returns>
        internal int getThreshold(string _model, double RPer, double thick, double gap, condition _cnd)
        {
            int th = 80;
            // The last requested model is kept in the public field, including unknown ones.
            model = _model;
            switch (model)
            {
                case "GTWV070C3A00PA":
                case "GTWV070C3A01PA":
                    th = calc(78, 0.2, 0.3, RPer, thick, gap);
                    break;

                case "GTWV050C3A00PA":
                    th = calc(98, 0.2, 0.3, RPer, thick, gap);
                    break;

                case "GTWV043C3A00PA":
                    th = calc(97, 0.2, 0.3, RPer, thick, gap);
                    break;

                case "GTWV070VHA00P":
                    th = calc(67, 0.15, 0.3, RPer, thick, gap);
                    break;

                case "GTWV050VHB00P":
                    th = calc(98, 0.2, 0.3, RPer, thick, gap);
                    break;

                // Unmatched strings, including an empty one or one that differs only in case, give
                // -1 rather than an exception.
                default:
                    th = -1;
                    break;

            }

            return th;
        }

        /// <summary>
        /// 計算式を代入して計算
        /// </summary>
        /// <param name="k">係数</param>
        /// <param name="tcmp">強化ガラスの厚み</param>
        /// <param name="_horizon">表面から送受信電極が有る面の距離</param>
        /// <param name="RPer"></param>
        /// <param name="thick"></param>
        /// <param name="gap"></param>
        /// <returns></returns>
        private int calc(int k, double tcmp, double _horizon, double RPer, double thick, double gap)
        {
            // The cover thickness is divided by its relative permittivity, so a cover with higher
            // permittivity counts as thinner: 3 mm at 7.5 adds 0.4. A permittivity of zero with a
            // nonzero thickness makes z infinite and the result 0.
            double z = (tcmp + gap + (thick / RPer));
            double x = Math.Sqrt(_horizon * _horizon + z * z);
            // The cast truncates toward zero. For GTWV070C3A00PA with permittivity 7.5, thickness
            // 3 and gap 0.5: z = 0.2 + 0.5 + 0.4 = 1.1, x = sqrt(0.09 + 1.21) ≈ 1.140, and 78 /
            // 1.140 ≈ 68.4, which returns 68.
            return (int)(k / x);
        }

        /// <summary>
        /// カバー情報
        /// </summary>
        public enum condition
        {
            /// <summary>乾燥</summary>
            dry = 0,

            /// <summary>湿潤(上下)</summary>
            wet1 = 1,

            /// <summary>湿潤(波型)</summary>
            wet2 = 2,

            /// <summary>湿潤(飛沫)</summary>
            wet3 = 3
        }
    }
}
