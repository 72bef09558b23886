namespace Seagull.Editors.RichText
{
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Ribbon;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class RichTextEditorForm : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// Initializes the component part 4.
        /// Generated code
        /// With some minor configurations
        /// </summary>
        private void InitializeComponentPart4()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RichTextEditorForm));
            this.ribbonGroup_Home_Clipboard.ItemLinks.Add(this.ribbonGroupClipboard_pasteItem);
            this.ribbonGroup_Home_Clipboard.ItemLinks.Add(this.ribbonGroupClipboard_cutItem);
            this.ribbonGroup_Home_Clipboard.ItemLinks.Add(this.ribbonGroupClipboard_copyItem);
            this.ribbonGroup_Home_Clipboard.ItemLinks.Add(this.ribbonGroupClipboard_FormatPainter);
            this.ribbonGroup_Home_Clipboard.Name = "ribbonGroup_Home_Clipboard";
            this.ribbonGroup_Home_Font.ItemLinks.Add(this.ribbonGroupFont_changeFontNameItem, false, "", "", true);
            this.ribbonGroup_Home_Font.ItemLinks.Add(this.ribbonGroupFont_changeFontSizeItem, false, "", "", true);
            this.ribbonGroup_Home_Font.ItemLinks.Add(this.ribbonGroupFont_FontSizingBar);
            this.ribbonGroup_Home_Font.ItemLinks.Add(this.ribbonGroupFont_FontStyleBar);
            this.ribbonGroup_Home_Font.ItemLinks.Add(this.ribbonGroupFont_FontColorBar);
            this.ribbonGroup_Home_Font.ItemLinks.Add(this.ribbonGroupFont_ClearBar);
            this.ribbonGroup_Home_Font.Name = "ribbonGroup_Home_Font";
            resources.ApplyResources(this.ribbonGroup_Home_Font, "ribbonGroup_Home_Font");
            this.ribbonGroup_Home_Paragraph.ItemLinks.Add(this.ribbonGroupParagraph_BulletsBar);
            this.ribbonGroup_Home_Paragraph.ItemLinks.Add(this.ribbonGroupParagraph_IndentsBar);
            this.ribbonGroup_Home_Paragraph.ItemLinks.Add(this.ribbonGroupParagraph_ParagraphBar);
            this.ribbonGroup_Home_Paragraph.ItemLinks.Add(this.ribbonGroupParagraph_AlignmentBar);
            this.ribbonGroup_Home_Paragraph.ItemLinks.Add(this.ribbonGroupParagraph_SpacingBar);
            this.ribbonGroup_Home_Paragraph.Name = "ribbonGroup_Home_Paragraph";
            resources.ApplyResources(this.ribbonGroup_Home_Paragraph, "ribbonGroup_Home_Paragraph");
            this.ribbonGroup_Home_Editing.ItemLinks.Add(this.ribbonGroupEditing_findItem);
            this.ribbonGroup_Home_Editing.ItemLinks.Add(this.ribbonGroupEditing_replaceItem);
            this.ribbonGroup_Home_Editing.ItemLinks.Add(this.ribbonGroupEditing_changeCaseBar);
            this.ribbonGroup_Home_Editing.Name = "ribbonGroup_Home_Editing";
            this.ribbonPageInsert.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonGroup_Insert_Breaks,
            this.ribbonGroup_Insert_Tables,
            this.ribbonGroup_Insert_Pictures,
            this.ribbonGroup_Insert_MergeFields,
            this.ribbonGroup_Insert_Symbols});
            this.ribbonPageInsert.Name = "ribbonPageInsert";
            this.ribbonGroup_Insert_Breaks.AllowTextClipping = false;
            this.ribbonGroup_Insert_Breaks.ItemLinks.Add(this.ribbonGroupSpecialCharacters_ColumnBreak);
            this.ribbonGroup_Insert_Breaks.Name = "ribbonGroup_Insert_Breaks";
            this.ribbonGroup_Insert_Breaks.ShowCaptionButton = false;
            resources.ApplyResources(this.ribbonGroup_Insert_Breaks, "ribbonGroup_Insert_Breaks");
            this.ribbonGroup_Insert_Tables.ItemLinks.Add(this.insertTableItem);
            this.ribbonGroup_Insert_Tables.Name = "ribbonGroup_Insert_Tables";
            this.ribbonGroup_Insert_Tables.ShowCaptionButton = false;
            resources.ApplyResources(this.ribbonGroup_Insert_Tables, "ribbonGroup_Insert_Tables");
            this.ribbonGroup_Insert_Pictures.ItemLinks.Add(this.ribbonGroupPictures_EmbeddedPicture);
            this.ribbonGroup_Insert_Pictures.Name = "ribbonGroup_Insert_Pictures";
            resources.ApplyResources(this.ribbonGroup_Insert_Pictures, "ribbonGroup_Insert_Pictures");
            this.ribbonGroup_Insert_MergeFields.AllowTextClipping = false;
            this.ribbonGroup_Insert_MergeFields.ItemLinks.Add(this.ribbonGroupMergedFields_insertDatabaseField);
            this.ribbonGroup_Insert_MergeFields.ItemLinks.Add(this.ribbonGroupMergedFields_insertNamedSubString);
            this.ribbonGroup_Insert_MergeFields.Name = "ribbonGroup_Insert_MergeFields";
            this.ribbonGroup_Insert_MergeFields.ShowCaptionButton = false;
            resources.ApplyResources(this.ribbonGroup_Insert_MergeFields, "ribbonGroup_Insert_MergeFields");
            this.ribbonGroup_Insert_Symbols.AllowTextClipping = false;
            this.ribbonGroup_Insert_Symbols.ItemLinks.Add(this.ribbonGroupSpecialCharacters_InsertSymbol);
            this.ribbonGroup_Insert_Symbols.Name = "ribbonGroup_Insert_Symbols";
            this.ribbonGroup_Insert_Symbols.ShowCaptionButton = false;
            resources.ApplyResources(this.ribbonGroup_Insert_Symbols, "ribbonGroup_Insert_Symbols");
            this.ribbonPageMergeFields.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonGroup_MergeFields_Insert,
            this.ribbonGroup_MergeFields_View});
            this.ribbonPageMergeFields.Name = "ribbonPageMergeFields";
            resources.ApplyResources(this.ribbonPageMergeFields, "ribbonPageMergeFields");
            this.ribbonGroup_MergeFields_Insert.ItemLinks.Add(this.ribbonGroupMergedFields_insertDatabaseField);
            this.ribbonGroup_MergeFields_Insert.ItemLinks.Add(this.ribbonGroupMergedFields_insertNamedSubString);
            this.ribbonGroup_MergeFields_Insert.Name = "ribbonGroup_MergeFields_Insert";
            this.ribbonGroup_MergeFields_Insert.ShowCaptionButton = false;
            resources.ApplyResources(this.ribbonGroup_MergeFields_Insert, "ribbonGroup_MergeFields_Insert");
            this.ribbonGroup_MergeFields_View.ItemLinks.Add(this.ribbonGroupView_MergedDataItem);
            this.ribbonGroup_MergeFields_View.ItemLinks.Add(this.ribbonGroupView_FieldNamesItem);
            this.ribbonGroup_MergeFields_View.ItemLinks.Add(this.ribbonGroupView_FieldCodesItem);
            this.ribbonGroup_MergeFields_View.Name = "ribbonGroup_MergeFields_View";
            resources.ApplyResources(this.ribbonGroup_MergeFields_View, "ribbonGroup_MergeFields_View");
            this.tableLayoutRibbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.tableInsertPageGroup1,
            this.tableTableRibbonPageGroup1,
            this.tableMergeRibbonPageGroup1,
            this.tableRowsAndColumnsRibbonPageGroup1,
            this.tableAlignmentRibbonPageGroup1,
            this.tableStylesRibbonPageGroup1,
            this.tableBorderGroup1});
            this.tableLayoutRibbonPage1.Name = "tableLayoutRibbonPage1";
            resources.ApplyResources(this.tableLayoutRibbonPage1, "tableLayoutRibbonPage1");
            this.tableInsertPageGroup1.ItemLinks.Add(this.insertTableItem);
            this.tableInsertPageGroup1.Name = "tableInsertPageGroup1";
            this.tableInsertPageGroup1.ShowCaptionButton = false;
            resources.ApplyResources(this.tableInsertPageGroup1, "tableInsertPageGroup1");
            this.tableTableRibbonPageGroup1.ItemLinks.Add(this.selectTableElementsItem1);
            this.tableTableRibbonPageGroup1.ItemLinks.Add(this.toggleShowTableGridLinesItem1);
            this.tableTableRibbonPageGroup1.ItemLinks.Add(this.showTablePropertiesFormItem1);
            this.tableTableRibbonPageGroup1.Name = "tableTableRibbonPageGroup1";
            this.tableMergeRibbonPageGroup1.ItemLinks.Add(this.mergeTableCellsItem1);
            this.tableMergeRibbonPageGroup1.ItemLinks.Add(this.showSplitTableCellsForm1);
            this.tableMergeRibbonPageGroup1.ItemLinks.Add(this.splitTableItem1);
            this.tableMergeRibbonPageGroup1.Name = "tableMergeRibbonPageGroup1";
            this.tableRowsAndColumnsRibbonPageGroup1.ItemLinks.Add(this.insertMenuButton);
            this.tableRowsAndColumnsRibbonPageGroup1.ItemLinks.Add(this.deleteTableElementsItem1);
            this.tableRowsAndColumnsRibbonPageGroup1.Name = "tableRowsAndColumnsRibbonPageGroup1";
            this.tableRowsAndColumnsRibbonPageGroup1.ShowCaptionButtonMode = DevExpress.XtraBars.Commands.Ribbon.ShowCaptionButtonMode.Enable;
            this.tableAlignmentRibbonPageGroup1.ItemLinks.Add(this.toggleTableCellsTopLeftAlignmentItem1);
            this.tableAlignmentRibbonPageGroup1.ItemLinks.Add(this.toggleTableCellsMiddleLeftAlignmentItem1);
            this.tableAlignmentRibbonPageGroup1.ItemLinks.Add(this.toggleTableCellsBottomLeftAlignmentItem1);
            this.tableAlignmentRibbonPageGroup1.ItemLinks.Add(this.toggleTableCellsTopCenterAlignmentItem1);
            this.tableAlignmentRibbonPageGroup1.ItemLinks.Add(this.toggleTableCellsMiddleCenterAlignmentItem1);
            this.tableAlignmentRibbonPageGroup1.ItemLinks.Add(this.toggleTableCellsBottomCenterAlignmentItem1);
            this.tableAlignmentRibbonPageGroup1.ItemLinks.Add(this.toggleTableCellsTopRightAlignmentItem1);
            this.tableAlignmentRibbonPageGroup1.ItemLinks.Add(this.toggleTableCellsMiddleRightAlignmentItem1);
            this.tableAlignmentRibbonPageGroup1.ItemLinks.Add(this.toggleTableCellsBottomRightAlignmentItem1);
            this.tableAlignmentRibbonPageGroup1.Name = "tableAlignmentRibbonPageGroup1";
            this.tableStylesRibbonPageGroup1.AllowTextClipping = false;
            this.tableStylesRibbonPageGroup1.ItemLinks.Add(this.borderStylesButton1);
            this.tableStylesRibbonPageGroup1.ItemLinks.Add(this.changeTableCellsShadingItem1);
            this.tableStylesRibbonPageGroup1.Name = "tableStylesRibbonPageGroup1";
            this.tableBorderGroup1.ItemLinks.Add(this.changeTableBorderLineStyleItem1);
            this.tableBorderGroup1.ItemLinks.Add(this.changeTableBorderLineWeightItem1);
            this.tableBorderGroup1.ItemLinks.Add(this.changeTableBorderColorItem1);
            this.tableBorderGroup1.Name = "tableBorderGroup1";
            this.tableBorderGroup1.ShowCaptionButton = false;
            resources.ApplyResources(this.tableBorderGroup1, "tableBorderGroup1");
            this.ribbonPageLayout.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonGroup_Layout_SizeandScaling,
            this.ribbonGroup_Layout_Columns});
            this.ribbonPageLayout.Name = "ribbonPageLayout";
            resources.ApplyResources(this.ribbonPageLayout, "ribbonPageLayout");
            this.ribbonGroup_Layout_SizeandScaling.ItemLinks.Add(this.ribbonGroupSizeandScaling_SizeandScalingOptions);
            this.ribbonGroup_Layout_SizeandScaling.ItemLinks.Add(this.ribbonGroupDimensions_Width);
            this.ribbonGroup_Layout_SizeandScaling.ItemLinks.Add(this.ribbonGroupDimensions_Height);
            this.ribbonGroup_Layout_SizeandScaling.Name = "ribbonGroup_Layout_SizeandScaling";
            this.ribbonGroup_Layout_SizeandScaling.ShowCaptionButton = false;
            resources.ApplyResources(this.ribbonGroup_Layout_SizeandScaling, "ribbonGroup_Layout_SizeandScaling");
            this.ribbonGroup_Layout_Columns.ItemLinks.Add(this.ribbonGroupDimensions_Columns);
            this.ribbonGroup_Layout_Columns.ItemLinks.Add(this.ribbonGroupDimensions_ColumnSpacing);
            this.ribbonGroup_Layout_Columns.ItemLinks.Add(this.ribbonGroupSpecialCharacters_ColumnBreak, true);
            this.ribbonGroup_Layout_Columns.Name = "ribbonGroup_Layout_Columns";
            this.ribbonGroup_Layout_Columns.ShowCaptionButton = false;
            resources.ApplyResources(this.ribbonGroup_Layout_Columns, "ribbonGroup_Layout_Columns");
            this.ribbonPageView.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonGroup_View_View});
            this.ribbonPageView.Name = "ribbonPageView";
            resources.ApplyResources(this.ribbonPageView, "ribbonPageView");
            this.ribbonGroup_View_View.ItemLinks.Add(this.zoomMenuItem_In);
            this.ribbonGroup_View_View.ItemLinks.Add(this.zoomMenuItem_Out);
            this.ribbonGroup_View_View.ItemLinks.Add(this.ribbonGroupView_Zoom100, true);
            this.ribbonGroup_View_View.ItemLinks.Add(this.ribbonGroupView_Zoom200);
            this.ribbonGroup_View_View.ItemLinks.Add(this.ribbonGroupView_Zoom400);
            this.ribbonGroup_View_View.Name = "ribbonGroup_View_View";
            this.ribbonGroup_View_View.ShowCaptionButton = false;
            resources.ApplyResources(this.ribbonGroup_View_View, "ribbonGroup_View_View");
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            resources.ApplyResources(this.repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
            this.repositoryItemCheckEdit2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            this.repositoryItemZoomTrackBar1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.repositoryItemZoomTrackBar1.LookAndFeel.UseWindowsXPTheme = true;
            this.repositoryItemZoomTrackBar1.Maximum = 200;
            this.repositoryItemZoomTrackBar1.Middle = 5;
            this.repositoryItemZoomTrackBar1.Minimum = 25;
            this.repositoryItemZoomTrackBar1.Name = "repositoryItemZoomTrackBar1";
            this.repositoryItemZoomTrackBar1.ScrollThumbStyle = DevExpress.XtraEditors.Repository.ScrollThumbStyle.ArrowDownRight;
            resources.ApplyResources(this.repositoryItemSpinEdit5, "repositoryItemSpinEdit5");
            this.repositoryItemSpinEdit5.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit5.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit5.IsFloatValue = false;
            this.repositoryItemSpinEdit5.Mask.EditMask = resources.GetString("repositoryItemSpinEdit5.Mask.EditMask");
            this.repositoryItemSpinEdit5.MaxValue = new decimal(new int[] {
                    400,
                    0,
                    0,
                    0});
            this.repositoryItemSpinEdit5.MinValue = new decimal(new int[] {
                    25,
                    0,
                    0,
                    0});
            this.repositoryItemSpinEdit5.Name = "repositoryItemSpinEdit5";
            this.repositoryItemRadioGroup1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.repositoryItemRadioGroup1.Name = "repositoryItemRadioGroup1";
            this.repositoryItemRadioGroup2.Name = "repositoryItemRadioGroup2";
            this.repositoryItemRadioGroup3.Name = "repositoryItemRadioGroup3";
            this.repositoryItemRangeTrackBar1.LabelAppearance.Options.UseTextOptions = true;
            this.repositoryItemRangeTrackBar1.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.repositoryItemRangeTrackBar1.Name = "repositoryItemRangeTrackBar1";
            this.repositoryItemZoomTrackBar2.Middle = 5;
            this.repositoryItemZoomTrackBar2.Name = "repositoryItemZoomTrackBar2";
            this.repositoryItemZoomTrackBar2.ScrollThumbStyle = DevExpress.XtraEditors.Repository.ScrollThumbStyle.ArrowDownRight;
            this.repositoryItemTrackBar1.LabelAppearance.Options.UseTextOptions = true;
            this.repositoryItemTrackBar1.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.repositoryItemTrackBar1.Name = "repositoryItemTrackBar1";
            resources.ApplyResources(this.repositoryItemButtonEdit1, "repositoryItemButtonEdit1");
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            resources.ApplyResources(this.repositoryItemTextEdit3, "repositoryItemTextEdit3");
            this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(
                ((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons")))),
            });
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            resources.ApplyResources(this.repositoryItemPopupContainerEdit1, "repositoryItemPopupContainerEdit1");
            this.repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(
                ((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemPopupContainerEdit1.Buttons")))),
            });
            this.repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
            this.ribbonStatusBar1.ItemLinks.Add(this.ribbonTextItem_Record);
            this.ribbonStatusBar1.ItemLinks.Add(this.ribbonButtonItem_First);
            this.ribbonStatusBar1.ItemLinks.Add(this.ribbonButtonItem_Previous);
            this.ribbonStatusBar1.ItemLinks.Add(this.ribbonEditItem_Record);
            this.ribbonStatusBar1.ItemLinks.Add(this.ribbonButtonItem_Next);
            this.ribbonStatusBar1.ItemLinks.Add(this.ribbonButtonItem_Last);
            this.ribbonStatusBar1.ItemLinks.Add(this.barStaticPlaceholder);
            this.ribbonStatusBar1.ItemLinks.Add(this.ribbonButtonItem_Zoom);
            resources.ApplyResources(this.ribbonStatusBar1, "ribbonStatusBar1");
            this.ribbonStatusBar1.Name = "ribbonStatusBar1";
            this.ribbonStatusBar1.Ribbon = this.ribbonControl;
            this.ribbonStatusBar1.ShowSizeGrip = false;
            resources.ApplyResources(this.tablePopupControlContainer, "tablePopupControlContainer");
            this.tablePopupControlContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tablePopupControlContainer.Controls.Add(this.tableLayoutPanel1);
            this.tablePopupControlContainer.Name = "tablePopupControlContainer";
            this.tablePopupControlContainer.Ribbon = this.ribbonControl;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.richEditBarController1.BarItems.Add(this.ribbonGroupFont_changeFontNameItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupFont_changeFontSizeItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupFont_changeFontColorItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupFont_changeFontBackColorItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupFont_toggleFontBoldItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupFont_toggleFontItalicItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupFont_toggleFontUnderlineItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupFont_toggleFontDoubleUnderlineItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupFont_toggleFontStrikeoutItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupFont_toggleFontDoubleStrikeoutItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupFont_toggleFontSuperscriptItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupFont_toggleFontSubscriptItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupFont_fontSizeIncreaseItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupFont_fontSizeDecreaseItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupFont_clearFormattingItem);
            this.richEditBarController1.BarItems.Add(this.showFontFormItem1);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupClipboard_cutItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupClipboard_copyItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupClipboard_pasteItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupParagraph_toggleParagraphAlignmentLeftItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupParagraph_toggleParagraphAlignmentCenterItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupParagraph_toggleParagraphAlignmentRightItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupParagraph_toggleParagraphAlignmentJustifyItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupParagraph_toggleNumberingListItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupParagraph_toggleBulletedListItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupParagraph_toggleMultiLevelListItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupParagraph_decreaseIndentItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupParagraph_increaseIndentItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupParagraph_toggleShowWhitespaceItem);
            this.richEditBarController1.BarItems.Add(this.showParagraphFormItem1);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupEditing_findItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupEditing_replaceItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupEditing_fileClearItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupEditing_undoItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupEditing_redoItem);
            this.richEditBarController1.BarItems.Add(this.ribbonGroupTables_Table);
            this.richEditBarController1.BarItems.Add(this.changeTableCellsShadingItem1);
            this.richEditBarController1.BarItems.Add(this.changeTableBordersItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsBottomBorderItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsTopBorderItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsLeftBorderItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsRightBorderItem1);
            this.richEditBarController1.BarItems.Add(this.resetTableCellsAllBordersItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsAllBordersItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsOutsideBorderItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsInsideBorderItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsInsideHorizontalBorderItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsInsideVerticalBorderItem1);
            this.richEditBarController1.BarItems.Add(this.toggleShowTableGridLinesItem1);
            this.richEditBarController1.BarItems.Add(this.changeTableBorderLineStyleItem1);
            this.richEditBarController1.BarItems.Add(this.changeTableBorderLineWeightItem1);
            this.richEditBarController1.BarItems.Add(this.changeTableBorderColorItem1);
            this.richEditBarController1.BarItems.Add(this.selectTableElementsItem1);
            this.richEditBarController1.BarItems.Add(this.selectTableMenu_SelectCell);
            this.richEditBarController1.BarItems.Add(this.selectTableMenu_SelectColumn);
            this.richEditBarController1.BarItems.Add(this.selectTableMenu_SelectRow);
            this.richEditBarController1.BarItems.Add(this.selectTableMenu_SelectTable);
            this.richEditBarController1.BarItems.Add(this.deleteTableElementsItem1);
            this.richEditBarController1.BarItems.Add(this.deleteTableMenu_DeleteCells);
            this.richEditBarController1.BarItems.Add(this.deleteTableMenu_DeleteColumns);
            this.richEditBarController1.BarItems.Add(this.deleteTableMenu_DeleteRows);
            this.richEditBarController1.BarItems.Add(this.deleteTableMenu_DeleteTable);
            this.richEditBarController1.BarItems.Add(this.insertTableElementMenuItem_InsertRowsAbove);
            this.richEditBarController1.BarItems.Add(this.insertTableElementMenuItem_InsertRowsBelow);
            this.richEditBarController1.BarItems.Add(this.insertTableElementMenuItem_InsertColumnToLeft);
            this.richEditBarController1.BarItems.Add(this.insertTableElementMenuItem_InsertColumnsToRight);
            this.richEditBarController1.BarItems.Add(this.InsertTableElementMenuItem_InsertCells);
            this.richEditBarController1.BarItems.Add(this.mergeTableCellsItem1);
            this.richEditBarController1.BarItems.Add(this.showSplitTableCellsForm1);
            this.richEditBarController1.BarItems.Add(this.splitTableItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsTopLeftAlignmentItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsTopCenterAlignmentItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsTopRightAlignmentItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsMiddleLeftAlignmentItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsMiddleCenterAlignmentItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsMiddleRightAlignmentItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsBottomLeftAlignmentItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsBottomCenterAlignmentItem1);
            this.richEditBarController1.BarItems.Add(this.toggleTableCellsBottomRightAlignmentItem1);
            this.richEditBarController1.BarItems.Add(this.showTablePropertiesFormItem1);
            this.richEditBarController1.BarItems.Add(this.changeSectionPageMarginsItem1);
            this.richEditBarController1.BarItems.Add(this.insertTableItem);
            this.richEditBarController1.BarItems.Add(this.changeParagraphBackColorItem);
            this.richEditBarController1.Control = this.richEditControl;
            this.changeSectionPageMarginsItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("changeSectionPageMarginsItem1.Glyph")));
            this.changeSectionPageMarginsItem1.Id = 268;
            this.changeSectionPageMarginsItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("changeSectionPageMarginsItem1.LargeGlyph")));
            this.changeSectionPageMarginsItem1.Name = "changeSectionPageMarginsItem1";
            this.popupMenuQuickAccessBar.ItemLinks.Add(this.quickAccessMenuItem_Clear);
            this.popupMenuQuickAccessBar.ItemLinks.Add(this.quickAccessMenuItem_Import);
            this.popupMenuQuickAccessBar.ItemLinks.Add(this.quickAccessMenuItem_Export);
            this.popupMenuQuickAccessBar.ItemLinks.Add(this.quickAccessMenuItem_SaveAndExit);
            this.popupMenuQuickAccessBar.ItemLinks.Add(this.quickAccessMenuItem_ExitWithoutSaving);
            this.popupMenuQuickAccessBar.ItemLinks.Add(this.quickAccessMenuItem_Undo);
            this.popupMenuQuickAccessBar.ItemLinks.Add(this.quickAccessMenuItem_Redo);
            this.popupMenuQuickAccessBar.ItemLinks.Add(this.quickAccessMenuItem_ShowBelowRibbon, true);
            this.popupMenuQuickAccessBar.ItemLinks.Add(this.quickAccessMenuItem_MinimizeRibbon, true);
            this.popupMenuQuickAccessBar.Name = "popupMenuQuickAccessBar";
            this.popupMenuQuickAccessBar.Ribbon = this.ribbonControl;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tablePopupControlContainer);
            this.Controls.Add(this.richEditControl);
            this.Controls.Add(this.ribbonStatusBar1);
            this.Controls.Add(this.ribbonControl);
            this.MinimizeBox = false;
            this.Name = "RichTextEditorForm";
            this.Ribbon = this.ribbonControl;
            this.ShowInTaskbar = false;
            this.StatusBar = this.ribbonStatusBar1;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RichTextEditorForm_FormClosing);
            this.Load += new System.EventHandler(this.RichTextEditorForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemFontEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRichEditFontSizeEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuPaste)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_Width)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_Height)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_ColumnSpacing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuEmbeddedPictures)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuNumberedSubstrings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuZoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuDatabaseFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox_SizeAndScaleOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemBorderLineStyle1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemBorderLineWeight1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_BorderStyle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.insertPopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemZoomTrackBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroup3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRangeTrackBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemZoomTrackBar2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTrackBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablePopupControlContainer)).EndInit();
            this.tablePopupControlContainer.ResumeLayout(false);
            this.tablePopupControlContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.richEditBarController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuQuickAccessBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
