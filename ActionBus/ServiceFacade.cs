/*
 * Accepts action requests as JSON, queues them and runs each on its own thread runner, reporting
 * rejections and failures through a registered callback. SubmitWork finds the handler,
 * deserializes the header and payload, enqueues a work item and signals an event. One background
 * loop, started in the constructor, sweeps finished runners in HandleDeadTasks and then drains the
 * queue into StartAction. Only one action per transaction name runs at a time, and a duplicate is
 * answered with status 429.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Utils.Core.ServiceFacade.Payload;
using App.Background;
using NativeBridge;

namespace ActionBus
{
    [AttributeUsage(AttributeTargets.All)]
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }

    public class ActionDispatcher : INativeBridge, IDisposable
    {
        /// <summary>
        /// SubmitWork rejects only when more than this many items are waiting, so up to six can be
        /// queued. With 5 waiting, Count 5 is not above 5 and a sixth is added; with 6 waiting, the
        /// next call gets 503.
        /// </summary>
        private const int MaxWaitingMessages = 5;
        /// <summary>
        /// Maps a transaction name to its runner and work item. In this code only the loop thread
        /// changes it, through StartAction and HandleDeadTasks.
        /// </summary>
        internal readonly Dictionary<string, RunningAction> runningActions = new Dictionary<string, RunningAction>();
        private readonly IHandlerRegistry _actionHandlers;
        private NativeCallCallback _responseCallback;
        /// <summary>
        /// SubmitWork sets it to wake the loop early, and the loop resets it after each drain.
        /// </summary>
        private readonly ManualResetEvent _event = new ManualResetEvent(false);
        private readonly ILogger _classWideLogger;
        private readonly ISerializer _serializer;
        private readonly ConcurrentQueue<WorkItem> _requestQueue;
        private readonly IThreadRunnerFactory _taskFactory;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly IThreadRunner _serviceTask;
        /// <summary>
        /// 429 is the HTTP Too Many Requests code, sent while an action with the same transaction
        /// name is still tracked.
        /// </summary>
        internal static HttpStatusCode ActionInProgressStatus = (HttpStatusCode)429;

        public ActionDispatcher(IHandlerRegistry actionHandlers, ISerializer serializer, IThreadRunnerFactory taskFactory, ILogger logger)
        {
            _actionHandlers = actionHandlers;
            _serializer = serializer;
            _classWideLogger = logger;
            _taskFactory = taskFactory;
            _requestQueue = new ConcurrentQueue<WorkItem>(new List<WorkItem>());
            _cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = _cancellationTokenSource.Token;
            _serviceTask = _taskFactory.CreateRunner("ServiceHandler");
            // The loop starts in the constructor, before RegisterCallback can be called, so a
            // request handled before the callback is set would invoke a null callback.
            _serviceTask.Start(context => Loop(cancellationToken));
        }

        public string Serialize(object data)
        {
            return _serializer.Serialize(data);
        }

        private void Loop(CancellationToken cancellation)
        {
            while (!cancellation.IsCancellationRequested)
            {
                // The 2000 ms timeout lets the loop sweep finished runners and pick up queued
                // items even when no signal arrives.
                _event.WaitOne(2000);
                // Finished runners are cleared before new items start, so a transaction that just
                // ended can run again in the same pass.
                HandleDeadTasks();
                while (_requestQueue.Count > 0)
                {
                    WorkItem workItem;
                    _requestQueue.TryDequeue(out workItem);
                    if (workItem != null)
                    {
                        try
                        {
                            StartAction(workItem);
                        }
                        catch (Exception ex)
                        {
                            _classWideLogger.Error("Error occured while starting action {0} with payload {1} Exception {2}",
                                workItem.Header.CallbackFunctionName, workItem.Payload ?? "(null)", ex);
                            // A failure to start is answered with 500 and the exception message,
                            // and the loop goes on with the next item.
                            _responseCallback.Invoke(workItem.Header, HttpStatusCode.InternalServerError, ex.Message);
                        }
                    }
                }
                _event.Reset();
            }
        }

        private void StartAction(WorkItem actionTaskWrapper)
        {
            var handler = actionTaskWrapper.Handler;
            // The check uses Transaction only, not TransactionId, so a second request under the
            // same transaction name is refused while the first is tracked.
            if (!runningActions.ContainsKey(actionTaskWrapper.Header.Transaction))
            {
                // The runner name joins transaction and id with no separator, e.g. "Sync" and "7"
                // give "Sync7".
                var task = _taskFactory.CreateRunner(string.Format("{0}{1}", actionTaskWrapper.Header.Transaction,
                    actionTaskWrapper.Header.TransactionId));
                task.Start(context =>
                {
                    // The callback is read when the task runs, not when it is created, so a later
                    // RegisterCallback affects tasks already started.
                    handler.Dispatch<object>(actionTaskWrapper.Header, actionTaskWrapper.Payload, _responseCallback);
                });
                // The entry stays until HandleDeadTasks sees the runner completed, cancelled or
                // faulted.
                runningActions.Add(actionTaskWrapper.Header.Transaction, new RunningAction
                {
                    Task = task,
                    WorkItem = actionTaskWrapper
                });
            }
            else
            {
                _classWideLogger.Warn(
                    "Action with name {0} is currently executing with transactionId {1} action will be skipped!",
                    actionTaskWrapper.Header.Transaction,
                    runningActions[actionTaskWrapper.Header.Transaction].WorkItem.Header.TransactionId);
                // The refused request gets 429 with no body, and the running action is left alone.
                _responseCallback.Invoke(actionTaskWrapper.Header, ActionInProgressStatus, null);
            }
        }

        private void HandleDeadTasks()
        {
            // Keys are gathered first and removed in a second pass, because removing from a
            // Dictionary while enumerating it throws.
            IList<string> tasksToRemove = new List<string>();
            foreach (var actionHandler in runningActions)
            {
                var workItem = actionHandler.Value.WorkItem;
                var task = actionHandler.Value.Task;
                if (!task.IsRanToCompletion && !task.IsCanceled && !task.IsFaulted)
                {
                    continue;
                }
                tasksToRemove.Add(workItem.Header.Transaction);
                // Only faulted runners produce a callback, a 500 carrying the exception text;
                // completed and cancelled runners are dropped without one.
                if (task.IsFaulted)
                {
                    _classWideLogger.Error(
                        "Errors occured while handling action {0} payload {1} First Exception {2} Inner Exception {3}",
                        workItem.Header.Transaction, workItem.Payload ?? "(null)", task.Exception != null ? task.Exception.ToString() : "(null)",
                        task.Exception != null && task.Exception.InnerException != null
                            ? task.Exception.InnerException.ToString()
                            : "(null)");
                    _responseCallback.Invoke(workItem.Header, HttpStatusCode.InternalServerError,
                        task.Exception != null ? task.Exception.ToString() : "(null)");
                }
            }
            foreach (var actionName in tasksToRemove)
            {
                // A failure to remove one name is logged, and the remaining names are still
                // processed.
                try
                {
                    var runninghandler = runningActions[actionName];
                    if (!runningActions.Remove(actionName))
                    {
                        _classWideLogger.Error("Failed to remove actionHandler {0}:{1} from running handlers",
                            runninghandler.WorkItem.Header.CallbackFunctionName, runninghandler.WorkItem.Header.TransactionId);
                    }
                }
                catch (Exception ex)
                {
                    _classWideLogger.Error("Failed to remove actionHandler {0} from running handlers Exception {1}", actionName, ex);
                }
            }
        }

        private bool AllowPayloadLogging(INativeCallHandler handler)
        {
            return handler.AllowRequestPaylodLogging;
        }

        private string ApplyPaylodLoggingReplace(INativeCallHandler handler, string payload)
        {
            // Each match of the handler's pattern becomes "***" in the logged text only, while the
            // queued payload comes from the unmasked JSON. The pattern is compiled again on each
            // call.
            if (handler.PaylodLoggingReqExpFilter != null)
            {
                Regex rgx = new Regex(handler.PaylodLoggingReqExpFilter);
                var result = rgx.Replace(payload, "***");
                return result;
            }
            return payload;
        }

        /// <summary>
        /// Replaces any earlier callback; every status this class reports, including SubmitWork's
        /// rejections, goes through this field.
        /// </summary>
        public void RegisterCallback(NativeCallCallback callback)
        {
            _responseCallback = callback;
        }

        /// <summary>
        /// Queues the named action with its header and payload for execution.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="headerJson"> header as json </param>
        /// <param name="payloadJson"> payload as json </param>
        public void SubmitWork(string action, string headerJson, string payloadJson)
        {
            // An unknown action is only logged, at Info and Error level, and no callback is made.
            var handler = _actionHandlers.GetHandler(action);
            if (handler != null)
            {
                // When the handler forbids payload logging, the whole payload is logged as "***";
                // otherwise only matches of its filter are masked.
                if (AllowPayloadLogging(handler))
                {
                    _classWideLogger.Info("Action {0} with header {1} and payload {2} submitted.", action, headerJson, ApplyPaylodLoggingReplace(handler, payloadJson ?? "(null)"));
                }
                else
                {
                    _classWideLogger.Info("Action {0} with header {1} and payload {2} submitted.", action, headerJson, "***");
                }
                NativeCallInputHeader header = null;
                try
                {
                    // If header parsing fails, or the header is empty or null, header stays null
                    // and the error callback below receives a null header.
                    header = _serializer.Deserialize(headerJson, typeof(NativeCallInputHeader)) as NativeCallInputHeader
                        ?? throw new ArgumentException("The header is empty.", nameof(headerJson));
                    // The payload is typed by the handler's ContractType, and a null payload JSON
                    // is passed on as an empty string.
                    var payload = _serializer.Deserialize(payloadJson ?? string.Empty, handler.ContractType);

                    // The overload check comes after parsing, so a malformed request gets 500 even
                    // when the queue is full.
                    if (_requestQueue.Count > MaxWaitingMessages)
                    {
                        _responseCallback.Invoke(header, (HttpStatusCode)503, "Overloaded");
                        return;
                    }

                    _requestQueue.Enqueue(new WorkItem
                    {
                        Handler = handler, Header = header, Payload = payload
                    });
                    // Setting the event wakes the loop from its wait, so the item starts without
                    // waiting for the 2-second timeout.
                    _event.Set();
                }
                catch (Exception ex)
                {
                    _classWideLogger.Error("Failed to Parse header from Json Exception {0}", ex);
                    // Both header and payload parse failures end here and are answered with 500
                    // and the exception message.
                    _responseCallback.Invoke(header, HttpStatusCode.InternalServerError, ex.Message);
                }
            }
            else
            {
                _classWideLogger.Info("Action {0} with header {1} and payload {2} submitted.", action, headerJson, payloadJson ?? "(null)");
                _classWideLogger.Error("No Handler registered for action {0}", action);
            }
        }

        public void Dispose()
        {
            // Only the loop watches this token, and runners already started are not cancelled. The
            // loop stops at its next check, after its current wait of up to 2 seconds and one more
            // pass.
            _cancellationTokenSource.Cancel();
        }
    }
}
