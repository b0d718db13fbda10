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
            sound.Wire(gen.DefaultOutput, speaker.DefaultInput);

            StructConnection wire = speaker.DefaultInput.GetConnection();
            Assert.NotNull(wire);
            Assert.Same(gen, wire.StructOutputSymbol);
            Assert.Same(gen.DefaultOutput, wire.StructOutput);

            sound.SoundModule.ActionManager.Undo();
            Assert.Null(speaker.DefaultInput.GetConnection());
            Assert.Empty(sound.SoundModule.StructSymbols.Connections.List);
            sound.SoundModule.ActionManager.Do();
            Assert.NotNull(speaker.DefaultInput.GetConnection());
        }
    }
}
