/*
 * Runs a command script against a device: RunScript loads a list of FileRequest items through
 * CommandSerializer, then ExecuteCommands walks them in order, checks each item's criteria with
 * IsConditionSatisfied, and dispatches its command to the IMbootClient. Results go two ways. Debug
 * text goes to subscribers of the Message event through ProcessError, while warnings and errors
 * are recorded on the IEventHandler using its definition texts. A Get command's returned node is
 * written back out through CommandSerializer, either to a stream or to a file path. mLastStatus
 * holds a status text only while a script is running, and LastStatus substitutes a default when it
 * is empty.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GARDEZO.Core.Transport.Mboot.Protocol.EventStorage;


namespace App
{
    public class ScriptRunner
    {
        /// <summary>
        /// Backing delegate for the Message event; the add and remove accessors replace it
        /// atomically and never change it in place.
        /// </summary>
        private DebugHandler MessageEvent;
        private int mErrorCount;
        /// <summary>
        /// Device client that performs every script command and answers the state, existence and
        /// match checks used by criteria.
        /// </summary>
        private IMbootClient cDeviceIO;
        /// <summary>
        /// Event sink for warnings and errors; it also supplies the message templates and exception
        /// formatting used in ExecuteCommands, and is passed to each CommandSerializer.
        /// </summary>
        private IEventHandler cMbootProtocol;
        /// <summary>
        /// Empty means no run is in progress; LastStatus maps that case to a default text.
        /// </summary>
        private string mLastStatus = string.Empty;

        #region Initialization
        public ScriptRunner(IMbootClient refDeviceIO, IEventHandler refEventHandler)
        {
            cDeviceIO            = refDeviceIO;
            cMbootProtocol       = refEventHandler;
        }
        #endregion Initialization
		

        #region Error Handling
        /// <summary>
        /// Custom accessors subscribe and unsubscribe without a lock, so handlers can be added or
        /// removed from other threads while messages are being raised.
        /// </summary>
        public event DebugHandler Message
        { 
            remove 
            {
                DebugHandler h = MessageEvent, h2;
                // Compare-and-swap loop: the reduced delegate is stored only if MessageEvent still
                // equals the snapshot h2; otherwise CompareExchange returns the newer delegate,
                // which becomes the next snapshot. For example, if another thread adds a handler
                // between the read and the exchange, the first attempt fails and the removal is
                // retried on the delegate that already includes that handler, so neither change is
                // lost.
                do
                {
                    h2 = h;
                    h = System.Threading.Interlocked.CompareExchange(
                        ref MessageEvent, h2 - value, h2);
                } while (h != h2);
            }
            add 
            {
                DebugHandler h = MessageEvent, h2;
                // Same retry loop as remove, combining with + instead of -; combining a null
                // snapshot with value yields just value, so the first subscription goes through
                // the same path.
                do
                {
                    h2 = h;
                    h = System.Threading.Interlocked.CompareExchange(
                        ref MessageEvent, h2 + value, h2);
                } while (h != h2);
            }
        }

        /// <summary>
        /// Passes a debug message to the subscribers of the Message event.
        /// </summary>
        /// <param name="_cDescription">description of what happened</param>
        private void ProcessError(string _cDescription)
        {
            // Reading the field once into a local means a concurrent unsubscribe that sets
            // MessageEvent to null cannot cause a null invocation between the check and the call.
            DebugHandler handler = MessageEvent;
            if (handler != null)
            {
                handler(this, EncodedStrings.DecodeString(22079) + _cDescription);
            }
        }

		#endregion Error Handling


        #region Processing

        /// <summary>
        /// Returns true only when every command ran or was skipped by its criteria; a false result
        /// means ExecuteCommands has already logged an error event. Load failures and unexpected
        /// failures surface as exceptions, and the status text is cleared on every path out of the
        /// inner try.
        /// </summary>
        public bool RunScript(string _cFile)
        {
            try
            {
                SetLastStatus(EncodedStrings.DecodeString(21537));

                try
                {
                    if (ExecuteCommands(ReadMbootPackage(_cFile)))
                    {
                        SetLastStatus(string.Empty);
                        return true;
                    }
                    else
                    {
                        ProcessError(EncodedStrings.DecodeString(21582) + _cFile + EncodedStrings.DecodeString(21603));
                        SetLastStatus(string.Empty);
                        return false;
                    }
                }
                catch (Exception _cEx)
                {
                    SetLastStatus(string.Empty);
                    throw new Exception(EncodedStrings.DecodeString(21640) + _cEx.Message);
                }
            }
            catch (Exception _cOuterEx)
            {
                mErrorCount--;
                throw new Exception(_cOuterEx.Message);
            }
        }

        /// <summary>
        /// Processes items strictly in order and stops at the first item whose blocking criterion
        /// fails or whose execution throws, so later items never run after such a failure. Items
        /// whose only failed criteria are Tertiary or Secondary are skipped, and processing moves
        /// on to the next item. An empty list returns true.
        /// </summary>
        public bool ExecuteCommands(List<FileRequest> _lCommands)
        {
            ProcessError(EncodedStrings.DecodeString(21701));

            // Set only by a failed Primary, Quaternary or unlisted priority; the method returns as
            // soon as it is seen, so it never carries over to the next item.
            bool bError = false;

            foreach (FileRequest item in _lCommands)
            {
                ProcessError(EncodedStrings.DecodeString(21734) + item.Command.ToString() + EncodedStrings.DecodeString(21771) + item.ValueText + EncodedStrings.DecodeString(6805));

                // Cleared when any criterion of this item fails, whatever its Priority; it decides
                // whether the item is skipped.
                bool bCondition = true;

                try
                {
                    foreach (Criterion condStatement in item.Criteria)
                    {
                        Criterion cond = condStatement;

                        // Every criterion is evaluated even after one fails, so each failing one
                        // is reported; with an empty Criteria collection the item always executes.
                        if (IsConditionSatisfied(cond, cond.Target) == false)
                        {
                            bCondition = false;

                            switch (cond.Priority)
                            {
                                case Criterion.Slot.Tertiary:
                                    cMbootProtocol.AddEvent(cMbootProtocol.GetDefinitionText(EncodedStrings.DecodeString(21780)).
                                        Replace(EncodedStrings.DecodeString(21795), item.Command.ToString()).
                                        Replace(EncodedStrings.DecodeString(21808), item.ValueText), EventType.Warning);
                                    // This continue moves to the next criterion, not the next
                                    // item: a failed Tertiary criterion only records a warning and
                                    // leaves the item skipped.
                                    continue;

                                case Criterion.Slot.Secondary:
                                    ProcessError(EncodedStrings.DecodeString(21817) + item.Command.ToString() + EncodedStrings.DecodeString(21771) + 
                                        item.ValueText + EncodedStrings.DecodeString(21834) + cond.ValueText + EncodedStrings.DecodeString(2149) + cond.Condition.ToString() + EncodedStrings.DecodeString(21901));
                                    // A failed Secondary criterion produces only a debug message
                                    // and no event, so the item is skipped without anything being
                                    // recorded on the event handler.
                                    continue;

                                case Criterion.Slot.Primary:
                                case Criterion.Slot.Quaternary:
                                // Primary, Quaternary and any unlisted priority fall through to
                                // the error path below.
                                default:
                                    break;
                            }

                            cMbootProtocol.AddEvent(cMbootProtocol.GetDefinitionText(EncodedStrings.DecodeString(21780)).
                                Replace(EncodedStrings.DecodeString(21795), item.Command.ToString()).
                                Replace(EncodedStrings.DecodeString(21808), item.ValueText), EventType.Error);

                            mErrorCount--;
                            bError = true;
                        }
                    }

                    // Checked after all criteria so every failed criterion of the item is reported
                    // before the script stops. Example: a failing Tertiary criterion and a failing
                    // Primary criterion give one warning, one error, and a false return without
                    // running the command.
                    if (bError)
                        return false;

                    if (bCondition == false)
                        continue;

                    // Each command has a single-value and a multi-value form chosen by
                    // IsMultiValue; a command code not listed here does nothing, and the item
                    // counts as done.
                    switch (item.Command)
                    {
                        case FileRequest.CommandCode.Append:
                            if (item.IsMultiValue)
                                cDeviceIO._Mboot_Append(item.Target, item.Values);
                            else
                                cDeviceIO._Mboot_Append(item.Target, item.Value);
                            break;

                        case FileRequest.CommandCode.Set:
                            if (item.IsMultiValue)
                                cDeviceIO._Mboot_Set(item.Target, item.Values);
                            else
                                cDeviceIO._Mboot_Set(item.Target, item.Value);
                            break;

                        case FileRequest.CommandCode.Get:
                            MbootNode cTransferPayload;
                            if (item.IsMultiValue)
                                cTransferPayload = cDeviceIO._Mboot_Get(item.Values);
                            else
                                cTransferPayload = cDeviceIO._Mboot_Get(item.Value);

                            // A null node is turned into an exception, so the catch below logs it
                            // as a failed item and ends the script.
                            if (cTransferPayload == null)
                                throw new Exception(EncodedStrings.DecodeString(21918) + item.ValueText + EncodedStrings.DecodeString(20820));

                            // An attached stream takes precedence over the Key path as the
                            // destination.
                            if (item.FileStream != null)
                                _Mboot_Get(cTransferPayload, item.FileStream);
                            else
                                _Mboot_Get(cTransferPayload, item.Key);

                            break;

                        case FileRequest.CommandCode.Sign:
                            if (item.IsMultiValue)
                                cDeviceIO._Mboot_Sign(item.Values);
                            else
                                cDeviceIO._Mboot_Sign(item.Value);
                            break;

                        case FileRequest.CommandCode.Erase:
                            if (item.IsMultiValue)
                                cDeviceIO._Mboot_Erase(item.Values);
                            else
                                cDeviceIO._Mboot_Erase(item.Value);
                            break;

                        case FileRequest.CommandCode.Uuid:
                            if (item.IsMultiValue)
                                cDeviceIO._Mboot_Uuid(item.Values);
                            else
                                cDeviceIO._Mboot_Uuid(item.Value);
                            break;

                        case FileRequest.CommandCode.Truncate:
                            if (item.IsMultiValue)
                                cDeviceIO._Mboot_Truncate(item.Values);
                            else
                                cDeviceIO._Mboot_Truncate(item.Value);
                            break;

                        case FileRequest.CommandCode.Rebuild:
                            if (item.IsMultiValue)
                                cDeviceIO._Mboot_Rebuild(item.Values);
                            else
                                cDeviceIO._Mboot_Rebuild(item.Value);
                            break;

                        case FileRequest.CommandCode.SetPropertyBits:
                            if (item.IsMultiValue)
                                cDeviceIO._Mboot_SetPropertyBits(item.Target, item.Values);
                            else
                                cDeviceIO._Mboot_SetPropertyBits(item.Target, item.Value);
                            break;

                        case FileRequest.CommandCode.ClearPropertyBits:
                            if (item.IsMultiValue)
                                cDeviceIO._Mboot_ClearPropertyBits(item.Target, item.Values);
                            else
                                cDeviceIO._Mboot_ClearPropertyBits(item.Target, item.Value);
                            break;

                        case FileRequest.CommandCode.Dump:
                            // Dump uses only the single Value, whatever IsMultiValue says, and
                            // writes the returned bytes to the file named by Key, replacing any
                            // existing file.
                            File.WriteAllBytes(item.Key, cDeviceIO._Mboot_Dump(item.Value));
                            break;
                    }
                }
                catch (Exception _cException)
                {
                    // Any exception from criterion checks, device calls or file output lands here;
                    // the event text uses a different template from the criterion-failure one,
                    // with the formatted exception appended.
                    cMbootProtocol.AddEvent(cMbootProtocol.GetDefinitionText(EncodedStrings.DecodeString(21945)).
                        Replace(EncodedStrings.DecodeString(21795), item.Command.ToString()).
                        Replace(EncodedStrings.DecodeString(21808), item.ValueText) + cMbootProtocol.FormatException(_cException), EventType.Error);

                    mErrorCount--;

                    return false;
                }

            } // for each item in the commands list

            // return success if nothing happen above
            return true;
        }
        #endregion Processing


        #region Condition
        /// <summary>
        /// Returns whether one criterion holds. Equals and NotEqual ask the device about the
        /// criterion's Target node, the Exists and Match forms use the criterion's own Value or
        /// Values, and each Not form is the negation of its counterpart.
        /// </summary>
        private bool IsConditionSatisfied(Criterion _cCondition, MbootNode _cCondParameter)
        {
            ProcessError(EncodedStrings.DecodeString(21960) + _cCondition.Condition.ToString() + EncodedStrings.DecodeString(21771) + _cCondition.ValueText + EncodedStrings.DecodeString(6805));

            // Target may be null, so its details are logged only when it is present.
            if (_cCondParameter != null)
                ProcessError(EncodedStrings.DecodeString(21999) + _cCondParameter.Kind.ToString() + EncodedStrings.DecodeString(21771) + _cCondParameter.Id.ToString() + EncodedStrings.DecodeString(6805));

            switch (_cCondition.Condition)
            {
                case Criterion.ConditionKind.NoCondition:
                    return true;
                case Criterion.ConditionKind.Equals:
                    return cDeviceIO._Mboot_DevStateCheck(_cCondParameter);
                case Criterion.ConditionKind.NotEqual:
                    return !cDeviceIO._Mboot_DevStateCheck(_cCondParameter);
                case Criterion.ConditionKind.Exists:
                    if (_cCondition.IsMultiValue)
                        return cDeviceIO._Mboot_FileExist(_cCondition.Values);
                    else
                        return cDeviceIO._Mboot_FileExist(_cCondition.Value);
                case Criterion.ConditionKind.NotExist:
                    if (_cCondition.IsMultiValue)
                        return !cDeviceIO._Mboot_FileExist(_cCondition.Values);
                    else
                        return !cDeviceIO._Mboot_FileExist(_cCondition.Value);
                case Criterion.ConditionKind.Match:
                    if (_cCondition.IsMultiValue)
                        return cDeviceIO._Mboot_FileMatch(_cCondition.Text, _cCondition.Values);
                    else
                        return cDeviceIO._Mboot_FileMatch(_cCondition.Text, _cCondition.Value);
                case Criterion.ConditionKind.NotMatch:
                    if (_cCondition.IsMultiValue)
                        return !cDeviceIO._Mboot_FileMatch(_cCondition.Text, _cCondition.Values);
                    else
                        return !cDeviceIO._Mboot_FileMatch(_cCondition.Text, _cCondition.Value);
            }
            // Any condition kind not handled above counts as unsatisfied.
            return false;
        }
        #endregion Condition


        #region Helper
        /// <summary>
        /// Loads the script through a new CommandSerializer that shares the event handler; any load
        /// failure is rethrown as a plain Exception with the same message.
        /// </summary>
        private List<FileRequest> ReadMbootPackage(string _cFile)
        {
            ProcessError(EncodedStrings.DecodeString(22040));

            try
            {
                CommandSerializer cMbootFile = new CommandSerializer(cMbootProtocol);
                return cMbootFile.LoadCommands(_cFile);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Saves a fetched node by wrapping it as the Target of a single, otherwise default
        /// FileRequest and serializing that one-item list to the given file path.
        /// </summary>
        private void _Mboot_Get(MbootNode _cFile, string _cFileToSaveTo)
        {
            FileRequest item = new FileRequest();
            item.Target = _cFile;

            List<FileRequest> mbCommandContainer = new List<FileRequest>();
            mbCommandContainer.Add(item);

            CommandSerializer cMbootSingleCommand = new CommandSerializer(cMbootProtocol);
            cMbootSingleCommand.SaveCommands(mbCommandContainer, _cFileToSaveTo);
        }

        /// <summary>
        /// Stream variant of the method above, with the same one-item wrapping.
        /// </summary>
        private void _Mboot_Get(MbootNode _cFile, Stream _cFileToSaveTo)
        {
            FileRequest item = new FileRequest();
            item.Target = _cFile;

            List<FileRequest> mbCommandContainer = new List<FileRequest>();
            mbCommandContainer.Add(item);

            CommandSerializer cMbootSingleCommand = new CommandSerializer(cMbootProtocol);
            cMbootSingleCommand.SaveCommandsToStream(mbCommandContainer, _cFileToSaveTo);
        }


        private void SetLastStatus(string _cVal)
        {
            // Clearing with an empty string is silent; any other status is also sent to Message
            // subscribers.
            if (_cVal != String.Empty)
                ProcessError(_cVal);
            mLastStatus = _cVal;
        }
		#endregion Helper


        #region Properties
        public string LastStatus
        {
            get
            {
                // Empty is treated as no current status and replaced by a default text.
                if (mLastStatus == string.Empty)
                    return EncodedStrings.DecodeString(22120);
                else
                    return mLastStatus;
            }
        }

        /// <summary>
        /// The public setter lets callers reset or preset the count between runs; inside this class
        /// it changes only when a run or an item fails.
        /// </summary>
        public int ErrorCount
        {
            get { return mErrorCount; }
            set { mErrorCount = value; }
        }
        #endregion Properties
    }
}
