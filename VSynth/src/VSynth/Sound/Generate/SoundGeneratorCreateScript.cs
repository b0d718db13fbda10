/*
 * Writes the C# source of a class VSynth.SoundGenerator derived from ISoundGenerator, assembled
 * from the ClassScripts of a MonoPolyModules. Generate emits the parts in a fixed order: the
 * usings and class header, then Version and Clone, then Vars and Init from every script. MIDI
 * handlers come next, built from poly scripts only. Work follows, running mono scripts once and
 * poly scripts inside a per-voice loop, and a HashCode property closes the class. The builder
 * belongs to the instance and is cleared on each call, so a later Generate overwrites the
 * StringBuilder an earlier call returned.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace VSynth.Sound.Generate
{
    public class SoundGeneratorCreateScript
    {
        private const char Tab = '\t';

        private StringBuilder _ScriptStringBuilder = new StringBuilder();

        /// <summary>
        /// Every call adds Environment.NewLine, so text that already ends in a newline leaves a
        /// blank line, as the Version and Clone lines do.
        /// </summary>
        private void WriteLine(string line)
        {
            _ScriptStringBuilder.Append(line + Environment.NewLine);
        }

        private static void WriteLine(StringBuilder builder, string line)
        {
            builder.Append(line + Environment.NewLine);
        }

        public StringBuilder Generate(MonoPolyModules monoPolyModules, ref string md5hash)
        {
            // Setting Length to zero drops the previous script; the capacity is reserved up front
            // for the whole class text.
            _ScriptStringBuilder.Length = 0;
            _ScriptStringBuilder.Capacity = 64000;

            var list = monoPolyModules.MonoPoly();

            WriteLine(                              "using System;");
            WriteLine(                              "using System.Windows.Forms;");
            WriteLine(                              "using System.Collections.Generic;");
            WriteLine(                              "namespace VSynth");
            WriteLine(                              "{");
            WriteLine(                              "public class SoundGenerator : ISoundGenerator");
            WriteLine(                              "{");
            WriteLine("public override string Version { get { return \"" + Application.ProductVersion + "\";} }"+ Environment.NewLine);
            // Clone makes a new, uninitialized generator rather than copying state;
            // MonoPolyModules then sets Voices, Volume and the rest in
            // InitializeGeneratorAndModules.
            WriteLine("public override ISoundGenerator Clone() { SoundGenerator s = new SoundGenerator(); return s; }" + Environment.NewLine);
            WriteLine("// ---------------------------------------------------------");
            WriteLine("// ---                  Vars                             ---");
            foreach (var script in list)
                script.VarScript(_ScriptStringBuilder);

            _ScriptStringBuilder.Append(Environment.NewLine);
            WriteLine("// ---------------------------------------------------------");
            WriteLine("// ---                  Init                             ---");
            WriteLine(                              "public override void Init()");
            WriteLine(                              "{");
            WriteLine(                              "base.Init();");
            foreach (var script in list)
                script.InitScript(_ScriptStringBuilder);

            WriteLine(                              "} // Init");
            _ScriptStringBuilder.Append(Environment.NewLine);
            WriteLine("// ---------------------------------------------------------");
            WriteLine("// ---                  MIDI                             ---");

            // Poly MIDI functions without a name are merged into one MidiShortMessage override;
            // named ones become separate public methods with the same parameters.
            var shortMessageList = new System.Collections.Generic.List<string>();
            foreach (var script in monoPolyModules.Poly)
            {
                // Only poly scripts are scanned here, so a mono script's MidiShortFunction never
                // reaches the generated class.
                if (script.MidiShortFunction == null)
                    continue;

                // The replacement is written back into the script, and "{V}" becomes an index on
                // the voice parameter, e.g. "Note{V} = data1;" turns into "Note[voice] = data1;".
                script.MidiShortFunction.Code = script.MidiShortFunction.Code.Replace("{V}", "[voice]");
                if (String.IsNullOrEmpty(script.MidiShortFunction.Name) )
                    shortMessageList.Add(script.MidiShortFunction.Code);
                else
                {
                    if (!string.IsNullOrEmpty(script.Commantary))
                        WriteLine(" " + script.Commantary);
                    WriteLine("public void " + script.MidiShortFunction.Name + "(int status, byte data1, byte data2, int voice)");
                    WriteLine(                              "{");
                    WriteLine(                              script.MidiShortFunction.Code);
                    WriteLine(                              "}");
                }
            }
            // The override is emitted only when at least one unnamed function exists; otherwise
            // the base MidiShortMessage stays in effect.
            if (shortMessageList.Count > 0)
            {
                WriteLine(                              "public override void MidiShortMessage(int status, byte data1, byte data2, int voice)");
                WriteLine(                              "{");
                foreach (var name in shortMessageList)
                    WriteLine(                      name);
                WriteLine(                              "} // MidiShortMessage");
            }
            _ScriptStringBuilder.Append(Environment.NewLine);
            WriteLine(                              "// ---------------------------------------------------------");
            WriteLine(                              "// ---                  Work                             ---");
            WriteLine(                              "public override void Work()");
            WriteLine(                              "{");
            WriteLine(                              "// ---  Monophon Modules ---");
            foreach (var script in monoPolyModules.Mono)
            {
                // Scripts with an empty WorkFunction add nothing to Work.
                if (!String.IsNullOrEmpty(script.WorkFunction))
                    script.WorkScript(_ScriptStringBuilder);
            }
            // Passing a newline to WriteLine produces two line breaks, one from the argument and
            // one added by WriteLine.
            WriteLine(                              Environment.NewLine);
            WriteLine(                              "// ------  Polyphon Modules ------");
            // The generated loop runs every poly module's work once per voice, with VOICE as the
            // index and Voices as the count.
            WriteLine(                              "for (int VOICE = 0; VOICE < Voices; ++VOICE)");
            WriteLine(                              "{");
            foreach (var script in monoPolyModules.Poly)
            {
                if (!String.IsNullOrEmpty(script.WorkFunction))
                    script.WorkScript(_ScriptStringBuilder);
            }
            WriteLine(                              "} //for( int VOICE ...)");
            WriteLine(                              "} // Work");
            // The hash covers the text written so far plus the incoming voice count. It is passed
            // back through ref and written into HashCode, which MonoPolyModules compares to detect
            // an unchanged generator.
            md5hash = Utilities.Hash.Md5String(_ScriptStringBuilder.ToString() + md5hash);
            _ScriptStringBuilder.Append(Environment.NewLine);
            WriteLine("public override string HashCode { get { return \"" + md5hash + "\";} }");
            WriteLine(                              "} // class SoundGenerator");
            WriteLine(                              "} // namespace VSynth");
            return _ScriptStringBuilder;
        }
    }
}
