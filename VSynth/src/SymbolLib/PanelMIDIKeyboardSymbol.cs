/*
 * Shows a clickable piano keyboard whose keys are child symbols, one per MIDI note in the range
 * held by the linked struct symbol. Mouse presses and drags on a key go through NoteOnOff, which
 * redraws the key, records it in CurrentMouseNote and sends note-on or note-off through the
 * module's MidiNoteVoiceList to every sound id listed on the struct's "M" output. MIDI arriving
 * from the sound module comes back through a registered callback; it is filtered by channel and,
 * via BeginInvoke, lights or clears the matching key. UpdateRange must run before any key handles
 * mouse input, because it sets the back-reference each key uses to reach this panel.
 */
using System;
using System.Collections.Generic;
using Attributes;
using MIDI;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using VSynth;
using VSynth.Sound;
using VSynth.Script;

namespace SymbolLib
{
    /// <summary>
    /// XmlInclude lets XmlSerializer accept the nested SSymbolNote type wherever a base symbol type
    /// is declared, so the child keys survive a save and load.
    /// </summary>
    [XmlInclude(typeof(SSymbolNote))]
    public class PanelMIDIKeyboardSymbol : SSymbolGroup
    {
        /// <summary>
        /// When true, dragging with the left button held moves the sounding note from the held key
        /// to whichever key the pointer passes over.
        /// </summary>
        public bool Slide = true;
        /// <summary>
        /// The key currently held by the mouse, or null when none is held. Only NoteOnOff sets and
        /// clears it, and it blocks a second press from starting another note. It is runtime state
        /// and is not serialized.
        /// </summary>
        [XmlIgnore]
        public SSymbolNote CurrentMouseNote = null;

        /// <summary>
        /// Default pixel size of a white key; black key sizes are derived from these in
        /// UpdateRange.
        /// </summary>
        private int _KeyWidth = 16;
        private int _KeyHeight = 72;

        /// <summary>
        /// One key of the keyboard, drawn as a framed rectangle whose colours show whether it is
        /// pressed.
        /// </summary>
        public class SSymbolNote : SSymbolRectFrame
        {
            /// <summary>
            /// MIDI note number this key plays; FindSymbolNote also matches incoming MIDI against
            /// it.
            /// </summary>
            public int MidiNote = 0;
            /// <summary>
            /// Back-reference to the owning keyboard, set by UpdateRange after every rebuild. It is
            /// not serialized, so it is null until UpdateRange runs, and every mouse handler below
            /// dereferences it.
            /// </summary>
            [XmlIgnore]
            public PanelMIDIKeyboardSymbol PanelMIDIKeyboardSymbol = null;

            /// <summary>
            /// Switches the key between its pressed look (gradient with dim grey frame) and its
            /// resting look, where Note.IsHalftone picks a black or white fill. It then invalidates
            /// the key so it is repainted.
            /// </summary>
            public void UpdateNote(bool on)
            {
                bool bKey = Note.IsHalftone(MidiNote);
                if(on == true)
                {
                    ShowGradient = true;
                    PropBackColor = bKey ? System.Drawing.Color.White : System.Drawing.Color.White;
                    PropFrontColor = bKey ? System.Drawing.Color.DimGray : System.Drawing.Color.DimGray;
                    PropTopLeftColor = System.Drawing.Color.DimGray;
                    PropBottomRightColor = System.Drawing.Color.DimGray;
                }
                else {
                    ShowGradient = false;
                    PropBackColor = bKey ? System.Drawing.Color.Black : System.Drawing.Color.White;
                    PropTopLeftColor = System.Drawing.Color.Silver;
                    PropBottomRightColor = System.Drawing.Color.Gray;
                }
                Invalidate();
            }

            public override int Msg(int msg, object param)
            {
                int retValue = 0;
                switch(msg)
                {
                    // A press starts a note only with the left button and only when no other key
                    // is already held.
                    case SMsg.MOUSE_DOWN:
                        SMsgMouse mouseDown = (SMsgMouse)param;
                        if (PanelMIDIKeyboardSymbol.CurrentMouseNote == null && mouseDown.Button == MouseButtons.Left)
                        {
                            PanelMIDIKeyboardSymbol.NoteOnOff(this, true);
                        }
                        break;
                    // For a drag, HitTest on the panel finds the key under the pointer. If that
                    // key differs from the held one, the held note is switched off before the new
                    // one is switched on, so only one note sounds at a time.
                    case SMsg.MOUSE_MOVE:
                        if (PanelMIDIKeyboardSymbol.Slide)
                        {
                            SMsgMouse mouseMove = (SMsgMouse)param;
                            if (PanelMIDIKeyboardSymbol.CurrentMouseNote != null && mouseMove.Button == MouseButtons.Left)
                            {
                                SSymbolNote note = PanelMIDIKeyboardSymbol.HitTest(mouseMove.AbsolutePoint) as SSymbolNote;
                                if (note != null && note != PanelMIDIKeyboardSymbol.CurrentMouseNote)
                                {
                                    PanelMIDIKeyboardSymbol.NoteOnOff(PanelMIDIKeyboardSymbol.CurrentMouseNote, false);
                                    PanelMIDIKeyboardSymbol.NoteOnOff(note, true);
                                }
                            }
                        }
                        break;
                    // Turns off CurrentMouseNote rather than this key, because after sliding the
                    // held note can belong to a different key.
                    case SMsg.MOUSE_UP:
                        SMsgMouse mouseUp = (SMsgMouse)param;
                        if(PanelMIDIKeyboardSymbol.CurrentMouseNote != null && mouseUp.Button == MouseButtons.Left)
                        {
                            PanelMIDIKeyboardSymbol.NoteOnOff(PanelMIDIKeyboardSymbol.CurrentMouseNote, false);
                        }
                        break;
                    // Places the tooltip at the key's bottom centre, for example Left 32 and Width
                    // 16 give x = 32 + 8 = 40; the text comes from ToolTipText, which UpdateRange
                    // sets to the note name.
                    case SMsg.MOUSE_OVER_ENTER: {
                            SMsgMouse mouseEnter = (SMsgMouse)param;
                            Rectangle r = Rect.Rectangle;
                            SSymbolManager.ShowToolTip(this, ToolTipText, new Point(r.Left + (r.Width >> 1), r.Bottom), mouseEnter.PaintDevice, 1000);
                        }
                        break;
                    case SMsg.MOUSE_OVER_RELEASE:
                        SSymbolManager.HideToolTip();
                        break;
                    // Unhandled messages go to the base frame; the messages handled above return
                    // 0.
                    default:
                        retValue = base.Msg(msg, param);
                        break;
                }
                return retValue;
            }
        }

        /// <summary>
        /// Values below 8 throw OverflowException; setting the current value again skips the check.
        /// The setter does not rebuild the keys; the SET_PROPERTY handler calls UpdateRange
        /// afterwards.
        /// </summary>
        public int KeyWidth
        {
            get { return _KeyWidth; }
            set
            {
                if(value != _KeyWidth)
                {
                    if (value < 8) {
                        throw new System.OverflowException("Keyboard width must be higher 7");
                    }
                    this._KeyWidth = value;
                }
            }
        }

        /// <summary>
        /// Values below 12 throw OverflowException; setting the current value again skips the
        /// check. As with KeyWidth, the keys are rebuilt by the caller.
        /// </summary>
        public int KeyHeight
        {
            get { return _KeyHeight; }
            set
            {
                if(value != _KeyHeight)
                {
                    if (value < 12) {
                        throw new System.OverflowException("_KeyHeight > 11");
                    }
                    this._KeyHeight = value;
                }
            }
        }

        public PanelMIDIKeyboardSymbol() 
        {
        }

        /// <summary>
        /// A freshly created panel gets keys for a default NoteRange. A panel loaded from a stream
        /// keeps its deserialized children instead.
        /// </summary>
        public override void Create(bool stream)
        {
            base.Create(stream);

            if(!stream) {
                UpdateRange(new MIDI.NoteRange(), false);
            }
        }

        /// <summary>
        /// The struct symbol paired with this panel, which supplies Range, Channel, Velocity,
        /// SoundId and InputMidi; the as-cast yields null if the paired symbol has another type.
        /// </summary>
        private StructMIDIKeyboardSymbol StructMIDIKeyboardSymbol
        {
            get { return PanelWrapper.GetOtherStructSymbol(this) as StructMIDIKeyboardSymbol; }
        }

        /// <summary>
        /// Registers CallbackMIDIMessage in the sound module, or clears it, under a field name
        /// built from the struct's SoundId. Nothing happens unless the struct has a MIDI input and
        /// the sound module exists.
        /// </summary>
        private void SetCallbackFunction(bool add)
        {
            StructMIDIKeyboardSymbol structMIDIKeyboardSymbol = StructMIDIKeyboardSymbol;
            StructInput inputMidi = structMIDIKeyboardSymbol.InputMidi;
            if (inputMidi != null)
            {
                SoundModule soundModule = PanelWrapper.GetSoundModule(this);
                if (soundModule != null)
                {
                    string midiCallbackFunction = ClassScript.CreateMIDICallbackFunction(structMIDIKeyboardSymbol.SoundId);
                    if(add == true) {
                        soundModule.SetFieldMidiShortMessage(midiCallbackFunction, CallbackMIDIMessage);
                    }
                    else {
                        soundModule.SetField(midiCallbackFunction, null);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the keys. Unless forced, this happens only when range.Count differs from
        /// List.Count minus one; the back-reference loop at the end runs either way. White keys
        /// advance x by KeyWidth, and each black key is centred on the current x. Example with
        /// KeyWidth 16 and KeyHeight 72: keyGap 2, keyBlackWidth round(6.4) = 6, black keys 8 px
        /// wide and round(48) = 48 px tall. If the range starts on a black key, x is first moved by
        /// 6 - 2 = 4, so that key's left edge sits at r.Left.
        /// </summary>
        private void UpdateRange(MIDI.NoteRange range, bool update)
        {
            Rectangle r = GetRect;
            if(update == true || range.Count != List.Count - 1)
            {
                // Selection is dropped while the children are replaced and restored afterwards;
                // when the panel was not selected, Invalidate repaints it instead.
                bool oldSelected = Selected;
                Selected = false;
                RemoveSymbol(null);
                int keyGap = KeyWidth >> 3;
                int keyBlackWidth = (int)Math.Round((double)KeyWidth * 2 / 5);
                int keyBlackHeight = (int)Math.Round((double)KeyHeight / 1.5);
                int x = r.Left;
                for (int i = range.Start; i <= range.End; i++)
                {
                    SSymbolNote keyboardSymbol = new SSymbolNote();
                    keyboardSymbol.Create(false);
                    keyboardSymbol.MidiNote = i;
                    keyboardSymbol.ToolTipText = Note.MidiNotes[i];

                    if (Note.IsHalftone(i) == true)
                    {
                        // Black key spans x - (keyBlackWidth - keyGap) to x + (keyBlackWidth -
                        // keyGap), so it straddles the edge between the white keys on either side.
                        if (i == range.Start) x += keyBlackWidth - keyGap;
                        keyboardSymbol.PropBackColor = System.Drawing.Color.Black;
                        keyboardSymbol.PropTopLeftColor = System.Drawing.Color.LightGray;
                        keyboardSymbol.PropBottomRightColor = System.Drawing.Color.Gray;
                        keyboardSymbol.Rect.Rectangle = Rectangle.FromLTRB(x - keyBlackWidth + keyGap, r.Top, x + keyBlackWidth - keyGap, r.Top + keyBlackHeight);
                        AddSymbol(keyboardSymbol);
                    }
                    else {
                        keyboardSymbol.PropBackColor = System.Drawing.Color.White;
                        keyboardSymbol.PropTopLeftColor = System.Drawing.Color.LightGray;
                        keyboardSymbol.PropBottomRightColor = System.Drawing.Color.Gray;
                        // White key occupies [x, x + KeyWidth) across the full KeyHeight; x then
                        // advances to the next white key's left edge.
                        keyboardSymbol.Rect.Rectangle = Rectangle.FromLTRB(x, r.Top, x + KeyWidth, r.Top + KeyHeight);
                        x += KeyWidth;

                        AddSymbol(keyboardSymbol);
                        ChangeIndex(keyboardSymbol, false);
                    }
                }
                if(oldSelected == true) {
                    Selected = true;
                }
                else { 
                    Invalidate();
                }
                // The panel's extent may have changed, so the scroller is refreshed when a symbol
                // manager is attached.
                SSymbolManager symbolManager = SymbolManager;
                if(symbolManager != null) symbolManager.UpdateScroller();
            }

            // The cast assumes every child is an SSymbolNote, which holds because UpdateRange adds
            // only note keys.
            foreach(SSymbolNote s in List) {
                s.PanelMIDIKeyboardSymbol = this;
            }
        }

        /// <summary>
        /// Forced rebuild from the struct's current Range, used after the key size changes.
        /// </summary>
        private void UpdateRange()
        {
            UpdateRange(StructMIDIKeyboardSymbol.Range, true);
        }

        /// <summary>
        /// Linear search over the keys; returns null for a note outside the built range.
        /// </summary>
        private SSymbolNote FindSymbolNote(int MidiNote)
        {
            return List.Find(s => ((SSymbolNote)s).MidiNote == MidiNote) as SSymbolNote;
        }

        /// <summary>
        /// Called by the sound module for MIDI short messages. Only messages whose low nibble
        /// matches the channel pass; a struct Channel of -1 means use the module's MidiChannel. For
        /// example, with channel 3, status 0x93 passes and 0x92 does not. The key update is queued
        /// with soundModule.BeginInvoke rather than run directly.
        /// </summary>
        private void CallbackMIDIMessage(int status, byte data1, byte data2, int voice)
        {
            SoundModule soundModule = PanelWrapper.GetSoundModule(this);
            StructMIDIKeyboardSymbol structMIDIKeyboardSymbol = StructMIDIKeyboardSymbol;
            int channel = structMIDIKeyboardSymbol.Channel == -1 ? soundModule.MidiChannel : structMIDIKeyboardSymbol.Channel;

            if ((status & 0x0f) == channel)
            {
                soundModule.BeginInvoke(new ISoundGenerator.MidiShortMessageHandler(CallbackInvokeMIDIMessage), new object[] { status, data1, data2, voice });
            }

        }

        private void CallbackInvokeMIDIMessage(int status, byte data1, byte data2, int voice)
        {
            // data1 carries the note number of a note message.
            SSymbolNote keyboardSymbolNote = FindSymbolNote((int)data1);
            if (keyboardSymbolNote != null)
            {
                // Only a note-on status with nonzero velocity lights a key. Anything else on this
                // channel turns the key off.
                keyboardSymbolNote.UpdateNote((status & 0xf0) == 0x90 && data2 != 0);
            }
        }

        /// <summary>
        /// Builds the status byte from 0x90 (on) or 0x80 (off), ORed with the channel. For example,
        /// note-on with Channel -1 and module channel 2 gives 0x92. The key is redrawn and
        /// CurrentMouseNote is updated first. The message is then passed to the MidiNoteVoiceList
        /// stored in the module under SoundId + "MidiNoteVoiceList", using the struct's Velocity
        /// for note-on and 0 for note-off. If that field is absent, only the display changes.
        /// </summary>
        public void NoteOnOff(SSymbolNote symbolNote, bool on)
        {
            SoundModule soundModule = PanelWrapper.GetSoundModule(this);
            StructMIDIKeyboardSymbol structMIDIKeyboardSymbol = StructMIDIKeyboardSymbol;
            int msg = on ? 0x90 : 0x80;
            msg |= structMIDIKeyboardSymbol.Channel == -1 ? soundModule.MidiChannel : structMIDIKeyboardSymbol.Channel;

            symbolNote.UpdateNote(on);

            CurrentMouseNote = on ? symbolNote : null;
            MidiNoteVoiceList midiNoteVoiceList = soundModule.GetField(structMIDIKeyboardSymbol.SoundId + "MidiNoteVoiceList") as MidiNoteVoiceList;
            if (midiNoteVoiceList != null)
            {
                byte velocity = (on == true) ? (byte)structMIDIKeyboardSymbol.Velocity : (byte)0;
                midiNoteVoiceList.MidiShortMessageEntry((byte)msg, (byte)symbolNote.MidiNote, velocity, MidiShortMessageHandler);
            }
        }

        /// <summary>
        /// Handler passed to the voice list: it forwards the message to each comma-separated sound
        /// id produced by the struct's "M" output, so "a,b" results in two SetMidiShortMessage
        /// calls.
        /// </summary>
        private void MidiShortMessageHandler(int status, byte data1, byte data2, int voice)
        {
            SoundModule soundModule = PanelWrapper.GetSoundModule(this);
            string[] soundIds = StructMIDIKeyboardSymbol.Script_Output("M").Split(new char[] { ',' });
            foreach (string soundId in soundIds) {
                soundModule.SetMidiShortMessage(soundId, status, data1, data2, voice);
            }
        }

        // messages
        public override int Msg(int msg, object param)
        {
            int retValue = 0;
            switch (msg)
            {
                // Once the panel and struct symbols are linked, the keys are rebuilt from the
                // struct's Range.
                case SMsgVSynth.CONNECT_PANELSTRUCT_SYMBOLS:
                    UpdateRange(StructMIDIKeyboardSymbol.Range, true);
                    break;
                // Closing or removing the panel unregisters the MIDI callback so the module stops
                // calling into it.
                case SMsg.USER_CLOSE:
                case SMsg.REMOVE_SYMBOL:
                    SetCallbackFunction(false);
                    break;
                case SMsg.USER_OPEN:
                    SetCallbackFunction(true);
                    break;
                case SMsgVSynth.GET_PROPERTIES_BAG:
                    {
                        retValue = base.Msg(msg, param);
                        ExpandablePropertyBag property = (ExpandablePropertyBag)param;
                        // Adds the three keyboard layout entries; GET_PROPERTY and SET_PROPERTY
                        // below match them by these exact names.
                        property.Properties.Add(new PropBag.PropertySpec("Key Width", typeof(int), "Keyboard", "Key Width in Pixel", KeyWidth));
                        property.Properties.Add(new PropBag.PropertySpec("Key Height", typeof(int), "Keyboard", "Key Height in Pixel", KeyHeight));
                        property.Properties.Add(new PropBag.PropertySpec("Slide", typeof(bool), "Keyboard", "Slide automatically to next note", true));
                    }
                    break;
                case SMsg.GET_PROPERTYBAG:
                    {
                        retValue = base.Msg(msg, param);
                        SMsgType<ExpandablePropertyBag> getValuePropertyBag = (SMsgType<ExpandablePropertyBag>)param;
                        // Replaces whatever the base produced with the linked struct symbol's
                        // property bag.
                        getValuePropertyBag.Value = PanelWrapper.GetOtherStructSymbol(this).GetPropertyBag();
                    }
                    break;
                case SMsg.GET_PROPERTY:
                    {
                        retValue = base.Msg(msg, param);
                        SMsgProperty msgProperty = (SMsgProperty)param;
                        if (msgProperty.Name == "Key Width")
                        {
                            msgProperty.Value = KeyWidth;
                        }
                        else if (msgProperty.Name == "Key Height")
                        {
                            msgProperty.Value = KeyHeight;
                        }
                        else if (msgProperty.Name == "Slide")
                        {
                            msgProperty.Value = Slide;
                        }
                    }
                    break;
                case SMsg.SET_PROPERTY:
                    {
                        SMsgProperty msgProperty = (SMsgProperty)param;
                        // A Range change rebuilds only if the key count differs, while size
                        // changes force a rebuild. A rejected size throws in the setter before
                        // UpdateRange runs.
                        if (msgProperty.Name == SymbolLib.Resources.Strings.Range)
                        {
                            UpdateRange((MIDI.NoteRange)msgProperty.Value, false);
                        }
                        else if (msgProperty.Name == "Key Width")
                        {
                            KeyWidth = (int)msgProperty.Value;
                            UpdateRange();
                        }
                        else if (msgProperty.Name == "Key Height")
                        {
                            KeyHeight = (int)msgProperty.Value;
                            UpdateRange();
                        }
                        else if (msgProperty.Name == "Slide")
                        {
                            Slide = (bool)msgProperty.Value;
                        }
                    }
                    break;
                case SMsg.CREATE_TRACKER:
                    SMsgType<SSymbol> msgTracker = (SMsgType<SSymbol>)param;
                    msgTracker.Value = new SSymbolTrackerMove(this);
                    break;
                // Unhandled messages go to the base and then to PanelWrapper; a nonzero result
                // from the wrapper replaces the base result.
                default:
                    {
                        retValue = base.Msg(msg, param);
                        int msgRetValue = PanelWrapper.Msg(this, msg, param);
                        if(msgRetValue != 0) retValue = msgRetValue;
                    }
                    break;
            }
            return retValue;
        }
    }
}
