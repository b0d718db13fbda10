/*
 * Tests drive MainForm through its private handlers by reflection, through AppHost's Call and
 * Field: building a small sound, writing it to a temp file, closing its tab through the save
 * prompt, reopening it by File > Open and by drag and drop, editing the workspace tree and reading
 * it back after a restart, moving focus with real X input, and running the Edit commands on the
 * struct view. Each test starts its form with StartWithSerializers and closes it in a finally
 * block. NewSound and Write make the two-module, one-wire document that several tests open again.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SymbolLib;
using Utilities;
using XmlClasses;
using VSynth.FileControl;
using VSynth.Sound;
using Xunit;
using static VSynth.Tests.App.AppHost;

namespace VSynth.Tests.App
{
    /// <summary>Documents, the workspace tree and the Edit commands, through MainForm's handlers.</summary>
    [Collection("WinForms")]
    public class DocumentTests
    {
        static MainForm StartWithSerializers()
        {
            MainForm form = Start();
            // A handle for the BeginInvoke of MsgChangeAction (Load is already unhooked).
            form.Handle.ToString();
            // Write and the workspace drag data read Global.gXmlSerializerSymbols and
            // gXmlSerializerFileControlData, so these are set before any test uses the form.
            Global.SetSerializeVars();
            return form;
        }

        static SSymbolTabControl Tabs(MainForm form)
        {
            // The tab control is a private field of the form; its SelectedControl is the document
            // control of the active tab.
            return Field<SSymbolTabControl>(form, "SoundTabControl");
        }

        /// <summary>File > New Sound with a MIDI In wired to a Note-Freq. module.</summary>
        static SoundUserControl NewSound(MainForm form)
        {
            Call(form, "newSoundToolStripMenuItem_Click", form, EventArgs.Empty);
            // The new tab becomes the selected one, so its control is the sound just made.
            SoundUserControl sound = (SoundUserControl)Tabs(form).SelectedControl;
            // MIDI In at (20,20) and Note-Freq. at (200,20), joined output "M" to input "M": two
            // modules and one connection, which the Open test checks after reloading.
            StructInOutSymbol midi = Modules.Sound.Drop<StructMIDIInSymbol>(sound, 20, 20);
            StructInOutSymbol note = Modules.Sound.Drop<StructNoteToFrequency>(sound, 200, 20);
            Modules.Sound.Wire(sound, midi.Outputs.GetOutput("M"), note.Inputs.GetInput("M"));
            return sound;
        }

        /// <summary>The writing path beneath the Save gate, as SoundModule.Save runs it.</summary>
        static string Write(SoundUserControl sound, string name)
        {
            // A fixed name in the temp folder, so a rerun writes over the same file.
            string file = Path.Combine(Path.GetTempPath(), name + ".vssound");
            // Writing straight to the file skips SoundModule.Save, so the module's Changed flag
            // stays set, as the first test asserts.
            new FileData { Type = "Sound" }.WriteCompressToFile(file, Global.gXmlSerializerSymbols, sound.SoundModule);
            return file;
        }

        /// <summary>Closes the tab as its × does; the "Save changes?" box answered with the button named.</summary>
        static void CloseTab(MainForm form, Control page, string answer)
        {
            SSymbolTabPages header = Tabs(form).headerControl.SymbolTab;
            // Modal runs the close while the prompt is open, and the callback clicks the one
            // button whose text matches; Single throws if none or several match.
            Modal(() => header.RemovePage(Tabs(form).FindPageSymbol(page)),
                box => Click(box, Descendants(box).OfType<Button>().Single(b => b.Text == answer)));
        }

        static void CloseUnchanged(MainForm form, Control page)
        {
            // Called without Modal, so it only suits tabs whose close shows no prompt.
            Tabs(form).headerControl.SymbolTab.RemovePage(Tabs(form).FindPageSymbol(page));
        }

        static DragEventArgs Drag(IDataObject data)
        {
            // Key state 0 at (10,10), with Copy and Move allowed and Effect starting at None, so
            // any Effect seen afterwards was set by the handler.
            return new DragEventArgs(data, 0, 10, 10, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
        }

        [Fact]
        public void OpenAndDropOpenASoundOnceAndClosingAChangedTabAsks()
        {
            MainForm form = StartWithSerializers();
            try
            {
                SoundUserControl sound = NewSound(form);
                string file = Write(sound, "VSynthTestOpen");
                Assert.True(sound.SoundModule.Changed);
                // Cancel keeps the tab open and selected; "No" then closes it without saving,
                // leaving no tab selected.
                CloseTab(form, sound, "Cancel");
                Assert.Same(sound, Tabs(form).SelectedControl);
                CloseTab(form, sound, "No");
                Assert.Null(Tabs(form).SelectedControl);

                // File > Open's path, twice: the second only selects the tab.
                Call(form, "OpenFile", form, file, null);
                SoundUserControl opened = (SoundUserControl)Tabs(form).SelectedControl;
                Assert.Equal(file, opened.SoundModule.FileName);
                // The reopened document has the same two modules and one wire that NewSound built.
                Assert.Equal(2, opened.SoundModule.StructSymbols.Symbols.List.OfType<StructInOutSymbol>().Count());
                Assert.Single(opened.SoundModule.StructSymbols.Connections.List);
                // A second tab is opened first, so the repeated OpenFile has to switch back to the
                // existing tab, and the count stays at two pages.
                Call(form, "newSoundToolStripMenuItem_Click", form, EventArgs.Empty);
                Call(form, "OpenFile", form, file, null);
                Assert.Same(opened, Tabs(form).SelectedControl);
                Assert.Equal(2, Tabs(form).headerControl.SymbolTab.Pages.Count);
                // The page tags are copied with ToList before closing, because each RemovePage
                // changes Pages.
                foreach (Control page in Tabs(form).headerControl.SymbolTab.Pages.Cast<SSymbol>().Select(p => p.Tag).Cast<Control>().ToList())
                    CloseUnchanged(form, page);

                // Dropped from Explorer: Windows Forms hands the paths as FileDrop.
                DataObject files = new DataObject(DataFormats.FileDrop, new[] { file, "notes.txt" });
                DragEventArgs enter = Drag(files);
                Call(form, "MainForm_DragEnter", form, enter);
                // Copy is offered because one of the two paths is a .vssound; the line after the
                // drop shows that a list holding only the .txt gives null.
                Assert.Equal(DragDropEffects.Copy, enter.Effect);
                // The drop opens the sound, and the .txt beside it is skipped.
                Call(form, "MainForm_DragDrop", form, Drag(files));
                Assert.Equal(file, ((SoundUserControl)Tabs(form).SelectedControl).SoundModule.FileName);
                Assert.Null(MainForm.GetDragDropAcceptedFiles(Drag(new DataObject(DataFormats.FileDrop, new[] { "notes.txt" }))));
                // Dragged from the workspace tree: the item as XML text.
                ItemDataFileSound item = new ItemDataFileSound { File = file };
                // The tree's drag data is an ItemDataFileSound serialized as XML text;
                // GetDragDropAcceptedFiles takes its File path from it.
                DataObject text = new DataObject(DataFormats.StringFormat, XmlSerialize.WriteAsText(Global.gXmlSerializerFileControlData, item));
                Assert.Equal(new[] { file }, MainForm.GetDragDropAcceptedFiles(Drag(text)));
                File.Delete(file);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void WorkspaceTreeMenusEditFoldersFilesAndRecentFilesAndKeepThem()
        {
            MainForm form = StartWithSerializers();
            // Declared outside the try, so the second form's finally can delete the file.
            string file = null;
            try
            {
                FileUserControl tree = form.WorkspaceControl.FileUserControl;
                FileUserControl.FileActionFromItems menu = tree.FileActions;
                ItemDataFiles root = tree.FileSettings.Files;
                // New folders are added after those already in the settings, so indexes first and
                // first + 1 find them.
                int first = root.Folder.Count;
                for (int i = 0; i < 2; i++)
                {
                    // The root is selected again each time, because New Folder selects the folder
                    // it makes and the second one would otherwise go inside the first.
                    tree.treeView.SelectedNode = root.Node;
                    menu.NewFolderRootToolStripMenuItem_Click(null, EventArgs.Empty);
                }
                ItemDataFileFolder a = root.Folder[first], b = root.Folder[first + 1];
                // A second default name gets the suffix " 1".
                Assert.Equal(new[] { "New Folder", "New Folder 1" }, new[] { a.Node.Text, b.Node.Text });
                Assert.Same(b.Node, tree.treeView.SelectedNode);
                // The label edit ends with a new name.
                Call(tree, "treeView_AfterLabelEdit", tree.treeView, new NodeLabelEditEventArgs(b.Node, "Bass"));
                Assert.Equal("Bass", b.Name);
                // Up moves the selected folder b above a, in both the Folder list and the root's
                // tree nodes; Down then puts it back.
                menu.UpToolStripMenuItem_Click(null, EventArgs.Empty);
                Assert.Same(b, root.Folder[first]);
                Assert.Same(b.Node, root.Node.Nodes[first]);
                menu.DownToolStripMenuItem_Click(null, EventArgs.Empty);
                Assert.Same(b, root.Folder[first + 1]);

                SoundUserControl sound = NewSound(form);
                // A GUID in the name keeps the path unique, because it is stored in the saved
                // settings that the second start reads.
                file = Write(sound, "VSynthTestTree" + Guid.NewGuid().ToString("N"));
                CloseTab(form, sound, "No");
                tree.treeView.SelectedNode = b.Node;
                // Add Files opens a file dialog; the callback types the path and clicks Open, and
                // the file goes into the selected folder b.
                Modal(() => menu.AddFilesToolStripMenuItem_Click(null, EventArgs.Empty), dialog =>
                {
                    // Mono's dialog: the file name box, then Open.
                    Descendants(dialog).OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    Click(dialog, Descendants(dialog).OfType<Button>().Single(c => c.Text == "Open"));
                });
                ItemDataFile item = Assert.Single(b.Files);
                Assert.Equal(file, item.File);
                tree.treeView.SelectedNode = item.Node;
                menu.OpenToolStripMenuItem_Click(null, EventArgs.Empty);
                Assert.Equal(file, ((SoundUserControl)Tabs(form).SelectedControl).SoundModule.FileName);

                // A drag of folder a that ends outside the tree, with a real X button release;
                // then files dragged in from outside are offered to a like any folder.
                form.Show();
                IntPtr display = XOpenDisplay(null);
                // The left button is pressed before the drag starts, and a second thread releases
                // it 300 ms later, because the drag call below is expected to hold this thread
                // until the button is up.
                XTestFakeButtonEvent(display, 1, true, 0);
                XFlush(display);
                new System.Threading.Thread(() => { System.Threading.Thread.Sleep(300); XTestFakeButtonEvent(display, 1, false, 0); XFlush(display); }).Start();
                Call(tree, "FileTreeView_ItemDrag", tree.treeView, new ItemDragEventArgs(MouseButtons.Left, a.Node));
                // The display is closed only after the drag returns, since the releasing thread
                // still uses it.
                XCloseDisplay(display);
                Rectangle bounds = a.Node.Bounds;
                Point over = tree.treeView.PointToScreen(new Point(bounds.Left + 2, bounds.Top + 2));
                DragEventArgs files = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, over.X, over.Y, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
                Call(tree, "treeView_DragOver", tree.treeView, files);
                // After the ended drag, folder a still takes a drop of outside files, as Move.
                Assert.Equal(DragDropEffects.Move, files.Effect);

                // The tree takes the focus and with it the Edit menu: Delete removes the folder.
                Call(tree, "FileTreeView_Enter", tree.treeView, EventArgs.Empty);
                tree.treeView.SelectedNode = a.Node;
                form.ActionGUIWrapper.SetDeleteHandler(null, EventArgs.Empty);
                Assert.DoesNotContain(a, root.Folder);
                Assert.DoesNotContain(a.Node, root.Node.Nodes.Cast<TreeNode>());

                ItemDataRecentFiles recent = tree.FileSettings.RecentFiles;
                // r0 to r16 make 17 adds; the list keeps 16, so r0 drops out. Adding r5 again
                // moves it to the front without a duplicate, giving r5, r16, r15.
                for (int i = 0; i < 17; i++)
                    recent.AddFile(Path.Combine(Path.GetTempPath(), "r" + i + ".vssound"));
                recent.AddFile(Path.Combine(Path.GetTempPath(), "r5.vssound"));
                Assert.Equal(16, recent.Files.Count);
                Assert.Equal(new[] { "r5", "r16", "r15" }, recent.Files.Take(3).Select(f => f.Node.Text));
                // Written here so the second form, started without a fresh setup, reads the
                // folders and recent files back.
                Call(form, "SaveSettings");
            }
            finally
            {
                Close(form);
            }

            MainForm second = Start(fresh: false);
            try
            {
                FileSettings settings = second.WorkspaceControl.FileUserControl.FileSettings;
                // Single finds the renamed folder among those read back, with the added file
                // inside it.
                ItemDataFileFolder bass = settings.Files.Folder.Single(f => f.Name == "Bass");
                Assert.Equal(file, bass.Files.Single().File);
                Assert.DoesNotContain(settings.Files.Folder, f => f.Name == "New Folder");
                Assert.Equal(16, settings.RecentFiles.Files.Count);
                Assert.Equal("r5", settings.RecentFiles.Node.Nodes[0].Text);
            }
            finally
            {
                Close(second);
                File.Delete(file);
            }
        }

        [Fact]
        public void ClickOnTheTitleOfAMultisoundMemberSelectsIt()
        {
            MainForm form = StartWithSerializers();
            try
            {
                string file = Write(NewSound(form), "VSynthTestMember");
                Call(form, "newMultisoundToolStripMenuItem_Click", form, EventArgs.Empty);
                MultiSoundsUserControl multi = (MultiSoundsUserControl)Tabs(form).SelectedControl;
                // The same file dropped twice makes two members, and the last one added is the
                // selected one.
                Call(multi, "MultiSoundsUserControl_DragDrop", multi, Drag(new DataObject(DataFormats.FileDrop, new[] { file, file })));
                MultiSoundUserControl[] members = Field<Panel>(multi, "panelSounds").Controls.Cast<MultiSoundUserControl>().ToArray();
                Assert.True(members[1].Selected);
                // The title label's OnMouseDown, raised directly, selects the first member and
                // clears the second.
                Call(Field<Label>(members[0], "labelTitle"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.True(members[0].Selected);
                Assert.False(members[1].Selected);
                File.Delete(file);
            }
            finally
            {
                Close(form);
            }
        }

        /// <summary>
        /// X11 and XTest calls for real pointer input; they need a running X display. Button 1 is
        /// the left button, delays are in milliseconds, and screen -1 means the current screen.
        /// </summary>
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);
        [DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, ulong delay);

        [Fact]
        public void ViewThatAClickMovesTheFocusToKeepsItOnceItsBorderIsDrawn()
        {
            MainForm form = StartWithSerializers();
            IntPtr display = XOpenDisplay(null);
            try
            {
                form.Show();
                Call(form, "newSoundToolStripMenuItem_Click", form, EventArgs.Empty);
                PanelStructUserControl views = ((SoundUserControl)Tabs(form).SelectedControl).PanelStruct;
                // Focus starts on the struct view, so the click has to move it to the panel view.
                views.StructPanel.Select();
                Pump(300);
                // a real X click on the panel view, as a user's
                Point at = views.PanelPanel.PointToScreen(new Point(views.PanelPanel.Width / 2, views.PanelPanel.Height / 2));
                XTestFakeMotionEvent(display, -1, at.X, at.Y, 0);
                XTestFakeButtonEvent(display, 1, true, 0);
                // The release comes 100 ms after the press.
                XTestFakeButtonEvent(display, 1, false, 100);
                XCloseDisplay(display);
                // Pumping lets the faked X events reach the form.
                Pump(500);
                // the idle work, once the button is up, as the message loop raises it
                Application.RaiseIdle(EventArgs.Empty);
                Pump(300);
                // The panel view's parent gets the single border that marks the focused view, and
                // the view must still hold the focus after the idle work.
                Assert.Equal(BorderStyle.FixedSingle, ((Panel)views.PanelPanel.Parent).BorderStyle);
                Assert.True(views.PanelPanel.Focused);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void EditCommandsCopyPasteCutAndDeleteModulesOfTheStructView()
        {
            MainForm form = StartWithSerializers();
            try
            {
                Call(form, "newSoundToolStripMenuItem_Click", form, EventArgs.Empty);
                SoundUserControl sound = (SoundUserControl)Tabs(form).SelectedControl;
                StructInOutSymbol adsr = Modules.Sound.Drop<StructADSRSymbol>(sound, 20, 20);
                StructInOutSymbol generator = Modules.Sound.Drop<StructGeneratorSymbol>(sound, 200, 20);
                Modules.Sound.Wire(sound, adsr.Outputs.GetOutput("A"), generator.Inputs.GetInput("A"));
                Modules.Sound.Drop<StructOnOffSymbol>(sound, 20, 150);                 // with a panel twin
                SoundModule module = sound.SoundModule;
                // The counts are modules, wires and panel symbols, in that order.
                Func<int[]> count = () => new[] { module.StructSymbols.Symbols.List.OfType<StructInOutSymbol>().Count(),
                    module.StructSymbols.Connections.List.Count, module.PanelSymbols.Symbols.List.Count };
                int[] before = count();
                // ADSR, Generator and On/Off make 3 modules, the wire makes 1 connection, and
                // On/Off's panel twin makes 1 panel symbol.
                Assert.Equal(new[] { 3, 1, 1 }, before);
                // The struct view takes the focus and with it the Edit menu.
                typeof(Control).GetMethod("OnEnter", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(sound.PanelStruct.StructPanel, new object[] { EventArgs.Empty });
                ActionGUIWrapper edit = form.ActionGUIWrapper;
                edit.SetState(268);                                             // Select all
                Assert.All(module.StructSymbols.Symbols.List.OfType<StructInOutSymbol>(), s => Assert.True(s.Selected));
                edit.SetState(295);                                             // Copy
                Assert.Contains("StructADSRSymbol", Utilities.Clipboard.GetDataSymbols());
                edit.SetState(296);                                             // Paste
                // The paste doubles every count, from 3, 1, 1 to 6, 2, 2, panel twin included.
                Assert.Equal(before.Select(n => 2 * n), count());
                // The pasted wire joins the pasted modules.
                StructConnection wire = module.StructSymbols.Connections.List.Cast<StructConnection>().Last();
                Assert.DoesNotContain(wire.StructInputSymbol, new[] { adsr, generator });
                Assert.DoesNotContain(wire.StructOutputSymbol, new[] { adsr, generator });
                edit.SetState(292);                                             // Undo
                Assert.Equal(before, count());
                edit.SetState(268);
                // Cut of everything takes the panel twin with its module, so all three counts fall
                // to 0.
                edit.SetState(294);                                             // Cut
                Assert.Equal(new[] { 0, 0, 0 }, count());
                edit.SetState(292);
                Assert.Equal(before, count());
                edit.SetState(268);
                edit.SetState(297);                                             // Delete
                Assert.Equal(new[] { 0, 0, 0 }, count());
                // None of the commands added to the program's shared error list.
                Assert.Empty(Field<System.Collections.IList>(Program, "ListErrorMessages"));
            }
            finally
            {
                // Cleared in finally, so messages from a failed run do not stay in the static list
                // for later tests.
                Field<System.Collections.IList>(Program, "ListErrorMessages").Clear();
                Close(form);
            }
        }
    }
}
