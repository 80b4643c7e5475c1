/*
 * Reads one line of a script and carries it out against a ScriptRunner2. Create splits the line
 * into upper-cased whitespace-separated tokens, and Execute switches on the first token.
 * Comparison ops store a 1/0 flag under "_full-condition-supplied". Jump ops move the runner's
 * Position to a label, and WAIT_MSEC blocks the thread. Any other op assigns a value to a key.
 * Lookups of keys, labels and numbers all go through the runner, so Execute must run before the
 * private helpers, which read the runner field it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    public class Command
    {
        /// <summary>
        /// The untouched input line, kept for the error messages, since the tokens are upper-cased.
        /// </summary>
        private String source;
        /// <summary>
        /// Upper-cased words of the line: tokens[0] is the op and the rest are its operands.
        /// </summary>
        private List<String> tokens;
        /// <summary>
        /// Set by Execute and used by the private helpers, so each call binds this command to
        /// whichever runner runs it.
        /// </summary>
        private ScriptRunner2 runner;

        private Command(String line)
        {
            int start, end;

            source = line;

            tokens = new List<string>();

            // Upper-casing the whole line makes ops, keys, labels and values case-insensitive. For
            // example, "set a.b 5" yields the tokens SET, A.B and 5.
            line = line.ToUpper();
            // Skips leading whitespace. A blank line therefore leaves tokens empty, which Execute
            // reports as a missing op.
            for (start = 0; start < line.Length && Char.IsWhiteSpace(line[start]); start++) ;

            while (start < line.Length)
            {
                end = start;
                while (end<line.Length && !Char.IsWhiteSpace(line[end])) end++;

                tokens.Add(line.Substring(start, (end - start)).Trim());

                // end sits on a whitespace character or the line end, so scanning resumes one past
                // it and skips any further run of whitespace.
                for (start = end + 1; start < line.Length && Char.IsWhiteSpace(line[start]); start++) ;

            }
        }

        public static Command Create(String line)
        {
            Command command = new Command(line);
            return command;
        }

        public String GetSource() { return source; }

        public void Execute(ScriptRunner2 scriptRunner)
        {
            int flag;
            runner = scriptRunner;

            int count = tokens.Count;

            // Checking the count first guards the tokens[0] read below. Every case also checks its
            // own operand count before indexing.
            if (count < 1) Logger2.Throw(new Exception(String.Format("[GARDEZO] syntax error in file '{0}': please specify an configuration op!", source)));
            String op = tokens[0];

            switch (op)
            {
                case "IFEQ":
                    if (tokens.Count < 3) Logger2.Throw(new Exception(String.Format("[GARDEZO] syntax error in file '{0}': please specify <cond-op> and <value1>!", source)));
                    // Each operand may be a literal number or a key path whose number the runner
                    // supplies, so "IFEQ A.COUNT 3" compares a stored value with 3.
                    int left = ResolveNumber(tokens[1]);
                    int right = ResolveNumber(tokens[2]);
                    
                    flag = 0;
                    if (left == right) flag = 1;
                    // A true comparison stores 1 and a false one stores 0, always under the same
                    // key. IF_FN or DEF_FN can later test it by that name.
                    runner.Register("_full-condition-supplied", new SettingGroup(flag));
                    break;
                case "IFNE":
                    if (tokens.Count < 3) Logger2.Throw(new Exception(String.Format("[GARDEZO] syntax error in file '{0}': please specify <cond-op> and <value1>!", source)));
                    int left1 = ResolveNumber(tokens[1]);
                    int right1 = ResolveNumber(tokens[2]);

                    flag = 0;
                    if (left1 != right1) flag = 1;
                    runner.Register("_full-condition-supplied", new SettingGroup(flag));
                    break;
                case "IFGTEQ":
                    if (tokens.Count < 3) Logger2.Throw(new Exception(String.Format("[GARDEZO] syntax error in file '{0}': please specify <cond-op> and <value1>!", source)));
                    int left2 = ResolveNumber(tokens[1]);
                    int right2 = ResolveNumber(tokens[2]);

                    flag = 0;
                    if (left2 >= right2) flag = 1;
                    runner.Register("_full-condition-supplied", new SettingGroup(flag));
                    break;
                case "IFGT":
                    if (tokens.Count < 3) Logger2.Throw(new Exception(String.Format("[GARDEZO] syntax error in file '{0}': please specify <cond-op> and <value1>!", source)));
                    int left3 = ResolveNumber(tokens[1]);
                    int right3 = ResolveNumber(tokens[2]);

                    flag = 0;
                    if (left3 > right3) flag = 1;
                    runner.Register("_full-condition-supplied", new SettingGroup(flag));
                    break;
                case "IFLTEQ":
                    if (tokens.Count < 3) Logger2.Throw(new Exception(String.Format("[GARDEZO] syntax error in file '{0}': please specify <cond-op> and <value1>!", source)));
                    int left4 = ResolveNumber(tokens[1]);
                    int right4 = ResolveNumber(tokens[2]);

                    flag = 0;
                    if (left4 <= right4) flag = 1;
                    runner.Register("_full-condition-supplied", new SettingGroup(flag));
                    break;
                case "IFLT":
                    if (tokens.Count < 3) Logger2.Throw(new Exception(String.Format("[GARDEZO] syntax error in file '{0}': please specify <cond-op> and <value1>!", source)));
                    left = ResolveNumber(tokens[1]);
                    right = ResolveNumber(tokens[2]);

                    flag = 0;
                    if (left < right) flag = 1;
                    runner.Register("_full-condition-supplied", new SettingGroup(flag));
                    break;
                case "BRF_AV":
                    if (tokens.Count < 2) Logger2.Throw(new Exception(String.Format("[GARDEZO] syntax error in file '{0}': please specify a file to jump to!", source)));
                    String target = tokens[1];
                    // Jumps unconditionally. The runner's Position becomes the label's index.
                    JumpTo(target);
                    break;
                case "DEF_FN":
                    if (tokens.Count < 3) Logger2.Throw(new Exception(String.Format("[GARDEZO] syntax error in file '{0}': please specify <function_name> and then the function in the next line!", source)));
                    String name = tokens[1];
                    String label = tokens[2];
                    // Jumps when the named value is non-zero. The label is looked up before the
                    // test, so an unknown label is reported even when no jump would happen.
                    JumpIf(name, label, false);
                    break;
                case "IF_FN":
                    if (tokens.Count < 3) Logger2.Throw(new Exception(String.Format("[GARDEZO] syntax error in file '{0}': please specify <function_name> and then the function in the next line!", source)));
                    String name1 = tokens[1];
                    String label1 = tokens[2];
                    // negate is true here, so the jump happens only when the named value is zero.
                    JumpIf(name1, label1, true);
                    break;
                case "WAIT_MSEC":
                    if (tokens.Count < 2) Logger2.Throw(new Exception(String.Format("[GARDEZO] syntax error in file '{0}': please specify a wait time in milli-seconds!", source)));
                    int milliseconds;
                    // Uses int.TryParse rather than NumberParser, so only plain decimal text is
                    // accepted. Thread.Sleep treats -1 as an infinite wait and rejects other
                    // negative values.
                    bool parsed = int.TryParse(tokens[1], out milliseconds);
                    if (!parsed) Logger2.Throw(new Exception(String.Format("[GARDEZO] syntax error in file '{0}': unable to parse time!", source)));
                    System.Threading.Thread.Sleep(milliseconds);
                    break;
                default:
                    // Every unrecognised op is read as an assignment: the op word itself is
                    // ignored, and tokens[1] is the key path and tokens[2] the value.
                    if (tokens.Count < 3) Logger2.Throw(new Exception(String.Format("[GARDEZO] syntax error in file '{0}': please specify <key> and <value>!", source)));

                    String key = tokens[1];
                    String value = tokens[2];
                    ITextBuffer resolved = ResolveValue(value);
                    runner.Register(key, resolved);
                    break;
            }
        }

        /// <summary>
        /// A numeric literal becomes a new SettingGroup holding that number. Any other text is
        /// treated as a path to an existing node, which the runner returns so it can be stored
        /// under the new key.
        /// </summary>
        ITextBuffer ResolveValue(String value)
        {
            int number;

            bool isNumber = NumberParser.TryParse(value, out number);

            if (isNumber) return new SettingGroup(number);

            return runner.Append(value);
        }

        /// <summary>
        /// Like ResolveValue but yields an int. A non-numeric operand is resolved by the runner's
        /// Count on that path.
        /// </summary>
        int ResolveNumber(String value)
        {
            int number;
            bool isNumber = NumberParser.TryParse(value, out number);

            if (isNumber) return number;

            return runner.Count(value);
        }

        private void JumpTo(String label)
        {
            int position = runner.FindLabel(label);

            if (position < 0) Logger2.Throw(new Exception(String.Format("[GARDEZO] runtime error: jump to line number '{0}' is not allowed!", label)));
            runner.Position = position;
        }

        /// <summary>
        /// Shared by DEF_FN and IF_FN. negate flips the runner's Matches result before deciding
        /// whether to set Position.
        /// </summary>
        private void JumpIf(String name, String label, bool negate)
        {
            int position = runner.FindLabel(label);

            if (position < 0) Logger2.Throw(new Exception(String.Format("[GARDEZO] runtime error: jump to line number '{0}' is not allowed!", label)));

            bool jump = runner.Matches(name);
            if (negate) jump = !jump;

            if (jump) runner.Position = position;
        }
    }
}
