/*
 * Manages the items of a file tree. It defines the message IDs the tree items answer, a drag
 * payload that picks dropped sound files and folders out of a list of paths, and the item classes
 * stored in each TreeNode's Tag. An item reaches its owning FileUserControl, ActionManager and
 * FileSettings only through Node.TreeView.Tag, so it must first be attached to a node inside a
 * TreeView whose Tag is that control. Callers ask an item whether a command is allowed with
 * GetState and run the command with Msg. Move requests go up to the parent item as child messages,
 * with the item itself as the parameter. File items add commands to open the file, delete it
 * through the parent, show a thumbnail and open the containing folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using BaseLib;
using PropBag;
using Utilities;
using System.ComponentModel;
using SymbolLib;
using System.Xml.Serialization;
using Action = BaseLib.Action;

namespace VSynth.FileControl
{
    public class SMsgFiles
    {
        /// <summary>
        /// The same GetState and Msg switch statements handle these IDs and SymbolLib.SMsg codes
        /// together, so the values must not clash with those codes. Duplicate case labels would not
        /// compile.
        /// </summary>
        public const int USER_DRAG_ENABLED = 4096;
        public const int ACTION_USER_DRAG = 4097;
        public const int ACTION_USER_DROP = 4098;
        public const int USER_LABEL_EDIT = 4112;
        public const int USER_NODE_EXPAND = 4113;
        public const int USER_NODE_COLLAPSE = 4114;
        public const int USER_SHOW_THUMBNAIL = 4116;

        public const int ACTION_USER_NEWFOLDER = 4128;
        public const int ACTION_USER_ADDFILES = 4129;
        public const int ACTION_USER_CHILDDELETEFILE = 4130;
        public const int ACTION_USER_CHILDDELETEFOLDER = 4131;

        public const int ACTION_USER_MOVEUP = 4133;
        public const int ACTION_USER_MOVEDOWN = 4134;

        /// <summary>
        /// A child sends these two IDs, and the two delete IDs above, to its parent item, with the
        /// child itself as the parameter.
        /// </summary>
        public const int ACTION_USER_CHILDMOVEUP = 4135;
        public const int ACTION_USER_CHILDMOVEDOWN = 4136;

        public const int ACTION_USER_PARENTFOLDER = 4144;
    }

    /// <summary>
    /// Describes one drag operation. DragNode is the tree node being dragged, Files holds the
    /// dropped paths, and ItemData is the item involved.
    /// </summary>
    public class DragEvent
    {
        public TreeNode DragNode;
        public string[] Files;
        public ItemData ItemData;

        public DragEvent(TreeNode dragNode, string[] files, ItemData itemData)
        {
            DragNode = dragNode;
            Files = files;
            ItemData = itemData;
        }

        /// <summary>
        /// Keeps the paths whose extension is one of the three sound extensions, ignoring case. It
        /// returns null, not an empty array, when files is null or nothing matches. For example,
        /// {"a.VSSound", "b.wav"} gives {"a.VSSound"}.
        /// </summary>
        public static string[] GetAcceptedFiles(string[] files)
        {
            List<string> accepted = null;
            if (files != null)
            {
                foreach (string file in files)
                {
                    // Path.GetExtension includes the leading dot. Lower-casing lets ".VSSOUND"
                    // match as well.
                    string extension = Path.GetExtension(file).ToLower();

                    bool isAccept = extension == ".vssound";
                    isAccept |= extension == ".vsmsound";
                    isAccept |= extension == ".vsmidisound";

                    if (isAccept)
                    {
                        if (accepted == null)
                            accepted = new List<string>();
                        accepted.Add(file);
                    }
                }
            }

            if (accepted == null)
                return null;
            return accepted.ToArray();
        }

        /// <summary>
        /// Filters Files again on every read, so a later change to Files shows up here.
        /// </summary>
        public string[] AcceptedFiles
        {
            get
            {
                return GetAcceptedFiles(Files);
            }
        }

        /// <summary>
        /// Returns the paths that exist as directories at the moment of reading, or null if there
        /// are none. Each read queries the file system.
        /// </summary>
        public string[] Folders
        {
            get
            {
                List<string> folders = null;
                if (Files != null)
                {
                    foreach (string file in Files)
                    {
                        if (Directory.Exists(file))
                        {
                            if (folders == null)
                                folders = new List<string>();
                            folders.Add(file);
                        }
                    }
                }


                if (folders == null)
                    return null;
                return folders.ToArray();
            }
        }
    }


    /// <summary>
    /// Base class for a tree item. It binds to a TreeNode through the node's Tag and exposes its
    /// properties through a PropertyBag.
    /// </summary>
    public abstract class ItemData
    {
        protected TreeNode _Node;
        protected string _Name;

        /// <summary>
        /// Setting a new node links both ways: the node's Tag becomes this item and its Text takes
        /// the item's name. The value must not be null, because the setter writes to it. Assigning
        /// the node that is already set does nothing.
        /// </summary>
        [XmlIgnore]
        public virtual TreeNode Node
        {
            get { return _Node; }
            set
            {
                if (value != _Node)
                {
                    _Node = value;
                    _Node.Tag = this;
                    _Node.Text = _Name;
                }
            }
        }

        /// <summary>
        /// Keeps the node's label in step with the name, but only once a node is attached.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                if (value != _Name)
                {
                    _Name = value;
                    if (Node != null)
                        Node.Text = _Name;
                }
            }
        }

        /// <summary>
        /// This property and the next two need an attached node whose TreeView carries the
        /// FileUserControl in its Tag.
        /// </summary>
        [XmlIgnore]
        public FileUserControl FileUserControl
        {
            get { return (Node.TreeView.Tag as FileUserControl); }
        }

        [XmlIgnore]
        public ActionManager ActionManager
        {
            get { return (Node.TreeView.Tag as FileUserControl).ActionManager; }
        }

        [XmlIgnore]
        public FileSettings FileSettings
        {
            get { return (Node.TreeView.Tag as FileUserControl).FileSettings; }
        }

        /// <summary>
        /// Returns null for a root node, and also when the parent node's Tag is not an ItemData.
        /// </summary>
        [XmlIgnore]
        public ItemData Parent
        {
            get
            {
                if (Node.Parent == null)
                    return null;
                return Node.Parent.Tag as ItemData;
            }
        }

        public ItemData()
        {
        }

        /// <summary>
        /// Shows a multi-select dialog filtered to all files or one of the three sound kinds. On OK
        /// it saves the dialog's settings for next time and returns the chosen paths. On cancel it
        /// returns null.
        /// </summary>
        public string[] OpenFileDialog()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = true;

            dlg.FilterIndex = 1;
            dlg.Filter = ConstantsFile.AddDialogFilter(dlg.Filter, ConstantsFile.GetFilterAll());
            dlg.Filter = ConstantsFile.AddDialogFilter(dlg.Filter, ConstantsFile.GetFilterExtensionSound());
            dlg.Filter = ConstantsFile.AddDialogFilter(dlg.Filter, ConstantsFile.GetFilterExtensionMultiSound());
            dlg.Filter = ConstantsFile.AddDialogFilter(dlg.Filter, ConstantsFile.GetFilterExtensionMidiSound());

            // Any saved dialog settings are applied after the filter list is built.
            if (FileSettings.FileDialogSettings != null)
                FileSettings.FileDialogSettings.SetToForm(dlg);

            if (dlg.ShowDialog(null) == DialogResult.OK)
            {
                FileSettings.FileDialogSettings = new BaseLib.Settings.FileDialogSettings(dlg);
                return dlg.FileNames;
            }

            return null;
        }

        /// <summary>
        /// Builds the bag with a Name property. Reads and writes are routed by property name to
        /// GetProperty and SetProperty, so subclasses call this base version and add their own
        /// specs.
        /// </summary>
        protected virtual PropertyBag GetPropertyBag()
        {
            PropertyBag propbag = new PropertyBag();
            propbag.GetValue += new PropertySpecEventHandler(EventHandlerOnGetValue);
            propbag.SetValue += new PropertySpecEventHandler(EventHandlerOnSetValue);

            PropertySpec propName = new PropertySpec(SymbolLib.Resources.Strings.Name, typeof(string));
            propbag.Properties.Add(propName);

            // Name is read-only unless the item reports that label editing is allowed.
            if (!GetState(SMsgFiles.USER_LABEL_EDIT, null))
                propName.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };

            return propbag;
        }

        protected virtual object GetProperty(string name)
        {
            if (name == SymbolLib.Resources.Strings.Name)
                return Name;
            return null;
        }

        /// <summary>
        /// Returns an Action to run through the ActionManager, or null. The base version changes
        /// Name directly and returns null, so a rename here does not pass through the
        /// ActionManager.
        /// </summary>
        public virtual Action SetProperty(string name, object Value)
        {
            if (name == SymbolLib.Resources.Strings.Name)
            {
                Name = (string)Value;
                return null;
            }

            return null;
        }

        public PropertyBag GetProperties()
        {
            return GetPropertyBag();
        }

        private void EventHandlerOnGetValue(object sender, PropertySpecEventArgs e)
        {
            e.Value = GetProperty(e.Property.Name);
        }

        /// <summary>
        /// A non-null Action is wrapped as a property-change message and run at once.
        /// </summary>
        private void EventHandlerOnSetValue(object sender, PropertySpecEventArgs e)
        {
            Action action = SetProperty(e.Property.Name, e.Value);
            if (action != null)
                ActionManager.MsgPropertyChange(action, 0).Do();
        }

        /// <summary>
        /// The base version answers only move up and move down, by asking the parent whether it can
        /// move this child. Root items, and every other message, get false.
        /// </summary>
        public virtual bool GetState(int msg, object param)
        {
            switch (msg)
            {
                case SMsgFiles.ACTION_USER_MOVEUP:
                    {
                        if (Parent != null)
                            return Parent.GetState(SMsgFiles.ACTION_USER_CHILDMOVEUP, this);
                        break;
                    }
                case SMsgFiles.ACTION_USER_MOVEDOWN:
                    {
                        if (Parent != null)
                            return Parent.GetState(SMsgFiles.ACTION_USER_CHILDMOVEDOWN, this);
                        break;
                    }
            }

            return false;
        }

        /// <summary>
        /// Same routing as GetState. Unhandled messages, and moves on a root item, return 0.
        /// </summary>
        public virtual int Msg(int msg, object param)
        {
            switch (msg)
            {
                case SMsgFiles.ACTION_USER_MOVEUP:
                    {
                        if (Parent != null)
                            return Parent.Msg(SMsgFiles.ACTION_USER_CHILDMOVEUP, this);
                        break;
                    }
                case SMsgFiles.ACTION_USER_MOVEDOWN:
                    {
                        if (Parent != null)
                            return Parent.Msg(SMsgFiles.ACTION_USER_CHILDMOVEDOWN, this);
                        break;
                    }
            }

            return 0;
        }

        public override string ToString()
        {
            return base.ToString() + "  Name: " + Name;
        }
    }

    /// <summary>
    /// An item backed by a file path. It adds a read-only File property to the bag.
    /// </summary>
    public abstract class ItemDataFile : ItemData
    {
        public string File;

        public ItemDataFile()
        {
        }

        protected override PropertyBag GetPropertyBag()
        {
            PropertyBag bag = base.GetPropertyBag();

            PropertySpec specFile = new PropertySpec("File", typeof(string));
            bag.Properties.Add(specFile);
            specFile.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };

            return bag;
        }

        protected override object GetProperty(string name)
        {
            object value = base.GetProperty(name);

            // The base returns null for unknown names, so File is checked after it.
            if (name == "File")
                value = File;

            return value;
        }

        public override Action SetProperty(string name, object Value)
        {
            Action action = base.SetProperty(name, Value);

            if (name == "File")
                File = (string)Value;

            return action;
        }

        /// <summary>
        /// File items allow dragging, renaming, opening, deleting and opening the parent folder
        /// unconditionally. Other messages fall back to the move checks.
        /// </summary>
        public override bool GetState(int msg, object param)
        {
            switch (msg)
            {
                case SMsgFiles.USER_DRAG_ENABLED:
                case SMsgFiles.USER_LABEL_EDIT:
                case SymbolLib.SMsg.USER_OPEN:
                case SymbolLib.SMsg.ACTION_USER_DELETE:
                case SMsgFiles.ACTION_USER_PARENTFOLDER: return true;
            }
            return base.GetState(msg, param);
        }

        public override int Msg(int msg, object param)
        {
            switch (msg)
            {
                // A double-click and the open command do the same thing: hand this item and its
                // path to FileUserControl.OpenFile.
                case SymbolLib.SMsg.MOUSE_DBL_CLICK: { FileUserControl.OpenFile(this, File, null); return 0; }
                case SymbolLib.SMsg.USER_OPEN: { FileUserControl.OpenFile(this, File, null); return 0; }
                // Deletion is left to the parent, which gets this item as a child-delete request,
                // so a file item must have a parent here.
                case SymbolLib.SMsg.ACTION_USER_DELETE: { return Parent.Msg(SMsgFiles.ACTION_USER_CHILDDELETEFILE, this); }
                // Reads the file's stored information and, if it holds an image, shows it and
                // returns 1. A missing file, a missing image or any exception falls through to the
                // base, which returns 0.
                case SMsgFiles.USER_SHOW_THUMBNAIL:
                    {
                        if (System.IO.File.Exists(File))
                        {
                            FileData.Information information = null;
                            try
                            {
                                information = FileData.ReadInformation(File);
                                if (information != null)
                                    if (information.GetImage() != null)
                                    {
                                        // Image.Clone gives the control its own Image instance.
                                        FileUserControl.ShowThumbnail((Image)information.GetImage().Clone());
                                        return 1;
                                    }
                            }
                            catch (System.Exception)
                            {
                            }
                        }
                        break;
                    }
                case SMsgFiles.ACTION_USER_PARENTFOLDER:
                    {
                        // Opens Explorer on the file's directory, or shows a message if that
                        // directory no longer exists. Either way the call then returns the base
                        // result, 0.
                        string folder = Path.GetDirectoryName(File);

                        if (Directory.Exists(folder))
                            Global.OpenFileWith("explorer.exe", folder, "");
                        else
                            MessageBox.Show(Program.MainForm, "Can't find Directory '" + folder + "'", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    }
            }

            return base.Msg(msg, param);
        }
    }

    /// <summary>
    /// This class and the two after it differ only in the state image index their Node setter
    /// applies: 4 here, then 6 and 7.
    /// </summary>
    public class ItemDataFileSound : ItemDataFile
    {
        [XmlIgnore]
        public override TreeNode Node
        {
            set
            {
                base.Node = value;
                // The base setter runs first so that _Node is assigned. The image index is then
                // set even when the same node is assigned again.
                _Node.StateImageIndex = 4;
            }
        }

        public ItemDataFileSound()
        {
        }
    }

    public class ItemDataFileMultiSound : ItemDataFile
    {
        [XmlIgnore]
        public override TreeNode Node
        {
            set
            {
                base.Node = value;
                _Node.StateImageIndex = 6;
            }
        }

        public ItemDataFileMultiSound()
        {
        }
    }

    public class ItemDataFileMidiSound : ItemDataFile
    {
        [XmlIgnore]
        public override TreeNode Node
        {
            set
            {
                base.Node = value;
                _Node.StateImageIndex = 7;
            }
        }

        public ItemDataFileMidiSound()
        {
        }
    }
}
