/*
 * Two-pixel-high user control whose designer code docks a dark one-pixel panel above a white one
 * to draw a horizontal line.
 */
using System.Windows.Forms;

namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// 横線をデザインするためのユーザーコントロール
    /// </summary>
    public partial class UCHorizontalSeparator : UserControl
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public UCHorizontalSeparator()
        {
            InitializeComponent();
        }
    }
}
