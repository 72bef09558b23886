namespace Seagull.Editors.RichText
{
    partial class RichTextEditorForm : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RichTextEditorForm));
            this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.applicationMenu = new DevExpress.XtraBars.Ribbon.ApplicationMenu(this.components);
            this.applicationButtonClear = new DevExpress.XtraBars.BarButtonItem();
            this.applicationButtonImport = new DevExpress.XtraBars.BarButtonItem();
            this.applicationButtonExport = new DevExpress.XtraBars.BarButtonItem();
            this.applicationButtonSaveAndExit = new DevExpress.XtraBars.BarButtonItem();
            this.applicationButtonExitWithoutSaving = new DevExpress.XtraBars.BarButtonItem();
            this.defaultBarAndDockingController1 = new DevExpress.XtraBars.DefaultBarAndDockingController(this.components);
            this.ribbonGroupFont_changeFontNameItem = new DevExpress.XtraRichEdit.UI.ChangeFontNameItem();
            this.repositoryItemFontEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemFontEdit();
            this.ribbonGroupFont_changeFontSizeItem = new DevExpress.XtraRichEdit.UI.ChangeFontSizeItem();
            this.repositoryItemRichEditFontSizeEdit1 = new DevExpress.XtraRichEdit.Design.RepositoryItemRichEditFontSizeEdit();
            this.richEditControl = new Seagull.Editors.RichText.SRichEditControl();
            this.ribbonGroupFont_changeFontColorItem = new DevExpress.XtraRichEdit.UI.ChangeFontColorItem();
            this.ribbonGroupFont_changeFontBackColorItem = new DevExpress.XtraRichEdit.UI.ChangeFontBackColorItem();
            this.ribbonGroupFont_toggleFontBoldItem = new DevExpress.XtraRichEdit.UI.ToggleFontBoldItem();
            this.ribbonGroupFont_toggleFontItalicItem = new DevExpress.XtraRichEdit.UI.ToggleFontItalicItem();
            this.ribbonGroupFont_toggleFontUnderlineItem = new DevExpress.XtraRichEdit.UI.ToggleFontUnderlineItem();
            this.ribbonGroupFont_toggleFontDoubleUnderlineItem = new DevExpress.XtraRichEdit.UI.ToggleFontDoubleUnderlineItem();
            this.ribbonGroupFont_toggleFontStrikeoutItem = new DevExpress.XtraRichEdit.UI.ToggleFontStrikeoutItem();
            this.ribbonGroupFont_toggleFontDoubleStrikeoutItem = new DevExpress.XtraRichEdit.UI.ToggleFontDoubleStrikeoutItem();
            this.ribbonGroupFont_toggleFontSuperscriptItem = new DevExpress.XtraRichEdit.UI.ToggleFontSuperscriptItem();
            this.ribbonGroupFont_toggleFontSubscriptItem = new DevExpress.XtraRichEdit.UI.ToggleFontSubscriptItem();
            this.ribbonGroupFont_fontSizeIncreaseItem = new DevExpress.XtraRichEdit.UI.FontSizeIncreaseItem();
            this.ribbonGroupFont_fontSizeDecreaseItem = new DevExpress.XtraRichEdit.UI.FontSizeDecreaseItem();
            this.ribbonGroupFont_clearFormattingItem = new DevExpress.XtraRichEdit.UI.ClearFormattingItem();
            this.showFontFormItem1 = new DevExpress.XtraRichEdit.UI.ShowFontFormItem();
            this.ribbonGroupFont_FontStyleBar = new DevExpress.XtraBars.BarButtonGroup();
            this.ribbonGroupFont_FontColorBar = new DevExpress.XtraBars.BarButtonGroup();
            this.ribbonGroupFont_FontSizingBar = new DevExpress.XtraBars.BarButtonGroup();
            this.ribbonGroupClipboard_cutItem = new DevExpress.XtraRichEdit.UI.CutItem();
            this.ribbonGroupClipboard_copyItem = new DevExpress.XtraRichEdit.UI.CopyItem();
            this.ribbonGroupClipboard_pasteItem = new DevExpress.XtraRichEdit.UI.PasteItem();
            this.popupMenuPaste = new DevExpress.XtraBars.PopupMenu(this.components);
            this.pasteMenuItem_Paste = new DevExpress.XtraRichEdit.UI.PasteItem();
            this.pasteMenuItem_PasteUnformatted = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonGroupParagraph_toggleParagraphAlignmentLeftItem = new DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentLeftItem();
            this.ribbonGroupParagraph_toggleParagraphAlignmentCenterItem = new DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentCenterItem();
            this.ribbonGroupParagraph_toggleParagraphAlignmentRightItem = new DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentRightItem();
            this.ribbonGroupParagraph_toggleParagraphAlignmentJustifyItem = new DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentJustifyItem();
            this.ribbonGroupParagraph_toggleNumberingListItem = new DevExpress.XtraRichEdit.UI.ToggleNumberingListItem();
            this.ribbonGroupParagraph_toggleBulletedListItem = new DevExpress.XtraRichEdit.UI.ToggleBulletedListItem();
            this.ribbonGroupParagraph_toggleMultiLevelListItem = new DevExpress.XtraRichEdit.UI.ToggleMultiLevelListItem();
            this.ribbonGroupParagraph_decreaseIndentItem = new DevExpress.XtraRichEdit.UI.DecreaseIndentItem();
            this.ribbonGroupParagraph_increaseIndentItem = new DevExpress.XtraRichEdit.UI.IncreaseIndentItem();
            this.ribbonGroupParagraph_toggleShowWhitespaceItem = new DevExpress.XtraRichEdit.UI.ToggleShowWhitespaceItem();
            this.showParagraphFormItem1 = new DevExpress.XtraRichEdit.UI.ShowParagraphFormItem();
            this.ribbonGroupParagraph_BulletsBar = new DevExpress.XtraBars.BarButtonGroup();
            this.ribbonGroupParagraph_IndentsBar = new DevExpress.XtraBars.BarButtonGroup();
            this.ribbonGroupParagraph_AlignmentBar = new DevExpress.XtraBars.BarButtonGroup();
            this.ribbonGroupEditing_findItem = new DevExpress.XtraRichEdit.UI.FindItem();
            this.ribbonGroupEditing_replaceItem = new DevExpress.XtraRichEdit.UI.ReplaceItem();
            this.ribbonGroupEditing_fileClearItem = new DevExpress.XtraRichEdit.UI.FileNewItem();
            this.ribbonGroupEditing_undoItem = new DevExpress.XtraRichEdit.UI.UndoItem();
            this.ribbonGroupEditing_redoItem = new DevExpress.XtraRichEdit.UI.RedoItem();
            this.ribbonGroupEditing_changeCaseBar = new DevExpress.XtraBars.BarSubItem();
            this.caseMenuItem_Lower = new DevExpress.XtraBars.BarButtonItem();
            this.caseMenuItem_Upper = new DevExpress.XtraBars.BarButtonItem();
            this.caseMenuItem_Toggle = new DevExpress.XtraBars.BarButtonItem();
            this.zoomMenuItem_50 = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonGroupDimensions_Columns = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.ribbonGroupDimensions_Width = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemSpinEdit_Width = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.ribbonGroupDimensions_Height = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemSpinEdit_Height = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.ribbonGroupDimensions_ColumnSpacing = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemSpinEdit_ColumnSpacing = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.ribbonGroupFile_Import = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonGroupFile_Export = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonGroupSpecialCharacters_InsertSymbol = new DevExpress.XtraBars.BarButtonItem();
            this.zoomMenuItem_75 = new DevExpress.XtraBars.BarButtonItem();
            this.zoomMenuItem_100 = new DevExpress.XtraBars.BarButtonItem();
            this.zoomMenuItem_150 = new DevExpress.XtraBars.BarButtonItem();
            this.zoomMenuItem_200 = new DevExpress.XtraBars.BarButtonItem();
            this.zoomMenuItem_25 = new DevExpress.XtraBars.BarButtonItem();
            this.zoomMenuItem_400 = new DevExpress.XtraBars.BarButtonItem();
            this.zoomMenuItem_800 = new DevExpress.XtraBars.BarButtonItem();
            this.zoomMenuItem_In = new DevExpress.XtraBars.BarButtonItem();
            this.zoomMenuItem_Out = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonGroupParagraph_ParagraphBar = new DevExpress.XtraBars.BarButtonGroup();
            this.ribbonGroupFont_ClearBar = new DevExpress.XtraBars.BarButtonGroup();
            this.ribbonGroupParagraph_Spacing = new DevExpress.XtraBars.BarSubItem();
            this.spacingMenuItem_Single = new Seagull.Editors.RichText.CommandLineSpacing();
            this.spacingMenuItem_115 = new DevExpress.XtraBars.BarButtonItem();
            this.spacingMenuItem_Sesquialteral = new Seagull.Editors.RichText.CommandLineSpacing();
            this.spacingMenuItem_Double = new Seagull.Editors.RichText.CommandLineSpacing();
            this.spacingMenuItem_250 = new DevExpress.XtraBars.BarButtonItem();
            this.spacingMenuItem_300 = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonGroupParagraph_SpacingBar = new DevExpress.XtraBars.BarButtonGroup();
            this.changeParagraphBackColorItem = new DevExpress.XtraRichEdit.UI.ChangeParagraphBackColorItem();
            this.ribbonGroupClipboard_FormatPainter = new DevExpress.XtraBars.BarCheckItem();
            this.ribbonGroupSpecialCharacters_ColumnBreak = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonGroupPictures_EmbeddedPicture = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuEmbeddedPictures = new DevExpress.XtraBars.PopupMenu(this.components);
            this.embeddedPictureMenuItem_File = new DevExpress.XtraBars.BarButtonItem();
            this.embeddedPictureMenuItem_Scanner = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonGroupMergedFields_insertNamedSubString = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuNumberedSubstrings = new DevExpress.XtraBars.PopupMenu(this.components);
            this.ribbonTextItem_Record = new DevExpress.XtraBars.BarStaticItem();
            this.ribbonButtonItem_First = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonButtonItem_Previous = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonEditItem_Record = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.ribbonButtonItem_Next = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonButtonItem_Last = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonButtonItem_Zoom = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuZoom = new DevExpress.XtraBars.PopupMenu(this.components);
            this.ribbonGroupView_FieldCodesItem = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonGroupView_FieldNamesItem = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonGroupView_MergedDataItem = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonGroupMergedFields_insertDatabaseField = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuDatabaseFields = new DevExpress.XtraBars.PopupMenu(this.components);
            this.quickAccessMenuItem_Undo = new DevExpress.XtraBars.BarCheckItem();
            this.quickAccessMenuItem_Redo = new DevExpress.XtraBars.BarCheckItem();
            this.quickAccessMenuItem_Clear = new DevExpress.XtraBars.BarCheckItem();
            this.quickAccessMenuItem_Import = new DevExpress.XtraBars.BarCheckItem();
            this.quickAccessMenuItem_SaveAndExit = new DevExpress.XtraBars.BarCheckItem();
            this.quickAccessMenuItem_Export = new DevExpress.XtraBars.BarCheckItem();
            this.quickAccessMenuItem_ExitWithoutSaving = new DevExpress.XtraBars.BarCheckItem();
            this.quickAccessMenuItem_ShowBelowRibbon = new DevExpress.XtraBars.BarButtonItem();
            this.quickAccessMenuItem_MinimizeRibbon = new DevExpress.XtraBars.BarCheckItem();
            this.ribbonGroupView_Zoom100 = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonGroupView_Zoom200 = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonGroupView_Zoom400 = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonGroupSizeandScaling_SizeandScalingOptions = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemImageComboBox_SizeAndScaleOptions = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.barStaticPlaceholder = new DevExpress.XtraBars.BarStaticItem();
            this.ribbonGroupTables_Table = new DevExpress.XtraRichEdit.UI.InsertTableItem();
            this.changeTableCellsShadingItem1 = new DevExpress.XtraRichEdit.UI.ChangeTableCellsShadingItem();
            this.changeTableBordersItem1 = new DevExpress.XtraRichEdit.UI.ChangeTableBordersItem();
            this.toggleTableCellsBottomBorderItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsBottomBorderItem();
            this.toggleTableCellsTopBorderItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsTopBorderItem();
            this.toggleTableCellsLeftBorderItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsLeftBorderItem();
            this.toggleTableCellsRightBorderItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsRightBorderItem();
            this.resetTableCellsAllBordersItem1 = new DevExpress.XtraRichEdit.UI.ResetTableCellsAllBordersItem();
            this.toggleTableCellsAllBordersItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsAllBordersItem();
            this.toggleTableCellsOutsideBorderItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsOutsideBorderItem();
            this.toggleTableCellsInsideBorderItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsInsideBorderItem();
            this.toggleTableCellsInsideHorizontalBorderItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsInsideHorizontalBorderItem();
            this.toggleTableCellsInsideVerticalBorderItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsInsideVerticalBorderItem();
            this.toggleShowTableGridLinesItem1 = new DevExpress.XtraRichEdit.UI.ToggleShowTableGridLinesItem();
            this.changeTableBorderLineStyleItem1 = new DevExpress.XtraRichEdit.UI.ChangeTableBorderLineStyleItem();
            this.repositoryItemBorderLineStyle1 = new DevExpress.XtraRichEdit.Forms.Design.RepositoryItemBorderLineStyle();
            this.changeTableBorderLineWeightItem1 = new DevExpress.XtraRichEdit.UI.ChangeTableBorderLineWeightItem();
            this.repositoryItemBorderLineWeight1 = new DevExpress.XtraRichEdit.Forms.Design.RepositoryItemBorderLineWeight();
            this.changeTableBorderColorItem1 = new DevExpress.XtraRichEdit.UI.ChangeTableBorderColorItem();
            this.selectTableElementsItem1 = new DevExpress.XtraRichEdit.UI.SelectTableElementsItem();
            this.selectTableMenu_SelectCell = new DevExpress.XtraRichEdit.UI.SelectTableCellItem();
            this.selectTableMenu_SelectColumn = new DevExpress.XtraRichEdit.UI.SelectTableColumnItem();
            this.selectTableMenu_SelectRow = new DevExpress.XtraRichEdit.UI.SelectTableRowItem();
            this.selectTableMenu_SelectTable = new DevExpress.XtraRichEdit.UI.SelectTableItem();
            this.deleteTableElementsItem1 = new DevExpress.XtraRichEdit.UI.DeleteTableElementsItem();
            this.deleteTableMenu_DeleteCells = new DevExpress.XtraRichEdit.UI.ShowDeleteTableCellsFormItem();
            this.deleteTableMenu_DeleteColumns = new DevExpress.XtraRichEdit.UI.DeleteTableColumnsItem();
            this.deleteTableMenu_DeleteRows = new DevExpress.XtraRichEdit.UI.DeleteTableRowsItem();
            this.deleteTableMenu_DeleteTable = new DevExpress.XtraRichEdit.UI.DeleteTableItem();
            this.insertTableElementMenuItem_InsertRowsAbove = new DevExpress.XtraRichEdit.UI.InsertTableRowAboveItem();
            this.insertTableElementMenuItem_InsertRowsBelow = new DevExpress.XtraRichEdit.UI.InsertTableRowBelowItem();
            this.insertTableElementMenuItem_InsertColumnToLeft = new DevExpress.XtraRichEdit.UI.InsertTableColumnToLeftItem();
            this.insertTableElementMenuItem_InsertColumnsToRight = new DevExpress.XtraRichEdit.UI.InsertTableColumnToRightItem();
            this.InsertTableElementMenuItem_InsertCells = new DevExpress.XtraRichEdit.UI.ShowInsertTableCellsFormItem();
            this.mergeTableCellsItem1 = new DevExpress.XtraRichEdit.UI.MergeTableCellsItem();
            this.showSplitTableCellsForm1 = new DevExpress.XtraRichEdit.UI.ShowSplitTableCellsForm();
            this.splitTableItem1 = new DevExpress.XtraRichEdit.UI.SplitTableItem();
            this.toggleTableCellsTopLeftAlignmentItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsTopLeftAlignmentItem();
            this.toggleTableCellsTopCenterAlignmentItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsTopCenterAlignmentItem();
            this.toggleTableCellsTopRightAlignmentItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsTopRightAlignmentItem();
            this.toggleTableCellsMiddleLeftAlignmentItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsMiddleLeftAlignmentItem();
            this.toggleTableCellsMiddleCenterAlignmentItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsMiddleCenterAlignmentItem();
            this.toggleTableCellsMiddleRightAlignmentItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsMiddleRightAlignmentItem();
            this.toggleTableCellsBottomLeftAlignmentItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsBottomLeftAlignmentItem();
            this.toggleTableCellsBottomCenterAlignmentItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsBottomCenterAlignmentItem();
            this.toggleTableCellsBottomRightAlignmentItem1 = new DevExpress.XtraRichEdit.UI.ToggleTableCellsBottomRightAlignmentItem();
            this.insertTableElements1 = new DevExpress.XtraBars.BarSubItem();
            this.borderStylesButton1 = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenu_BorderStyle = new DevExpress.XtraBars.PopupMenu(this.components);
            this.insertMenuButton = new DevExpress.XtraBars.BarButtonItem();
            this.insertPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.showTablePropertiesFormItem1 = new DevExpress.XtraRichEdit.UI.ShowTablePropertiesFormItem();
            this.barButtonItemHelp = new DevExpress.XtraBars.BarButtonItem();
            this.insertTableItem = new DevExpress.XtraRichEdit.UI.InsertTableItem();
            this.ribbonPageHome = new DevExpress.XtraRichEdit.UI.HomeRibbonPage();
            this.ribbonGroup_Home_Clipboard = new DevExpress.XtraRichEdit.UI.ClipboardRibbonPageGroup();
            this.ribbonGroup_Home_Font = new DevExpress.XtraRichEdit.UI.FontRibbonPageGroup();
            this.ribbonGroup_Home_Paragraph = new DevExpress.XtraRichEdit.UI.ParagraphRibbonPageGroup();
            this.ribbonGroup_Home_Editing = new DevExpress.XtraRichEdit.UI.EditingRibbonPageGroup();
            this.ribbonPageInsert = new DevExpress.XtraRichEdit.UI.InsertRibbonPage();
            this.ribbonGroup_Insert_Breaks = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonGroup_Insert_Tables = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonGroup_Insert_Pictures = new DevExpress.XtraRichEdit.UI.IllustrationsRibbonPageGroup();
            this.ribbonGroup_Insert_MergeFields = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonGroup_Insert_Symbols = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageMergeFields = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonGroup_MergeFields_Insert = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonGroup_MergeFields_View = new DevExpress.XtraRichEdit.UI.MailMergeRibbonPageGroup();
            this.tableLayoutRibbonPage1 = new DevExpress.XtraRichEdit.UI.TableLayoutRibbonPage();
            this.tableInsertPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.tableTableRibbonPageGroup1 = new DevExpress.XtraRichEdit.UI.TableTableRibbonPageGroup();
            this.tableMergeRibbonPageGroup1 = new DevExpress.XtraRichEdit.UI.TableMergeRibbonPageGroup();
            this.tableRowsAndColumnsRibbonPageGroup1 = new DevExpress.XtraRichEdit.UI.TableRowsAndColumnsRibbonPageGroup();
            this.tableAlignmentRibbonPageGroup1 = new DevExpress.XtraRichEdit.UI.TableAlignmentRibbonPageGroup();
            this.tableStylesRibbonPageGroup1 = new DevExpress.XtraRichEdit.UI.TableStylesRibbonPageGroup();
            this.tableBorderGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageLayout = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonGroup_Layout_SizeandScaling = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonGroup_Layout_Columns = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageView = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonGroup_View_View = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemZoomTrackBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemZoomTrackBar();
            this.repositoryItemSpinEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemRadioGroup1 = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
            this.repositoryItemRadioGroup2 = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
            this.repositoryItemRadioGroup3 = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
            this.repositoryItemRangeTrackBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemRangeTrackBar();
            this.repositoryItemZoomTrackBar2 = new DevExpress.XtraEditors.Repository.RepositoryItemZoomTrackBar();
            this.repositoryItemTrackBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemTrackBar();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.ribbonStatusBar1 = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.tablePopupControlContainer = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.richEditBarController1 = new DevExpress.XtraRichEdit.UI.RichEditBarController();
            this.changeSectionPageMarginsItem1 = new DevExpress.XtraRichEdit.UI.ChangeSectionPageMarginsItem();
            this.popupMenuQuickAccessBar = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemFontEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRichEditFontSizeEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuPaste)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_Width)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_Height)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_ColumnSpacing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuEmbeddedPictures)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuNumberedSubstrings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuDatabaseFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox_SizeAndScaleOptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemBorderLineStyle1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemBorderLineWeight1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_BorderStyle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.insertPopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemZoomTrackBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroup3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRangeTrackBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemZoomTrackBar2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTrackBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablePopupControlContainer)).BeginInit();
            this.tablePopupControlContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.richEditBarController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuQuickAccessBar)).BeginInit();
            this.SuspendLayout();
            // 
            // defaultLookAndFeel
            // 
            this.defaultLookAndFeel.LookAndFeel.SkinName = "Blue";
            this.defaultLookAndFeel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.defaultLookAndFeel.LookAndFeel.UseWindowsXPTheme = true;
            // 
            // ribbonControl
            // 
            this.ribbonControl.ApplicationButtonDropDownControl = this.applicationMenu;
            resources.ApplyResources(this.ribbonControl, "ribbonControl");
            this.ribbonControl.Controller = this.defaultBarAndDockingController1.Controller;
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem,
            this.ribbonGroupFont_changeFontNameItem,
            this.ribbonGroupFont_changeFontSizeItem,
            this.ribbonGroupFont_changeFontColorItem,
            this.ribbonGroupFont_changeFontBackColorItem,
            this.ribbonGroupFont_toggleFontBoldItem,
            this.ribbonGroupFont_toggleFontItalicItem,
            this.ribbonGroupFont_toggleFontUnderlineItem,
            this.ribbonGroupFont_toggleFontDoubleUnderlineItem,
            this.ribbonGroupFont_toggleFontStrikeoutItem,
            this.ribbonGroupFont_toggleFontDoubleStrikeoutItem,
            this.ribbonGroupFont_toggleFontSuperscriptItem,
            this.ribbonGroupFont_toggleFontSubscriptItem,
            this.ribbonGroupFont_fontSizeIncreaseItem,
            this.ribbonGroupFont_fontSizeDecreaseItem,
            this.ribbonGroupFont_clearFormattingItem,
            this.showFontFormItem1,
            this.ribbonGroupFont_FontStyleBar,
            this.ribbonGroupFont_FontColorBar,
            this.ribbonGroupFont_FontSizingBar,
            this.ribbonGroupClipboard_cutItem,
            this.ribbonGroupClipboard_copyItem,
            this.ribbonGroupClipboard_pasteItem,
            this.ribbonGroupParagraph_toggleParagraphAlignmentLeftItem,
            this.ribbonGroupParagraph_toggleParagraphAlignmentCenterItem,
            this.ribbonGroupParagraph_toggleParagraphAlignmentRightItem,
            this.ribbonGroupParagraph_toggleParagraphAlignmentJustifyItem,
            this.ribbonGroupParagraph_toggleNumberingListItem,
            this.ribbonGroupParagraph_toggleBulletedListItem,
            this.ribbonGroupParagraph_toggleMultiLevelListItem,
            this.ribbonGroupParagraph_decreaseIndentItem,
            this.ribbonGroupParagraph_increaseIndentItem,
            this.ribbonGroupParagraph_toggleShowWhitespaceItem,
            this.showParagraphFormItem1,
            this.ribbonGroupParagraph_BulletsBar,
            this.ribbonGroupParagraph_IndentsBar,
            this.ribbonGroupParagraph_AlignmentBar,
            this.ribbonGroupEditing_findItem,
            this.ribbonGroupEditing_replaceItem,
            this.ribbonGroupEditing_fileClearItem,
            this.ribbonGroupEditing_undoItem,
            this.ribbonGroupEditing_redoItem,
            this.ribbonGroupEditing_changeCaseBar,
            this.caseMenuItem_Lower,
            this.caseMenuItem_Upper,
            this.caseMenuItem_Toggle,
            this.zoomMenuItem_50,
            this.ribbonGroupDimensions_Columns,
            this.ribbonGroupDimensions_Width,
            this.ribbonGroupDimensions_Height,
            this.ribbonGroupDimensions_ColumnSpacing,
            this.ribbonGroupFile_Import,
            this.ribbonGroupFile_Export,
            this.ribbonGroupSpecialCharacters_InsertSymbol,
            this.zoomMenuItem_75,
            this.zoomMenuItem_100,
            this.zoomMenuItem_150,
            this.zoomMenuItem_200,
            this.zoomMenuItem_25,
            this.zoomMenuItem_400,
            this.zoomMenuItem_800,
            this.zoomMenuItem_In,
            this.zoomMenuItem_Out,
            this.ribbonGroupParagraph_ParagraphBar,
            this.ribbonGroupFont_ClearBar,
            this.ribbonGroupParagraph_Spacing,
            this.spacingMenuItem_Single,
            this.spacingMenuItem_Sesquialteral,
            this.spacingMenuItem_Double,
            this.ribbonGroupParagraph_SpacingBar,
            this.ribbonGroupClipboard_FormatPainter,
            this.ribbonGroupSpecialCharacters_ColumnBreak,
            this.ribbonGroupPictures_EmbeddedPicture,
            this.embeddedPictureMenuItem_File,
            this.embeddedPictureMenuItem_Scanner,
            this.spacingMenuItem_115,
            this.spacingMenuItem_250,
            this.spacingMenuItem_300,
            this.pasteMenuItem_Paste,
            this.pasteMenuItem_PasteUnformatted,
            this.ribbonGroupMergedFields_insertNamedSubString,
            this.applicationButtonClear,
            this.applicationButtonImport,
            this.applicationButtonExport,
            this.applicationButtonSaveAndExit,
            this.applicationButtonExitWithoutSaving,
            this.ribbonTextItem_Record,
            this.ribbonButtonItem_First,
            this.ribbonButtonItem_Previous,
            this.ribbonEditItem_Record,
            this.ribbonButtonItem_Next,
            this.ribbonButtonItem_Last,
            this.ribbonButtonItem_Zoom,
            this.ribbonGroupView_FieldCodesItem,
            this.ribbonGroupView_FieldNamesItem,
            this.ribbonGroupView_MergedDataItem,
            this.ribbonGroupMergedFields_insertDatabaseField,
            this.quickAccessMenuItem_Undo,
            this.quickAccessMenuItem_Redo,
            this.quickAccessMenuItem_Clear,
            this.quickAccessMenuItem_Import,
            this.quickAccessMenuItem_SaveAndExit,
            this.quickAccessMenuItem_Export,
            this.quickAccessMenuItem_ExitWithoutSaving,
            this.quickAccessMenuItem_ShowBelowRibbon,
            this.quickAccessMenuItem_MinimizeRibbon,
            this.ribbonGroupView_Zoom100,
            this.ribbonGroupView_Zoom200,
            this.ribbonGroupView_Zoom400,
            this.ribbonGroupSizeandScaling_SizeandScalingOptions,
            this.barStaticPlaceholder,
            this.ribbonGroupTables_Table,
            this.changeTableCellsShadingItem1,
            this.changeTableBordersItem1,
            this.toggleTableCellsBottomBorderItem1,
            this.toggleTableCellsTopBorderItem1,
            this.toggleTableCellsLeftBorderItem1,
            this.toggleTableCellsRightBorderItem1,
            this.resetTableCellsAllBordersItem1,
            this.toggleTableCellsAllBordersItem1,
            this.toggleTableCellsOutsideBorderItem1,
            this.toggleTableCellsInsideBorderItem1,
            this.toggleTableCellsInsideHorizontalBorderItem1,
            this.toggleTableCellsInsideVerticalBorderItem1,
            this.toggleShowTableGridLinesItem1,
            this.changeTableBorderLineStyleItem1,
            this.changeTableBorderLineWeightItem1,
            this.changeTableBorderColorItem1,
            this.selectTableElementsItem1,
            this.selectTableMenu_SelectCell,
            this.selectTableMenu_SelectColumn,
            this.selectTableMenu_SelectRow,
            this.selectTableMenu_SelectTable,
            this.deleteTableElementsItem1,
            this.deleteTableMenu_DeleteCells,
            this.deleteTableMenu_DeleteColumns,
            this.deleteTableMenu_DeleteRows,
            this.deleteTableMenu_DeleteTable,
            this.insertTableElementMenuItem_InsertRowsAbove,
            this.insertTableElementMenuItem_InsertRowsBelow,
            this.insertTableElementMenuItem_InsertColumnToLeft,
            this.insertTableElementMenuItem_InsertColumnsToRight,
            this.InsertTableElementMenuItem_InsertCells,
            this.mergeTableCellsItem1,
            this.showSplitTableCellsForm1,
            this.splitTableItem1,
            this.toggleTableCellsTopLeftAlignmentItem1,
            this.toggleTableCellsTopCenterAlignmentItem1,
            this.toggleTableCellsTopRightAlignmentItem1,
            this.toggleTableCellsMiddleLeftAlignmentItem1,
            this.toggleTableCellsMiddleCenterAlignmentItem1,
            this.toggleTableCellsMiddleRightAlignmentItem1,
            this.toggleTableCellsBottomLeftAlignmentItem1,
            this.toggleTableCellsBottomCenterAlignmentItem1,
            this.toggleTableCellsBottomRightAlignmentItem1,
            this.insertTableElements1,
            this.borderStylesButton1,
            this.insertMenuButton,
            this.showTablePropertiesFormItem1,
            this.barButtonItemHelp,
            this.insertTableItem,
            this.changeParagraphBackColorItem});
            this.ribbonControl.MaxItemId = 298;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.PageHeaderItemLinks.Add(this.barButtonItemHelp);
            this.ribbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageHome,
            this.ribbonPageInsert,
            this.ribbonPageMergeFields,
            this.tableLayoutRibbonPage1,
            this.ribbonPageLayout,
            this.ribbonPageView});
            this.ribbonControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemFontEdit1,
            this.repositoryItemRichEditFontSizeEdit1,
            this.repositoryItemSpinEdit1,
            this.repositoryItemTextEdit1,
            this.repositoryItemSpinEdit_Width,
            this.repositoryItemSpinEdit_Height,
            this.repositoryItemSpinEdit_ColumnSpacing,
            this.repositoryItemCheckEdit1,
            this.repositoryItemCheckEdit2,
            this.repositoryItemZoomTrackBar1,
            this.repositoryItemSpinEdit5,
            this.repositoryItemRadioGroup1,
            this.repositoryItemRadioGroup2,
            this.repositoryItemRadioGroup3,
            this.repositoryItemRangeTrackBar1,
            this.repositoryItemZoomTrackBar2,
            this.repositoryItemTextEdit2,
            this.repositoryItemTrackBar1,
            this.repositoryItemButtonEdit1,
            this.repositoryItemTextEdit3,
            this.repositoryItemComboBox1,
            this.repositoryItemImageComboBox_SizeAndScaleOptions,
            this.repositoryItemBorderLineStyle1,
            this.repositoryItemBorderLineWeight1,
            this.repositoryItemPopupContainerEdit1});
            this.ribbonControl.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2010;
            this.ribbonControl.StatusBar = this.ribbonStatusBar1;
            this.ribbonControl.Toolbar.ItemLinks.Add(this.ribbonGroupEditing_undoItem);
            this.ribbonControl.Toolbar.ItemLinks.Add(this.ribbonGroupEditing_redoItem);
            this.ribbonControl.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Above;
            this.ribbonControl.ShowCustomizationMenu += new DevExpress.XtraBars.Ribbon.RibbonCustomizationMenuEventHandler(this.ribbonControl_ShowCustomizationMenu);
            this.ribbonControl.SelectedPageChanged += new System.EventHandler(this.ribbonControl_SelectedPageChanged);
            // 
            // applicationMenu
            // 
            this.applicationMenu.ItemLinks.Add(this.applicationButtonClear);
            this.applicationMenu.ItemLinks.Add(this.applicationButtonImport, true);
            this.applicationMenu.ItemLinks.Add(this.applicationButtonExport);
            this.applicationMenu.ItemLinks.Add(this.applicationButtonSaveAndExit, true);
            this.applicationMenu.ItemLinks.Add(this.applicationButtonExitWithoutSaving);
            this.applicationMenu.Name = "applicationMenu";
            this.applicationMenu.Ribbon = this.ribbonControl;
            this.applicationMenu.MenuDrawMode = DevExpress.XtraBars.MenuDrawMode.LargeImagesText;
            // 
            // applicationButtonClear
            // 
            resources.ApplyResources(this.applicationButtonClear, "applicationButtonClear");
            this.applicationButtonClear.Glyph = global::Seagull.Editors.RichText.Properties.Resources.Clear;
            this.applicationButtonClear.Id = 111;
            this.applicationButtonClear.LargeGlyph = global::Seagull.Editors.RichText.Properties.Resources.Clear;
            this.applicationButtonClear.Name = "applicationButtonClear";
            this.applicationButtonClear.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.applicationButtonNew_ItemPress);
            // 
            // applicationButtonImport
            // 
            resources.ApplyResources(this.applicationButtonImport, "applicationButtonImport");
            this.applicationButtonImport.Glyph = global::Seagull.Editors.RichText.Properties.Resources.Open;
            this.applicationButtonImport.Id = 112;
            this.applicationButtonImport.LargeGlyph = global::Seagull.Editors.RichText.Properties.Resources.Open;
            this.applicationButtonImport.Name = "applicationButtonImport";
            this.applicationButtonImport.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.CommonGroupItem_Import_ItemPress);
            // 
            // applicationButtonExport
            // 
            resources.ApplyResources(this.applicationButtonExport, "applicationButtonExport");
            this.applicationButtonExport.Glyph = global::Seagull.Editors.RichText.Properties.Resources.Save;
            this.applicationButtonExport.Id = 113;
            this.applicationButtonExport.LargeGlyph = global::Seagull.Editors.RichText.Properties.Resources.Save;
            this.applicationButtonExport.Name = "applicationButtonExport";
            this.applicationButtonExport.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.CommonGroupItem_Export_ItemPress);
            // 
            // applicationButtonSaveAndExit
            // 
            resources.ApplyResources(this.applicationButtonSaveAndExit, "applicationButtonSaveAndExit");
            this.applicationButtonSaveAndExit.Glyph = global::Seagull.Editors.RichText.Properties.Resources.SaveAndExit;
            this.applicationButtonSaveAndExit.Id = 114;
            this.applicationButtonSaveAndExit.LargeGlyph = global::Seagull.Editors.RichText.Properties.Resources.SaveAndExit;
            this.applicationButtonSaveAndExit.Name = "applicationButtonSaveAndExit";
            this.applicationButtonSaveAndExit.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.applicationButtonSaveAndExit_ItemPress);
            // 
            // applicationButtonExitWithoutSaving
            // 
            resources.ApplyResources(this.applicationButtonExitWithoutSaving, "applicationButtonExitWithoutSaving");
            this.applicationButtonExitWithoutSaving.Glyph = global::Seagull.Editors.RichText.Properties.Resources.Exit;
            this.applicationButtonExitWithoutSaving.Id = 115;
            this.applicationButtonExitWithoutSaving.LargeGlyph = global::Seagull.Editors.RichText.Properties.Resources.Exit;
            this.applicationButtonExitWithoutSaving.Name = "applicationButtonExitWithoutSaving";
            this.applicationButtonExitWithoutSaving.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.applicationButtonExitWithoutSaving_ItemPress);
            // 
            // defaultBarAndDockingController1
            // 
            this.defaultBarAndDockingController1.Controller.PaintStyleName = "Office2003";
            this.defaultBarAndDockingController1.Controller.PropertiesBar.DefaultGlyphSize = new System.Drawing.Size(16, 16);
            this.defaultBarAndDockingController1.Controller.PropertiesBar.DefaultLargeGlyphSize = new System.Drawing.Size(32, 32);
            // 
            // ribbonGroupFont_changeFontNameItem
            // 
            this.ribbonGroupFont_changeFontNameItem.Edit = this.repositoryItemFontEdit1;
            this.ribbonGroupFont_changeFontNameItem.Id = 0;
            this.ribbonGroupFont_changeFontNameItem.Name = "ribbonGroupFont_changeFontNameItem";
            resources.ApplyResources(this.ribbonGroupFont_changeFontNameItem, "ribbonGroupFont_changeFontNameItem");
            // 
            // repositoryItemFontEdit1
            // 
            resources.ApplyResources(this.repositoryItemFontEdit1, "repositoryItemFontEdit1");
            this.repositoryItemFontEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemFontEdit1.Buttons"))))});
            this.repositoryItemFontEdit1.Name = "repositoryItemFontEdit1";
            // 
            // ribbonGroupFont_changeFontSizeItem
            // 
            this.ribbonGroupFont_changeFontSizeItem.Edit = this.repositoryItemRichEditFontSizeEdit1;
            this.ribbonGroupFont_changeFontSizeItem.Id = 1;
            this.ribbonGroupFont_changeFontSizeItem.Name = "ribbonGroupFont_changeFontSizeItem";
            // 
            // repositoryItemRichEditFontSizeEdit1
            // 
            resources.ApplyResources(this.repositoryItemRichEditFontSizeEdit1, "repositoryItemRichEditFontSizeEdit1");
            this.repositoryItemRichEditFontSizeEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemRichEditFontSizeEdit1.Buttons"))))});
            this.repositoryItemRichEditFontSizeEdit1.Control = this.richEditControl;
            this.repositoryItemRichEditFontSizeEdit1.Name = "repositoryItemRichEditFontSizeEdit1";
            // 
            // richEditControl
            // 
            this.richEditControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            resources.ApplyResources(this.richEditControl, "richEditControl");
            this.richEditControl.LookAndFeel.SkinName = "Blue";
            this.richEditControl.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.richEditControl.LookAndFeel.UseWindowsXPTheme = true;
            this.richEditControl.MenuManager = this.ribbonControl;
            this.richEditControl.Name = "richEditControl";
            this.richEditControl.Options.Behavior.CreateNew = DevExpress.XtraRichEdit.DocumentCapability.Disabled;
            this.richEditControl.Options.DocumentCapabilities.Bookmarks = DevExpress.XtraRichEdit.DocumentCapability.Hidden;
            this.richEditControl.Options.DocumentCapabilities.Hyperlinks = DevExpress.XtraRichEdit.DocumentCapability.Hidden;
            this.richEditControl.Options.Fields.HighlightColor = System.Drawing.Color.PaleGreen;
            this.richEditControl.Options.Fields.HighlightMode = DevExpress.XtraRichEdit.FieldsHighlightMode.Always;
            this.richEditControl.Options.Fields.UseCurrentCultureDateTimeFormat = false;
            this.richEditControl.Options.MailMerge.KeepLastParagraph = false;
            this.richEditControl.Views.PrintLayoutView.MaxHorizontalPageCount = 1;
            this.richEditControl.PopupMenuShowing += new DevExpress.XtraRichEdit.PopupMenuShowingEventHandler(this.richEditControl_PopupMenuShowing);
            this.richEditControl.CustomDrawActiveView += new DevExpress.XtraRichEdit.RichEditViewCustomDrawEventHandler(this.richEditControl_CustomDrawActiveView);
            this.richEditControl.SelectionChanged += new System.EventHandler(this.richEditControl_SelectionChanged);
            this.richEditControl.ContentChanged += new System.EventHandler(this.richEditControl_ContentChanged);
            this.richEditControl.ZoomChanged += new System.EventHandler(this.richEditControl_ZoomChanged);
            this.richEditControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richEditControl_KeyDown);
            this.richEditControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.richEditControl_MouseUp);
            // 
            // ribbonGroupFont_changeFontColorItem
            // 
            this.ribbonGroupFont_changeFontColorItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_changeFontColorItem.Glyph")));
            this.ribbonGroupFont_changeFontColorItem.Id = 2;
            this.ribbonGroupFont_changeFontColorItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_changeFontColorItem.LargeGlyph")));
            this.ribbonGroupFont_changeFontColorItem.Name = "ribbonGroupFont_changeFontColorItem";
            // 
            // ribbonGroupFont_changeFontBackColorItem
            // 
            this.ribbonGroupFont_changeFontBackColorItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_changeFontBackColorItem.Glyph")));
            this.ribbonGroupFont_changeFontBackColorItem.Id = 3;
            this.ribbonGroupFont_changeFontBackColorItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_changeFontBackColorItem.LargeGlyph")));
            this.ribbonGroupFont_changeFontBackColorItem.Name = "ribbonGroupFont_changeFontBackColorItem";
            // 
            // ribbonGroupFont_toggleFontBoldItem
            // 
            this.ribbonGroupFont_toggleFontBoldItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontBoldItem.Glyph")));
            this.ribbonGroupFont_toggleFontBoldItem.Id = 4;
            this.ribbonGroupFont_toggleFontBoldItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontBoldItem.LargeGlyph")));
            this.ribbonGroupFont_toggleFontBoldItem.Name = "ribbonGroupFont_toggleFontBoldItem";
            // 
            // ribbonGroupFont_toggleFontItalicItem
            // 
            this.ribbonGroupFont_toggleFontItalicItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontItalicItem.Glyph")));
            this.ribbonGroupFont_toggleFontItalicItem.Id = 5;
            this.ribbonGroupFont_toggleFontItalicItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontItalicItem.LargeGlyph")));
            this.ribbonGroupFont_toggleFontItalicItem.Name = "ribbonGroupFont_toggleFontItalicItem";
            // 
            // ribbonGroupFont_toggleFontUnderlineItem
            // 
            this.ribbonGroupFont_toggleFontUnderlineItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontUnderlineItem.Glyph")));
            this.ribbonGroupFont_toggleFontUnderlineItem.Id = 6;
            this.ribbonGroupFont_toggleFontUnderlineItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontUnderlineItem.LargeGlyph")));
            this.ribbonGroupFont_toggleFontUnderlineItem.Name = "ribbonGroupFont_toggleFontUnderlineItem";
            // 
            // ribbonGroupFont_toggleFontDoubleUnderlineItem
            // 
            this.ribbonGroupFont_toggleFontDoubleUnderlineItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontDoubleUnderlineItem.Glyph")));
            this.ribbonGroupFont_toggleFontDoubleUnderlineItem.Id = 7;
            this.ribbonGroupFont_toggleFontDoubleUnderlineItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontDoubleUnderlineItem.LargeGlyph")));
            this.ribbonGroupFont_toggleFontDoubleUnderlineItem.Name = "ribbonGroupFont_toggleFontDoubleUnderlineItem";
            resources.ApplyResources(this.ribbonGroupFont_toggleFontDoubleUnderlineItem, "ribbonGroupFont_toggleFontDoubleUnderlineItem");
            // 
            // ribbonGroupFont_toggleFontStrikeoutItem
            // 
            this.ribbonGroupFont_toggleFontStrikeoutItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontStrikeoutItem.Glyph")));
            this.ribbonGroupFont_toggleFontStrikeoutItem.Id = 8;
            this.ribbonGroupFont_toggleFontStrikeoutItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontStrikeoutItem.LargeGlyph")));
            this.ribbonGroupFont_toggleFontStrikeoutItem.Name = "ribbonGroupFont_toggleFontStrikeoutItem";
            // 
            // ribbonGroupFont_toggleFontDoubleStrikeoutItem
            // 
            this.ribbonGroupFont_toggleFontDoubleStrikeoutItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontDoubleStrikeoutItem.Glyph")));
            this.ribbonGroupFont_toggleFontDoubleStrikeoutItem.Id = 9;
            this.ribbonGroupFont_toggleFontDoubleStrikeoutItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontDoubleStrikeoutItem.LargeGlyph")));
            this.ribbonGroupFont_toggleFontDoubleStrikeoutItem.Name = "ribbonGroupFont_toggleFontDoubleStrikeoutItem";
            resources.ApplyResources(this.ribbonGroupFont_toggleFontDoubleStrikeoutItem, "ribbonGroupFont_toggleFontDoubleStrikeoutItem");
            // 
            // ribbonGroupFont_toggleFontSuperscriptItem
            // 
            this.ribbonGroupFont_toggleFontSuperscriptItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontSuperscriptItem.Glyph")));
            this.ribbonGroupFont_toggleFontSuperscriptItem.Id = 10;
            this.ribbonGroupFont_toggleFontSuperscriptItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontSuperscriptItem.LargeGlyph")));
            this.ribbonGroupFont_toggleFontSuperscriptItem.Name = "ribbonGroupFont_toggleFontSuperscriptItem";
            // 
            // ribbonGroupFont_toggleFontSubscriptItem
            // 
            this.ribbonGroupFont_toggleFontSubscriptItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontSubscriptItem.Glyph")));
            this.ribbonGroupFont_toggleFontSubscriptItem.Id = 11;
            this.ribbonGroupFont_toggleFontSubscriptItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_toggleFontSubscriptItem.LargeGlyph")));
            this.ribbonGroupFont_toggleFontSubscriptItem.Name = "ribbonGroupFont_toggleFontSubscriptItem";
            // 
            // ribbonGroupFont_fontSizeIncreaseItem
            // 
            this.ribbonGroupFont_fontSizeIncreaseItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_fontSizeIncreaseItem.Glyph")));
            this.ribbonGroupFont_fontSizeIncreaseItem.Id = 12;
            this.ribbonGroupFont_fontSizeIncreaseItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_fontSizeIncreaseItem.LargeGlyph")));
            this.ribbonGroupFont_fontSizeIncreaseItem.Name = "ribbonGroupFont_fontSizeIncreaseItem";
            // 
            // ribbonGroupFont_fontSizeDecreaseItem
            // 
            this.ribbonGroupFont_fontSizeDecreaseItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_fontSizeDecreaseItem.Glyph")));
            this.ribbonGroupFont_fontSizeDecreaseItem.Id = 13;
            this.ribbonGroupFont_fontSizeDecreaseItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_fontSizeDecreaseItem.LargeGlyph")));
            this.ribbonGroupFont_fontSizeDecreaseItem.Name = "ribbonGroupFont_fontSizeDecreaseItem";
            // 
            // ribbonGroupFont_clearFormattingItem
            // 
            this.ribbonGroupFont_clearFormattingItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_clearFormattingItem.Glyph")));
            this.ribbonGroupFont_clearFormattingItem.Id = 14;
            this.ribbonGroupFont_clearFormattingItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupFont_clearFormattingItem.LargeGlyph")));
            this.ribbonGroupFont_clearFormattingItem.Name = "ribbonGroupFont_clearFormattingItem";
            // 
            // showFontFormItem1
            // 
            this.showFontFormItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("showFontFormItem1.Glyph")));
            this.showFontFormItem1.Id = 15;
            this.showFontFormItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("showFontFormItem1.LargeGlyph")));
            this.showFontFormItem1.Name = "showFontFormItem1";
            // 
            // ribbonGroupFont_FontStyleBar
            // 
            this.ribbonGroupFont_FontStyleBar.Id = 16;
            this.ribbonGroupFont_FontStyleBar.ItemLinks.Add(this.ribbonGroupFont_toggleFontBoldItem);
            this.ribbonGroupFont_FontStyleBar.ItemLinks.Add(this.ribbonGroupFont_toggleFontItalicItem);
            this.ribbonGroupFont_FontStyleBar.ItemLinks.Add(this.ribbonGroupFont_toggleFontUnderlineItem);
            this.ribbonGroupFont_FontStyleBar.ItemLinks.Add(this.ribbonGroupFont_toggleFontDoubleUnderlineItem);
            this.ribbonGroupFont_FontStyleBar.ItemLinks.Add(this.ribbonGroupFont_toggleFontStrikeoutItem);
            this.ribbonGroupFont_FontStyleBar.ItemLinks.Add(this.ribbonGroupFont_toggleFontDoubleStrikeoutItem);
            this.ribbonGroupFont_FontStyleBar.ItemLinks.Add(this.ribbonGroupFont_toggleFontSubscriptItem);
            this.ribbonGroupFont_FontStyleBar.ItemLinks.Add(this.ribbonGroupFont_toggleFontSuperscriptItem);
            this.ribbonGroupFont_FontStyleBar.Name = "ribbonGroupFont_FontStyleBar";
            // 
            // ribbonGroupFont_FontColorBar
            // 
            this.ribbonGroupFont_FontColorBar.Id = 17;
            this.ribbonGroupFont_FontColorBar.ItemLinks.Add(this.ribbonGroupFont_changeFontColorItem);
            this.ribbonGroupFont_FontColorBar.ItemLinks.Add(this.ribbonGroupFont_changeFontBackColorItem);
            this.ribbonGroupFont_FontColorBar.Name = "ribbonGroupFont_FontColorBar";
            // 
            // ribbonGroupFont_FontSizingBar
            // 
            this.ribbonGroupFont_FontSizingBar.Id = 18;
            this.ribbonGroupFont_FontSizingBar.ItemLinks.Add(this.ribbonGroupFont_fontSizeDecreaseItem);
            this.ribbonGroupFont_FontSizingBar.ItemLinks.Add(this.ribbonGroupFont_fontSizeIncreaseItem);
            this.ribbonGroupFont_FontSizingBar.Name = "ribbonGroupFont_FontSizingBar";
            // 
            // ribbonGroupClipboard_cutItem
            // 
            this.ribbonGroupClipboard_cutItem.Glyph = global::Seagull.Editors.RichText.Properties.Resources.Cut;
            this.ribbonGroupClipboard_cutItem.Id = 16;
            this.ribbonGroupClipboard_cutItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("ribbonGroupClipboard_cutItem.LargeGlyph")));
            InitializeComponentPart2();
            InitializeComponentPart3();
            InitializeComponentPart4();
        }
    }
}
