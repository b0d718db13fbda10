/*
 * Hosts a tree of workspace file items whose every node carries an ItemData in its Tag, and turns
 * tree events, keys, drag and drop and context menu clicks into integer messages sent to those
 * items. GetItemState asks an item whether an action applies and SendItemMsg performs it; both
 * usually target the selected node, so most handlers select a node first. The nested
 * FileActionFromItems receives menu and main form commands, runs them through SetState and then
 * refreshes every menu item's Enabled flag. Settings must be read before the tree is filled,
 * because FillTreeView hands its two root nodes to FileSettings.
 */
namespace VSynth.FileControl
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  using XmlClasses;
  using SymbolLib.Resources;
  using BaseLib;
  using Utilities;
  using BaseLib.Settings;

  public partial class FileUserControl : UserControl
  {
                #region declaration
          // The event handler.
    public delegate void MsgOpenFile(object sender, string file, object extra);

    // The event.
    public MsgOpenFile OnMsgOpenFile;

    public ActionManager ActionManager = new ActionManager();

    /// <summary>
    /// ReadSettings passes this by ref, so Settings.Read can replace the instance; ResetSettings
    /// sets it to null, and FillTreeView needs it non-null outside design mode, so ReadSettings
    /// must run again first.
    /// </summary>
    public FileSettings FileSettings;

    /// <summary>
    /// These menu items are created and configured in InitializeComponent;
    /// FileActionFromItems.UpdateStates switches their Enabled flags.
    /// </summary>
    public ToolStripMenuItem CutToolStripMenuItem;
    public ToolStripMenuItem CopyToolStripMenuItem;
    public ToolStripMenuItem PasteToolStripMenuItem;
    public ToolStripMenuItem DeleteToolStripMenuItem;
    public ToolStripMenuItem NewFolderRootToolStripMenuItem;
    public ToolStripMenuItem UpToolStripMenuItem;
    public ToolStripMenuItem DownToolStripMenuItem;

    #endregion
    #region Construction
    /// <summary>
    /// Receives the context menu clicks wired in Load, the key shortcuts, and the main form's edit
    /// commands once the tree gains focus.
    /// </summary>
    public FileActionFromItems FileActions;

    public FileUserControl()
    {
      InitializeComponent();

      // Lets code that holds only the tree view get back to this control.
      treeView.Tag = this;

      // Created after InitializeComponent; its constructor only stores this reference, so the menu
      // items need not exist yet, but Load's wiring needs FileActions to exist.
      FileActions = new FileActionFromItems(this);
    }

    private void FileUserControl_Load(object sender, EventArgs e)
    {
      // Without a MainForm ancestor no menu item gets a Click handler, so the context menu does
      // nothing.
      var mainForm = Forms.FindParentControl<MainForm>(this) as MainForm;
      if(mainForm != null)
      {
        var actionGUIWrapper = mainForm.ActionGUIWrapper;

        OpenToolStripMenuItem.Click += FileActions.OpenToolStripMenuItem_Click;
        // Cut, copy, paste and delete go through the main form's shared action wrapper, while the
        // other items call FileActions directly.
        CutToolStripMenuItem.Click += actionGUIWrapper.SetCutHandler;
        CopyToolStripMenuItem.Click += actionGUIWrapper.SetCopyHandler;
        PasteToolStripMenuItem.Click += actionGUIWrapper.SetPasteHandler;
        DeleteToolStripMenuItem.Click += actionGUIWrapper.SetDeleteHandler;
        NewFolderRootToolStripMenuItem.Click += FileActions.NewFolderRootToolStripMenuItem_Click;
        AddFilesToolStripMenuItem.Click += FileActions.AddFilesToolStripMenuItem_Click;
        UpToolStripMenuItem.Click += FileActions.UpToolStripMenuItem_Click;
        DownToolStripMenuItem.Click += FileActions.DownToolStripMenuItem_Click;
        EditToolStripMenuItem.Click += FileActions.EditToolStripMenuItem_Click;
        ShowParentFolderToolStripMenuItem.Click += FileActions.ShowParentFolderToolStripMenuItem_Click;
      }
    }

    private void FillTreeView()
    {
      this.treeView.Nodes.Clear();

      // In design mode there are no settings to attach nodes to, so the tree stays empty.
      if(this.DesignMode == false)
      {
        // Each root node is added with an empty label; the first belongs to Files and the second
        // to RecentFiles.
        this.FileSettings.Files.Node = this.treeView.Nodes.Add("");
        this.FileSettings.RecentFiles.Node = this.treeView.Nodes.Add("");
      }
    }

    public void ReadSettings(Settings settings)
    {
      bool ok = settings.Read(ref this.FileSettings);
      // The success flag from Read is handed to Check before the tree is rebuilt, because
      // FillTreeView writes into FileSettings.
      this.FileSettings.Check(ok);
      
      this.FillTreeView();
    }

    public void WriteSettings(Settings settings)
    {
      settings.Write(this.FileSettings);
    }

    /// <summary>
    /// Deletes the stored FileSettings and drops the in-memory copy.
    /// </summary>
    public void ResetSettings(Settings settings)
    {
      settings.Delete<FileSettings>();
      this.FileSettings = null;
    }
    #endregion
    #region set/get properties
    public void UpdatePropertyForm(TreeNode node)
    {
      if(node != null)
      {
        // Every node's Tag is read as ItemData here, so a node without one cannot be selected
        // safely; a null node updates nothing.
        Program.MainForm.SetProperty((node.Tag as ItemData).GetProperties());
      }
    }

    #endregion
    #region file functions


    public bool GetItemState(TreeNode node, int msg, object param)
    {
      return (node.Tag as ItemData).GetState(msg, param);
    }
    /// <summary>
    /// Queries the selected node and returns false when nothing is selected, so with no selection
    /// every command reads as unavailable.
    /// </summary>
    public bool GetItemState(int msg)
    {
      if(treeView.SelectedNode == null)
      {
        return false;
      }

      return GetItemState(treeView.SelectedNode, msg, null);
    }


    public int SendItemMsg(TreeNode node, int msg, object param)
    {
      return (node.Tag as ItemData).Msg(msg, param);
    }
    /// <summary>
    /// Returns 0 when nothing is selected; callers such as the thumbnail handlers treat 0 as a
    /// negative answer.
    /// </summary>
    public int SendItemMsg(int msg, object param)
    {
      if(treeView.SelectedNode == null)
      {
        return 0;
      }

      return SendItemMsg(treeView.SelectedNode, msg, param);
    }

    #endregion
    #region TreeView
    /// <summary>
    /// Holds the node being dragged out of this tree while DoDragDrop runs; it is null for drags
    /// that start elsewhere, and DragEvent then carries null as the source node.
    /// </summary>
    TreeNode DragNode = null;

    private void FileTreeView_ItemDrag(object sender, ItemDragEventArgs e)
    {
      // The dragged node is selected first because GetItemState(int) only looks at the selected
      // node.
      treeView.SelectedNode = e.Item as TreeNode;
      if(GetItemState(SMsgFiles.USER_DRAG_ENABLED))
      {
        DragNode = treeView.SelectedNode;

        // Set the drag node and initiate the DragDrop
        var data = treeView.SelectedNode.Tag as ItemData;
        // DoDragDrop blocks until the drop finishes, so any ACTION_USER_DROP on a node of this tree runs
        // before the source is removed below. The item travels as XML text, so it can only be read
        // back through GetDragItemData.
        var effect = DoDragDrop(XmlSerialize.WriteAsText(Global.gXmlSerializerFileControlData, data), DragDropEffects.Copy | DragDropEffects.Move);

        // Only a result equal to Move alone deletes the source item; Copy, or the combined Copy |
        // Move that DragOver offers while Ctrl is held, leaves it in place.
        if(effect == DragDropEffects.Move)
        {
          this.SendItemMsg(DragNode, SymbolLib.SMsg.ACTION_USER_DELETE, null);
        }
        // The drag has ended, so a later drag from outside the tree carries no node.
        DragNode = null;
      }
    }

    /// <summary>
    /// Returns null when the drag has no string data or the text fails to deserialize, so a drag of
    /// plain files from outside yields null item data.
    /// </summary>
    public static ItemData GetDragItemData(DragEventArgs e)
    {
      try
      {
        if(e.Data.GetDataPresent(DataFormats.StringFormat))
        {
          return XmlSerialize.CreateFromText<ItemData>(Global.gXmlSerializerFileControlData, (string)e.Data.GetData(DataFormats.StringFormat));
        }
      }
      catch(Exception)
      {
      }

      return null;
    }

    /// <summary>
    /// Sets the allowed effect for the node under the cursor by asking that node's item through
    /// ACTION_USER_DRAG; the node being dragged can never be its own target.
    /// </summary>
    private void treeView_DragOver(object sender, DragEventArgs e)
    {
      // Retrieve the client coordinates of the drop location.
      Point targetPoint = treeView.PointToClient(new Point(e.X, e.Y));

      // Select the node at the mouse position.
      TreeNode targetNode = treeView.GetNodeAt(targetPoint.X, targetPoint.Y);
      if((targetNode != null) && (DragNode != targetNode))
      {
        // The DragEvent bundles the source node, any dropped file paths and the deserialized item;
        // it is rebuilt and the text deserialized again on every mouse move.
        if(this.GetItemState(targetNode, SMsgFiles.ACTION_USER_DRAG, new DragEvent(DragNode, (string[])e.Data.GetData(DataFormats.FileDrop), GetDragItemData(e))))
        {
          // Bit 8 of KeyState is the Ctrl key: with Ctrl both copy and move are offered, otherwise
          // only move.
          if((e.KeyState & 8) == 8)
            e.Effect = DragDropEffects.Copy | DragDropEffects.Move;
          else
            e.Effect = DragDropEffects.Move;
        }
        else
          e.Effect = DragDropEffects.None;
      }
      else
        e.Effect = DragDropEffects.None;

      // A negative Y means the cursor is above the tree, so the node just before the topmost
      // visible one is brought into view, scrolling one row per DragOver event.
      if(targetPoint.Y < 0) // Mousecursor outside the TreeView -> autoscroll
      {
        TreeNode visibleNode = treeView.GetNodeAt(0, 0);
        if(visibleNode != null)
        {
          visibleNode = visibleNode.PrevVisibleNode;
          if(visibleNode != null)
            visibleNode.EnsureVisible();
        }
      }
    }

    private void FileTreeView_DragDrop(object sender, DragEventArgs e)
    {
      // Retrieve the client coordinates of the drop location.
      Point targetPoint = treeView.PointToClient(new Point(e.X, e.Y));

      // Select the node at the mouse position.
      TreeNode targetNode = treeView.GetNodeAt(targetPoint.X, targetPoint.Y);
      // These are the same conditions and the same DragEvent contents as in DragOver, so a drop
      // only reaches nodes that reported ACTION_USER_DRAG.
      if((targetNode != null) && (DragNode != targetNode))
        this.SendItemMsg(targetNode, SMsgFiles.ACTION_USER_DROP, new DragEvent(DragNode, (string[])e.Data.GetData(DataFormats.FileDrop), GetDragItemData(e)));
    }


    /// <summary>
    /// Reuses DragOver so a valid effect is shown as soon as the cursor enters, before the first
    /// DragOver.
    /// </summary>
    private void FileTreeView_DragEnter(object sender, DragEventArgs e)
    {
      this.treeView_DragOver(sender, e);
    }

    private void FileTreeView_Enter(object sender, EventArgs e)
    {
      var mainForm = Forms.FindParentControl<MainForm>(this) as MainForm;
      if(mainForm != null)
      {
        // Focusing the tree makes FileActions the receiver of the main form's commands, so main
        // menu cut, copy, paste and delete act on the selected file item.
        mainForm.ActionGUIWrapper.SetReceiver(FileActions, false);
      }
    }

    private void FileTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
    {
      // Runs before the selection changes, with the node about to be selected; the menu states are
      // refreshed later in AfterSelect.
      UpdatePropertyForm(e.Node);
    }

    #endregion
    #region GUI
    /// <summary>
    /// Adapts main form commands and context menu clicks to item messages on the selected node.
    /// </summary>
    public class FileActionFromItems : ActionReceiverFromGUI
    {
      private FileUserControl _FileUserControl;

      public FileActionFromItems(FileUserControl fileUserControl)
      {
        this._FileUserControl = fileUserControl;
      }
      /// <summary>
      /// Each Enabled flag comes from asking the selected item about one message; with no selection
      /// all items are disabled. Nothing is updated until ActionGUIWrapper is set.
      /// </summary>
      public override void UpdateStates()
      {
        if(this.ActionGUIWrapper != null)
        {
          bool state;

          state = _FileUserControl.GetItemState(SymbolLib.SMsg.ACTION_USER_CUT);
          _FileUserControl.CutToolStripMenuItem.Enabled = state;
          this.ActionGUIWrapper.Enable_Cut(state);

          state = _FileUserControl.GetItemState(SymbolLib.SMsg.ACTION_USER_COPY);
          _FileUserControl.CopyToolStripMenuItem.Enabled = state;
          this.ActionGUIWrapper.Enable_Copy(state);

          state = _FileUserControl.GetItemState(SymbolLib.SMsg.ACTION_USER_PASTE);
          _FileUserControl.PasteToolStripMenuItem.Enabled = state;
          this.ActionGUIWrapper.Enable_Paste(state);

          state = _FileUserControl.GetItemState(SymbolLib.SMsg.ACTION_USER_DELETE);
          _FileUserControl.DeleteToolStripMenuItem.Enabled = state;
          this.ActionGUIWrapper.Enable_Delete(state);

          state = _FileUserControl.GetItemState(SMsgFiles.ACTION_USER_NEWFOLDER);
          _FileUserControl.NewFolderRootToolStripMenuItem.Enabled = state;

          state = _FileUserControl.GetItemState(SMsgFiles.ACTION_USER_ADDFILES);
          _FileUserControl.AddFilesToolStripMenuItem.Enabled = state;

          state = _FileUserControl.GetItemState(SymbolLib.SMsg.USER_OPEN);
          _FileUserControl.OpenToolStripMenuItem.Enabled = state;

          state = _FileUserControl.GetItemState(SMsgFiles.ACTION_USER_MOVEUP);
          _FileUserControl.UpToolStripMenuItem.Enabled = state;

          state = _FileUserControl.GetItemState(SMsgFiles.ACTION_USER_MOVEDOWN);
          _FileUserControl.DownToolStripMenuItem.Enabled = state;

          state = _FileUserControl.GetItemState(SMsgFiles.USER_LABEL_EDIT);
          _FileUserControl.EditToolStripMenuItem.Enabled = state;

          state = _FileUserControl.GetItemState(SMsgFiles.ACTION_USER_PARENTFOLDER);
          _FileUserControl.ShowParentFolderToolStripMenuItem.Enabled = state;
        }
      }

      /// <summary>
      /// Sends the message to the selected node and then refreshes all states, since the action can
      /// change which commands apply.
      /// </summary>
      public override void SetState(int msg)
      {
        this._FileUserControl.SendItemMsg(msg, null);

        this.UpdateStates();
      }

      public void OpenToolStripMenuItem_Click(object sender, EventArgs e)
      {
        SetState(SymbolLib.SMsg.USER_OPEN);
      }
      public void NewFolderRootToolStripMenuItem_Click(object sender, EventArgs e)
      {
        SetState(SMsgFiles.ACTION_USER_NEWFOLDER);
      }
      public void AddFilesToolStripMenuItem_Click(object sender, EventArgs e)
      {
        SetState(SMsgFiles.ACTION_USER_ADDFILES);
      }
      public void UpToolStripMenuItem_Click(object sender, EventArgs e)
      {
        SetState(SMsgFiles.ACTION_USER_MOVEUP);
      }
      public void DownToolStripMenuItem_Click(object sender, EventArgs e)
      {
        SetState(SMsgFiles.ACTION_USER_MOVEDOWN);
      }
      public void EditToolStripMenuItem_Click(object sender, EventArgs e)
      {
        // This is reached only when USER_LABEL_EDIT is true, which needs a selected node.
        this._FileUserControl.treeView.SelectedNode.BeginEdit();
      }
      public void ShowParentFolderToolStripMenuItem_Click(object sender, EventArgs e)
      {
        SetState(SMsgFiles.ACTION_USER_PARENTFOLDER);
      }
    }

    private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
      FileActions.UpdateStates();
    }

    private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
    {
      this.SendItemMsg(e.Node, SMsgFiles.USER_NODE_EXPAND, null);
    }

    private void treeView_AfterCollapse(object sender, TreeViewEventArgs e)
    {
      this.SendItemMsg(e.Node, SMsgFiles.USER_NODE_COLLAPSE, null);
    }

    private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      // Every button selects the clicked node, so a right click opens the menu for that node
      // rather than the previous selection.
      treeView.SelectedNode = e.Node;

      if(e.Button == MouseButtons.Right)
      {
        // States are refreshed before the menu opens so its items match the clicked node.
        FileActions.UpdateStates();

        // The menu is shown by hand at the click point converted to screen coordinates.
        contextMenuStrip.Show(treeView.PointToScreen(e.Location));
      }
    }

    private void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      // Goes to the selected node, which the preceding NodeMouseClick has set to the
      // double-clicked one.
      SendItemMsg(SymbolLib.SMsg.MOUSE_DBL_CLICK, null);
    }


    #endregion
    #region Thumbnails
    private void FileUserControl_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Global.ShowHelp(this, "workspacefiles.htm");
    }
    public void ShowThumbnail(Image image)
    {
      // The image is fitted to the picture box's client area by GraphicHelper.AdjustImage before
      // display.
      pictureBox.BackgroundImage = GraphicHelper.AdjustImage(image, pictureBox.ClientSize);
    }
    public void HideThumbnail()
    {
      pictureBox.BackgroundImage = null;
    }

    private void treeView_MouseMove(object sender, MouseEventArgs e)
    {
      TreeNode topNode = treeView.GetNodeAt(e.Location);
      if(topNode != null)
      {
        // A zero reply from the hovered item clears the picture; a nonzero reply leaves whatever
        // the item showed.
        if(SendItemMsg(topNode, SMsgFiles.USER_SHOW_THUMBNAIL, null) == 0)
        { 
          HideThumbnail();
        }
      }
      else
      {
        HideThumbnail();
      }
    }

    private void treeView_MouseLeave(object sender, EventArgs e)
    {
      // Leaving the tree falls back to the selected node's thumbnail, or clears it when nothing is
      // selected.
      if(treeView.SelectedNode != null)
      {
        if(SendItemMsg(treeView.SelectedNode, SMsgFiles.USER_SHOW_THUMBNAIL, null) == 0)
        {
          HideThumbnail();
        }
      }
      else
      {
        HideThumbnail();
      }
    }

    #endregion
    #region label editing

    private void treeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
    {
      // Checks the selected node, not e.Node, so whether an edit may start depends on the current
      // selection.
      e.CancelEdit = GetItemState(SMsgFiles.USER_LABEL_EDIT) == false;
    }

    private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
    {
      // The user canceled the edit. Do nothing.
      if(e.Label != null)
      {
        // An empty string label cancels the edit.
        if(string.IsNullOrEmpty(e.Label))
        {
          // Canceling the edit restores the old label before the error message is shown.
          e.CancelEdit = true;

          System.Windows.Forms.MessageBox.Show("Please Insert a unique name!",
                                              "Name",
                                              System.Windows.Forms.MessageBoxButtons.OK,
                                              System.Windows.Forms.MessageBoxIcon.Error);
        }
        else
        {
          ItemData data = e.Node.Tag as ItemData;

          // The new label becomes the item's Name property, and the property form is refreshed to
          // show it.
          data.SetProperty(Strings.Name, e.Label);

          UpdatePropertyForm(e.Node);
        }
      }
    }

    private void treeView_KeyDown(object sender, KeyEventArgs e)
    {
      // Key value 13 is Enter: it opens the selected item, focus then moves to this control, and
      // the key press is suppressed so the tree does not handle it.
      if(e.KeyValue == 13)
      {
        FileActions.SetState(SymbolLib.SMsg.USER_OPEN);
        this.Focus();
        e.SuppressKeyPress = true;
      }
      else if(e.KeyValue == 46)
      {
        // Delete checks ACTION_USER_DELETE first. The other shortcuts send their message directly.
        if(GetItemState(SymbolLib.SMsg.ACTION_USER_DELETE))
          FileActions.SetState(SymbolLib.SMsg.ACTION_USER_DELETE);
      }
      else if(e.KeyValue == 116) // F5
      {
      }
      else if(e.KeyValue == 113)  // F2
      {
        // F2 starts editing only when the selected item allows label edits, which also guarantees
        // a selected node.
        if(this.GetItemState(SMsgFiles.USER_LABEL_EDIT))
        {
          treeView.SelectedNode.BeginEdit();
        }
      }
      else if(e.KeyData == (Keys.X | Keys.Control))
      {
        FileActions.SetState(SymbolLib.SMsg.ACTION_USER_CUT);
      }
      else if(e.KeyData == (Keys.C | Keys.Control))
      {
        FileActions.SetState(SymbolLib.SMsg.ACTION_USER_COPY);
      }
      else if(e.KeyData == (Keys.V | Keys.Control))
      {
        FileActions.SetState(SymbolLib.SMsg.ACTION_USER_PASTE);
      }
      else if(e.KeyData == (Keys.Up | Keys.Control))
      {
        FileActions.SetState(SMsgFiles.ACTION_USER_MOVEUP);
      }
      else if(e.KeyData == (Keys.Down | Keys.Control))
      {
        FileActions.SetState(SMsgFiles.ACTION_USER_MOVEDOWN);
      }
    }

    #endregion
    #region imagelist
    #region define
    /// <summary>
    /// These indices must match the key order set on imageList in InitializeComponent, from 0 for
    /// the files image to 7 for the MIDI image.
    /// </summary>
    public const int ImageIndexFiles      = 0;
    public const int ImageIndexFolder     = 1;
    public const int ImageIndexFolderOpen = 2;
    public const int ImageIndexRecentFiles = 3;
    public const int ImageIndexSound      = 4;
    public const int ImageIndexMacro      = 5;
    public const int ImageIndexMultiSound = 6;
    public const int ImageIndexMidiSound = 7;

    #endregion
    #endregion
    #region OpenFile
    /// <summary>
    /// Raises OnMsgOpenFile with the given arguments when a handler is assigned and does nothing
    /// otherwise.
    /// </summary>
    public void OpenFile(object sender, string file, object extra)
    {
      if(OnMsgOpenFile != null)
      {
        OnMsgOpenFile(sender, file, extra);
      }
    }
    #endregion
  }
}
