/*
 * Loads a script line by line and runs it one entry per Step call. LoadStream keeps each raw line
 * and adds one parallel entry per line, which is either null or a parsed object, and records
 * labels as indices into that list. Step runs the entry at ipc. A settings message configures the
 * client, and any other message is sent and its reply stored in the instance table under a fixed
 * key. Register, Append, Matches and Count split an instance name into a prefix and a suffix, pick
 * the parent ITextBuffer from the prefix, and pass the suffix on to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NORVATIA.RemoteHMI;

namespace App
{
    public class ScriptRunner2 : ITextBuffer
    {
        /// <summary>
        /// ipc is the index of the next cbList entry Step runs. It also indexes SourceTextLines,
        /// because LoadStream adds exactly one item to each list per source line.
        /// </summary>
        int ipc = 0;
        RemoteMsgFormatter tempCodeBlock = new RemoteMsgFormatter("");
        List<object> cbList = new List<object>(); //contains Calls or cbCodeBlock
        List<string> SourceTextLines = new List<string>();
        /// <summary>
        /// Keys are upper-cased label names and values are cbList indices. A label on the third
        /// line maps to 2, its own entry, which is null.
        /// </summary>
        Dictionary<string, int> labelTable = new Dictionary<string, int>();
        Dictionary<string, ITextBuffer> instTable = new Dictionary<string, ITextBuffer>();
        RemoteHmiClient dsScriptMeta = new RemoteHmiClient();
        /// <summary>
        /// This field is static, so every runner shares this group.
        /// </summary>
        static SettingGroup dsGARDEZO = new SettingGroup();

        public string[] Lines
        {
            get
            {return SourceTextLines.ToArray();}
        }
        public int Position
        {
            get {return ipc;}
            // Values past the end are clamped to the line count, which makes AtEnd true.
            set {ipc = Math.Min(value,SourceTextLines.Count); }
        }
        public bool AtEnd
        {
            get{return ipc >= cbList.Count;}
        }

        //source from file compile 
        public void LoadFile(string strFile)
        {
            // fs and ex are kept outside the try so the stream is closed on both success and
            // failure before any caught exception is rethrown.
            FileStream fs = null;
            Exception ex = null; 
            try
            {
                fs = File.OpenRead(strFile);
                LoadStream(fs);
            }
            catch (Exception e)
            {
                Logger2.Log(e);
                ex = e;
            }
            if (fs != null)
                fs.Close();
            if (ex != null)
                throw ex;
        }
        public void LoadStream(Stream ms)
        {
            StreamReader sr = new StreamReader(ms);
            string strLine;
            object cb;
            while ((strLine = sr.ReadLine()) != null)
            {
                cb = null;
                SourceTextLines.Add(strLine);
                // n is where a marker string starts. Text from the marker onward is dropped, n ==
                // 0 skips the whole line, and n == -1 keeps the line unchanged.
                int n = strLine.IndexOf(EncodedStrings.DecodeString(83170));
                if (n > 0)
                    strLine = strLine.Substring(0, n);
                if (n != 0)
                {
                    strLine = strLine.Trim();
                    if (strLine != "")
                    {
                        if (strLine.StartsWith(":"))
                        {
                            string strLabel = strLine.Substring(1).Trim().ToUpper();
                            // The label points at the current count, which is the index of the
                            // null entry added for this same line.
                            labelTable[strLabel] = cbList.Count;
                        }
                        else
                        {
                            cb = tempCodeBlock.ParseMessage(strLine);
                        }
                    }
                }
                // Blank, label and marker-led lines add null so that indices stay aligned with
                // SourceTextLines.
                cbList.Add(cb);
            }
        }

        public void ResetSession()
        {
            // The old client is reset before it is replaced with a fresh instance.
            dsScriptMeta.Reset();
            dsScriptMeta = new RemoteHmiClient();
        }

        public void Step() 
        { 
            if(ipc < cbList.Count)
            {//cbList only contains CD and call Messages
                object o = cbList[ipc];

                if (o != null)
                {
                    Type t = o.GetType();
                    // This is an exact type comparison, so subclasses of Command or csRemoteHMIMsg
                    // fall through and are ignored.
                    if (t == typeof(Command))
                    {
                        ((Command)o).Execute(this);
                    }
                    else if (t == typeof(csRemoteHMIMsg))
                    {
                        csRemoteHMIMsg msg = (csRemoteHMIMsg)o;
                        if(msg.CallType == csRemoteHMIMsg.CallKind.Settings)
                        {
                            // The client settings come from the message, and the trailer comes
                            // from the shared parser.
                            dsScriptMeta.Configure(msg.CommSettings, tempCodeBlock.Trailer);
                        }
                        else
                        {
                            csRemoteHMIMsg respond;
                            bool success = dsScriptMeta.SendAndReceive(msg, out respond, 0); 
                            // Each reply overwrites the previous one under the same key, and the
                            // cast fails for a non-null reply that is not an ITextBuffer.
                            instTable[EncodedStrings.DecodeString(83175)] = (ITextBuffer)respond;
                        }
                    }
                }
                // ipc advances after execution, including for null entries, so any Position set
                // during Execute is followed by one more step.
                ipc++;
            }
        }

        public int FindLabel(string GARDEZOLabel)
        {
            // The lookup is case-sensitive while keys are stored upper-cased, so callers must pass
            // an upper-cased name. Unknown labels give -1.
            if (!labelTable.ContainsKey(GARDEZOLabel))
                return -1; 
            else
                return labelTable[GARDEZOLabel];
        }
        //Instruments Classes and access methodes
        public void Register(string instName, ITextBuffer inst)
        {
            // Names containing the separator are stored inside the parent SettingGroup under the
            // suffix; other names go straight into instTable.
            if (instName.Contains(EncodedStrings.DecodeString(6805)))
            {
                ITextBuffer cb_inst;
                string instName_suffix;
                get_parent_instrument(instName, out cb_inst, out instName_suffix);

                if (cb_inst.GetType() != typeof(SettingGroup))
                    Logger2.Throw(string.Format(EncodedStrings.DecodeString(83204)));                

                ((SettingGroup)cb_inst).SetValueAt(instName_suffix, inst);

            }
            else
            {
                instTable[instName] = inst;
            }
        }
        public ITextBuffer Append(string instName)
        {
            ITextBuffer cb_inst;
            string instName_suffix;
            get_parent_instrument(instName, out cb_inst, out instName_suffix);

            // An empty suffix means the name refers to the parent itself.
            if (instName_suffix == "") //parent (which is a instrument)
                return cb_inst;
            
            return cb_inst.Append(instName_suffix);
        }
        public bool Matches(string instName)
        {
            ITextBuffer cb_inst;
            string instName_suffix;
            get_parent_instrument(instName, out cb_inst, out instName_suffix);

            return cb_inst.Matches(instName_suffix);

        }
        public int Count(string instName)
        {
            ITextBuffer cb_inst;
            string instName_suffix;
            get_parent_instrument(instName, out cb_inst, out instName_suffix);

            return cb_inst.Count(instName_suffix);
        }
        //private//
        private void get_parent_instrument(string instName, out ITextBuffer cb_inst, out string instName_suffix)
        {
            string instName_prefix;
            SettingGroup.SplitPath(instName, out instName_prefix, out instName_suffix);
            // A case-insensitive match on the fixed prefix selects the shared static group. Any
            // other prefix must already be registered, or Logger2.Throw is called.
            if (string.Compare(instName_prefix, EncodedStrings.DecodeString(83334), true) == 0)
            {
                cb_inst = dsGARDEZO;
                return;
            }
            else if (!instTable.ContainsKey(instName_prefix))
                Logger2.Throw(string.Format(EncodedStrings.DecodeString(83347), instName_prefix, instName));
            cb_inst = instTable[instName_prefix];
        }
    }
    

}
