namespace Seagull.BtSystem.Wizard.LogDb
{
    partial class UCHorizontalSeparator
    {
        /// <summary> 
        /// 必要なデザイナ变数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージリソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コードエディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pnlBottom = new System.Windows.Forms.Panel();
            this.m_pnlTop = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_pnlBottom
            // 
            this.m_pnlBottom.BackColor = System.Drawing.Color.White;
            this.m_pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pnlBottom.Location = new System.Drawing.Point(0, 1);
            this.m_pnlBottom.Name = "m_pnlBottom";
            this.m_pnlBottom.Size = new System.Drawing.Size(285, 1);
            this.m_pnlBottom.TabIndex = 0;
            // 
            // m_pnlTop
            // 
            this.m_pnlTop.BackColor = System.Drawing.SystemColors.ControlDark;
            this.m_pnlTop.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pnlTop.Location = new System.Drawing.Point(0, 0);
            this.m_pnlTop.Name = "m_pnlTop";
            this.m_pnlTop.Size = new System.Drawing.Size(285, 1);
            this.m_pnlTop.TabIndex = 1;
            // 
            // UCHorizontalSeparator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_pnlTop);
            this.Controls.Add(this.m_pnlBottom);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UCHorizontalLine";
            this.Size = new System.Drawing.Size(285, 2);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel m_pnlBottom;
        private System.Windows.Forms.Panel m_pnlTop;
    }
}
