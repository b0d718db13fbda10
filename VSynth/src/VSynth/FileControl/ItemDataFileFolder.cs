/*
 * Models a folder in a Windows Forms file tree, holding subfolders and sound file entries that are
 * saved as XML. Assigning Node builds the children: one empty-text node per subfolder, then one
 * per file, each handed to its item, which recurses. Edits change the lists first and then call
 * RefreshNode, which clears the child nodes and reassigns Node to rebuild the subtree. GetState
 * tells the UI whether a user action is allowed, and Msg carries it out before passing the message
 * to the base class.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VSynth.FileControl
{
	/// <summary>
	/// These attributes let XmlSerializer write and read the derived file entry types held in
	/// Files.
	/// </summary>
	[XmlInclude(typeof(ItemDataFileSound))]
	[XmlInclude(typeof(ItemDataFileMidiSound))]
	[XmlInclude(typeof(ItemDataFileMultiSound))]
	public class ItemDataFileFolder : ItemData
	{
		private bool _Expand;
		public bool Expand {
			get
			{
				return this._Expand;
			}
			set
			{
				if (value != _Expand)
				{
					this._Expand = value;
					ShowExpandState();
				}
			}
		}
		/// <summary>
		/// Runs only once a node is attached. State image 2 is set only when this call itself
		/// expands the node; a collapsed node, or one already expanded, gets 1.
		/// </summary>
		private void ShowExpandState()
		{
			if (_Node != null)
			{
				int index = 1;
				if (_Expand)
				{
					if (!_Node.IsExpanded)
					{
						_Node.Expand();
						index = 2;
					}
				}
				else
				{
					if (_Node.IsExpanded)
						_Node.Collapse();
				}
				_Node.StateImageIndex = index;
			}
		}
		[XmlIgnore]
		override public TreeNode Node {
			// Folders come first and files after, so a folder's index in Folder equals its node
			// index. Call this only on a node without children, as RefreshNode and SortByName
			// clear them first; otherwise entries would show twice.
			set { 
				base.Node = value;
				foreach (ItemDataFileFolder subNode in Folder)
					subNode.Node = this.Node.Nodes.Add("");
				foreach (ItemDataFile file in Files)
					file.Node = this.Node.Nodes.Add("");
				ShowExpandState();
			}
		}
		public List<ItemDataFileFolder> Folder = new List<ItemDataFileFolder>();
		public List<ItemDataFile> Files = new List<ItemDataFile>();

		public ItemDataFileFolder()
		{
		}

		/// <summary>
		/// Sorts by String.CompareTo on Name, descending when reverse is set; update rebuilds the
		/// tree and needs Node to be set.
		/// </summary>
		public void SortByName(bool reverse, bool update)
		{
			Folder.Sort(delegate(ItemDataFileFolder l, ItemDataFileFolder r) { return reverse ? r.Name.CompareTo(l.Name) : l.Name.CompareTo(r.Name); });
			Files.Sort(delegate(ItemDataFile l, ItemDataFile r) { return reverse ? r.Name.CompareTo(l.Name) : l.Name.CompareTo(r.Name); });
			if (update) 
			{ 
				this.Node.Nodes.Clear();
				this.Node = _Node; 
			}
		}

		/// <summary>
		/// With "New Folder" taken it tries "New Folder 1"; digits are appended in place, so the
		/// next tries are "New Folder 12", then "New Folder 123".
		/// </summary>
		public static string CreateUniqueNameFileFolder(List<ItemDataFileFolder> list)
		{
			int count = 1;
			string retString = "New Folder";
			while (list.Exists(delegate(ItemDataFileFolder f) { return f.Name == retString; })) 
			{
				if (count == 1) retString += " ";
				retString += count.ToString(); 
				count++;
			}
			return retString;
		}

		/// <summary>
		/// Does nothing while no node is attached, so lists can be filled before the tree exists;
		/// afterwards it selects itemData's rebuilt node.
		/// </summary>
		private void RefreshNode(ItemData itemData)
		{
			if (this.Node != null)
			{
				this.Node.Nodes.Clear();
				this.Node = this.Node;
				if (itemData != null)
					this.Node.TreeView.SelectedNode = itemData.Node;
			}
		}

		/// <summary>
		/// Extensions match exactly and case-sensitively, and other paths are skipped; a path given
		/// twice yields two entries.
		/// </summary>
		public void AddFiles(string[] files)
		{
			ItemDataFile Item;
			foreach (string file in files)
			{
				Item = null;
				string ext = System.IO.Path.GetExtension(file);
				if (ext == ".vssound")
					Item = new ItemDataFileSound();
				else if (ext == ".vsmsound")
					Item = new ItemDataFileMultiSound();
				else if (ext == ".vsmidisound")
					Item = new ItemDataFileMidiSound();
				if (Item != null)
				{
					Item.Name = System.IO.Path.GetFileNameWithoutExtension(file);
					Item.File = file;
					Files.Add(Item);
				}
			}
			this.Expand = true;
			RefreshNode(this);
		}

		/// <summary>
		/// Nothing happens when the folder is missing or GetAcceptedFiles returns null.
		/// </summary>
		public void AddFiles(string folder)
		{
			if (System.IO.Directory.Exists(folder))
			{
				string[] files = DragEvent.GetAcceptedFiles(System.IO.Directory.GetFileSystemEntries(folder));
				if (files != null)
				{
					AddFiles(files);
				}
			}
		}

		public void AddFolders(string[] folders)
		{
			foreach (string folder in folders)
			{
				AddFolder(folder, false);
			}
		}

		/// <summary>
		/// The child has no node yet, so its own refresh is skipped while its Expand flag is kept;
		/// the RefreshNode call here builds its nodes and expands it.
		/// </summary>
		public void AddFolder(string folder, bool recursive)
		{
			ItemDataFileFolder FileFolder = new ItemDataFileFolder();
			FileFolder.Name = System.IO.Path.GetFileName(folder);
			Folder.Add(FileFolder);
			FileFolder.AddFiles(folder);

			//add subfolders
			if (recursive && System.IO.Directory.Exists(folder))
			{
				string[] folders = System.IO.Directory.GetDirectories(folder);
				foreach (string sFolder in folders)
					FileFolder.AddFolder(sFolder, recursive);
			}
			this.Expand = true;
			RefreshNode(this);
		}

		/// <summary>
		/// True when node is an ancestor of this folder's node; a null node gives false, and
		/// this.Node must be set.
		/// </summary>
		private bool IsChildFrom(TreeNode node)
		{
			if (node != null)
			{
				for (TreeNode Node = this.Node.Parent; Node != null; Node = Node.Parent)
					if (Node == node)
						return true;
			}
			return false;
		}

		public override bool GetState(int msg, object param)
		{
			switch (msg)
			{
				case SMsgFiles.ACTION_USER_NEWFOLDER:
				case SMsgFiles.ACTION_USER_ADDFILES:
				case SMsgFiles.USER_DRAG_ENABLED:
				case SymbolLib.SMsg.ACTION_USER_DELETE:
				case SMsgFiles.USER_LABEL_EDIT:
					return true;
				// Refusing ancestors stops a folder from being dropped into its own subtree.
				// External drops are allowed when they carry accepted files or folders.
				case SMsgFiles.ACTION_USER_DRAG:
					{
						DragEvent de = (DragEvent)param;
						if (de.DragNode != null)
							return (!IsChildFrom(de.DragNode));
						else if (de.AcceptedFiles != null || de.Folders != null)
							return true;
					}
					break;
				// IndexOf gives -1 for an item not in the list, which also yields false here.
				case SMsgFiles.ACTION_USER_CHILDMOVEUP:
					if (param is ItemDataFileFolder)
					{
						return (Folder.IndexOf(param as ItemDataFileFolder) > 0);
					}
					else if (param is ItemDataFile)
					{
						return (Files.IndexOf(param as ItemDataFile) > 0);
					}
					break;
				case SMsgFiles.ACTION_USER_CHILDMOVEDOWN:
					if (param is ItemDataFileFolder)
					{
						return (Folder.IndexOf(param as ItemDataFileFolder) < Folder.Count - 1);
					}
					else if (param is ItemDataFile)
					{
						return (Files.IndexOf(param as ItemDataFile) < Files.Count - 1);
					}
					break;
			}
			return base.GetState(msg, param);
		}


		/// <summary>
		/// Handled messages still fall through to base.Msg, except label edit, which returns 1, and
		/// delete, which returns the parent's result.
		/// </summary>
		public override int Msg(int msg, object param)
		{
			switch (msg)
			{
				case SMsgFiles.USER_NODE_EXPAND:
					this.Expand = true;
					break;
				case SMsgFiles.USER_NODE_COLLAPSE:
					this.Expand = false;
					break;
				case SMsgFiles.USER_LABEL_EDIT:
					return 1;
				case SMsgFiles.ACTION_USER_NEWFOLDER:
					ItemDataFileFolder SubFolder = new ItemDataFileFolder();
					SubFolder.Name = CreateUniqueNameFileFolder(Folder);
					Folder.Add(SubFolder);
					// Appended last, the folder's index is the slot just after the existing folder
					// nodes and before the file nodes.
					SubFolder.Node = this.Node.Nodes.Insert(Folder.IndexOf(SubFolder), "");
					this.Node.TreeView.SelectedNode = SubFolder.Node;
					SubFolder.Node.BeginEdit();
					break;
				case SMsgFiles.ACTION_USER_ADDFILES:
					{
						string[] strFiles = OpenFileDialog();
						if (strFiles != null)
						{
							AddFiles(strFiles);
						}
					}
					break;
				case SMsgFiles.ACTION_USER_CHILDDELETEFILE:
					{
						ItemDataFile File = (ItemDataFile)param;
						Node.Nodes.Remove(File.Node);
						Files.Remove(File);
					}
					break;
				case SymbolLib.SMsg.ACTION_USER_DELETE:
					//send removemsg to parent
					return Parent.Msg(SMsgFiles.ACTION_USER_CHILDDELETEFOLDER, this);
				case SMsgFiles.ACTION_USER_CHILDDELETEFOLDER:
					ItemDataFileFolder subFolder = (ItemDataFileFolder)param;
					Node.Nodes.Remove(subFolder.Node);
					Folder.Remove(subFolder);
					break;
				case SMsgFiles.ACTION_USER_DROP:
					DragEvent de = (DragEvent)param;
					// An item dragged within the tree is appended to a list and given a new node.
					// Otherwise, dropped paths add folders without recursion, and then the
					// accepted files.
					if (de.ItemData != null)
					{
						ItemDataFileFolder dataFolder = de.ItemData as ItemDataFileFolder;
						if (dataFolder != null)
						{
							Folder.Add(dataFolder);
							dataFolder.Node = this.Node.Nodes.Insert(Folder.IndexOf(dataFolder), "");
						}
						else
						{
							ItemDataFile dataFile = de.ItemData as ItemDataFile;
							if (dataFile != null)
							{
								Files.Add(dataFile);
								de.ItemData.Node = this.Node.Nodes.Insert(Files.IndexOf(dataFile), "");
							}
						}
					}
					else if (de.Files != null)
					{
						string[] folders = de.Folders;
						if (folders != null)
						{
							AddFolders(folders);
						}
						string[] acceptedFiles = de.AcceptedFiles;
						if (acceptedFiles != null)
						{
							AddFiles(acceptedFiles);
						}
					}
					break;
				case SMsgFiles.ACTION_USER_CHILDMOVEUP:
					if (param is ItemDataFileFolder)
					{
						ItemDataFileFolder dataFolder = param as ItemDataFileFolder;
						int idx = Folder.IndexOf(dataFolder);
						// Swaps with the previous item, then rebuilds the subtree and reselects
						// the moved child.
						if (idx > 0)
						{
							ItemDataFileFolder tmp = Folder[idx - 1];
							Folder[idx - 1] = dataFolder;
							Folder[idx] = tmp;
							RefreshNode(dataFolder);
						}
					}
					else if (param is ItemDataFile)
					{
						ItemDataFile dataFile = param as ItemDataFile;
						int idx = Files.IndexOf(dataFile);
						if (idx > 0)
						{
							ItemDataFile tmp = Files[idx - 1];
							Files[idx - 1] = dataFile;
							Files[idx] = tmp;
							RefreshNode(dataFile);
						}
					}
					break;
				case SMsgFiles.ACTION_USER_CHILDMOVEDOWN:
					if (param is ItemDataFileFolder)
					{
						ItemDataFileFolder dataFolder = param as ItemDataFileFolder;
						int idx = Folder.IndexOf(dataFolder);
						if (idx < Folder.Count - 1)
						{
							ItemDataFileFolder tmp = Folder[idx + 1];
							Folder[idx + 1] = dataFolder;
							Folder[idx] = tmp;
							RefreshNode(dataFolder);
						}
					}
					else if (param is ItemDataFile)
					{
						ItemDataFile dataFile = param as ItemDataFile;
						int idx = Files.IndexOf(dataFile);
						if (idx < Files.Count - 1)
						{
							ItemDataFile tmp = Files[idx + 1];
							Files[idx + 1] = dataFile;
							Files[idx] = tmp;
							RefreshNode(dataFile);
						}
					}
					break;
			}
			return base.Msg(msg, param);
		}
	}
}
