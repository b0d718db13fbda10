/*
 * Connects the main window's action and property GUI to one multi-sound control. UpdateStates
 * enables saving and hands the main form a property bag. The bag holds the selected sound's
 * properties, plus three keyboard entries when the keyboard is shown. The get and set handlers
 * read and write those three values on the module, copy each change into the on-screen keyboard
 * and mark the module changed. SetState passes Save and Save As commands on to the module.
 */
using BaseLib;
using MIDI;
using System;
using System.Windows.Forms;

namespace VSynth
{
    public partial class MultiSoundsUserControl
    {
        public class ActionReceiver : ActionReceiverFromGUI
        {
            private MultiSoundsUserControl _MultiSoundsUserControl;

            public ActionReceiver(MultiSoundsUserControl multiSoundsUserControl)
            {
                _MultiSoundsUserControl = multiSoundsUserControl;
            }

            #region gui
            public override void UpdateStates()
            {
                if (ActionGUIWrapper != null)
                {
                    ActionGUIWrapper.Enable_Save(true);

                    // Propertys
                    PropBag.PropertyBag pb = null;
                    // The selected sound's own bag is reused, so its entries and the keyboard
                    // entries appear in one grid; with no selection and the keyboard hidden, pb
                    // stays null and null is passed to SetProperty.
                    MultiSoundUserControl selectedMsuc = _MultiSoundsUserControl.GetSelectedSound();
                    if (selectedMsuc != null)
                        pb = selectedMsuc.MultiSoundModule.GetProperties();

                    if (_MultiSoundsUserControl.MultiSoundModule.KeyboardShow)
                    {
                        // With no sound selected, a fresh bag is created so the keyboard entries
                        // can still be shown.
                        if (pb == null)
                            pb = new PropBag.PropertyBag();
                        pb.Properties.Add(new PropBag.PropertySpec("Key Width", typeof(int), "Keyboard", "Key Width in Pixel", _MultiSoundsUserControl.MultiSoundModule.KeyWidth));
                        // The Range entry has no default value and is edited through the keyboard
                        // editor type rather than a plain text field.
                        pb.Properties.Add(new PropBag.PropertySpec(SymbolLib.Resources.Strings.Range, typeof(NoteRange), "Keyboard", "Keyboard Range", null, typeof(SymbolLib.MIDIKeyboardEditor), string.Empty));
                        pb.Properties.Add(new PropBag.PropertySpec("Slide", typeof(bool), "Keyboard", "Slide automatically to next note", true));
                        // Handlers are attached to this newly built bag on every call, so the grid
                        // reads live module values through EventHandlerOnGetValue rather than the
                        // defaults given above.
                        pb.GetValue += EventHandlerOnGetValue;
                        pb.SetValue += EventHandlerOnSetValue;
                    }

                    Program.MainForm.SetProperty(pb);
                }
            }

            private void EventHandlerOnGetValue(object sender, PropBag.PropertySpecEventArgs e)
            {
                // Entries are matched by display name, so these strings must stay identical to the
                // names used when the bag is built in UpdateStates.
                if (e.Property.Name == "Key Width")
                    e.Value = _MultiSoundsUserControl.MultiSoundModule.KeyWidth;
                else if (e.Property.Name == SymbolLib.Resources.Strings.Range)
                    e.Value = _MultiSoundsUserControl.MultiSoundModule.Range;
                else if (e.Property.Name == "Slide")
                    e.Value = _MultiSoundsUserControl.MultiSoundModule.Slide;
            }

            private void EventHandlerOnSetValue(object sender, PropBag.PropertySpecEventArgs e)
            {
                if (e.Property.Name == "Key Width")
                {
                    // The module is written first and the keyboard view is then fed from the
                    // module, so both hold the same value; the other two branches follow the same
                    // order.
                    _MultiSoundsUserControl.MultiSoundModule.KeyWidth = (int)e.Value;
                    _MultiSoundsUserControl.KeyboardSymbolManager.KeyWidth = _MultiSoundsUserControl.MultiSoundModule.KeyWidth;
                    _MultiSoundsUserControl.MultiSoundModule.Changed = true;
                }
                else if (e.Property.Name == SymbolLib.Resources.Strings.Range)
                {
                    _MultiSoundsUserControl.MultiSoundModule.Range = (NoteRange)e.Value;
                    _MultiSoundsUserControl.KeyboardSymbolManager.Range = _MultiSoundsUserControl.MultiSoundModule.Range;
                    _MultiSoundsUserControl.MultiSoundModule.Changed = true;
                }
                else if (e.Property.Name == "Slide")
                {
                    _MultiSoundsUserControl.MultiSoundModule.Slide = (bool)e.Value;
                    _MultiSoundsUserControl.KeyboardSymbolManager.Slide = _MultiSoundsUserControl.MultiSoundModule.Slide;
                    _MultiSoundsUserControl.MultiSoundModule.Changed = true;
                }
            }
            #endregion gui

            public override void SetState(int msg)
            {
                // Only Save and Save As are handled; the argument is true only for Save As, and
                // any other message is ignored.
                if (msg == (int)BaseLib.ActionManager.SubAction.SaveAs || msg == (int)BaseLib.ActionManager.SubAction.Save)
                    _MultiSoundsUserControl.MultiSoundModule.Save(msg == (int)BaseLib.ActionManager.SubAction.SaveAs);
            }
        }
    }
}
