/*
 * Keeps a most-recent-first list of sound files under one tree node, capped at MaxSize. AddFile
 * puts a path at the top, and SetMaxSize then trims the end. Assigning Node builds one child node
 * per file and applies the same cap. The Size property of the property bag reads and sets MaxSize.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using PropBag;
using System.Xml.Serialization;

namespace VSynth.FileControl
{
	//Folder to manage files
	public class ItemDataRecentFiles : ItemData
	{
		private bool _Expand;
		public bool Expand {
			get {
				return this._Expand;
			}
			// Only stores the flag; the node is expanded from it when Node is next assigned.
			set {
				if (value != _Expand)
				{
					this._Expand = value;
				}
			}
		}
		[XmlIgnore]
		override public TreeNode Node {

			set {
				base.Node = value;
				foreach (ItemDataFile file in Files)
					file.Node = this.Node.Nodes.Add("");
				_Node.StateImageIndex = 3;
				if (_Expand)
					_Node.Expand();
				SetMaxSize();
			}
		}
		public int MaxSize = 16;
		public List<ItemDataFile> Files = new List<ItemDataFile>();

		public ItemDataRecentFiles()
		{
			Name = "Recent Files";
		}

		protected override PropertyBag GetPropertyBag()
		{
			PropertyBag bag = base.GetPropertyBag();
			bag.Properties.Add(new PropertySpec("Size", typeof(int)));
			return bag;
		}
		protected override object GetProperty(string name)
		{
			object value = base.GetProperty(name);
			if (name == "Size")
				value = MaxSize;
			return value;
		}
		public override BaseLib.Action SetProperty(string name, object Value)
		{
			BaseLib.Action action = base.SetProperty(name, Value);
			if (name == "Size")
			{
				// Values outside 1 to 1000 throw before MaxSize changes; a smaller size trims the
				// list at the next AddFile or Node assignment.
				int value = (int)Value;
				if (value < 1 || value > 1000)
					throw new OverflowException("Invalid Size!" + Environment.NewLine + "Range between 2 - 1000");
				MaxSize = value;
			}
			return action;
		}

		private void SetMaxSize()
		{
			// Works backwards from the end so indexes stay valid; with MaxSize 16 and 18 files,
			// entries 17 and then 16 are removed.
			for (int i = Files.Count - 1; i >= MaxSize; i-- )
			{
				Node.Nodes.Remove(Files[i].Node);
				Files.Remove(Files[i]);
			}
		}

		public void AddFile(string fileName)
		{
            // Paths compare as exact strings, so a re-added path moves to the top instead of
            // repeating; every entry becomes an ItemDataFileSound whatever its extension.
            int idx = Files.FindIndex(delegate(ItemDataFile f) { return f.File == fileName; });
			if (idx != -1)
			{
				ItemDataFile file = Files[idx];
				Node.Nodes.Remove(file.Node);
				Files.Remove(file);
			}
			ItemDataFileSound soundFile = new ItemDataFileSound();
			soundFile.Name = System.IO.Path.GetFileNameWithoutExtension(fileName);
			soundFile.File = fileName;
			Files.Insert(0, soundFile);
			Files[0].Node = Node.Nodes.Insert(0, "");
			SetMaxSize();
		}

		public override bool GetState(int msg, object param)
		{
			switch (msg)
			{
			    case SMsgFiles.ACTION_USER_DRAG:
                    return false;
			}
			return base.GetState(msg, param);
		}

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
				case SMsgFiles.ACTION_USER_CHILDDELETEFILE:
					{
						ItemDataFile File = (ItemDataFile)param;
						Node.Nodes.Remove(File.Node);
						Files.Remove(File);
					}
					break;
			}
			// Returns 0 for every message without calling base.Msg.
			return 0;
		}
	}
}
