/*
 * Tests that drive the sound editor as a user would, through the Sound helpers: modules are
 * dropped from the toolbox, wired with simulated mouse drags, edited through the property grid,
 * and undone or redone with the module's ActionManager. Several tests then compile the module
 * graph into an ISoundGenerator and run it sample by sample. They check loudness, pitch,
 * filtering, delay length and switching in the output buffers. The class is in the WinForms
 * collection, so xUnit never runs it in parallel with other classes of that collection.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SymbolLib;
using VSynth.Sound;
using Xunit;

namespace VSynth.Tests.Modules
{
    [Collection("WinForms")]
    public class ModuleTests
    {
        [Fact]
        public void DroppedModuleHasItsPanelTwinLinked()
        {
            // Dropping a struct module also creates its panel counterpart; the two refer to each
            // other and share the sound's module.
            SoundUserControl sound = Sound.New();
            StructSwitchSymbol s = sound.Drop<StructSwitchSymbol>();
            PanelSwitchSymbol p = s.OtherPanelSymbol as PanelSwitchSymbol;
            Assert.NotNull(p);
            Assert.Same(s, p.StructSwitchSymbol);
            Assert.Same(sound.SoundModule, s.SoundModule);
        }

        [Fact]
        public void WireFromOutputToInputIsUndoable()
        {
            SoundUserControl sound = Sound.New();
            StructGeneratorSymbol gen = sound.Drop<StructGeneratorSymbol>(20, 20);
            StructSpeakerSymbol speaker = sound.Drop<StructSpeakerSymbol>(300, 20);
            // The drag runs from the generator's default output socket to the speaker's default
            // input, which adds one connect action to the undo stack.
            sound.Wire(gen.DefaultOutput, speaker.DefaultInput);

            StructConnection wire = speaker.DefaultInput.GetConnection();
            Assert.NotNull(wire);
            Assert.Same(gen, wire.StructOutputSymbol);
            Assert.Same(gen.DefaultOutput, wire.StructOutput);

            // Undo must remove both the input's link and the entry in the connection list; Do then
            // restores the link.
            sound.SoundModule.ActionManager.Undo();
            Assert.Null(speaker.DefaultInput.GetConnection());
            Assert.Empty(sound.SoundModule.StructSymbols.Connections.List);
            sound.SoundModule.ActionManager.Do();
            Assert.NotNull(speaker.DefaultInput.GetConnection());
        }

        [Fact]
        public void PropertyEditedInTheGridIsUndoable()
        {
            SoundUserControl sound = Sound.New();
            StructGeneratorSymbol gen = sound.Drop<StructGeneratorSymbol>();
            StructFaderAmplitudeSymbol fader = sound.Drop<StructFaderAmplitudeSymbol>(200, 20);
            // The generator starts as a sine wave. Each Edit below adds one action, so the three
            // Undo calls reverse them in the opposite order: first the control type, then the
            // amplitude input, then the wave.
            Assert.Equal(StructGeneratorSymbol.GeneratorTypes.Sinus, gen.GetProperty("Wave"));
            Sound.Edit(gen, "Wave", StructGeneratorSymbol.GeneratorTypes.Saw);
            Assert.Equal(StructGeneratorSymbol.GeneratorTypes.Saw, gen.GeneratorType);
            Sound.Edit(gen, "Amplitude Input", false);
            // Turning off Amplitude Input removes the A socket.
            Assert.Null(gen.Inputs.GetInput("A"));
            // The "Control" drop-down turns the fader's panel track bar into a knob.
            SSymbolGroup panel = (SSymbolGroup)fader.OtherPanelSymbol;
            Sound.Edit(fader, "Control", new SymbolDesignValues(new SymbolDesignItemType<SSymbolKnobController>("Knob").Symbol));
            Assert.IsType<SSymbolKnobController>(panel.GetNameSymbol("Control"));

            sound.SoundModule.ActionManager.Undo();
            Assert.IsType<SSymbolTrackBarController>(panel.GetNameSymbol("Control"));
            sound.SoundModule.ActionManager.Undo();
            Assert.NotNull(gen.Inputs.GetInput("A"));
            sound.SoundModule.ActionManager.Undo();
            Assert.Equal(StructGeneratorSymbol.GeneratorTypes.Sinus, gen.GeneratorType);
        }

        [Fact]
        public void HoverOverAPanelFaderInEditModeShowsTheMarkerThatOpensItsOptions()
        {
            SoundUserControl sound = Sound.New();
            SSymbol panel = sound.Drop<StructFaderAmplitudeSymbol>().OtherPanelSymbol;
            // Edit mode, the fader not selected (its tracker would take the hover).
            sound.SoundModule.Locked = false;
            panel.Selected = false;
            SymbolControlManager view = sound.PanelStruct.PanelPanel;
            // Maps a symbol's centre from document to view coordinates, so each event lands on the
            // symbol as a real mouse event would.
            Func<SSymbol, MouseButtons, MouseEventArgs> at = (s, button) =>
            {
                Point p = new Point(s.GetRect.Left + s.GetRect.Width / 2, s.GetRect.Top + s.GetRect.Height / 2);
                view.PaintDevice.DocToView(ref p);
                return new MouseEventArgs(button, 1, p.X, p.Y, 0);
            };
            // Hovering adds a marker symbol at the end of the panel list, and the test finds it
            // there by its type name.
            view.SymbolManager.MouseMove(view.PaintDevice, at(panel, MouseButtons.None));
            SSymbol marker = sound.SoundModule.PanelSymbols.List.Last();
            Assert.Equal("PropertySymbol", marker.GetType().Name);
            // The left click on the marker is expected to open the symbol options form modally;
            // the second callback checks the form's type and closes it.
            App.AppHost.Modal(() => view.SymbolManager.MouseDown(view.PaintDevice, at(marker, MouseButtons.Left)),
                options => { Assert.IsType<VSynth.Forms.SymbolPropertyOptionsForm>(options); options.Close(); });
        }

        [Fact]
        public void ChainCompilesAndSoundsANote()
        {
            SoundUserControl sound = Sound.New();
            StructMIDIInSymbol midi = sound.Drop<StructMIDIInSymbol>(10, 10);
            StructNoteToFrequency note = sound.Drop<StructNoteToFrequency>(10, 120);
            // MIDI in feeds both the note-to-frequency module and the ADSR, whose outputs drive
            // the generator's frequency F and amplitude A; the fader feeds the ADSR's Release
            // input once Edit enables it.
            StructADSRSymbol adsr = sound.Drop<StructADSRSymbol>(150, 10);
            StructFaderAmplitudeSymbol release = sound.Drop<StructFaderAmplitudeSymbol>(10, 250);
            StructGeneratorSymbol gen = sound.Drop<StructGeneratorSymbol>(300, 60);
            StructCombinerSymbol sum = sound.Drop<StructCombinerSymbol>(450, 60);
            StructSpeakerSymbol speaker = sound.Drop<StructSpeakerSymbol>(600, 60);
            Sound.Edit(adsr, "Release", true);
            sound.Wire(release.DefaultOutput, adsr.Inputs.GetInput("Release"));
            sound.Wire(midi.DefaultOutput, note.DefaultInput);
            sound.Wire(midi.DefaultOutput, adsr.DefaultInput);
            sound.Wire(note.DefaultOutput, gen.Inputs.GetInput("F"));
            sound.Wire(adsr.DefaultOutput, gen.Inputs.GetInput("A"));
            sound.Wire(gen.DefaultOutput, sum.DefaultInput);
            sound.Wire(sum.DefaultOutput, speaker.DefaultInput);

            ISoundGenerator generator = sound.Compile();
            // Before any note arrives the output is fully silent.
            Assert.Equal(0, Sound.Rms(generator.Run(4410)));
            // 0x90 is a MIDI note-on for key 69 at velocity 100.
            generator.MidiInMessage(0x90, 69, 100);
            double[] tone = generator.Run(4410);
            Assert.True(Sound.Rms(tone) > 0.05, "rms " + Sound.Rms(tone));
            // A4: 440 rises through zero in 0.1 s.
            int rises = 0;
            for (int i = 1; i < tone.Length; i++)
                if (tone[i - 1] < 0 && tone[i] >= 0)
                    rises++;
            // Upward zero crossings in 4410 samples at 44100 Hz: 440 * 0.1 = 44, with one more or
            // one fewer allowed depending on where the wave starts.
            Assert.InRange(rises, 43, 45);
            // A note-on of velocity 0 (as Note Velocity sends for a disabled note) runs the 1 s release.
            generator.SetMidiShortMessage(adsr.DefaultInput.Script_GetValue(), 0x90, 69, 0, 0);
            // 441 samples is 10 ms, well inside the 1 s release, so the level must still be above
            // the threshold.
            Assert.True(Sound.Rms(generator.Run(441)) > 0.05);
        }

        [Theory]
        [InlineData(typeof(StructGeneratorSymbol))]
        [InlineData(typeof(StructWaveGeneratorSymbol))]
        public void GeneratorSynchedAtAFullCycleStartsEachNoteAtZero(Type module)
        {
            SoundUserControl sound = Sound.New();
            StructMIDIInSymbol midi = sound.Drop<StructMIDIInSymbol>(10, 10);
            StructNoteToFrequency note = sound.Drop<StructNoteToFrequency>(10, 120);
            StructInOutSymbol gen = sound.Drop(module, 300, 60);
            StructCombinerSymbol sum = sound.Drop<StructCombinerSymbol>(450, 60);
            StructSpeakerSymbol speaker = sound.Drop<StructSpeakerSymbol>(600, 60);
            // Amplitude Input is off so the generator plays at its own level, and S takes the MIDI
            // output so that each note-on triggers the synch.
            Sound.Edit(gen, "Amplitude Input", false);
            Sound.Edit(gen, "Synch Input", true);
            Sound.Edit(gen, "Synch Type", StructGeneratorSymbol.SynchTypes.Value);
            Sound.Edit(gen, "Synch Value", 360.0);
            sound.Wire(midi.DefaultOutput, note.DefaultInput);
            sound.Wire(note.DefaultOutput, gen.Inputs.GetInput("F"));
            sound.Wire(midi.DefaultOutput, gen.Inputs.GetInput("S"));
            sound.Wire(gen.DefaultOutput, sum.DefaultInput);
            sound.Wire(sum.DefaultOutput, speaker.DefaultInput);

            ISoundGenerator generator = sound.Compile();
            generator.MidiInMessage(0x90, 69, 100);
            double[] tone = generator.Run(100);
            // With synch by value 360, the first sample after the note-on must be 0 to 6 decimal
            // places, while the RMS check shows the tone still sounds.
            Assert.Equal(0, tone[0], 6);
            Assert.True(Sound.Rms(tone) > 0.05);
        }

        [Fact]
        public void WaveTableOfTheSampleRateLengthIsKeptAsItIs()
        {
            // A table of a second at 48 kHz, as the Wave Generator stretches its table to the rate.
            double[] table = Sound.Sine(1, 48000);
            // ConvertTo must return the same samples when the table length already equals the
            // target rate.
            Assert.Equal(table, ISoundGenerator.ConvertTo(table, 48000));
        }

        [Fact]
        public void NoteOffsetPassesPitchBendThrough()
        {
            SoundUserControl sound = Sound.New();
            StructMIDIInSymbol midi = sound.Drop<StructMIDIInSymbol>(10, 10);
            StructMIDINoteOffsetSymbol offset = sound.Drop<StructMIDINoteOffsetSymbol>(150, 10);
            StructMIDIPitchbendSymbol bend = sound.Drop<StructMIDIPitchbendSymbol>(300, 10);
            StructSpeakerSymbol speaker = sound.Drop<StructSpeakerSymbol>(450, 10);
            sound.Wire(midi.DefaultOutput, offset.DefaultInput);
            sound.Wire(offset.DefaultOutput, bend.DefaultInput);
            sound.Wire(bend.DefaultOutput, speaker.DefaultInput);

            ISoundGenerator generator = sound.Compile();
            // 0xE0 is pitch bend, and data bytes 127 and 127 give the highest bend; a value above
            // 0.2 after 10 samples shows the offset module passed the message on to the pitch bend
            // module.
            generator.MidiInMessage(0xE0, 127, 127);
            Assert.True(generator.Run(10)[9] > 0.2);
        }

        [Theory]
        [InlineData(typeof(StructBiQuadFilterSymbol), FilterTypes.Lowpass)]
        [InlineData(typeof(StructBiQuadFilterSymbol), FilterTypes.Highpass)]
        [InlineData(typeof(StructIIRFilterSymbol), FilterTypes.Lowpass)]
        [InlineData(typeof(StructIIRFilterSymbol), FilterTypes.Highpass)]
        public void FilterAttenuatesTheBandItStops(Type module, FilterTypes type)
        {
            SoundUserControl sound = Sound.New();
            StructMicroSymbol micro = sound.Drop<StructMicroSymbol>(10, 10);
            StructFaderFrequencySymbol cutoff = sound.Drop<StructFaderFrequencySymbol>(10, 100);
            StructInOutSymbol filter = sound.Drop(module, 200, 10);
            StructCombinerSymbol sum = sound.Drop<StructCombinerSymbol>(400, 10);
            StructSpeakerSymbol speaker = sound.Drop<StructSpeakerSymbol>(550, 10);
            // The cutoff is 1 kHz, so the 100 Hz test tone lies well below it and the 10 kHz tone
            // well above it.
            cutoff.ValueMinMaxRange.Value = 1000;
            sound.Wire(micro.DefaultOutput, filter.Inputs.GetInput("A"));
            sound.Wire(cutoff.DefaultOutput, filter.Inputs.GetInput("CF"));
            // Only filter types with a Q input get a Q fader, set to 0.7.
            if (filter.Inputs.GetInput("Q") != null)
            {
                StructFaderAmplitudeSymbol q = sound.Drop<StructFaderAmplitudeSymbol>(10, 200);
                q.ValueMinMaxRange.Value = 0.7;
                sound.Wire(q.DefaultOutput, filter.Inputs.GetInput("Q"));
            }
            sound.Wire(filter.DefaultOutput, sum.DefaultInput);
            sound.Wire(sum.DefaultOutput, speaker.DefaultInput);
            Sound.Edit(filter, "Filter Type", type.ToString());

            // 8820 samples (0.2 s) are run, but the RMS is taken from sample 4410 on, leaving out
            // the filter's settling in the first half. Each run compiles a new generator, so no
            // filter state carries over from one tone to the other.
            double low = Sound.Rms(sound.Compile().Run(8820, Sound.Sine(100, 8820)), 4410);
            double high = Sound.Rms(sound.Compile().Run(8820, Sound.Sine(10000, 8820)), 4410);
            // The stopped band comes out at least 10 dB below the passed one.
            if (type == FilterTypes.Lowpass)
                Assert.True(low > 3 * high, low + " " + high);
            else
                Assert.True(high > 3 * low, low + " " + high);
        }

        [Theory]
        [InlineData(TypeTimeSamples.Milliseconds, 10.0, 441)]
        [InlineData(TypeTimeSamples.Samples, 300.0, 300)]
        public void DelayTimeUnitGivesItsLength(TypeTimeSamples unit, double time, int samples)
        {
            SoundUserControl sound = Sound.New();
            StructMicroSymbol micro = sound.Drop<StructMicroSymbol>(10, 10);
            StructDelaySymbol delay = sound.Drop<StructDelaySymbol>(150, 10);
            StructSpeakerSymbol speaker = sound.Drop<StructSpeakerSymbol>(300, 10);
            // Monophonic, so the speaker takes each sample in the same pass.
            Sound.Edit(delay, "Voice", "Monophony");
            sound.Wire(micro.DefaultOutput, delay.DefaultInput);
            sound.Wire(delay.DefaultOutput, speaker.DefaultInput);
            Sound.Edit(delay, "Time Type", unit);
            Sound.Edit(delay, "Time", time);

            double[] impulse = new double[1000];
            impulse[0] = 1;
            double[] output = sound.Compile().Run(impulse.Length, impulse);
            // The impulse is the only non-zero input sample, so the index of the first non-zero
            // output is the delay length.
            Assert.Equal(samples, Array.FindIndex(output, v => v != 0));
        }

        [Fact]
        public void SwitchPassesTheSelectedInput()
        {
            SoundUserControl sound = Sound.New();
            StructFaderAmplitudeSymbol a = sound.Drop<StructFaderAmplitudeSymbol>(10, 10);
            StructFaderAmplitudeSymbol b = sound.Drop<StructFaderAmplitudeSymbol>(10, 100);
            StructSwitchSymbol sw = sound.Drop<StructSwitchSymbol>(150, 10);
            StructCombinerSymbol sum = sound.Drop<StructCombinerSymbol>(300, 10);
            StructSpeakerSymbol speaker = sound.Drop<StructSpeakerSymbol>(450, 10);
            // The faders on inputs 0 and 1 are set to 0.25 and 0.75, so the outputs for the two
            // picks must differ by a factor of 3.
            a.ValueMinMaxRange.Value = 0.25;
            b.ValueMinMaxRange.Value = 0.75;
            sound.Wire(a.DefaultOutput, sw.Inputs.List[0] as StructInput);
            sound.Wire(b.DefaultOutput, sw.Inputs.List[1] as StructInput);
            sound.Wire(sw.DefaultOutput, sum.DefaultInput);
            sound.Wire(sum.DefaultOutput, speaker.DefaultInput);

            // The pick in the panel's list.
            sw.PanelSwitchSymbol.Control.CheckSetSelectedIndex(1, true);
            double second = sound.Compile().Run(10)[9];
            sound.SoundModule.ActionManager.Undo();
            // Undoing the pick leaves no input selected, shown as -1.
            Assert.Equal(-1, sw.PanelSwitchSymbol.GetSelectedIndex());
            sw.PanelSwitchSymbol.Control.CheckSetSelectedIndex(0, true);
            // The grid's row counts the inputs from 0, as its list does.
            Assert.Equal(0, ComboBoxStringListConverter.GetCount((string)sw.GetProperty(StructSwitchSymbol.sSelectedInput)));
            double first = sound.Compile().Run(10)[9];
            // 0.75 / 0.25 = 3, compared to 6 decimal places.
            Assert.Equal(3, second / first, 6);
        }
    }
}
