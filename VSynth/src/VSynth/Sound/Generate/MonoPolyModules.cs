/*
 * Builds a playable sound generator for a sound module. It asks the module's symbol group which
 * modules are active, gathers one script class from each module, turns them into C# source and
 * compiles that source into an instance. The static CreateSoundGenerator runs three steps in a
 * fixed order. SetScriptClassesModulesAndSetState fills ActiveModules, Mono and Poly.
 * CreateSoundGeneratorFromScript reads Mono and Poly. InitializeGeneratorAndModules walks
 * ActiveModules again. A second overload does the same work on a low-priority thread and reports
 * through a CreateContext callback.
 */
using System.Threading;
using SymbolLib;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using VSynth.Script;

namespace VSynth.Sound.Generate
{
    public class MonoPolyModules
    {
        public SMsgTypeList<StructInOutSymbol> ActiveModules;
        public List<ClassScript> Mono;
        public List<ClassScript> Poly;

        /// <summary>
        /// Mono scripts come first in the combined list, so the Vars and Init sections of the
        /// generated class follow that order.
        /// </summary>
        public List<ClassScript> MonoPoly()
        {
            var ret = new List<ClassScript>();
            ret.AddRange(Mono);
            ret.AddRange(Poly);
            return ret;
        }

        /// <summary>
        /// Returns whatever the group's modules put into the list while handling
        /// MODULES_GET_ACTIVE_LIST; the caller checks its List for null.
        /// </summary>
        public static SMsgTypeList<StructInOutSymbol> GetActiveModulesAndSetState( SoundModule soundModule )
        {
            StructSymbolGroup genList = soundModule.StructSymbols;

            genList.Msg(       SMsgVSynth.MODULES_SET_INACTIVE, null );
            var activeModules = new SMsgTypeList<StructInOutSymbol>();
            genList.Msg( SMsgVSynth.MODULES_GET_ACTIVE_LIST, activeModules );
            return activeModules;
        }

        public bool SetScriptClassesModulesAndSetState(SoundModule soundModule)
        {
            // Sending MODULES_SET_INACTIVE before MODULES_GET_ACTIVE_LIST lets modules settle their state
            // before they report whether they are active.
            ActiveModules = GetActiveModulesAndSetState( soundModule);
            // When List is null, Mono and Poly are not assigned and false is returned, so
            // CreateSoundGenerator skips compiling and returns null.
            var ret = ActiveModules.List != null;
            if (ret)
            {
                Mono = new List<ClassScript>();
                Poly = new List<ClassScript>();
                // Ids are numbered in list order starting at 1, such as "_1_" and "_2_". The
                // underscores keep them usable inside generated identifiers. They are assigned to
                // every module before any MODULE_GET_SCRIPTCLASS, so a module can already see the ids of the
                // others.
                int i = 0;
                foreach (var module in ActiveModules.List)
                    module.SoundId = "_" + (++i) + "_";

                foreach (var module in ActiveModules.List)
                {
                    // Each script starts with the voice count, the module's mono flag and its id;
                    // the module fills in the rest while handling MODULE_GET_SCRIPTCLASS.
                    var script = new ClassScript();
                    script.Voices = soundModule.Voices;
                    script.Mono = module.Mono;                      // is module mono ?
                    script.Id   = module.SoundId;
                    module.Msg(     SMsgVSynth.MODULE_GET_SCRIPTCLASS, script);

                    // Sorting reads script.Mono after the message, so a module can change the flag
                    // while it fills the script.
                    if (script.Mono) Mono.Add(script);
                    else Poly.Add(script);
                }
            }

            return ret;
        }

        public ISoundGenerator CreateSoundGeneratorFromScript(SoundModule soundModule, out bool same)
        {
            var scriptCreator = new SoundGeneratorCreateScript();
            // The voice count as text seeds the hash, so identical script text with a different
            // voice count still gives a different hash.
            var hash = soundModule.Voices.ToString();
            var scriptBuilder = scriptCreator.Generate(this, ref hash);
            // A match with the current generator's HashCode skips compiling and returns a clone;
            // the same flag tells the caller the code did not change.
            same = soundModule.SoundGenerator != null && soundModule.SoundGenerator.HashCode == hash;
            if (same)
                return soundModule.SoundGenerator.Clone();

            var compilerScript = new CompilerScript();
            var result = compilerScript.Compile(scriptBuilder.ToString());
            // Any compiler error message aborts the build with an exception carrying those
            // messages.
            var resultError = ScriptFunction.ScriptCompiler.CreateErrorMessage(result);
            if (!String.IsNullOrEmpty(resultError))
                throw new Exception("Script Compiler Error:" + Environment.NewLine + resultError);

            // The type name must match the namespace and class the script writes; if no instance
            // results, CreateSoundGenerator skips initialization and returns null.
            return result.CompiledAssembly.CreateInstance("VSynth.SoundGenerator") as ISoundGenerator;
        }

        public void InitializeGeneratorAndModules(SoundModule soundModule, ISoundGenerator soundGenerator)
        {
            soundGenerator.Voices       = soundModule.Voices;
            soundGenerator.Volume       = soundModule.Volume;
            soundGenerator.NoteTable    = soundModule.CreateMidiNoteTable_Tuned();
            soundGenerator.MidiChannel  = soundModule.MidiChannel;
            soundGenerator.Info         = Path.GetFileNameWithoutExtension(soundModule.FileName);
            // Needs ActiveModules from SetScriptClassesModulesAndSetState; only modules with a
            // Parent are told about the new generator.
            foreach (var module in ActiveModules.List)
            {
                if (module.Parent != null)
                    module.Msg(SMsgVSynth.SOUNDGENERATOR_CREATED, soundGenerator);
            }
        }

        public static ISoundGenerator CreateSoundGenerator(SoundModule soundModule, out bool same)
        {
            same = false;
            ISoundGenerator soundGenerator = null;
            // A fresh instance per build keeps ActiveModules, Mono and Poly from leaking between
            // builds.
            var self = new MonoPolyModules();

            if (self.SetScriptClassesModulesAndSetState(soundModule))
            {
                soundGenerator = self.CreateSoundGeneratorFromScript(soundModule, out same);
                if (soundGenerator != null)
                    self.InitializeGeneratorAndModules(soundModule, soundGenerator);
            }
            return soundGenerator;
        }

        #region CreateSoundGenerator with CrateContext and Thread

        /// <summary>
        /// The caller sets SoundModule and OnFinish; the worker thread fills SoundGenerator and
        /// Same, or Exception if the build threw.
        /// </summary>
        public class CreateContext
        {
            public SoundModule      SoundModule;        /*  Set by caller      */
            public Action<CreateContext>  OnFinish;     /*  Set by caller      */
            public ISoundGenerator  SoundGenerator;
            public bool             Same;
            public Exception        Exception;
        }

        private static void ThreadGenerateFunction(Object obj)
        {
            var createContext = (CreateContext)obj;
            try
            {
                createContext.SoundGenerator = CreateSoundGenerator(createContext.SoundModule, out createContext.Same);
            }
            catch(Exception e)
            {
                createContext.Exception = e;
            }
            // OnFinish runs on the worker thread, both after success and after an exception.
            createContext.OnFinish(createContext);
        }

        public static void CreateSoundGenerator(CreateContext createContext)
        {
            // Returns at once; the result reaches the caller only through OnFinish.
            var thread = new Thread(ThreadGenerateFunction);
            thread.Priority = ThreadPriority.Lowest;
            thread.Start(createContext);
        }

        #endregion CreateSoundGenerator with CrateContext and Thread
    }
}
