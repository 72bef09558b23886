namespace Seagull.Editors.RichText
{
    partial class RichTextEditorForm
    {
        private void InitializeComponentPart2()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RichTextEditorForm));
            // 
            // ribbonGroupClipboard_cutItem
            // 
            this.ribbonGroupClipboard_cutItem.Name = "ribbonGroupClipboard_cutItem";
            resources.ApplyResources(this.ribbonGroupClipboard_cutItem, "ribbonGroupClipboard_cutItem");
            // 
            // ribbonGroupClipboard_copyItem
            // 
            this.ribbonGroupClipboard_copyItem.Glyph = global::Seagull.Editors.RichText.Properties.Resources.Copy;
            this.ribbonGroupClipboard_copyItem.Id = 17;
            this.ribbonGroupClipboard_copyItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupClipboard_copyItem.LargeGlyph")));
            this.ribbonGroupClipboard_copyItem.Name = "ribbonGroupClipboard_copyItem";
            // 
            // ribbonGroupClipboard_pasteItem
            // 
            this.ribbonGroupClipboard_pasteItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.ribbonGroupClipboard_pasteItem.DropDownControl = this.popupMenuPaste;
            this.ribbonGroupClipboard_pasteItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupClipboard_pasteItem.Glyph")));
            this.ribbonGroupClipboard_pasteItem.Id = 19;
            this.ribbonGroupClipboard_pasteItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupClipboard_pasteItem.LargeGlyph")));
            this.ribbonGroupClipboard_pasteItem.Name = "ribbonGroupClipboard_pasteItem";
            // 
            // popupMenuPaste
            // 
            this.popupMenuPaste.ItemLinks.Add(this.pasteMenuItem_Paste);
            this.popupMenuPaste.ItemLinks.Add(this.pasteMenuItem_PasteUnformatted);
            this.popupMenuPaste.Name = "popupMenuPaste";
            this.popupMenuPaste.Ribbon = this.ribbonControl;
            // 
            // pasteMenuItem_Paste
            // 
            resources.ApplyResources(this.pasteMenuItem_Paste, "pasteMenuItem_Paste");
            this.pasteMenuItem_Paste.Glyph = global::Seagull.Editors.RichText.Properties.Resources.Paste;
            this.pasteMenuItem_Paste.Id = 100;
            this.pasteMenuItem_Paste.Name = "pasteMenuItem_Paste";
            this.pasteMenuItem_Paste.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.PasteMenuItem_Paste_ItemPress);
            // 
            // pasteMenuItem_PasteUnformatted
            // 
            resources.ApplyResources(this.pasteMenuItem_PasteUnformatted, "pasteMenuItem_PasteUnformatted");
            this.pasteMenuItem_PasteUnformatted.Glyph = global::Seagull.Editors.RichText.Properties.Resources.Paste;
            this.pasteMenuItem_PasteUnformatted.Id = 99;
            this.pasteMenuItem_PasteUnformatted.Name = "pasteMenuItem_PasteUnformatted";
            this.pasteMenuItem_PasteUnformatted.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.PasteMenuItem_PasteUnformatted_ItemPress);
            // 
            // ribbonGroupParagraph_toggleParagraphAlignmentLeftItem
            // 
            this.ribbonGroupParagraph_toggleParagraphAlignmentLeftItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleParagraphAlignmentLeftItem.Glyph")));
            this.ribbonGroupParagraph_toggleParagraphAlignmentLeftItem.Id = 19;
            this.ribbonGroupParagraph_toggleParagraphAlignmentLeftItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleParagraphAlignmentLeftItem.LargeGlyph")));
            this.ribbonGroupParagraph_toggleParagraphAlignmentLeftItem.Name = "ribbonGroupParagraph_toggleParagraphAlignmentLeftItem";
            // 
            // ribbonGroupParagraph_toggleParagraphAlignmentCenterItem
            // 
            this.ribbonGroupParagraph_toggleParagraphAlignmentCenterItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleParagraphAlignmentCenterItem.Glyph")));
            this.ribbonGroupParagraph_toggleParagraphAlignmentCenterItem.Id = 20;
            this.ribbonGroupParagraph_toggleParagraphAlignmentCenterItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleParagraphAlignmentCenterItem.LargeGlyph")));
            this.ribbonGroupParagraph_toggleParagraphAlignmentCenterItem.Name = "ribbonGroupParagraph_toggleParagraphAlignmentCenterItem";
            // 
            // ribbonGroupParagraph_toggleParagraphAlignmentRightItem
            // 
            this.ribbonGroupParagraph_toggleParagraphAlignmentRightItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleParagraphAlignmentRightItem.Glyph")));
            this.ribbonGroupParagraph_toggleParagraphAlignmentRightItem.Id = 21;
            this.ribbonGroupParagraph_toggleParagraphAlignmentRightItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleParagraphAlignmentRightItem.LargeGlyph")));
            this.ribbonGroupParagraph_toggleParagraphAlignmentRightItem.Name = "ribbonGroupParagraph_toggleParagraphAlignmentRightItem";
            // 
            // ribbonGroupParagraph_toggleParagraphAlignmentJustifyItem
            // 
            this.ribbonGroupParagraph_toggleParagraphAlignmentJustifyItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleParagraphAlignmentJustifyItem.Glyph")));
            this.ribbonGroupParagraph_toggleParagraphAlignmentJustifyItem.Id = 22;
            this.ribbonGroupParagraph_toggleParagraphAlignmentJustifyItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleParagraphAlignmentJustifyItem.LargeGlyph")));
            this.ribbonGroupParagraph_toggleParagraphAlignmentJustifyItem.Name = "ribbonGroupParagraph_toggleParagraphAlignmentJustifyItem";
            // 
            // ribbonGroupParagraph_toggleNumberingListItem
            // 
            this.ribbonGroupParagraph_toggleNumberingListItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleNumberingListItem.Glyph")));
            this.ribbonGroupParagraph_toggleNumberingListItem.Id = 23;
            this.ribbonGroupParagraph_toggleNumberingListItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleNumberingListItem.LargeGlyph")));
            this.ribbonGroupParagraph_toggleNumberingListItem.Name = "ribbonGroupParagraph_toggleNumberingListItem";
            // 
            // ribbonGroupParagraph_toggleBulletedListItem
            // 
            this.ribbonGroupParagraph_toggleBulletedListItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleBulletedListItem.Glyph")));
            this.ribbonGroupParagraph_toggleBulletedListItem.Id = 24;
            this.ribbonGroupParagraph_toggleBulletedListItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleBulletedListItem.LargeGlyph")));
            this.ribbonGroupParagraph_toggleBulletedListItem.Name = "ribbonGroupParagraph_toggleBulletedListItem";
            // 
            // ribbonGroupParagraph_toggleMultiLevelListItem
            // 
            this.ribbonGroupParagraph_toggleMultiLevelListItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleMultiLevelListItem.Glyph")));
            this.ribbonGroupParagraph_toggleMultiLevelListItem.Id = 25;
            this.ribbonGroupParagraph_toggleMultiLevelListItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleMultiLevelListItem.LargeGlyph")));
            this.ribbonGroupParagraph_toggleMultiLevelListItem.Name = "ribbonGroupParagraph_toggleMultiLevelListItem";
            // 
            // ribbonGroupParagraph_decreaseIndentItem
            // 
            this.ribbonGroupParagraph_decreaseIndentItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_decreaseIndentItem.Glyph")));
            this.ribbonGroupParagraph_decreaseIndentItem.Id = 26;
            this.ribbonGroupParagraph_decreaseIndentItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_decreaseIndentItem.LargeGlyph")));
            this.ribbonGroupParagraph_decreaseIndentItem.Name = "ribbonGroupParagraph_decreaseIndentItem";
            // 
            // ribbonGroupParagraph_increaseIndentItem
            // 
            this.ribbonGroupParagraph_increaseIndentItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_increaseIndentItem.Glyph")));
            this.ribbonGroupParagraph_increaseIndentItem.Id = 27;
            this.ribbonGroupParagraph_increaseIndentItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_increaseIndentItem.LargeGlyph")));
            this.ribbonGroupParagraph_increaseIndentItem.Name = "ribbonGroupParagraph_increaseIndentItem";
            // 
            // ribbonGroupParagraph_toggleShowWhitespaceItem
            // 
            this.ribbonGroupParagraph_toggleShowWhitespaceItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleShowWhitespaceItem.Glyph")));
            this.ribbonGroupParagraph_toggleShowWhitespaceItem.Id = 28;
            this.ribbonGroupParagraph_toggleShowWhitespaceItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupParagraph_toggleShowWhitespaceItem.LargeGlyph")));
            this.ribbonGroupParagraph_toggleShowWhitespaceItem.Name = "ribbonGroupParagraph_toggleShowWhitespaceItem";
            // 
            // showParagraphFormItem1
            // 
            this.showParagraphFormItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("showParagraphFormItem1.Glyph")));
            this.showParagraphFormItem1.Id = 29;
            this.showParagraphFormItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("showParagraphFormItem1.LargeGlyph")));
            this.showParagraphFormItem1.Name = "showParagraphFormItem1";
            // 
            // ribbonGroupParagraph_BulletsBar
            // 
            this.ribbonGroupParagraph_BulletsBar.Id = 30;
            this.ribbonGroupParagraph_BulletsBar.ItemLinks.Add(this.ribbonGroupParagraph_toggleBulletedListItem);
            this.ribbonGroupParagraph_BulletsBar.ItemLinks.Add(this.ribbonGroupParagraph_toggleNumberingListItem);
            this.ribbonGroupParagraph_BulletsBar.ItemLinks.Add(this.ribbonGroupParagraph_toggleMultiLevelListItem);
            this.ribbonGroupParagraph_BulletsBar.Name = "ribbonGroupParagraph_BulletsBar";
            // 
            // ribbonGroupParagraph_IndentsBar
            // 
            this.ribbonGroupParagraph_IndentsBar.Id = 31;
            this.ribbonGroupParagraph_IndentsBar.ItemLinks.Add(this.ribbonGroupParagraph_decreaseIndentItem);
            this.ribbonGroupParagraph_IndentsBar.ItemLinks.Add(this.ribbonGroupParagraph_increaseIndentItem);
            this.ribbonGroupParagraph_IndentsBar.Name = "ribbonGroupParagraph_IndentsBar";
            // 
            // ribbonGroupParagraph_AlignmentBar
            // 
            this.ribbonGroupParagraph_AlignmentBar.Id = 32;
            this.ribbonGroupParagraph_AlignmentBar.ItemLinks.Add(this.ribbonGroupParagraph_toggleParagraphAlignmentLeftItem);
            this.ribbonGroupParagraph_AlignmentBar.ItemLinks.Add(this.ribbonGroupParagraph_toggleParagraphAlignmentCenterItem);
            this.ribbonGroupParagraph_AlignmentBar.ItemLinks.Add(this.ribbonGroupParagraph_toggleParagraphAlignmentRightItem);
            this.ribbonGroupParagraph_AlignmentBar.ItemLinks.Add(this.ribbonGroupParagraph_toggleParagraphAlignmentJustifyItem);
            this.ribbonGroupParagraph_AlignmentBar.Name = "ribbonGroupParagraph_AlignmentBar";
            // 
            // ribbonGroupEditing_findItem
            // 
            this.ribbonGroupEditing_findItem.Glyph = global::Seagull.Editors.RichText.Properties.Resources.Find;
            this.ribbonGroupEditing_findItem.Id = 35;
            this.ribbonGroupEditing_findItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupEditing_findItem.LargeGlyph")));
            this.ribbonGroupEditing_findItem.Name = "ribbonGroupEditing_findItem";
            // 
            // ribbonGroupEditing_replaceItem
            // 
            this.ribbonGroupEditing_replaceItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupEditing_replaceItem.Glyph")));
            this.ribbonGroupEditing_replaceItem.Id = 36;
            this.ribbonGroupEditing_replaceItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupEditing_replaceItem.LargeGlyph")));
            this.ribbonGroupEditing_replaceItem.Name = "ribbonGroupEditing_replaceItem";
            // 
            // ribbonGroupEditing_fileClearItem
            // 
            resources.ApplyResources(this.ribbonGroupEditing_fileClearItem, "ribbonGroupEditing_fileClearItem");
            this.ribbonGroupEditing_fileClearItem.Glyph = global::Seagull.Editors.RichText.Properties.Resources.ClearAll;
            this.ribbonGroupEditing_fileClearItem.Id = 33;
            this.ribbonGroupEditing_fileClearItem.LargeGlyph = global::Seagull.Editors.RichText.Properties.Resources.Clear;
            this.ribbonGroupEditing_fileClearItem.Name = "ribbonGroupEditing_fileClearItem";
            this.ribbonGroupEditing_fileClearItem.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            // 
            // ribbonGroupEditing_undoItem
            // 
            this.ribbonGroupEditing_undoItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupEditing_undoItem.Glyph")));
            this.ribbonGroupEditing_undoItem.Id = 40;
            this.ribbonGroupEditing_undoItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupEditing_undoItem.LargeGlyph")));
            this.ribbonGroupEditing_undoItem.Name = "ribbonGroupEditing_undoItem";
            this.ribbonGroupEditing_undoItem.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            resources.ApplyResources(this.ribbonGroupEditing_undoItem, "ribbonGroupEditing_undoItem");
            // 
            // ribbonGroupEditing_redoItem
            // 
            this.ribbonGroupEditing_redoItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupEditing_redoItem.Glyph")));
            this.ribbonGroupEditing_redoItem.Id = 41;
            this.ribbonGroupEditing_redoItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupEditing_redoItem.LargeGlyph")));
            this.ribbonGroupEditing_redoItem.Name = "ribbonGroupEditing_redoItem";
            this.ribbonGroupEditing_redoItem.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            resources.ApplyResources(this.ribbonGroupEditing_redoItem, "ribbonGroupEditing_redoItem");
            // 
            // ribbonGroupEditing_changeCaseBar
            // 
            resources.ApplyResources(this.ribbonGroupEditing_changeCaseBar, "ribbonGroupEditing_changeCaseBar");
            this.ribbonGroupEditing_changeCaseBar.Glyph = global::Seagull.Editors.RichText.Properties.Resources.ChangeCase;
            this.ribbonGroupEditing_changeCaseBar.Id = 70;
            this.ribbonGroupEditing_changeCaseBar.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupEditing_changeCaseBar.LargeGlyph")));
            this.ribbonGroupEditing_changeCaseBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.caseMenuItem_Lower),
            new DevExpress.XtraBars.LinkPersistInfo(this.caseMenuItem_Upper),
            new DevExpress.XtraBars.LinkPersistInfo(this.caseMenuItem_Toggle)});
            this.ribbonGroupEditing_changeCaseBar.Name = "ribbonGroupEditing_changeCaseBar";
            this.ribbonGroupEditing_changeCaseBar.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            // 
            // caseMenuItem_Lower
            // 
            resources.ApplyResources(this.caseMenuItem_Lower, "caseMenuItem_Lower");
            this.caseMenuItem_Lower.Id = 71;
            this.caseMenuItem_Lower.Name = "caseMenuItem_Lower";
            this.caseMenuItem_Lower.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCase_Lower_ItemPress);
            // 
            // caseMenuItem_Upper
            // 
            resources.ApplyResources(this.caseMenuItem_Upper, "caseMenuItem_Upper");
            this.caseMenuItem_Upper.Id = 72;
            this.caseMenuItem_Upper.Name = "caseMenuItem_Upper";
            this.caseMenuItem_Upper.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCase_Upper_ItemPress);
            // 
            // caseMenuItem_Toggle
            // 
            resources.ApplyResources(this.caseMenuItem_Toggle, "caseMenuItem_Toggle");
            this.caseMenuItem_Toggle.Id = 73;
            this.caseMenuItem_Toggle.Name = "caseMenuItem_Toggle";
            this.caseMenuItem_Toggle.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCase_Toggle_ItemPress);
            // 
            // zoomMenuItem_50
            // 
            resources.ApplyResources(this.zoomMenuItem_50, "zoomMenuItem_50");
            this.zoomMenuItem_50.Id = 47;
            this.zoomMenuItem_50.Name = "zoomMenuItem_50";
            this.zoomMenuItem_50.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemZoom_50_ItemPress);
            // 
            // ribbonGroupDimensions_Columns
            // 
            this.ribbonGroupDimensions_Columns.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            resources.ApplyResources(this.ribbonGroupDimensions_Columns, "ribbonGroupDimensions_Columns");
            this.ribbonGroupDimensions_Columns.Edit = this.repositoryItemSpinEdit1;
            this.ribbonGroupDimensions_Columns.EditValue = 1;
            this.ribbonGroupDimensions_Columns.Enabled = false;
            this.ribbonGroupDimensions_Columns.Id = 49;
            this.ribbonGroupDimensions_Columns.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Immediate;
            this.ribbonGroupDimensions_Columns.Name = "ribbonGroupDimensions_Columns";
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
            this.repositoryItemSpinEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit1.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.repositoryItemSpinEdit1.IsFloatValue = false;
            this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // ribbonGroupDimensions_Width
            // 
            this.ribbonGroupDimensions_Width.Edit = this.repositoryItemSpinEdit_Width;
            resources.ApplyResources(this.ribbonGroupDimensions_Width, "ribbonGroupDimensions_Width");
            this.ribbonGroupDimensions_Width.Id = 51;
            this.ribbonGroupDimensions_Width.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Immediate;
            this.ribbonGroupDimensions_Width.Name = "ribbonGroupDimensions_Width";
            // 
            // repositoryItemSpinEdit_Width
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_Width, "repositoryItemSpinEdit_Width");
            this.repositoryItemSpinEdit_Width.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit_Width.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
            this.repositoryItemSpinEdit_Width.DisplayFormat.FormatString = "{0:F3} in";
            this.repositoryItemSpinEdit_Width.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit_Width.EditFormat.FormatString = "{0:F3} in";
            this.repositoryItemSpinEdit_Width.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit_Width.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.repositoryItemSpinEdit_Width.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.repositoryItemSpinEdit_Width.MaxValue = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_Width.Name = "repositoryItemSpinEdit_Width";
            // 
            // ribbonGroupDimensions_Height
            // 
            this.ribbonGroupDimensions_Height.Edit = this.repositoryItemSpinEdit_Height;
            resources.ApplyResources(this.ribbonGroupDimensions_Height, "ribbonGroupDimensions_Height");
            this.ribbonGroupDimensions_Height.Enabled = false;
            this.ribbonGroupDimensions_Height.Id = 52;
            this.ribbonGroupDimensions_Height.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Immediate;
            this.ribbonGroupDimensions_Height.Name = "ribbonGroupDimensions_Height";
            // 
            // repositoryItemSpinEdit_Height
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_Height, "repositoryItemSpinEdit_Height");
            this.repositoryItemSpinEdit_Height.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit_Height.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
            this.repositoryItemSpinEdit_Height.DisplayFormat.FormatString = "{0:F3} in";
            this.repositoryItemSpinEdit_Height.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit_Height.EditFormat.FormatString = "{0:F3} in";
            this.repositoryItemSpinEdit_Height.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit_Height.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.repositoryItemSpinEdit_Height.Increment = new decimal(new int[] {
            10,
            0,
            0,
            131072});
            this.repositoryItemSpinEdit_Height.MaxValue = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_Height.Name = "repositoryItemSpinEdit_Height";
            // 
            // ribbonGroupDimensions_ColumnSpacing
            // 
            this.ribbonGroupDimensions_ColumnSpacing.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.ribbonGroupDimensions_ColumnSpacing.Edit = this.repositoryItemSpinEdit_ColumnSpacing;
            resources.ApplyResources(this.ribbonGroupDimensions_ColumnSpacing, "ribbonGroupDimensions_ColumnSpacing");
            this.ribbonGroupDimensions_ColumnSpacing.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            65536});
            this.ribbonGroupDimensions_ColumnSpacing.Enabled = false;
            this.ribbonGroupDimensions_ColumnSpacing.Id = 53;
            this.ribbonGroupDimensions_ColumnSpacing.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Immediate;
            this.ribbonGroupDimensions_ColumnSpacing.Name = "ribbonGroupDimensions_ColumnSpacing";
            // 
            // repositoryItemSpinEdit_ColumnSpacing
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_ColumnSpacing, "repositoryItemSpinEdit_ColumnSpacing");
            this.repositoryItemSpinEdit_ColumnSpacing.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit_ColumnSpacing.DisplayFormat.FormatString = "{0:F3} in";
            this.repositoryItemSpinEdit_ColumnSpacing.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit_ColumnSpacing.EditFormat.FormatString = "{0:F3} in";
            this.repositoryItemSpinEdit_ColumnSpacing.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit_ColumnSpacing.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.repositoryItemSpinEdit_ColumnSpacing.Increment = new decimal(new int[] {
            10,
            0,
            0,
            131072});
            this.repositoryItemSpinEdit_ColumnSpacing.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_ColumnSpacing.Name = "repositoryItemSpinEdit_ColumnSpacing";
            // 
            // ribbonGroupFile_Import
            // 
            resources.ApplyResources(this.ribbonGroupFile_Import, "ribbonGroupFile_Import");
            this.ribbonGroupFile_Import.Glyph = global::Seagull.Editors.RichText.Properties.Resources.fileImport_Glyph;
            this.ribbonGroupFile_Import.Id = 55;
            this.ribbonGroupFile_Import.LargeGlyph = global::Seagull.Editors.RichText.Properties.Resources.fileImport_LargeGlyph;
            this.ribbonGroupFile_Import.Name = "ribbonGroupFile_Import";
            this.ribbonGroupFile_Import.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)
            | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            this.ribbonGroupFile_Import.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.CommonGroupItem_Import_ItemPress);
            // 
            // ribbonGroupFile_Export
            // 
            resources.ApplyResources(this.ribbonGroupFile_Export, "ribbonGroupFile_Export");
            this.ribbonGroupFile_Export.Glyph = global::Seagull.Editors.RichText.Properties.Resources.fileExport_Glyph;
            this.ribbonGroupFile_Export.Id = 56;
            this.ribbonGroupFile_Export.LargeGlyph = global::Seagull.Editors.RichText.Properties.Resources.fileExport_LargeGlyph;
            this.ribbonGroupFile_Export.Name = "ribbonGroupFile_Export";
            this.ribbonGroupFile_Export.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)
            | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            this.ribbonGroupFile_Export.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.CommonGroupItem_Export_ItemPress);
            // 
            // ribbonGroupSpecialCharacters_InsertSymbol
            // 
            resources.ApplyResources(this.ribbonGroupSpecialCharacters_InsertSymbol, "ribbonGroupSpecialCharacters_InsertSymbol");
            this.ribbonGroupSpecialCharacters_InsertSymbol.Glyph = global::Seagull.Editors.RichText.Properties.Resources.insertSymbolItem1_Glyph;
            this.ribbonGroupSpecialCharacters_InsertSymbol.Id = 57;
            this.ribbonGroupSpecialCharacters_InsertSymbol.LargeGlyph = global::Seagull.Editors.RichText.Properties.Resources.insertSymbolItem1_LargeGlyph;
            this.ribbonGroupSpecialCharacters_InsertSymbol.Name = "ribbonGroupSpecialCharacters_InsertSymbol";
            this.ribbonGroupSpecialCharacters_InsertSymbol.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)
            | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            this.ribbonGroupSpecialCharacters_InsertSymbol.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ribbonGroupSpecialCharacters_InsertSymbol_ItemClick);
            // 
            // zoomMenuItem_75
            // 
            resources.ApplyResources(this.zoomMenuItem_75, "zoomMenuItem_75");
            this.zoomMenuItem_75.Id = 59;
            this.zoomMenuItem_75.Name = "zoomMenuItem_75";
            this.zoomMenuItem_75.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemZoom_75_ItemPress);
            // 
            // zoomMenuItem_100
            // 
            resources.ApplyResources(this.zoomMenuItem_100, "zoomMenuItem_100");
            this.zoomMenuItem_100.Glyph = global::Seagull.Editors.RichText.Properties.Resources.MenuRadioChecked;
            this.zoomMenuItem_100.Id = 60;
            this.zoomMenuItem_100.Name = "zoomMenuItem_100";
            this.zoomMenuItem_100.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemZoom_100_ItemPress);
            // 
            // zoomMenuItem_150
            // 
            resources.ApplyResources(this.zoomMenuItem_150, "zoomMenuItem_150");
            this.zoomMenuItem_150.Id = 61;
            this.zoomMenuItem_150.Name = "zoomMenuItem_150";
            this.zoomMenuItem_150.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemZoom_150_ItemPress);
            // 
            // zoomMenuItem_200
            // 
            resources.ApplyResources(this.zoomMenuItem_200, "zoomMenuItem_200");
            this.zoomMenuItem_200.Id = 62;
            this.zoomMenuItem_200.Name = "zoomMenuItem_200";
            this.zoomMenuItem_200.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemZoom_200_ItemPress);
            // 
            // zoomMenuItem_25
            // 
            resources.ApplyResources(this.zoomMenuItem_25, "zoomMenuItem_25");
            this.zoomMenuItem_25.Id = 66;
            this.zoomMenuItem_25.Name = "zoomMenuItem_25";
            this.zoomMenuItem_25.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemZoom_25_ItemPress);
            // 
            // zoomMenuItem_400
            // 
            resources.ApplyResources(this.zoomMenuItem_400, "zoomMenuItem_400");
            this.zoomMenuItem_400.Id = 67;
            this.zoomMenuItem_400.Name = "zoomMenuItem_400";
            this.zoomMenuItem_400.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemZoom_400_ItemPress);
            // 
            // zoomMenuItem_800
            // 
            resources.ApplyResources(this.zoomMenuItem_800, "zoomMenuItem_800");
            this.zoomMenuItem_800.Id = 68;
            this.zoomMenuItem_800.Name = "zoomMenuItem_800";
            this.zoomMenuItem_800.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemZoom_800_ItemPress);
            // 
            // zoomMenuItem_In
            // 
            resources.ApplyResources(this.zoomMenuItem_In, "zoomMenuItem_In");
            this.zoomMenuItem_In.Glyph = global::Seagull.Editors.RichText.Properties.Resources.ZoomIn;
            this.zoomMenuItem_In.Id = 71;
            this.zoomMenuItem_In.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("zoomMenuItem_In.LargeGlyph")));
            this.zoomMenuItem_In.Name = "zoomMenuItem_In";
            this.zoomMenuItem_In.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.zoomMenuItem_In.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemZoom_In_ItemPress);
            // 
            // zoomMenuItem_Out
            // 
            resources.ApplyResources(this.zoomMenuItem_Out, "zoomMenuItem_Out");
            this.zoomMenuItem_Out.Glyph = global::Seagull.Editors.RichText.Properties.Resources.ZoomOut;
            this.zoomMenuItem_Out.Id = 72;
            this.zoomMenuItem_Out.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("zoomMenuItem_Out.LargeGlyph")));
            this.zoomMenuItem_Out.Name = "zoomMenuItem_Out";
            this.zoomMenuItem_Out.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.zoomMenuItem_Out.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemZoom_Out_ItemPress);
            // 
            // ribbonGroupParagraph_ParagraphBar
            // 
            this.ribbonGroupParagraph_ParagraphBar.Id = 73;
            this.ribbonGroupParagraph_ParagraphBar.ItemLinks.Add(this.ribbonGroupParagraph_toggleShowWhitespaceItem);
            this.ribbonGroupParagraph_ParagraphBar.Name = "ribbonGroupParagraph_ParagraphBar";
            // 
            // ribbonGroupFont_ClearBar
            // 
            this.ribbonGroupFont_ClearBar.Id = 74;
            this.ribbonGroupFont_ClearBar.ItemLinks.Add(this.ribbonGroupFont_clearFormattingItem);
            this.ribbonGroupFont_ClearBar.Name = "ribbonGroupFont_ClearBar";
            // 
            // ribbonGroupParagraph_Spacing
            // 
            this.ribbonGroupParagraph_Spacing.Glyph = global::Seagull.Editors.RichText.Properties.Resources.ParagraphSpacing;
            this.ribbonGroupParagraph_Spacing.Id = 84;
            this.ribbonGroupParagraph_Spacing.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.spacingMenuItem_Single),
            new DevExpress.XtraBars.LinkPersistInfo(this.spacingMenuItem_115),
            new DevExpress.XtraBars.LinkPersistInfo(this.spacingMenuItem_Sesquialteral),
            new DevExpress.XtraBars.LinkPersistInfo(this.spacingMenuItem_Double),
            new DevExpress.XtraBars.LinkPersistInfo(this.spacingMenuItem_250),
            new DevExpress.XtraBars.LinkPersistInfo(this.spacingMenuItem_300)});
            this.ribbonGroupParagraph_Spacing.Name = "ribbonGroupParagraph_Spacing";
            resources.ApplyResources(this.ribbonGroupParagraph_Spacing, "ribbonGroupParagraph_Spacing");
            this.ribbonGroupParagraph_Spacing.Popup += new System.EventHandler(this.ParagraghGroupItem_Spacing_Popup);
            // 
            // spacingMenuItem_Single
            // 
            this.spacingMenuItem_Single.Command = null;
            resources.ApplyResources(this.spacingMenuItem_Single, "spacingMenuItem_Single");
            this.spacingMenuItem_Single.Id = 85;
            this.spacingMenuItem_Single.Name = "spacingMenuItem_Single";
            this.spacingMenuItem_Single.RichEditControl = null;
            this.spacingMenuItem_Single.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemSpacing_Single_ItemPress);
            // 
            // spacingMenuItem_115
            // 
            resources.ApplyResources(this.spacingMenuItem_115, "spacingMenuItem_115");
            this.spacingMenuItem_115.Id = 95;
            this.spacingMenuItem_115.Name = "spacingMenuItem_115";
            this.spacingMenuItem_115.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemSpacing_115_ItemPress);
            // 
            // spacingMenuItem_Sesquialteral
            // 
            this.spacingMenuItem_Sesquialteral.Command = null;
            resources.ApplyResources(this.spacingMenuItem_Sesquialteral, "spacingMenuItem_Sesquialteral");
            this.spacingMenuItem_Sesquialteral.Id = 86;
            this.spacingMenuItem_Sesquialteral.Name = "spacingMenuItem_Sesquialteral";
            this.spacingMenuItem_Sesquialteral.RichEditControl = null;
            this.spacingMenuItem_Sesquialteral.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemSpacing_Sesquialteral_ItemPress);
            // 
            // spacingMenuItem_Double
            // 
            this.spacingMenuItem_Double.Command = null;
            resources.ApplyResources(this.spacingMenuItem_Double, "spacingMenuItem_Double");
            this.spacingMenuItem_Double.Id = 87;
            this.spacingMenuItem_Double.Name = "spacingMenuItem_Double";
            this.spacingMenuItem_Double.RichEditControl = null;
            this.spacingMenuItem_Double.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemSpacing_Double_ItemPress);
            // 
            // spacingMenuItem_250
            // 
            resources.ApplyResources(this.spacingMenuItem_250, "spacingMenuItem_250");
            this.spacingMenuItem_250.Id = 96;
            this.spacingMenuItem_250.Name = "spacingMenuItem_250";
            this.spacingMenuItem_250.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemSpacing_250_ItemPress);
            // 
            // spacingMenuItem_300
            // 
            resources.ApplyResources(this.spacingMenuItem_300, "spacingMenuItem_300");
            this.spacingMenuItem_300.Id = 97;
            this.spacingMenuItem_300.Name = "spacingMenuItem_300";
            this.spacingMenuItem_300.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemSpacing_300_ItemPress);
            // 
            // ribbonGroupParagraph_SpacingBar
            // 
            this.ribbonGroupParagraph_SpacingBar.Id = 88;
            this.ribbonGroupParagraph_SpacingBar.ItemLinks.Add(this.ribbonGroupParagraph_Spacing);
            this.ribbonGroupParagraph_SpacingBar.ItemLinks.Add(this.changeParagraphBackColorItem);
            this.ribbonGroupParagraph_SpacingBar.Name = "ribbonGroupParagraph_SpacingBar";
            // 
            // changeParagraphBackColorItem
            // 
            this.changeParagraphBackColorItem.Id = 269;
            this.changeParagraphBackColorItem.Name = "changeParagraphBackColorItem";
            // 
            // ribbonGroupClipboard_FormatPainter
            // 
            resources.ApplyResources(this.ribbonGroupClipboard_FormatPainter, "ribbonGroupClipboard_FormatPainter");
            this.ribbonGroupClipboard_FormatPainter.Glyph = global::Seagull.Editors.RichText.Properties.Resources.FormatPainter;
            this.ribbonGroupClipboard_FormatPainter.Id = 89;
            this.ribbonGroupClipboard_FormatPainter.Name = "ribbonGroupClipboard_FormatPainter";
            this.ribbonGroupClipboard_FormatPainter.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            this.ribbonGroupClipboard_FormatPainter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ribbonGroupClipboard_FormatPainter_ItemClick);
            this.ribbonGroupClipboard_FormatPainter.ItemDoubleClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ribbonGroupClipboard_FormatPainter_ItemDoubleClick);
            // 
            // ribbonGroupSpecialCharacters_ColumnBreak
            // 
            resources.ApplyResources(this.ribbonGroupSpecialCharacters_ColumnBreak, "ribbonGroupSpecialCharacters_ColumnBreak");
            this.ribbonGroupSpecialCharacters_ColumnBreak.Enabled = false;
            this.ribbonGroupSpecialCharacters_ColumnBreak.Glyph = global::Seagull.Editors.RichText.Properties.Resources.columnBreak_Glyph;
            this.ribbonGroupSpecialCharacters_ColumnBreak.Id = 90;
            this.ribbonGroupSpecialCharacters_ColumnBreak.LargeGlyph = global::Seagull.Editors.RichText.Properties.Resources.columnBreak_LargeGlyph;
            this.ribbonGroupSpecialCharacters_ColumnBreak.Name = "ribbonGroupSpecialCharacters_ColumnBreak";
            this.ribbonGroupSpecialCharacters_ColumnBreak.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)
            | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            this.ribbonGroupSpecialCharacters_ColumnBreak.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.ColumnsGroupItem_ColumnBreak_ItemPress);
            // 
            // ribbonGroupPictures_EmbeddedPicture
            // 
            this.ribbonGroupPictures_EmbeddedPicture.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.ribbonGroupPictures_EmbeddedPicture, "ribbonGroupPictures_EmbeddedPicture");
            this.ribbonGroupPictures_EmbeddedPicture.DropDownControl = this.popupMenuEmbeddedPictures;
            this.ribbonGroupPictures_EmbeddedPicture.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupPictures_EmbeddedPicture.Glyph")));
            this.ribbonGroupPictures_EmbeddedPicture.Id = 91;
            this.ribbonGroupPictures_EmbeddedPicture.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupPictures_EmbeddedPicture.LargeGlyph")));
            this.ribbonGroupPictures_EmbeddedPicture.Name = "ribbonGroupPictures_EmbeddedPicture";
            this.ribbonGroupPictures_EmbeddedPicture.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)
            | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            this.ribbonGroupPictures_EmbeddedPicture.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.embeddedPictureMenuItem_File_ItemClick);
            // 
            // popupMenuEmbeddedPictures
            // 
            this.popupMenuEmbeddedPictures.ItemLinks.Add(this.embeddedPictureMenuItem_File);
            this.popupMenuEmbeddedPictures.ItemLinks.Add(this.embeddedPictureMenuItem_Scanner);
            this.popupMenuEmbeddedPictures.Name = "popupMenuEmbeddedPictures";
            this.popupMenuEmbeddedPictures.Ribbon = this.ribbonControl;
            // 
            // embeddedPictureMenuItem_File
            // 
            resources.ApplyResources(this.embeddedPictureMenuItem_File, "embeddedPictureMenuItem_File");
            this.embeddedPictureMenuItem_File.Id = 92;
            this.embeddedPictureMenuItem_File.Name = "embeddedPictureMenuItem_File";
            this.embeddedPictureMenuItem_File.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.embeddedPictureMenuItem_File_ItemClick);
            // 
            // embeddedPictureMenuItem_Scanner
            // 
            resources.ApplyResources(this.embeddedPictureMenuItem_Scanner, "embeddedPictureMenuItem_Scanner");
            this.embeddedPictureMenuItem_Scanner.Id = 93;
            this.embeddedPictureMenuItem_Scanner.Name = "embeddedPictureMenuItem_Scanner";
            this.embeddedPictureMenuItem_Scanner.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.embeddedPictureMenuItem_Scanner_ItemClick);
            // 
            // ribbonGroupMergedFields_insertNamedSubString
            // 
            this.ribbonGroupMergedFields_insertNamedSubString.ActAsDropDown = true;
            this.ribbonGroupMergedFields_insertNamedSubString.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.ribbonGroupMergedFields_insertNamedSubString, "ribbonGroupMergedFields_insertNamedSubString");
            this.ribbonGroupMergedFields_insertNamedSubString.DropDownControl = this.popupMenuNumberedSubstrings;
            this.ribbonGroupMergedFields_insertNamedSubString.Enabled = false;
            this.ribbonGroupMergedFields_insertNamedSubString.Glyph = global::Seagull.Editors.RichText.Properties.Resources.InsertNamedDataSource_Glyph;
            this.ribbonGroupMergedFields_insertNamedSubString.Id = 107;
            this.ribbonGroupMergedFields_insertNamedSubString.LargeGlyph = global::Seagull.Editors.RichText.Properties.Resources.InsertNamedDataSource_LargeGlyph;
            this.ribbonGroupMergedFields_insertNamedSubString.Name = "ribbonGroupMergedFields_insertNamedSubString";
            // 
            // popupMenuNumberedSubstrings
            // 
            this.popupMenuNumberedSubstrings.Name = "popupMenuNumberedSubstrings";
            this.popupMenuNumberedSubstrings.Ribbon = this.ribbonControl;
            // 
            // ribbonTextItem_Record
            // 
            resources.ApplyResources(this.ribbonTextItem_Record, "ribbonTextItem_Record");
            this.ribbonTextItem_Record.Id = 119;
            this.ribbonTextItem_Record.Name = "ribbonTextItem_Record";
            this.ribbonTextItem_Record.TextAlignment = System.Drawing.StringAlignment.Near;
            this.ribbonTextItem_Record.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // ribbonButtonItem_First
            // 
            this.ribbonButtonItem_First.Glyph = global::Seagull.Editors.RichText.Properties.Resources.Record_First;
            this.ribbonButtonItem_First.Id = 120;
            this.ribbonButtonItem_First.Name = "ribbonButtonItem_First";
            resources.ApplyResources(this.ribbonButtonItem_First, "ribbonButtonItem_First");
            this.ribbonButtonItem_First.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.ribbonButtonItem_First.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ribbonButtonItem_First_ItemClick);
            // 
            // ribbonButtonItem_Previous
            //
            this.ribbonButtonItem_Previous.Glyph = global::Seagull.Editors.RichText.Properties.Resources.Record_Previous;
            this.ribbonButtonItem_Previous.Id = 121;
            this.ribbonButtonItem_Previous.Name = "ribbonButtonItem_Previous";
            resources.ApplyResources(this.ribbonButtonItem_Previous, "ribbonButtonItem_Previous");
            this.ribbonButtonItem_Previous.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.ribbonButtonItem_Previous.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ribbonButtonItem_Previous_ItemClick);
            // 
            // ribbonEditItem_Record
            // 
            this.ribbonEditItem_Record.Edit = this.repositoryItemTextEdit2;
            this.ribbonEditItem_Record.Id = 122;
            this.ribbonEditItem_Record.Name = "ribbonEditItem_Record";
            resources.ApplyResources(this.ribbonEditItem_Record, "ribbonEditItem_Record");
            this.ribbonEditItem_Record.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // ribbonButtonItem_Next
            //
            this.ribbonButtonItem_Next.Glyph = global::Seagull.Editors.RichText.Properties.Resources.Record_Next;
            this.ribbonButtonItem_Next.Id = 123;
            this.ribbonButtonItem_Next.Name = "ribbonButtonItem_Next";
            resources.ApplyResources(this.ribbonButtonItem_Next, "ribbonButtonItem_Next");
            this.ribbonButtonItem_Next.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.ribbonButtonItem_Next.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ribbonButtonItem_Next_ItemClick);
            // 
            // ribbonButtonItem_Last
            //
            this.ribbonButtonItem_Last.Glyph = global::Seagull.Editors.RichText.Properties.Resources.Record_Last;
            this.ribbonButtonItem_Last.Id = 124;
            this.ribbonButtonItem_Last.Name = "ribbonButtonItem_Last";
            resources.ApplyResources(this.ribbonButtonItem_Last, "ribbonButtonItem_Last");
            this.ribbonButtonItem_Last.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.ribbonButtonItem_Last.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ribbonButtonItem_Last_ItemClick);
            // 
            // ribbonButtonItem_Zoom
            // 
            this.ribbonButtonItem_Zoom.ActAsDropDown = true;
            this.ribbonButtonItem_Zoom.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ribbonButtonItem_Zoom.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.ribbonButtonItem_Zoom, "ribbonButtonItem_Zoom");
            this.ribbonButtonItem_Zoom.DropDownControl = this.popupMenuZoom;
            this.ribbonButtonItem_Zoom.Glyph = global::Seagull.Editors.RichText.Properties.Resources.ZoomIn;
            this.ribbonButtonItem_Zoom.Id = 126;
            this.ribbonButtonItem_Zoom.Name = "ribbonButtonItem_Zoom";
            this.ribbonButtonItem_Zoom.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            // 
            // popupMenuZoom
            // 
            this.popupMenuZoom.ItemLinks.Add(this.zoomMenuItem_In);
            this.popupMenuZoom.ItemLinks.Add(this.zoomMenuItem_Out);
            this.popupMenuZoom.ItemLinks.Add(this.zoomMenuItem_25, true);
            this.popupMenuZoom.ItemLinks.Add(this.zoomMenuItem_50);
            this.popupMenuZoom.ItemLinks.Add(this.zoomMenuItem_75);
            this.popupMenuZoom.ItemLinks.Add(this.zoomMenuItem_100);
            this.popupMenuZoom.ItemLinks.Add(this.zoomMenuItem_150);
            this.popupMenuZoom.ItemLinks.Add(this.zoomMenuItem_200);
            this.popupMenuZoom.ItemLinks.Add(this.zoomMenuItem_400);
            this.popupMenuZoom.ItemLinks.Add(this.zoomMenuItem_800);
            this.popupMenuZoom.Name = "popupMenuZoom";
            this.popupMenuZoom.Ribbon = this.ribbonControl;
            this.popupMenuZoom.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenuZoom_BeforePopup);
            // 
            // ribbonGroupView_FieldCodesItem
            // 
            this.ribbonGroupView_FieldCodesItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.ribbonGroupView_FieldCodesItem, "ribbonGroupView_FieldCodesItem");
            this.ribbonGroupView_FieldCodesItem.Enabled = false;
            this.ribbonGroupView_FieldCodesItem.Glyph = global::Seagull.Editors.RichText.Properties.Resources.FieldCodes_Glyph;
            this.ribbonGroupView_FieldCodesItem.Id = 130;
            this.ribbonGroupView_FieldCodesItem.LargeGlyph = global::Seagull.Editors.RichText.Properties.Resources.FieldCodes_LargeGlyph;
            this.ribbonGroupView_FieldCodesItem.Name = "ribbonGroupView_FieldCodesItem";
            this.ribbonGroupView_FieldCodesItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
        }
    }
}
