/*
 * Collects the pieces of one generated script class: the variables added through AddVar and the
 * code strings for init, open, close and work. VarScript, InitScript and the Open, Close and Work
 * script methods write these into a StringBuilder. Code uses {V} as a voice placeholder, which is
 * removed when Mono is true and turned into an array index otherwise. Each "this." is replaced by
 * the Id prefix, so Mono and Id must be set before the script methods run.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace VSynth.Script
{
    public class Var
    {
        public string Type;
        public string Name;
        public string Value;

        public Var() { }
        public Var(string name, string value) { Name = name; Value = value; }
        public Var(string type, string name, string value) { Type = type; Name = name; Value = value; }
    }

    public class Function
    {
        public string RetType;
        public string Name;
        public string Arguments;
        public string Code;
        public Function() { }
    }

    public class MidiShortFunction
    {
        public string Name;
        public string Code;
        public MidiShortFunction() { }
    }

    public class ClassScript
    {
        public const string MIDICallbackString = "MidiDataCallback";


        public string Id;
        public int Voices;

        public string Commantary;

        public MidiShortFunction MidiShortFunction;
        public string InitFunction;
        public string OpenFunction;
        public string CloseFunction;
        public string WorkFunction;

        public bool Mono = true;

        public List<Var> Vars = new List<Var>();

        /// <summary>
        /// Turns a comma-separated list into one call per name, each on its own line. For example,
        /// "a,b" gives "a(status, data1, data2, voice);" followed by "b(status, data1, data2,
        /// voice);".
        /// </summary>
        public static string CreateMIDIFunctions(string script_value)
        {
            string[] strs = script_value.Split(new char[] { ',' });
            string v = string.Empty;
            foreach (string str in strs)
            {
                if (!string.IsNullOrEmpty(v)) { v += Environment.NewLine; }
                v += str + @"(status, data1, data2, voice);";
            }
            return v;
        }

        public static string CreateMIDICallbackFunction(string soundId)
        {
            return soundId + MIDICallbackString;
        }


        /// <summary>
        /// True only when the name starts with an underscore. GetName emits such names without the
        /// Id prefix.
        /// </summary>
        public static bool HasSoundId(string name)
        {
            return (name.IndexOf('_') == 0);
        }

        public static string VoiceToArray(int voice)
        {
            return "[" + voice.ToString() + "]";
        }

        /// <summary>
        /// Replaces {V} with the loop index z. For example, CreateLoop("x{V}", "0") gives "for(int
        /// z=0;z&lt;Voices;++z)x[z]=0;".
        /// </summary>
        public string CreateLoop(string var, string assignment)
        {
            return "for(int z=0;z<Voices;++z)" + var.Replace("{V}", "[z]") + "=" + assignment.Replace("{V}", "[z]") + ";";
        }

        /// <summary>
        /// Works like the other overload, but writes one Name = Value assignment per variable
        /// inside a braced loop body.
        /// </summary>
        public string CreateLoop(List<Var> vars)
        {
            string ret = "for(int z=0;z<Voices;++z) {" + Environment.NewLine;

            foreach (Var v in vars)
            {
                ret += v.Name.Replace("{V}", "[z]") + "=" + v.Value.Replace("{V}", "[z]") + ";" + Environment.NewLine;
            }

            return ret + "}";
        }


        /// <summary>
        /// Turns polyphonic types into arrays: "double{V}" becomes "double[]" when Mono is false
        /// and "double" when it is true.
        /// </summary>
        public string GetType(string type)
        {
            if (!Mono) { return type.Replace("{V}", "[]"); }
            else { return type.Replace("{V}", ""); }
        }

        public string GetName(string name)
        {
            string ids = (HasSoundId(name) == true) ? "" : Id;

            if (!Mono) { return ids + name; }
            else { return ids + name.Replace("{V}", ""); }
        }

        /// <summary>
        /// Stores an empty Value, so InitScript writes no assignment for this variable. An
        /// initializer can only come from text inside the name itself, as in "fo = 0.5", which
        /// VarScript writes verbatim after the type.
        /// </summary>
        public void AddVar(string type, string name)
        {
            Vars.Add(new Var(type, name, string.Empty));
        }

        /// <summary>
        /// Only the name loses {V}. The type keeps it, so an in/out variable still becomes an array
        /// when Mono is false.
        /// </summary>
        public void AddInOutput(string type, string name)
        {
            AddVar(type, name.Replace("{V}", ""));
        }

        public void VarScript(StringBuilder sb)
        {
            foreach (Var v in Vars)
            {
                sb.Append("public " + GetType(v.Type) + " " + GetName(v.Name));
                sb.Append(";" + Environment.NewLine);
            }
        }

        public void EditFunctionScript(StringBuilder sb, string script)
        {
            sb.Append("{");
            if (!string.IsNullOrEmpty(Commantary)) { sb.Append(" " + Commantary); }
            sb.Append(Environment.NewLine);

            if (Mono) { script = script.Replace("{V}", ""); }
            else { script = script.Replace("{V}", "[VOICE]"); }
            // Every "this." becomes the Id text, so a reference like this.f turns into Id followed
            // by f, matching the field names VarScript declares.
            script = script.Replace("this.", Id);
            sb.Append(script + Environment.NewLine);
            sb.Append("}" + Environment.NewLine);
        }

        public void InitScript(StringBuilder sb)
        {
            foreach (Var v in Vars)
            {
                // In polyphonic mode, each variable whose type contains {V} is allocated with
                // Voices elements before any initial value is assigned.
                if (Mono == false)
                {
                    if (v.Type.IndexOf("{V}") != -1)
                    {
                        sb.Append(GetName(v.Name));
                        sb.Append(" = new " + v.Type.Replace("{V}", "[Voices]"));
                        sb.Append(";" + Environment.NewLine);
                    }
                }
                if (!string.IsNullOrEmpty(v.Value))
                {
                    sb.Append(GetName(v.Name) + " = " + v.Value);
                    sb.Append(";" + Environment.NewLine);
                }
            }
            if (!string.IsNullOrEmpty(InitFunction))
            {
                // The rewritten text is stored back into InitFunction, so a later call finds no
                // placeholders left to replace.
                if (Mono) { InitFunction = InitFunction.Replace("{V}", ""); }
                else { InitFunction = InitFunction.Replace("{V}", "[VOICE]"); }
                InitFunction = InitFunction.Replace("this.", Id);
                sb.Append(InitFunction + Environment.NewLine);
            }
        }

        public void OpenScript(StringBuilder sb)
        {
            EditFunctionScript(sb, OpenFunction);
        }
        public void CloseScript(StringBuilder sb)
        {
            EditFunctionScript(sb, CloseFunction);
        }

        public void WorkScript(StringBuilder sb)
        {
            EditFunctionScript(sb, WorkFunction);
        }

    }
}
