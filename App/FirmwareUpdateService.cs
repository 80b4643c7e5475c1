/*
 * Runs a firmware update from an archive by walking its tree of package nodes and issuing connect
 * and action calls on an mboot flash service. Execute checks the root's syntax number and
 * protocol. It then hands each visible top-level package to the recursive ExecuteInternal, which
 * evaluates the rule lists in the parent node's manifest around the package, boots the target and
 * sends each content file through ExecuteActionFile. Rules pass through ExecuteActionsFromRules,
 * which tests them with TestRule and TestOperand and, when a non-enabled rule fails, lets
 * ExecuteRuleFile decide by its Level. All these calls share the flash service connection, which
 * only Execute's finally block closes, and rule objects get IsChecked and Group written while they
 * are tested.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Drive.Firmware;
using GARDEZO.Core.Platform.IO.Compression;
using GARDEZO.Core.Platform.Threading.Tasks;
using GARDEZO.Core.Transport.Common.Update;
using GARDEZO.Core.Transport.Mboot;
using ServiceError = GARDEZO.Core.Common.Return.ServiceError;

namespace App
{
    /// <summary>
    /// The three services are injected once and never replaced; all update progress lives in the
    /// flash service and in the tree and rule objects passed through the methods.
    /// </summary>
    public class FirmwareUpdateService : IFirmwareUpdateService
    {
        /// <summary>
        /// Highest syntax number accepted from the root folder's PackageName; text that is not an
        /// integer, or a value of 9 or more, is rejected before any package runs.
        /// </summary>
        private const int MaxVcxSyntaxVersion = 8;
        private readonly IMbootFirmwareFlashService _mb;
        private readonly IArchiveFactory Af;
        private readonly ILogger _log;
        private readonly System.Version v366 = new System.Version(1, 3, 6, 6);

        public FirmwareUpdateService(IMbootFirmwareFlashService mb, IArchiveFactory af, ILogger log)
        {
            _mb = mb;
            Af = af;
            _log = log;
        }

        public IServiceReturn Execute(IArchive archive, string packageName,
            int initialBaudRate = 115200,
            int baudRate = 115200,
            FirmwareUpdateProgress progress = null,
            CancellationToken cancellationToken = null)
        {
            // A null token is replaced by a fresh one so the IsCancellationRequested checks below
            // always have an object to read.
            cancellationToken = cancellationToken ?? new CancellationToken();

            // The try covers validation as well as the package loop, so the flash service is
            // closed even when an early return or an exception leaves the method.
            try
            {
                // The baud limit is set before the tree loads so it is already in place for every
                // ConnectBoot made while packages run.
                _mb.SetMaxBaudRate((uint) baudRate);
                var V100Model = new ContentTreeLoader(archive);
                int vcxVersion;

                // PackageName must parse as an integer no greater than MaxVcxSyntaxVersion; e.g.
                // "6" passes, while "9" or "v6" returns FirmwareFlash_UnknownVcxSyntaxVersion.
                if (!int.TryParse(V100Model.RootFolder.Info.PackageName, out vcxVersion) || vcxVersion > MaxVcxSyntaxVersion)
                    return new ServiceResult {Ok = false, Error = ServiceError.FirmwareFlash_UnknownVcxSyntaxVersion};

                // Only a root whose Syntax is ETransregionResourceNames.Null is accepted; any
                // other value returns FirmwareFlash_UnsupportedProtocol.
                if (V100Model.RootFolder.Info.Syntax != ETransregionResourceNames.Null)
                    return new ServiceResult {Ok = false, Error = ServiceError.FirmwareFlash_UnsupportedProtocol};

                var packages = V100Model.GetVisibleChildren();
                // Packages run in order and only the first (i == 0) is flagged as first executed,
                // which makes ExecuteInternal also run the parent's leading partitions.
                for (var i = 0; i < packages.Count; i++)
                {
                    if (cancellationToken.IsCancellationRequested)
                        throw new OperationCanceledException("Operation Canceled");

                    // Invoke Progress event before executing
                    if (progress != null)
                        progress(FirmwareUpdatePhase.V100Package, i + 1, packages.Count);

                    // A package that reports false ends the loop, so later packages are skipped;
                    // the method still goes on to return the result below.
                    if (!ExecuteInternal(packages[i], i == 0, cancellationToken, progress))
                        break;
                }
            }
            finally
            {
                _mb.Close();
            }

            return new ServiceResult {Ok = true};
        }

        /// <summary>
        ///     File based execute
        /// </summary>
        /// <param name="archivePath">File to open</param>
        public IServiceReturn Execute(string archivePath, string packageName,
            int initialBaudRate = 115200,
            int baudRate = 115200,
            FirmwareUpdateProgress progress = null,
            CancellationToken cancellationToken = null)
        {
            // The archive is tested before opening; a path that fails the test gets
            // UnsupportedArchiveFormat without the flash service being touched.
            if (Af.TestArchive(archivePath, null))
            {
                var z = Af.OpenArchive(archivePath);
                return Execute(z, packageName, initialBaudRate, baudRate, progress, cancellationToken);
            }
            return new ServiceResult {Ok = false, Error = ServiceError.UnsupportedArchiveFormat};
        }

        /// <summary>
        /// Runs one package node and then its child package nodes depth-first. For a selected node
        /// with a parent manifest it runs, in order: the partitions below 1 (first package only),
        /// the partitions at its sibling index, its own inline rules and files, its children, and,
        /// if it is the last sibling, the partitions above its index. Returns false only when one
        /// of those parent-manifest rule lists fails, which stops the caller's sibling loop.
        /// </summary>
        private bool ExecuteInternal(ParameterNode item, bool isFirstExecutedPackage,
            CancellationToken cancellationToken, FirmwareUpdateProgress progress = null)
        {
            PackageManifest rules = null;
            if (item.IsSelected)
            {
                if (item.Parent != null)
                {
                    // The rules come from the parent node's manifest, not the item's own Info,
                    // which the inline overload uses instead; rules stays null for unselected
                    // nodes, so the closing block below is skipped for them.
                    rules = ((ParameterNode) item.Parent).Info;
                    if (rules != null)
                    {
                        List<MenuItemState> rulesList = new List<MenuItemState>();

                        if (isFirstExecutedPackage)
                        {
                            // Only the first package of a sibling group gets the leading
                            // partitions, so they run once per group rather than once per sibling.
                            rulesList = rules.GetPartitionsBelow(1, false);
                        }

                        List<MenuItemState> ruleList = rules.GetPartitionsAt(item.SiblingIndex, false);

                        if (rulesList.Count > 0 || ruleList.Count > 0)
                        {
                            _log.Debug($"      Execute VCX rules. {rulesList.Count + ruleList.Count} files...");

                            // When the parent's NumericValue is 6 or more the boot connection is
                            // made before the rules run, so rule actions sent through _mb have a
                            // target; with loader paths it boots with the first phase's data and
                            // index 0 of each per-phase list.
                            if (((ParameterNode) item.Parent).NumericValue >= 6)
                            {
                                if (rules.LoaderPaths.Count != 0)
                                {
                                    _mb.ConnectBoot(item.Children2[0].Data, rules.LoaderAddress, PackageManifest.GetItemOrLast(rules.ResetCommands, 0), PackageManifest.GetItemOrLast(rules.LoaderKeys, 0), PackageManifest.GetItemOrLast(rules.ResetTimeouts, 0),
                                        rules.DescriptionFile, rules.ResetTimeout);
                                }
                                else
                                {
                                    _mb.ConnectBoot(null, rules.LoaderAddress, "", "", "",
                                        rules.DescriptionFile, rules.ResetTimeout);
                                }
                            }

                            if (isFirstExecutedPackage)
                            {
                                if (!ExecuteActionsFromRules(rulesList, progress))
                                    return false;
                            }

                            if (!ExecuteActionsFromRules(ruleList, progress))
                                return false;
                        }
                    }
                }

                // Inline rules and files run when the node has a group or its own NumericValue is
                // 6 or more; otherwise the node is only logged, and its children are still visited
                // below.
                if (item.HasGroup || item.NumericValue >= 6)
                {
                    _log.Debug("      Execute Inline rules..." + item.Name);
                    ExecuteInternal(item, cancellationToken, progress);
                }
                else
                {
                    _log.Debug($"      Found Inline rules {item.Name}, But it should be executed?" + $" {item.HasGroup} {item.NumericValue}!");
                }
            }

            // isFirstChild is cleared after every child, package or not, so a leading non-package
            // child leaves no child flagged first; child packages also get no progress callback.
            var isFirstChild = true;
            foreach (var action in item.Children)
            {
                if (cancellationToken.IsCancellationRequested)
                    throw new OperationCanceledException("Operation Canceled");

                if (action is ParameterNode)
                {
                    _log.Debug("      Execute sub package action..." + action.Name);
                    if (!ExecuteInternal((ParameterNode) action, isFirstChild, cancellationToken, null))
                        break;
                }
                else
                {
                    _log.Debug($"      Unknown action {action.Name}. Type " + action.GetType().FullName);
                }
                isFirstChild = false;
            }


            // The closing partitions above the sibling index run only after the last sibling, and
            // only when the parent manifest was found above.
            if (item.IsSelected && item.IsLastSibling)
            {
                if (item.Parent != null && rules != null)
                {
                    List<MenuItemState> rulesList = rules.GetPartitionsAbove(item.SiblingIndex, false);
                    if (rulesList.Count > 0)
                    {
                        if (!ExecuteActionsFromRules(rulesList, progress))
                            return false;
                    }
                }
            }


            return true;
        }

        /// <summary>
        /// Evaluates a rule list where runs of enabled rules act as OR alternatives followed by a
        /// non-enabled rule. An enabled rule that passes sets updated, so later enabled rules are
        /// skipped and the next non-enabled one only clears updated. A non-enabled rule is tested
        /// only if no alternative before it passed; if it fails, ExecuteRuleFile decides by its
        /// Level whether to go on or return false. Example: [A enabled fails, B enabled passes, C
        /// non-enabled] gives A continue, B sets updated, C clears it, result true.
        /// </summary>
        private bool ExecuteActionsFromRules(IList<MenuItemState> rulesList,
            FirmwareUpdateProgress progress = null)
        {
            var updated = false;
            // done is set only for a non-enabled rule that then goes straight to ExecuteRuleFile,
            // which clears it or returns, so it never carries into the next rule.
            var done = false;
            int step = 1;
            foreach (var r in rulesList)
            {
                // step grows only after a tested rule passes, so one number can be reported for
                // several rules; in the A, B, C example the reports are 1, 1, 2.
                if (progress!= null)
                    progress(FirmwareUpdatePhase.V100Rule, step, rulesList.Count);
                if (!done)
                {
                    if (updated)
                    {
                        if (r.IsEnabled)
                            continue; // we done, just need to move over the OR's
                        updated = false; // we failed to do our OR rule, get the next one
                        continue;
                    }
                    else
                    {
                        if (TestRule(r))
                        {
                            if (r.IsEnabled)
                            {
                                updated = true; // we did it, skip the rest of our OR rules
                            }
                        }
                        else
                        {
                            if (r.IsEnabled)
                                continue; // look over the rest of the OR
                            else
                                done = true; // stop bothering with this, oh well...
                        }
                    }
                }

                if (done)
                {
                    if (!r.IsEnabled)
                    {
                        if (ExecuteRuleFile(r))
                            done = false; // we can start executing actions now
                        else
                            return false;
                    }
                }
                else
                {
                    step++;
                }

            }
            return true;
        }

        /// <summary>
        /// Test Rule Setup
        /// </summary>
        private bool TestRule(MenuItemState rule)
        {
            // ok decides whether TestOperand refines the result; setvariable and constant captions
            // clear it, so their result stands as set here.
            var ok = true;
            if (rule.Caption.ToLower().Equals("getvariable") || rule.Caption.ToLower().Equals("setvariable"))
            {
                var stype = rule.Caption.ToLower();
                if (stype == "getvariable")
                {
                    // A getvariable whose Tooltip is exactly the marker fails here but still
                    // reaches TestOperand, which turns it back to true when Icon or Path also
                    // holds the marker.
                    if (rule.Tooltip.ToLower() == " if inline rule")
                    {
                        rule.IsChecked = false;
                    }
                    else
                    {
                        rule.IsChecked = true;
                        // Group takes the lowercased Tooltip, which TestOperand then compares
                        // numerically or as text with the operands.
                        rule.Group = rule.Tooltip.ToLower();
                    }
                }
                else if (stype == "setvariable")
                {
                    // The Version constructor throws for text that is not two to four dotted
                    // numbers, and that exception is not caught in TestRule.
                    var tmpRGlobal = new System.Version(rule.Tooltip);
                    rule.IsChecked = v366.CompareTo(tmpRGlobal) >= 0;
                    ok = false;
                }
            }
            else
            {
                if (rule.Caption.ToLower().Equals("constant")) // look for constants constant=value
                {
                    ok = false;
                }

                // Any other caption, constant included, goes to the flash service as an action
                // name with Tooltip as argument; a null result becomes "undef", and a thrown
                // exception is logged and fails the rule instead of ending the update.
                try
                {
                    object temp = _mb.ExecuteAction(rule.Caption, null, rule.Tooltip, ""); // Execute the underlying mboot to get the value
                    rule.Group = temp?.ToString() ?? "undef";
                    rule.IsChecked = true;
                }
                catch (Exception x)
                {
                    _log.Debug("Testrule ExecuteAction Failed: " + x.Message);
                    rule.IsChecked = false;
                }
            }
            _log.Debug($"TestRule Name: {rule.Position}, source,actn: {rule.Caption}|{rule.Tooltip} Result: {rule.IsChecked} Invert: {rule.IsVisible} Value: {rule.Group}");

            // TestOperand can only keep or clear a passing result, except that the inline marker
            // in Icon or Path can revive a failed one.
            if (ok)
                rule.IsChecked = TestOperand(rule, false);

            // IsVisible inverts the final result after every other test, so for example a numeric
            // range match on an IsVisible rule makes the rule fail.
            if (rule.IsVisible)
                rule.IsChecked = !rule.IsChecked;
            return rule.IsChecked;

        }

        /// <summary>
        /// Compares Group with a lower bound from Icon (operand1) and an upper bound from Path
        /// (operand2). When textOnly is false and Group parses as a number in the invariant
        /// culture: only an upper bound gives v &lt;= o2, only a lower gives v &gt;= o1, both give
        /// an inclusive range, and none fails; a bound that is not a number throws
        /// InvalidCastException. Otherwise Group must equal an operand exactly, case included.
        /// Example: Group "5", Icon "3", Path "&lt;=10" gives range 3 to 10, so true.
        /// </summary>
        private bool TestOperand(MenuItemState rule, bool textOnly)
        {
            if (rule.IsChecked == false)
            {
                // A failed rule whose Path or Icon carries the inline marker counts as passed at
                // once, before any operand is decoded.
                if (rule.Path.ToLower().Contains(" if inline rule") || rule.Icon.ToLower().Contains(" if inline rule"))
                {
                    rule.IsChecked = true;
                    return rule.IsChecked;
                }
            }
            if (!rule.IsChecked)
                return false;
            // sort out operands

            var operand1 = decodeoperand(rule.Icon);

            var operand2 = decodeoperand(rule.Path);

            if (!textOnly)
            {
                double v;
                if (double.TryParse(rule.Group, NumberStyles.Any, CultureInfo.InvariantCulture, out v))
                {
                    if (operand1.Equals("") && operand2.Equals(""))
                    {
                        rule.IsChecked = false;
                        return rule.IsChecked;
                    }
                    if (operand1.Equals(""))
                    {
                        double o2;
                        if (!double.TryParse(operand2, NumberStyles.Any, CultureInfo.InvariantCulture, out o2))
                            throw new InvalidCastException("Reference Operand2 value is not a valid number");

                        rule.IsChecked = (v <= o2);
                        return rule.IsChecked;
                    }
                    if (operand2.Equals(""))
                    {
                        double o1;
                        if (!double.TryParse(operand1, NumberStyles.Any, CultureInfo.InvariantCulture, out o1))
                            throw new InvalidCastException("Reference Operand1 value is not a valid number");
                        rule.IsChecked = (v >= o1);
                        return rule.IsChecked;
                    }
                    double ov2;
                    if (!double.TryParse(operand2, NumberStyles.Any, CultureInfo.InvariantCulture, out ov2))
                        throw new InvalidCastException("Reference Operand2 value is not a valid number");
                    double ov1;
                    if (!double.TryParse(operand1, NumberStyles.Any, CultureInfo.InvariantCulture, out ov1))
                        throw new InvalidCastException("Reference Operand1 value is not a valid number");
                    rule.IsChecked = (v >= ov1 && v <= ov2);
                    return rule.IsChecked;
                }
            }

            // test for full matches.
            if (rule.Group.Equals(operand1) || rule.Group.Equals(operand2))
            {
                rule.IsChecked = true;
            }
            else
            {
                rule.IsChecked = false;
            }

            return rule.IsChecked;

        }

        /// <summary>
        /// Strips the inline marker, then the first "&lt;=", then the first "&lt;", so "&lt;=10"
        /// and "&lt;10" both become "10"; a null operand throws on Contains, so Icon and Path must
        /// be set when a rule is tested.
        /// </summary>
        private static string decodeoperand(string op)
        {
            if (op.Contains(" if inline rule"))
            {
                // The whole marker is removed, and the string is lowercased.
                op = op.ToLower().Remove(op.IndexOf(" if inline rule"), " if inline rule".Length);
            }
            // "<=" is removed before "<" so no "=" is left behind; the other order would turn
            // "<=10" into "=10", which fails numeric parsing.
            if (op.Contains("<="))
            {
                op = op.Remove(op.IndexOf("<="), "<=".Length);
            }
            if (op.Contains("<"))
            {
                op = op.Remove(op.IndexOf("<"), "<".Length);
            }
            return op;
        }

        /// <summary>
        /// Maps a failed non-enabled rule's Level to whether processing goes on: -1 and 1 return
        /// true, -2 throws with the Key text, and 0, 2, 3 and any other level return false, which
        /// makes ExecuteActionsFromRules return false. Each message replaces "%s" in Key with
        /// Group, e.g. Key "found %s" with Group "undef" logs "found undef".
        /// </summary>
        private bool ExecuteRuleFile(MenuItemState rule)
        {
            switch (rule.Level)
            {
                case -2: throw new Exception(rule.Key.Replace("%s", rule.Group));  // these conditions throw exceptions.
                case -1: return true;
                case 0: _log.Debug("      Rule Failed: " + rule.Key.Replace("%s", rule.Group)); return false;
                case 1: _log.Debug("      Rule Passed: " + rule.Key.Replace("%s", rule.Group)); return true;
                case 2: _log.Debug("      Rule Passed: " + rule.Key.Replace("%s", rule.Group)); return false;
                case 3: _log.Debug("      Rule Failed: " + rule.Key.Replace("%s", rule.Group)); return false;
                default: _log.Debug("      Rule Failed(default): " + rule.Key.Replace("%s", rule.Group)); return false;
            }
        }

        /// <summary>
        /// Runs a node's own inline rules and content files using its own manifest. It first
        /// connects to the boot target, choosing a loader phase when the manifest lists loader
        /// paths. It then runs partition 0, then for each content file the partition at the file's
        /// 1-based position, sending the file only if that partition does not fail, and finally the
        /// partitions above the last position.
        /// </summary>
        private void ExecuteInternal(ParameterNode item,
            CancellationToken cancellationToken, FirmwareUpdateProgress progress = null)
        {
            var rules = item.Info;
            var _Index = 0;
            // Unassigned partitions serve two roles: with loader paths they are the candidate
            // phase tests, without them they run as plain rules before the boot connection.
            var unassignedPartitions = rules.GetUnassignedPartitions(); // we use this below...
            if (rules.LoaderPaths.Count != 0)
            {
                // we need to walk the phases...
                if (item.Children2 == null)
                    throw new Exception("Phases not specified");


                // phaseNumber stays 0 when there are no unassigned partitions, so the first phase
                // entry is used.
                int phaseNumber = 0;
                bool gotPhase = false;
                // we should look for a match...
                if (unassignedPartitions.Count > 0)
                {
                    // A connection without loader data is opened first so the phase tests can run
                    // actions on the target; it is made again below with the chosen phase's data.
                    _mb.ConnectBoot(null, rules.LoaderAddress, "", "", "",
                        rules.DescriptionFile, rules.ResetTimeout);
                    for (var i = 0; i < unassignedPartitions.Count; i++)
                    {
                        // Each candidate runs alone; the first whose run does not return false
                        // picks the Children2 entry with the same index, e.g. a pass at candidate
                        // 1 boots with Children2[1].
                        var good = ExecuteActionsFromRules(new List<MenuItemState> {unassignedPartitions[i]}, progress);

                        if (good)
                        {
                            phaseNumber = i;
                            gotPhase = true;
                            break;
                        }
                    }

                    if (!gotPhase) // Not found in phases
                        throw new Exception("Not able to correctly identify target image");
                }


                _log.Debug($"    ...{phaseNumber + 1} of {item.Children2.Count}");
                _mb.ConnectBoot(item.Children2[phaseNumber].Data,
                    rules.LoaderAddress, PackageManifest.GetItemOrLast(rules.ResetCommands, phaseNumber), PackageManifest.GetItemOrLast(rules.LoaderKeys, phaseNumber),
                    PackageManifest.GetItemOrLast(rules.ResetTimeouts, phaseNumber),
                    rules.DescriptionFile, rules.ResetTimeout);
            }
            else
            {
                // old style with no restrictions
                ExecuteActionsFromRules(unassignedPartitions,
                    progress);
                // Without loader paths the unassigned rules have already run and their result is
                // not checked; the connection is made with no loader data and empty reset command,
                // key and timeout.
                _mb.ConnectBoot(null, rules.LoaderAddress, "", "", "",
                    rules.DescriptionFile, rules.ResetTimeout);
            }

            // Partition 0 gates all files; if it fails, no file is sent and the closing partitions
            // above are skipped too.
            if (!ExecuteActionsFromRules(rules.GetPartitionsAt(_Index, true),
                progress))
                return;

            var goodly_things =
                item.Children.OfType<ContentFile>().ToList();

            foreach (var t in goodly_things)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException("Operation Canceled");
                }

                // The index is raised before the lookup, so files use partitions 1, 2, 3 in order
                // and a skipped file still uses its number; with three files where partition 2
                // fails, files 1 and 3 are sent and progress reports 1 and 3 of 3.
                _Index++;

                if (!ExecuteActionsFromRules(rules.GetPartitionsAt(_Index, true), progress))
                    continue;

                // Invoke progress callback before processing
                if (progress != null)
                    progress(FirmwareUpdatePhase.V100File, _Index, goodly_things.Count);

                ExecuteActionFile(t);
            }
            // Runs after the last file even when some files were skipped; with no files _Index is
            // still 0.
            ExecuteActionsFromRules(rules.GetPartitionsAbove(_Index, true),
                progress);

        }

        /// <summary>
        /// Sends one content file as an action framed by pre and post hooks on the flash service.
        /// An exception from any of the three calls is rethrown, except for files whose Extension
        /// is exactly "EXTENDED", where it is logged and the file counts as done.
        /// </summary>
        private bool ExecuteActionFile(ContentFile item)
        {
            try
            {
                _mb.PreActionHook(item.Version, item.EntryPath);

                _mb.ExecuteAction(item.Category, item.Data, item.EntryPath, item.Hash);

                _mb.PostActionHook(item.Checksum, item.EntryPath);

                return true;
            }
            catch (Exception x)
            {
                if (item.Extension.Equals("EXTENDED"))
                {
                    _log.Debug("Exception " + x.Message);
                    return true;
                }

                throw;
            }
        }
    }
}
