namespace Seagull.Forms.Controls
{
    partial class NumberInputBox
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.calcEdit = new DevExpress.XtraEditors.CalcEdit();
            this.numericSpinEdit = new Seagull.Forms.Controls.BtNumericSpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.calcEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericSpinEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // calcEdit
            // 
            this.calcEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.calcEdit.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.calcEdit.Location = new System.Drawing.Point( 0, 0 );
            this.calcEdit.Name = "calcEdit";
            this.calcEdit.Properties.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)} );
            this.calcEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.calcEdit.Properties.EditValueChanged += new System.EventHandler( this.calcEdit_Properties_EditValueChanged );
            this.calcEdit.Size = new System.Drawing.Size( 94, 20 );
            this.calcEdit.TabIndex = 0;
            this.calcEdit.Visible = false;
            this.calcEdit.Spin += new DevExpress.XtraEditors.Controls.SpinEventHandler( this.calcEdit_Spin );
            // 
            // numericSpinEdit
            // 
            this.numericSpinEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericSpinEdit.EditValue = "";
            this.numericSpinEdit.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.numericSpinEdit.Location = new System.Drawing.Point( 0, 0 );
            this.numericSpinEdit.Name = "numericSpinEdit";
            this.numericSpinEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.numericSpinEdit.Properties.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Minus, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "", null, null, true)} );
            this.numericSpinEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.numericSpinEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.numericSpinEdit.Properties.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler( this.baseSpinEdit_Properties_ButtonPressed );
            this.numericSpinEdit.Properties.Spin += new DevExpress.XtraEditors.Controls.SpinEventHandler( this.baseSpinEdit_Properties_Spin );
            this.numericSpinEdit.Size = new System.Drawing.Size( 94, 20 );
            this.numericSpinEdit.TabIndex = 3;
            this.numericSpinEdit.EditValueChanged += new System.EventHandler( this.numericSpinEdit_EditValueChanged );
            // 
            // NumberInputBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.numericSpinEdit );
            this.Controls.Add( this.calcEdit );
            this.Name = "NumberInputBox";
            this.Size = new System.Drawing.Size( 94, 20 );
            this.Leave += new System.EventHandler( this.BtNumberControl_Leave );
            ((System.ComponentModel.ISupportInitialize)(this.calcEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericSpinEdit.Properties)).EndInit();
            this.ResumeLayout( false );

        }

        #endregion

        private DevExpress.XtraEditors.CalcEdit calcEdit;
        private BtNumericSpinEdit numericSpinEdit;


    }
}
