namespace Seagull.Forms.Controls
{
  partial class DataEntrySlider
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this._displayEditBox = new System.Windows.Forms.NumericUpDown();
      this._displayLabel = new System.Windows.Forms.Label();
      this._trackBar = new System.Windows.Forms.TrackBar();
      ((System.ComponentModel.ISupportInitialize)(this._displayEditBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._trackBar)).BeginInit();
      this.SuspendLayout();
      // 
      // _displayEditBox
      // 
      this._displayEditBox.Location = new System.Drawing.Point(61, 50);
      this._displayEditBox.Name = "_displayEditBox";
      this._displayEditBox.Size = new System.Drawing.Size(72, 20);
      this._displayEditBox.TabIndex = 0;
      this._displayEditBox.ValueChanged += new System.EventHandler(this._displayTextBox_ValueChanged);
      // 
      // _displayLabel
      // 
      this._displayLabel.AutoSize = false;
      this._displayLabel.Location = new System.Drawing.Point(75, 80);
      this._displayLabel.Name = "_displayLabel";
      this._displayLabel.Size = new System.Drawing.Size(37, 13);
      this._displayLabel.TabIndex = 1;
      this._displayLabel.Text = "00000";
      this._displayLabel.SizeChanged += new System.EventHandler(this._displayLabel_SizeChanged);
      // 
      // _trackBar
      // 
      this._trackBar.AutoSize = false;
      this._trackBar.Location = new System.Drawing.Point(0, 0);
      this._trackBar.Name = "_trackBar";
      this._trackBar.Size = new System.Drawing.Size(200, 30);
      this._trackBar.TabIndex = 2;
      this._trackBar.Scroll += new System.EventHandler(this._trackBar_Scroll);
      // 
      // DataEntrySlider
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this._trackBar);
      this.Controls.Add(this._displayLabel);
      this.Controls.Add(this._displayEditBox);
      this.Name = "DataEntrySlider";
      this.Size = new System.Drawing.Size(200, 100);
      this.SizeChanged += new System.EventHandler(this.DataEntrySlider_SizeChanged);
      ((System.ComponentModel.ISupportInitialize)(this._displayEditBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._trackBar)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.NumericUpDown _displayEditBox;
    private System.Windows.Forms.Label _displayLabel;
    private System.Windows.Forms.TrackBar _trackBar;
  }
}
