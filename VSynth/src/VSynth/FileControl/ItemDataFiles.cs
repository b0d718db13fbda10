using System.Windows.Forms;
using System.Xml.Serialization;

namespace VSynth.FileControl
{
	//Folder to manage files
	public class ItemDataFiles : ItemDataFileFolder
	{
		/// <summary>
		/// This root never shows a folder open or closed state and always uses state image 0.
		/// </summary>
		override public TreeNode Node {

			set {
				base.Node = value;
				_Node.StateImageIndex = 0;
			}
		}

		public ItemDataFiles()
		{
			Name = "Files";
		}

		public override bool GetState(int msg, object param)
		{
			switch (msg)
			{
				// The root Files folder cannot be renamed, dragged or deleted.
				case SMsgFiles.USER_LABEL_EDIT:
				case SMsgFiles.USER_DRAG_ENABLED:
				case SymbolLib.SMsg.ACTION_USER_DELETE:
					return false;
			}
			return base.GetState(msg, param);
		}
		
		
		public override int Msg(int msg, object param)
		{
			return base.Msg(msg, param);
		}

	}
}
