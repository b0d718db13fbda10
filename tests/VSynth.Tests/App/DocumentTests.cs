using System;
using System.IO;
using System.Linq;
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
            Global.SetSerializeVars();
            return form;
        }

        static SSymbolTabControl Tabs(MainForm form)
        {
            return Field<SSymbolTabControl>(form, "SoundTabControl");
        }

        /// <summary>File > New Sound with a MIDI In wired to a Note-Freq. module.</summary>
        static SoundUserControl NewSound(MainForm form)
        {
            Call(form, "newSoundToolStripMenuItem_Click", form, EventArgs.Empty);
            SoundUserControl sound = (SoundUserControl)Tabs(form).SelectedControl;
            StructInOutSymbol midi = Modules.Sound.Drop<StructMIDIInSymbol>(sound, 20, 20);
            StructInOutSymbol note = Modules.Sound.Drop<StructNoteToFrequency>(sound, 200, 20);
            Modules.Sound.Wire(sound, midi.Outputs.GetOutput("M"), note.Inputs.GetInput("M"));
            return sound;
        }

        /// <summary>The writing path beneath the Save gate, as SoundModule.Save runs it.</summary>
        static string Write(SoundUserControl sound, string name)
        {
            string file = Path.Combine(Path.GetTempPath(), name + ".vssound");
            new FileData { Type = "Sound" }.WriteCompressToFile(file, Global.gXmlSerializerSymbols, sound.SoundModule);
            return file;
        }

        /// <summary>Closes the tab as its × does; the "Save changes?" box answered with the button named.</summary>
        static void CloseTab(MainForm form, Control page, string answer)
        {
            SSymbolTabPages header = Tabs(form).headerControl.SymbolTab;
            Modal(() => header.RemovePage(Tabs(form).FindPageSymbol(page)),
                box => Click(box, Descendants(box).OfType<Button>().Single(b => b.Text == answer)));
        }

        static void CloseUnchanged(MainForm form, Control page)
        {
            Tabs(form).headerControl.SymbolTab.RemovePage(Tabs(form).FindPageSymbol(page));
        }

        static DragEventArgs Drag(IDataObject data)
        {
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
                CloseTab(form, sound, "Cancel");
                Assert.Same(sound, Tabs(form).SelectedControl);
                CloseTab(form, sound, "No");
                Assert.Null(Tabs(form).SelectedControl);

                // File > Open's path, twice: the second only selects the tab.
                Call(form, "OpenFile", form, file, null);
                SoundUserControl opened = (SoundUserControl)Tabs(form).SelectedControl;
                Assert.Equal(file, opened.SoundModule.FileName);
                Assert.Equal(2, opened.SoundModule.StructSymbols.Symbols.List.OfType<StructInOutSymbol>().Count());
                Assert.Single(opened.SoundModule.StructSymbols.Connections.List);
                Call(form, "newSoundToolStripMenuItem_Click", form, EventArgs.Empty);
                Call(form, "OpenFile", form, file, null);
                Assert.Same(opened, Tabs(form).SelectedControl);
                Assert.Equal(2, Tabs(form).headerControl.SymbolTab.Pages.Count);
                foreach (Control page in Tabs(form).headerControl.SymbolTab.Pages.Cast<SSymbol>().Select(p => p.Tag).Cast<Control>().ToList())
                    CloseUnchanged(form, page);

                // Dropped from Explorer: Windows Forms hands the paths as FileDrop.
                DataObject files = new DataObject(DataFormats.FileDrop, new[] { file, "notes.txt" });
                DragEventArgs enter = Drag(files);
                Call(form, "MainForm_DragEnter", form, enter);
                Assert.Equal(DragDropEffects.Copy, enter.Effect);
                Call(form, "MainForm_DragDrop", form, Drag(files));
                Assert.Equal(file, ((SoundUserControl)Tabs(form).SelectedControl).SoundModule.FileName);
                Assert.Null(MainForm.GetDragDropAcceptedFiles(Drag(new DataObject(DataFormats.FileDrop, new[] { "notes.txt" }))));
                // Dragged from the workspace tree: the item as XML text.
                ItemDataFileSound item = new ItemDataFileSound { File = file };
                DataObject text = new DataObject(DataFormats.StringFormat, XmlSerialize.WriteAsText(Global.gXmlSerializerFileControlData, item));
                Assert.Equal(new[] { file }, MainForm.GetDragDropAcceptedFiles(Drag(text)));
                File.Delete(file);
            }
            finally
            {
                Close(form);
            }
        }
    }
}
