namespace Seagull.Editors.RichText {
    partial class RichTextEditorForm {
		private void InitializeComponentPart3() {
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RichTextEditorForm));
		    DevExpress.XtraRichEdit.Model.BorderInfo borderInfo31 = new DevExpress.XtraRichEdit.Model.BorderInfo();
            this.ribbonGroupView_FieldCodesItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ribbonGroupView_FieldCodesItem_ItemClick);
            // 
            // ribbonGroupView_FieldNamesItem
            // 
            this.ribbonGroupView_FieldNamesItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.ribbonGroupView_FieldNamesItem, "ribbonGroupView_FieldNamesItem");
            this.ribbonGroupView_FieldNamesItem.Enabled = false;
            this.ribbonGroupView_FieldNamesItem.Glyph = global::Seagull.Editors.RichText.Properties.Resources.FieldNames_Glyph;
            this.ribbonGroupView_FieldNamesItem.Id = 131;
            this.ribbonGroupView_FieldNamesItem.LargeGlyph = global::Seagull.Editors.RichText.Properties.Resources.FieldNames_LargeGlyph;
            this.ribbonGroupView_FieldNamesItem.Name = "ribbonGroupView_FieldNamesItem";
            this.ribbonGroupView_FieldNamesItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ribbonGroupView_FieldNamesItem_ItemClick);
            // 
            // ribbonGroupView_MergedDataItem
            // 
            this.ribbonGroupView_MergedDataItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.ribbonGroupView_MergedDataItem, "ribbonGroupView_MergedDataItem");
            this.ribbonGroupView_MergedDataItem.Down = true;
            this.ribbonGroupView_MergedDataItem.Enabled = false;
            this.ribbonGroupView_MergedDataItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupView_MergedDataItem.Glyph")));
            this.ribbonGroupView_MergedDataItem.Id = 132;
            this.ribbonGroupView_MergedDataItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupView_MergedDataItem.LargeGlyph")));
            this.ribbonGroupView_MergedDataItem.Name = "ribbonGroupView_MergedDataItem";
            this.ribbonGroupView_MergedDataItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ribbonGroupView_MergedDataItem_ItemClick);
            // 
            // ribbonGroupMergedFields_insertDatabaseField
            // 
            this.ribbonGroupMergedFields_insertDatabaseField.ActAsDropDown = true;
            this.ribbonGroupMergedFields_insertDatabaseField.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.ribbonGroupMergedFields_insertDatabaseField, "ribbonGroupMergedFields_insertDatabaseField");
            this.ribbonGroupMergedFields_insertDatabaseField.DropDownControl = this.popupMenuDatabaseFields;
            this.ribbonGroupMergedFields_insertDatabaseField.Enabled = false;
            this.ribbonGroupMergedFields_insertDatabaseField.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupMergedFields_insertDatabaseField.Glyph")));
            this.ribbonGroupMergedFields_insertDatabaseField.Id = 137;
            this.ribbonGroupMergedFields_insertDatabaseField.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupMergedFields_insertDatabaseField.LargeGlyph")));
            this.ribbonGroupMergedFields_insertDatabaseField.Name = "ribbonGroupMergedFields_insertDatabaseField";
            // 
            // popupMenuDatabaseFields
            // 
            this.popupMenuDatabaseFields.Name = "popupMenuDatabaseFields";
            this.popupMenuDatabaseFields.Ribbon = this.ribbonControl;
            // 
            // quickAccessMenuItem_Undo
            // 
            resources.ApplyResources(this.quickAccessMenuItem_Undo, "quickAccessMenuItem_Undo");
            this.quickAccessMenuItem_Undo.Id = 148;
            this.quickAccessMenuItem_Undo.Name = "quickAccessMenuItem_Undo";
            this.quickAccessMenuItem_Undo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.quickAccessMenuItem_Undo_ItemClick);
            // 
            // quickAccessMenuItem_Redo
            // 
            resources.ApplyResources(this.quickAccessMenuItem_Redo, "quickAccessMenuItem_Redo");
            this.quickAccessMenuItem_Redo.Id = 149;
            this.quickAccessMenuItem_Redo.Name = "quickAccessMenuItem_Redo";
            this.quickAccessMenuItem_Redo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.quickAccessMenuItem_Redo_ItemClick);
            // 
            // quickAccessMenuItem_Clear
            // 
            resources.ApplyResources(this.quickAccessMenuItem_Clear, "quickAccessMenuItem_Clear");
            this.quickAccessMenuItem_Clear.Id = 150;
            this.quickAccessMenuItem_Clear.Name = "quickAccessMenuItem_Clear";
            this.quickAccessMenuItem_Clear.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.quickAccessMenuItem_Clear_ItemClick);
            // 
            // quickAccessMenuItem_Import
            // 
            resources.ApplyResources(this.quickAccessMenuItem_Import, "quickAccessMenuItem_Import");
            this.quickAccessMenuItem_Import.Id = 151;
            this.quickAccessMenuItem_Import.Name = "quickAccessMenuItem_Import";
            this.quickAccessMenuItem_Import.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.quickAccessMenuItem_Import_ItemClick);
            // 
            // quickAccessMenuItem_SaveAndExit
            // 
            resources.ApplyResources(this.quickAccessMenuItem_SaveAndExit, "quickAccessMenuItem_SaveAndExit");
            this.quickAccessMenuItem_SaveAndExit.Id = 153;
            this.quickAccessMenuItem_SaveAndExit.Name = "quickAccessMenuItem_SaveAndExit";
            this.quickAccessMenuItem_SaveAndExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.quickAccessMenuItem_SaveAndExit_ItemClick);
            // 
            // quickAccessMenuItem_Export
            // 
            resources.ApplyResources(this.quickAccessMenuItem_Export, "quickAccessMenuItem_Export");
            this.quickAccessMenuItem_Export.Id = 154;
            this.quickAccessMenuItem_Export.Name = "quickAccessMenuItem_Export";
            this.quickAccessMenuItem_Export.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.quickAccessMenuItem_Export_ItemClick);
            // 
            // quickAccessMenuItem_ExitWithoutSaving
            // 
            resources.ApplyResources(this.quickAccessMenuItem_ExitWithoutSaving, "quickAccessMenuItem_ExitWithoutSaving");
            this.quickAccessMenuItem_ExitWithoutSaving.Id = 155;
            this.quickAccessMenuItem_ExitWithoutSaving.Name = "quickAccessMenuItem_ExitWithoutSaving";
            this.quickAccessMenuItem_ExitWithoutSaving.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.quickAccessMenuItem_ExitWithoutSaving_ItemClick);
            // 
            // quickAccessMenuItem_ShowBelowRibbon
            // 
            resources.ApplyResources(this.quickAccessMenuItem_ShowBelowRibbon, "quickAccessMenuItem_ShowBelowRibbon");
            this.quickAccessMenuItem_ShowBelowRibbon.Id = 157;
            this.quickAccessMenuItem_ShowBelowRibbon.Name = "quickAccessMenuItem_ShowBelowRibbon";
            this.quickAccessMenuItem_ShowBelowRibbon.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.quickAccessMenuItem_ShowBelowRibbon_ItemClick);
            // 
            // quickAccessMenuItem_MinimizeRibbon
            // 
            resources.ApplyResources(this.quickAccessMenuItem_MinimizeRibbon, "quickAccessMenuItem_MinimizeRibbon");
            this.quickAccessMenuItem_MinimizeRibbon.Id = 158;
            this.quickAccessMenuItem_MinimizeRibbon.Name = "quickAccessMenuItem_MinimizeRibbon";
            this.quickAccessMenuItem_MinimizeRibbon.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.quickAccessMenuItem_MinimizeRibbon_CheckedChanged);
            // 
            // ribbonGroupView_Zoom100
            // 
            this.ribbonGroupView_Zoom100.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.ribbonGroupView_Zoom100, "ribbonGroupView_Zoom100");
            this.ribbonGroupView_Zoom100.Glyph = global::Seagull.Editors.RichText.Properties.Resources.ZoomIn;
            this.ribbonGroupView_Zoom100.Id = 161;
            this.ribbonGroupView_Zoom100.Name = "ribbonGroupView_Zoom100";
            this.ribbonGroupView_Zoom100.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ribbonGroupView_Zoom100_ItemClick);
            // 
            // ribbonGroupView_Zoom200
            // 
            this.ribbonGroupView_Zoom200.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.ribbonGroupView_Zoom200, "ribbonGroupView_Zoom200");
            this.ribbonGroupView_Zoom200.Glyph = global::Seagull.Editors.RichText.Properties.Resources.ZoomIn;
            this.ribbonGroupView_Zoom200.Id = 162;
            this.ribbonGroupView_Zoom200.Name = "ribbonGroupView_Zoom200";
            this.ribbonGroupView_Zoom200.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ribbonGroupView_Zoom200_ItemClick);
            // 
            // ribbonGroupView_Zoom400
            // 
            this.ribbonGroupView_Zoom400.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.ribbonGroupView_Zoom400, "ribbonGroupView_Zoom400");
            this.ribbonGroupView_Zoom400.Glyph = global::Seagull.Editors.RichText.Properties.Resources.ZoomIn;
            this.ribbonGroupView_Zoom400.Id = 163;
            this.ribbonGroupView_Zoom400.Name = "ribbonGroupView_Zoom400";
            this.ribbonGroupView_Zoom400.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ribbonGroupView_Zoom400_ItemClick);
            // 
            // ribbonGroupSizeandScaling_SizeandScalingOptions
            // 
            this.ribbonGroupSizeandScaling_SizeandScalingOptions.Edit = this.repositoryItemImageComboBox_SizeAndScaleOptions;
            this.ribbonGroupSizeandScaling_SizeandScalingOptions.Id = 166;
            this.ribbonGroupSizeandScaling_SizeandScalingOptions.Name = "ribbonGroupSizeandScaling_SizeandScalingOptions";
            resources.ApplyResources(this.ribbonGroupSizeandScaling_SizeandScalingOptions, "ribbonGroupSizeandScaling_SizeandScalingOptions");
            this.ribbonGroupSizeandScaling_SizeandScalingOptions.EditValueChanged += new System.EventHandler(this.ribbonGroupSizeandScaling_SizeandScalingOptions_EditValueChanged);
            // 
            // repositoryItemImageComboBox_SizeAndScaleOptions
            // 
            resources.ApplyResources(this.repositoryItemImageComboBox_SizeAndScaleOptions, "repositoryItemImageComboBox_SizeAndScaleOptions");
            this.repositoryItemImageComboBox_SizeAndScaleOptions.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboBox_SizeAndScaleOptions.Buttons"))))}
    );
            this.repositoryItemImageComboBox_SizeAndScaleOptions.Name = "repositoryItemImageComboBox_SizeAndScaleOptions";
            // 
            // barStaticPlaceholder
            // 
            this.barStaticPlaceholder.AutoSize = (DevExpress.XtraBars.BarStaticItemSize)(DevExpress.XtraBars.BarStaticItemSize.Spring);
            this.barStaticPlaceholder.Id = 167;
            this.barStaticPlaceholder.Name = "barStaticPlaceholder";
            this.barStaticPlaceholder.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // ribbonGroupTables_Table
            // 
            this.ribbonGroupTables_Table.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupTables_Table.Glyph")));
            this.ribbonGroupTables_Table.Id = 169;
            this.ribbonGroupTables_Table.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupTables_Table.LargeGlyph")));
            this.ribbonGroupTables_Table.Name = "ribbonGroupTables_Table";
            resources.ApplyResources(this.ribbonGroupTables_Table, "ribbonGroupTables_Table");
            // 
            // changeTableCellsShadingItem1
            //
            this.changeTableCellsShadingItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("changeTableCellsShadingItem1.Glyph")));
            this.changeTableCellsShadingItem1.Id = 177;
            this.changeTableCellsShadingItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("changeTableCellsShadingItem1.LargeGlyph")));
            this.changeTableCellsShadingItem1.Name = "changeTableCellsShadingItem1";
            // 
            // changeTableBordersItem1
            // 
            resources.ApplyResources(this.changeTableBordersItem1, "changeTableBordersItem1");
            this.changeTableBordersItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("changeTableBordersItem1.Glyph")));
            this.changeTableBordersItem1.Id = 178;
            this.changeTableBordersItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("changeTableBordersItem1.LargeGlyph")));
            this.changeTableBordersItem1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.toggleTableCellsBottomBorderItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.toggleTableCellsTopBorderItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.toggleTableCellsLeftBorderItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.toggleTableCellsRightBorderItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.resetTableCellsAllBordersItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.toggleTableCellsAllBordersItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.toggleTableCellsOutsideBorderItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.toggleTableCellsInsideBorderItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.toggleTableCellsInsideHorizontalBorderItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.toggleTableCellsInsideVerticalBorderItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.toggleShowTableGridLinesItem1)});
            this.changeTableBordersItem1.Name = "changeTableBordersItem1";
            // 
            // toggleTableCellsBottomBorderItem1
            // 
            this.toggleTableCellsBottomBorderItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsBottomBorderItem1.Glyph")));
            this.toggleTableCellsBottomBorderItem1.Id = 179;
            this.toggleTableCellsBottomBorderItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsBottomBorderItem1.LargeGlyph")));
            this.toggleTableCellsBottomBorderItem1.Name = "toggleTableCellsBottomBorderItem1";
            this.toggleTableCellsBottomBorderItem1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            this.toggleTableCellsBottomBorderItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.toggleTableCellsBottomBorderItem1_ItemClick);
            // 
            // toggleTableCellsTopBorderItem1
            // 
            this.toggleTableCellsTopBorderItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsTopBorderItem1.Glyph")));
            this.toggleTableCellsTopBorderItem1.Id = 180;
            this.toggleTableCellsTopBorderItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsTopBorderItem1.LargeGlyph")));
            this.toggleTableCellsTopBorderItem1.Name = "toggleTableCellsTopBorderItem1";
            this.toggleTableCellsTopBorderItem1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            this.toggleTableCellsTopBorderItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.toggleTableCellsTopBorderItem1_ItemClick);
            // 
            // toggleTableCellsLeftBorderItem1
            // 
            this.toggleTableCellsLeftBorderItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsLeftBorderItem1.Glyph")));
            this.toggleTableCellsLeftBorderItem1.Id = 181;
            this.toggleTableCellsLeftBorderItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsLeftBorderItem1.LargeGlyph")));
            this.toggleTableCellsLeftBorderItem1.Name = "toggleTableCellsLeftBorderItem1";
            this.toggleTableCellsLeftBorderItem1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            this.toggleTableCellsLeftBorderItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.toggleTableCellsLeftBorderItem1_ItemClick);
            // 
            // toggleTableCellsRightBorderItem1
            // 
            this.toggleTableCellsRightBorderItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsRightBorderItem1.Glyph")));
            this.toggleTableCellsRightBorderItem1.Id = 182;
            this.toggleTableCellsRightBorderItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsRightBorderItem1.LargeGlyph")));
            this.toggleTableCellsRightBorderItem1.Name = "toggleTableCellsRightBorderItem1";
            this.toggleTableCellsRightBorderItem1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            this.toggleTableCellsRightBorderItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.toggleTableCellsRightBorderItem1_ItemClick);
            // 
            // resetTableCellsAllBordersItem1
            // 
            this.resetTableCellsAllBordersItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("resetTableCellsAllBordersItem1.Glyph")));
            this.resetTableCellsAllBordersItem1.Id = 183;
            this.resetTableCellsAllBordersItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("resetTableCellsAllBordersItem1.LargeGlyph")));
            this.resetTableCellsAllBordersItem1.Name = "resetTableCellsAllBordersItem1";
            this.resetTableCellsAllBordersItem1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            this.resetTableCellsAllBordersItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.resetTableCellsAllBordersItem1_ItemClick);
            // 
            // toggleTableCellsAllBordersItem1
            // 
            this.toggleTableCellsAllBordersItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsAllBordersItem1.Glyph")));
            this.toggleTableCellsAllBordersItem1.Id = 184;
            this.toggleTableCellsAllBordersItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsAllBordersItem1.LargeGlyph")));
            this.toggleTableCellsAllBordersItem1.Name = "toggleTableCellsAllBordersItem1";
            this.toggleTableCellsAllBordersItem1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            this.toggleTableCellsAllBordersItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.toggleTableCellsAllBordersItem1_ItemClick);
            // 
            // toggleTableCellsOutsideBorderItem1
            // 
            this.toggleTableCellsOutsideBorderItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsOutsideBorderItem1.Glyph")));
            this.toggleTableCellsOutsideBorderItem1.Id = 185;
            this.toggleTableCellsOutsideBorderItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsOutsideBorderItem1.LargeGlyph")));
            this.toggleTableCellsOutsideBorderItem1.Name = "toggleTableCellsOutsideBorderItem1";
            this.toggleTableCellsOutsideBorderItem1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            this.toggleTableCellsOutsideBorderItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.toggleTableCellsOutsideBorderItem1_ItemClick);
            // 
            // toggleTableCellsInsideBorderItem1
            // 
            this.toggleTableCellsInsideBorderItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsInsideBorderItem1.Glyph")));
            this.toggleTableCellsInsideBorderItem1.Id = 186;
            this.toggleTableCellsInsideBorderItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsInsideBorderItem1.LargeGlyph")));
            this.toggleTableCellsInsideBorderItem1.Name = "toggleTableCellsInsideBorderItem1";
            this.toggleTableCellsInsideBorderItem1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            this.toggleTableCellsInsideBorderItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.toggleTableCellsInsideBorderItem1_ItemClick);
            // 
            // toggleTableCellsInsideHorizontalBorderItem1
            // 
            this.toggleTableCellsInsideHorizontalBorderItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsInsideHorizontalBorderItem1.Glyph")));
            this.toggleTableCellsInsideHorizontalBorderItem1.Id = 187;
            this.toggleTableCellsInsideHorizontalBorderItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsInsideHorizontalBorderItem1.LargeGlyph")));
            this.toggleTableCellsInsideHorizontalBorderItem1.Name = "toggleTableCellsInsideHorizontalBorderItem1";
            this.toggleTableCellsInsideHorizontalBorderItem1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            this.toggleTableCellsInsideHorizontalBorderItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.toggleTableCellsInsideHorizontalBorderItem1_ItemClick);
            // 
            // toggleTableCellsInsideVerticalBorderItem1
            // 
            this.toggleTableCellsInsideVerticalBorderItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsInsideVerticalBorderItem1.Glyph")));
            this.toggleTableCellsInsideVerticalBorderItem1.Id = 188;
            this.toggleTableCellsInsideVerticalBorderItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsInsideVerticalBorderItem1.LargeGlyph")));
            this.toggleTableCellsInsideVerticalBorderItem1.Name = "toggleTableCellsInsideVerticalBorderItem1";
            this.toggleTableCellsInsideVerticalBorderItem1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            this.toggleTableCellsInsideVerticalBorderItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.toggleTableCellsInsideVerticalBorderItem1_ItemClick);
            // 
            // toggleShowTableGridLinesItem1
            // 
            this.toggleShowTableGridLinesItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleShowTableGridLinesItem1.Glyph")));
            this.toggleShowTableGridLinesItem1.Id = 189;
            this.toggleShowTableGridLinesItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleShowTableGridLinesItem1.LargeGlyph")));
            this.toggleShowTableGridLinesItem1.Name = "toggleShowTableGridLinesItem1";
            this.toggleShowTableGridLinesItem1.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            // 
            // changeTableBorderLineStyleItem1
            // 
            resources.ApplyResources(this.changeTableBorderLineStyleItem1, "changeTableBorderLineStyleItem1");
            this.changeTableBorderLineStyleItem1.Edit = this.repositoryItemBorderLineStyle1;
            borderInfo31.Color = System.Drawing.Color.Black;
            borderInfo31.Frame = false;
            borderInfo31.Offset = 0;
            borderInfo31.Shadow = false;
            borderInfo31.Style = DevExpress.XtraRichEdit.Model.BorderLineStyle.Single;
            borderInfo31.Width = 10;
            this.changeTableBorderLineStyleItem1.EditValue = borderInfo31;
            this.changeTableBorderLineStyleItem1.Id = 190;
            this.changeTableBorderLineStyleItem1.ItemAppearance.Disabled.Options.UseBorderColor = true;
            this.changeTableBorderLineStyleItem1.Name = "changeTableBorderLineStyleItem1";
            // 
            // repositoryItemBorderLineStyle1
            // 
            resources.ApplyResources(this.repositoryItemBorderLineStyle1, "repositoryItemBorderLineStyle1");
            this.repositoryItemBorderLineStyle1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.repositoryItemBorderLineStyle1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemBorderLineStyle1.Buttons"))))}
    );
            this.repositoryItemBorderLineStyle1.Control = this.richEditControl;
            this.repositoryItemBorderLineStyle1.Name = "repositoryItemBorderLineStyle1";
            // 
            // changeTableBorderLineWeightItem1
            // 
            resources.ApplyResources(this.changeTableBorderLineWeightItem1, "changeTableBorderLineWeightItem1");
            this.changeTableBorderLineWeightItem1.Edit = this.repositoryItemBorderLineWeight1;
            this.changeTableBorderLineWeightItem1.EditValue = 20;
            this.changeTableBorderLineWeightItem1.Id = 191;
            this.changeTableBorderLineWeightItem1.Name = "changeTableBorderLineWeightItem1";
            // 
            // repositoryItemBorderLineWeight1
            // 
            resources.ApplyResources(this.repositoryItemBorderLineWeight1, "repositoryItemBorderLineWeight1");
            this.repositoryItemBorderLineWeight1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.repositoryItemBorderLineWeight1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemBorderLineWeight1.Buttons"))))}
    );
            this.repositoryItemBorderLineWeight1.Control = this.richEditControl;
            this.repositoryItemBorderLineWeight1.Name = "repositoryItemBorderLineWeight1";
            // 
            // changeTableBorderColorItem1
            // 
            this.changeTableBorderColorItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("changeTableBorderColorItem1.Glyph")));
            this.changeTableBorderColorItem1.Id = 192;
            this.changeTableBorderColorItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("changeTableBorderColorItem1.LargeGlyph")));
            this.changeTableBorderColorItem1.Name = "changeTableBorderColorItem1";
            // 
            // selectTableElementsItem1
            // 
            this.selectTableElementsItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("selectTableElementsItem1.Glyph")));
            this.selectTableElementsItem1.Id = 193;
            this.selectTableElementsItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("selectTableElementsItem1.LargeGlyph")));
            this.selectTableElementsItem1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.selectTableMenu_SelectCell),
            new DevExpress.XtraBars.LinkPersistInfo(this.selectTableMenu_SelectColumn),
            new DevExpress.XtraBars.LinkPersistInfo(this.selectTableMenu_SelectRow),
            new DevExpress.XtraBars.LinkPersistInfo(this.selectTableMenu_SelectTable)});
            this.selectTableElementsItem1.Name = "selectTableElementsItem1";
            this.selectTableElementsItem1.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            // 
            // selectTableMenu_SelectCell
            // 
            this.selectTableMenu_SelectCell.Glyph = ((System.Drawing.Image)(resources.GetObject("selectTableMenu_SelectCell.Glyph")));
            this.selectTableMenu_SelectCell.Id = 194;
            this.selectTableMenu_SelectCell.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("selectTableMenu_SelectCell.LargeGlyph")));
            this.selectTableMenu_SelectCell.Name = "selectTableMenu_SelectCell";
            // 
            // selectTableMenu_SelectColumn
            // 
            this.selectTableMenu_SelectColumn.Glyph = ((System.Drawing.Image)(resources.GetObject("selectTableMenu_SelectColumn.Glyph")));
            this.selectTableMenu_SelectColumn.Id = 195;
            this.selectTableMenu_SelectColumn.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("selectTableMenu_SelectColumn.LargeGlyph")));
            this.selectTableMenu_SelectColumn.Name = "selectTableMenu_SelectColumn";
            // 
            // selectTableMenu_SelectRow
            // 
            this.selectTableMenu_SelectRow.Glyph = ((System.Drawing.Image)(resources.GetObject("selectTableMenu_SelectRow.Glyph")));
            this.selectTableMenu_SelectRow.Id = 196;
            this.selectTableMenu_SelectRow.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("selectTableMenu_SelectRow.LargeGlyph")));
            this.selectTableMenu_SelectRow.Name = "selectTableMenu_SelectRow";
            // 
            // selectTableMenu_SelectTable
            // 
            this.selectTableMenu_SelectTable.Glyph = ((System.Drawing.Image)(resources.GetObject("selectTableMenu_SelectTable.Glyph")));
            this.selectTableMenu_SelectTable.Id = 197;
            this.selectTableMenu_SelectTable.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("selectTableMenu_SelectTable.LargeGlyph")));
            this.selectTableMenu_SelectTable.Name = "selectTableMenu_SelectTable";
            // 
            // deleteTableElementsItem1
            // 
            this.deleteTableElementsItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("deleteTableElementsItem1.Glyph")));
            this.deleteTableElementsItem1.Id = 198;
            this.deleteTableElementsItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("deleteTableElementsItem1.LargeGlyph")));
            this.deleteTableElementsItem1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.deleteTableMenu_DeleteCells),
            new DevExpress.XtraBars.LinkPersistInfo(this.deleteTableMenu_DeleteColumns),
            new DevExpress.XtraBars.LinkPersistInfo(this.deleteTableMenu_DeleteRows),
            new DevExpress.XtraBars.LinkPersistInfo(this.deleteTableMenu_DeleteTable)});
            this.deleteTableElementsItem1.MenuAppearance.SideStrip.BackColor = ((System.Drawing.Color)(resources.GetObject("deleteTableElementsItem1.MenuAppearance.SideStrip.BackColor")));
            this.deleteTableElementsItem1.MenuAppearance.SideStrip.BackColor2 = ((System.Drawing.Color)(resources.GetObject("deleteTableElementsItem1.MenuAppearance.SideStrip.BackColor2")));
            this.deleteTableElementsItem1.MenuAppearance.SideStrip.Options.UseBackColor = true;
            this.deleteTableElementsItem1.Name = "deleteTableElementsItem1";
            // 
            // deleteTableMenu_DeleteCells
            // 
            this.deleteTableMenu_DeleteCells.Glyph = ((System.Drawing.Image)(resources.GetObject("deleteTableMenu_DeleteCells.Glyph")));
            this.deleteTableMenu_DeleteCells.Id = 199;
            this.deleteTableMenu_DeleteCells.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("deleteTableMenu_DeleteCells.LargeGlyph")));
            this.deleteTableMenu_DeleteCells.Name = "deleteTableMenu_DeleteCells";
            // 
            // deleteTableMenu_DeleteColumns
            // 
            this.deleteTableMenu_DeleteColumns.Glyph = ((System.Drawing.Image)(resources.GetObject("deleteTableMenu_DeleteColumns.Glyph")));
            this.deleteTableMenu_DeleteColumns.Id = 200;
            this.deleteTableMenu_DeleteColumns.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("deleteTableMenu_DeleteColumns.LargeGlyph")));
            this.deleteTableMenu_DeleteColumns.Name = "deleteTableMenu_DeleteColumns";
            // 
            // deleteTableMenu_DeleteRows
            // 
            this.deleteTableMenu_DeleteRows.Glyph = ((System.Drawing.Image)(resources.GetObject("deleteTableMenu_DeleteRows.Glyph")));
            this.deleteTableMenu_DeleteRows.Id = 201;
            this.deleteTableMenu_DeleteRows.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("deleteTableMenu_DeleteRows.LargeGlyph")));
            this.deleteTableMenu_DeleteRows.Name = "deleteTableMenu_DeleteRows";
            // 
            // deleteTableMenu_DeleteTable
            // 
            this.deleteTableMenu_DeleteTable.Glyph = ((System.Drawing.Image)(resources.GetObject("deleteTableMenu_DeleteTable.Glyph")));
            this.deleteTableMenu_DeleteTable.Id = 202;
            this.deleteTableMenu_DeleteTable.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("deleteTableMenu_DeleteTable.LargeGlyph")));
            this.deleteTableMenu_DeleteTable.Name = "deleteTableMenu_DeleteTable";
            // 
            // insertTableElementMenuItem_InsertRowsAbove
            // 
            this.insertTableElementMenuItem_InsertRowsAbove.Glyph = ((System.Drawing.Image)(resources.GetObject("insertTableElementMenuItem_InsertRowsAbove.Glyph")));
            this.insertTableElementMenuItem_InsertRowsAbove.Id = 203;
            this.insertTableElementMenuItem_InsertRowsAbove.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("insertTableElementMenuItem_InsertRowsAbove.LargeGlyph")));
            this.insertTableElementMenuItem_InsertRowsAbove.Name = "insertTableElementMenuItem_InsertRowsAbove";
            this.insertTableElementMenuItem_InsertRowsAbove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.insertTableRowAboveItem1_ItemClick);
            // 
            // insertTableElementMenuItem_InsertRowsBelow
            // 
            this.insertTableElementMenuItem_InsertRowsBelow.Glyph = ((System.Drawing.Image)(resources.GetObject("insertTableElementMenuItem_InsertRowsBelow.Glyph")));
            this.insertTableElementMenuItem_InsertRowsBelow.Id = 204;
            this.insertTableElementMenuItem_InsertRowsBelow.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("insertTableElementMenuItem_InsertRowsBelow.LargeGlyph")));
            this.insertTableElementMenuItem_InsertRowsBelow.Name = "insertTableElementMenuItem_InsertRowsBelow";
            this.insertTableElementMenuItem_InsertRowsBelow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.insertTableRowBelowItem1_ItemClick);
            // 
            // insertTableElementMenuItem_InsertColumnToLeft
            // 
            this.insertTableElementMenuItem_InsertColumnToLeft.Glyph = ((System.Drawing.Image)(resources.GetObject("insertTableElementMenuItem_InsertColumnToLeft.Glyph")));
            this.insertTableElementMenuItem_InsertColumnToLeft.Id = 205;
            this.insertTableElementMenuItem_InsertColumnToLeft.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("insertTableElementMenuItem_InsertColumnToLeft.LargeGlyph")));
            this.insertTableElementMenuItem_InsertColumnToLeft.Name = "insertTableElementMenuItem_InsertColumnToLeft";
            this.insertTableElementMenuItem_InsertColumnToLeft.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.insertTableColumnToLeftItem1_ItemClick);
            // 
            // insertTableElementMenuItem_InsertColumnsToRight
            // 
            this.insertTableElementMenuItem_InsertColumnsToRight.Glyph = ((System.Drawing.Image)(resources.GetObject("insertTableElementMenuItem_InsertColumnsToRight.Glyph")));
            this.insertTableElementMenuItem_InsertColumnsToRight.Id = 206;
            this.insertTableElementMenuItem_InsertColumnsToRight.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("insertTableElementMenuItem_InsertColumnsToRight.LargeGlyph")));
            this.insertTableElementMenuItem_InsertColumnsToRight.Name = "insertTableElementMenuItem_InsertColumnsToRight";
            this.insertTableElementMenuItem_InsertColumnsToRight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.insertTableColumnToRightItem1_ItemClick);
            // 
            // InsertTableElementMenuItem_InsertCells
            // 
            this.InsertTableElementMenuItem_InsertCells.Glyph = ((System.Drawing.Image)(resources.GetObject("InsertTableElementMenuItem_InsertCells.Glyph")));
            this.InsertTableElementMenuItem_InsertCells.Id = 207;
            this.InsertTableElementMenuItem_InsertCells.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("InsertTableElementMenuItem_InsertCells.LargeGlyph")));
            this.InsertTableElementMenuItem_InsertCells.Name = "InsertTableElementMenuItem_InsertCells";
            this.InsertTableElementMenuItem_InsertCells.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.showInsertTableCellsFormItem1_ItemClick);
            // 
            // mergeTableCellsItem1
            // 
            this.mergeTableCellsItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("mergeTableCellsItem1.Glyph")));
            this.mergeTableCellsItem1.Id = 208;
            this.mergeTableCellsItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("mergeTableCellsItem1.LargeGlyph")));
            this.mergeTableCellsItem1.Name = "mergeTableCellsItem1";
            this.mergeTableCellsItem1.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            // 
            // showSplitTableCellsForm1
            // 
            this.showSplitTableCellsForm1.Glyph = ((System.Drawing.Image)(resources.GetObject("showSplitTableCellsForm1.Glyph")));
            this.showSplitTableCellsForm1.Id = 209;
            this.showSplitTableCellsForm1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("showSplitTableCellsForm1.LargeGlyph")));
            this.showSplitTableCellsForm1.Name = "showSplitTableCellsForm1";
            this.showSplitTableCellsForm1.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            // 
            // splitTableItem1
            // 
            this.splitTableItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("splitTableItem1.Glyph")));
            this.splitTableItem1.Id = 210;
            this.splitTableItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("splitTableItem1.LargeGlyph")));
            this.splitTableItem1.Name = "splitTableItem1";
            this.splitTableItem1.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            // 
            // toggleTableCellsTopLeftAlignmentItem1
            // 
            this.toggleTableCellsTopLeftAlignmentItem1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.toggleTableCellsTopLeftAlignmentItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsTopLeftAlignmentItem1.Glyph")));
            this.toggleTableCellsTopLeftAlignmentItem1.Id = 211;
            this.toggleTableCellsTopLeftAlignmentItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsTopLeftAlignmentItem1.LargeGlyph")));
            this.toggleTableCellsTopLeftAlignmentItem1.Name = "toggleTableCellsTopLeftAlignmentItem1";
            // 
            // toggleTableCellsTopCenterAlignmentItem1
            // 
            this.toggleTableCellsTopCenterAlignmentItem1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.toggleTableCellsTopCenterAlignmentItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsTopCenterAlignmentItem1.Glyph")));
            this.toggleTableCellsTopCenterAlignmentItem1.Id = 212;
            this.toggleTableCellsTopCenterAlignmentItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsTopCenterAlignmentItem1.LargeGlyph")));
            this.toggleTableCellsTopCenterAlignmentItem1.Name = "toggleTableCellsTopCenterAlignmentItem1";
            // 
            // toggleTableCellsTopRightAlignmentItem1
            // 
            this.toggleTableCellsTopRightAlignmentItem1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.toggleTableCellsTopRightAlignmentItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsTopRightAlignmentItem1.Glyph")));
            this.toggleTableCellsTopRightAlignmentItem1.Id = 213;
            this.toggleTableCellsTopRightAlignmentItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsTopRightAlignmentItem1.LargeGlyph")));
            this.toggleTableCellsTopRightAlignmentItem1.Name = "toggleTableCellsTopRightAlignmentItem1";
            // 
            // toggleTableCellsMiddleLeftAlignmentItem1
            // 
            this.toggleTableCellsMiddleLeftAlignmentItem1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.toggleTableCellsMiddleLeftAlignmentItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsMiddleLeftAlignmentItem1.Glyph")));
            this.toggleTableCellsMiddleLeftAlignmentItem1.Id = 214;
            this.toggleTableCellsMiddleLeftAlignmentItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsMiddleLeftAlignmentItem1.LargeGlyph")));
            this.toggleTableCellsMiddleLeftAlignmentItem1.Name = "toggleTableCellsMiddleLeftAlignmentItem1";
            // 
            // toggleTableCellsMiddleCenterAlignmentItem1
            // 
            this.toggleTableCellsMiddleCenterAlignmentItem1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.toggleTableCellsMiddleCenterAlignmentItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsMiddleCenterAlignmentItem1.Glyph")));
            this.toggleTableCellsMiddleCenterAlignmentItem1.Id = 215;
            this.toggleTableCellsMiddleCenterAlignmentItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsMiddleCenterAlignmentItem1.LargeGlyph")));
            this.toggleTableCellsMiddleCenterAlignmentItem1.Name = "toggleTableCellsMiddleCenterAlignmentItem1";
            // 
            // toggleTableCellsMiddleRightAlignmentItem1
            // 
            this.toggleTableCellsMiddleRightAlignmentItem1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.toggleTableCellsMiddleRightAlignmentItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsMiddleRightAlignmentItem1.Glyph")));
            this.toggleTableCellsMiddleRightAlignmentItem1.Id = 216;
            this.toggleTableCellsMiddleRightAlignmentItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsMiddleRightAlignmentItem1.LargeGlyph")));
            this.toggleTableCellsMiddleRightAlignmentItem1.Name = "toggleTableCellsMiddleRightAlignmentItem1";
            // 
            // toggleTableCellsBottomLeftAlignmentItem1
            // 
            this.toggleTableCellsBottomLeftAlignmentItem1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.toggleTableCellsBottomLeftAlignmentItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsBottomLeftAlignmentItem1.Glyph")));
            this.toggleTableCellsBottomLeftAlignmentItem1.Id = 217;
            this.toggleTableCellsBottomLeftAlignmentItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsBottomLeftAlignmentItem1.LargeGlyph")));
            this.toggleTableCellsBottomLeftAlignmentItem1.Name = "toggleTableCellsBottomLeftAlignmentItem1";
            // 
            // toggleTableCellsBottomCenterAlignmentItem1
            // 
            this.toggleTableCellsBottomCenterAlignmentItem1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.toggleTableCellsBottomCenterAlignmentItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsBottomCenterAlignmentItem1.Glyph")));
            this.toggleTableCellsBottomCenterAlignmentItem1.Id = 218;
            this.toggleTableCellsBottomCenterAlignmentItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsBottomCenterAlignmentItem1.LargeGlyph")));
            this.toggleTableCellsBottomCenterAlignmentItem1.Name = "toggleTableCellsBottomCenterAlignmentItem1";
            // 
            // toggleTableCellsBottomRightAlignmentItem1
            // 
            this.toggleTableCellsBottomRightAlignmentItem1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.toggleTableCellsBottomRightAlignmentItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsBottomRightAlignmentItem1.Glyph")));
            this.toggleTableCellsBottomRightAlignmentItem1.Id = 219;
            this.toggleTableCellsBottomRightAlignmentItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("toggleTableCellsBottomRightAlignmentItem1.LargeGlyph")));
            this.toggleTableCellsBottomRightAlignmentItem1.Name = "toggleTableCellsBottomRightAlignmentItem1";
            // 
            // insertTableElements1
            // 
            resources.ApplyResources(this.insertTableElements1, "insertTableElements1");
            this.insertTableElements1.Glyph = global::Seagull.Editors.RichText.Properties.Resources.Insert_table;
            this.insertTableElements1.Id = 230;
            this.insertTableElements1.LargeGlyph = global::Seagull.Editors.RichText.Properties.Resources.Insert_table;
            this.insertTableElements1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.insertTableElementMenuItem_InsertRowsAbove),
            new DevExpress.XtraBars.LinkPersistInfo(this.insertTableElementMenuItem_InsertRowsBelow),
            new DevExpress.XtraBars.LinkPersistInfo(this.insertTableElementMenuItem_InsertColumnToLeft),
            new DevExpress.XtraBars.LinkPersistInfo(this.insertTableElementMenuItem_InsertColumnsToRight),
            new DevExpress.XtraBars.LinkPersistInfo(this.InsertTableElementMenuItem_InsertCells)});
            this.insertTableElements1.Name = "insertTableElements1";
            // 
            // borderStylesButton1
            // 
            this.borderStylesButton1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.borderStylesButton1, "borderStylesButton1");
            this.borderStylesButton1.DropDownControl = this.popupMenu_BorderStyle;
            this.borderStylesButton1.Glyph = ((System.Drawing.Image)(resources.GetObject("borderStylesButton1.Glyph")));
            this.borderStylesButton1.Id = 234;
            this.borderStylesButton1.Name = "borderStylesButton1";
            this.borderStylesButton1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.All;
            this.borderStylesButton1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.borderStylesButton1_ItemClick);
            // 
            // popupMenu_BorderStyle
            // 
            this.popupMenu_BorderStyle.ItemLinks.Add(this.toggleTableCellsBottomBorderItem1);
            this.popupMenu_BorderStyle.ItemLinks.Add(this.toggleTableCellsTopBorderItem1);
            this.popupMenu_BorderStyle.ItemLinks.Add(this.toggleTableCellsLeftBorderItem1);
            this.popupMenu_BorderStyle.ItemLinks.Add(this.toggleTableCellsRightBorderItem1);
            this.popupMenu_BorderStyle.ItemLinks.Add(this.resetTableCellsAllBordersItem1);
            this.popupMenu_BorderStyle.ItemLinks.Add(this.toggleTableCellsAllBordersItem1);
            this.popupMenu_BorderStyle.ItemLinks.Add(this.toggleTableCellsOutsideBorderItem1);
            this.popupMenu_BorderStyle.ItemLinks.Add(this.toggleTableCellsInsideBorderItem1);
            this.popupMenu_BorderStyle.ItemLinks.Add(this.toggleTableCellsInsideHorizontalBorderItem1);
            this.popupMenu_BorderStyle.ItemLinks.Add(this.toggleTableCellsInsideVerticalBorderItem1);
            this.popupMenu_BorderStyle.Name = "popupMenu_BorderStyle";
            this.popupMenu_BorderStyle.Ribbon = this.ribbonControl;
            // 
            // insertMenuButton
            // 
            this.insertMenuButton.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.insertMenuButton, "insertMenuButton");
            this.insertMenuButton.DropDownControl = this.insertPopupMenu;
            this.insertMenuButton.Glyph = ((System.Drawing.Image)(resources.GetObject("insertMenuButton.Glyph")));
            this.insertMenuButton.Id = 235;
            this.insertMenuButton.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("insertMenuButton.LargeGlyph")));
            this.insertMenuButton.Name = "insertMenuButton";
            this.insertMenuButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.insertMenuButton_ItemClick);
            // 
            // insertPopupMenu
            // 
            this.insertPopupMenu.ItemLinks.Add(this.insertTableElementMenuItem_InsertRowsAbove);
            this.insertPopupMenu.ItemLinks.Add(this.insertTableElementMenuItem_InsertRowsBelow);
            this.insertPopupMenu.ItemLinks.Add(this.insertTableElementMenuItem_InsertColumnToLeft);
            this.insertPopupMenu.ItemLinks.Add(this.insertTableElementMenuItem_InsertColumnsToRight);
            this.insertPopupMenu.ItemLinks.Add(this.InsertTableElementMenuItem_InsertCells);
            this.insertPopupMenu.Name = "insertPopupMenu";
            this.insertPopupMenu.Ribbon = this.ribbonControl;
            // 
            // showTablePropertiesFormItem1
            // 
            this.showTablePropertiesFormItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("showTablePropertiesFormItem1.Glyph")));
            this.showTablePropertiesFormItem1.Id = 261;
            this.showTablePropertiesFormItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("showTablePropertiesFormItem1.LargeGlyph")));
            this.showTablePropertiesFormItem1.Name = "showTablePropertiesFormItem1";
            this.showTablePropertiesFormItem1.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
            // 
            // barButtonItemHelp
            // 
            this.barButtonItemHelp.Glyph = global::Seagull.Editors.RichText.Properties.Resources.HelpAbout;
            this.barButtonItemHelp.Id = 297;
            this.barButtonItemHelp.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.F1));
            this.barButtonItemHelp.Name = "barButtonItemHelp";
            this.barButtonItemHelp.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemHelp_ItemPress);
            // 
            // insertTableItem
            // 
            this.insertTableItem.Glyph = global::Seagull.Editors.RichText.Properties.Resources.Insert_table;
            this.insertTableItem.Id = 401;
            this.insertTableItem.LargeGlyph = global::Seagull.Editors.RichText.Properties.Resources.Insert_table;
            this.insertTableItem.Name = "insertTableItem";
            // 
            // ribbonPageHome
            // 
            this.ribbonPageHome.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] { this.ribbonGroup_Home_Clipboard, this.ribbonGroup_Home_Font, this.ribbonGroup_Home_Paragraph,
            this.ribbonGroup_Home_Editing});
            this.ribbonPageHome.Name = "ribbonPageHome";
		}
	}
}
