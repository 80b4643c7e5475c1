/*
 * Answers the "getMonitoringData" action by reading monitoring data once from the container
 * source's current connection and turning it into a response of statuses, speeds and language ids.
 * Execute hands a successful read to CreateResponse. A missing connection or a null read both end
 * in an internal server error carrying the READ_MONITORDATA_FAILED message. CreateResponse fills
 * the safety function statuses, two speeds, the fieldbus state and the IO port statuses. It relies
 * on three switch helpers that map enum values to port names or language ids, and each helper logs
 * a warning for any value it does not match.
 */
using NativeBridge;
using App.SafetyConfig;
using MonitoringData = App.SafetyConfig.ProjectConfig;
using ActivityLogDetails = App.SafetyConfig.SafetyConfiguration;
using EventRecord = App.SafetyConfig.SafetyFunctionInfo;
using PortNumber = App.SafetyConfig.PortKind;
using PortState = App.SafetyConfig.ChannelState;
using FieldbusStatus = App.SafetyConfig.AccessFlags;
namespace ServiceHandlers
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using Safe.Adapter.ServiceInteraction;
    using Safe.Adapter;
    using Safe.Adapter.ServiceInteraction.Payload;
    using Safe.Adapter.ServiceInteraction.Payload.Error;
    using Safe.Adapter.ServiceInteraction.Payload.Monitoring;
    
    public class GetMonitoringDataHandler : ActionHandlerBase<GetMonitoringDataRequest, GetMonitoringDataResponse>
    {
        
        private readonly ILogger logger;
        
        private readonly ContainerSource containerSource;
        
        public GetMonitoringDataHandler(ContainerSource containerSource, ILogger logger) : 
                base("getMonitoringData", true, null)
        {
            this.containerSource = containerSource;
            this.logger = logger;
        }
        
        protected override void Execute(GetMonitoringDataRequest request, ResponseCallback<GetMonitoringDataResponse, ErrorMessages> callback)
        {
            this.logger.Debug("Executing action {0}", new object[] {
                        this});
            // data stays null when there is no connection, so the single null check below covers
            // both a missing connection and a read that returns nothing.
            MonitoringData data = null;
            if ((this.containerSource.Connection != null))
            {
                data = this.containerSource.Connection.ReadMonitoringData();
            }
            if ((data != null))
            {
                callback(HttpStatusCode.OK, this.CreateResponse(data), null);
            }
            else
            {
                // The body is an empty GetMonitoringDataResponse rather than null, and the error
                // list carries the language key with no format arguments.
                callback(HttpStatusCode.InternalServerError, new GetMonitoringDataResponse(), new ErrorMessages {
                            Errors = ErrorFactory.CreateMessageList("ERROR.READ_MONITORDATA_FAILED", new String[0])});
            }
        }
        
        private GetMonitoringDataResponse CreateResponse(MonitoringData data)
        {
            GetMonitoringDataResponse response = new GetMonitoringDataResponse();
            // All three parts are created before any data is copied, so a source with no safety
            // functions or IO parameters still yields empty lists instead of nulls.
            response.SafetyFunctions = new List<SafetyStatus>();
            response.IoParameters = new List<IoStatus>();
            response.GeneralStatuses = new GeneralFieldStatus();
            // Safety functions are read through a cast of data to ActivityLogDetails. Each entry
            // becomes one SafetyStatus whose Id and Status are both rendered with ToString, in
            // source order.
            foreach (EventRecord safetyFunction in ((ActivityLogDetails)(data)).SafetyFunctions)
            {
                response.SafetyFunctions.Add(new SafetyStatus {
                            SafetyId = safetyFunction.Id.ToString(), Status = safetyFunction.Status.ToString()});
            }
            // Both speeds carry the "UNIT.RPM" unit key, and their values are copied from
            // GeneralFields without conversion.
            response.GeneralStatuses.EncoderSpeed = new NumberStatus {
                        UnitLangId = "UNIT.RPM", Value = data.GeneralFields.EncoderSpeed};
            response.GeneralStatuses.EstimateSpeed = new NumberStatus {
                        UnitLangId = "UNIT.RPM", Value = data.GeneralFields.EstimatedSpeed};
            response.GeneralStatuses.FieldBusState = this.GetFieldBusStateLangId(data.GeneralFields.FieldBusStatus);
            // IO parameters are read through the same cast, and each one adds exactly one
            // IoStatus, so an unknown port or state still produces an entry, just with an empty
            // string.
            foreach (PortStatus ioParameter in ((ActivityLogDetails)(data)).IoParameters)
            {
                response.IoParameters.Add(new IoStatus {
                            Port = this.GetPortName(ioParameter.Port), StatusLangId = this.GetIoStatusLangId(ioParameter.Status)});
            }
            return response;
        }
        
        /// <summary>
        /// Maps each of the seven known ports to its name as text. Any other value is logged as a
        /// warning and returns an empty string instead of throwing, so one odd port does not fail
        /// the whole response.
        /// </summary>
        private String GetPortName(PortNumber port)
        {
            PortNumber value = port;
            switch (value)
            {
                case PortNumber.DIN1:
                    return "DIN1";
                case PortNumber.DIN2:
                    return "DIN2";
                case PortNumber.DIN3:
                    return "DIN3";
                case PortNumber.DIN4:
                    return "DIN4";
                case PortNumber.DOUT1:
                    return "DOUT1";
                case PortNumber.DOUT2:
                    return "DOUT2";
                case PortNumber.STOOUT:
                    return "STOOUT";
            }
            this.logger.Warn("Unkown port {0}", new object[] {
                        port});
            return "";
        }
        
        /// <summary>
        /// Only the high and low states have language ids. Any other state is logged and gives an
        /// empty string.
        /// </summary>
        private String GetIoStatusLangId(PortState status)
        {
            PortState value = status;
            switch (value)
            {
                case PortState.Status_High:
                    return "MONITORING.IO.STATUS_HIGH";
                case PortState.Status_Low:
                    return "MONITORING.IO.STATUS_LOW";
            }
            this.logger.Warn("Unkown IO parameter status {0}", new object[] {
                        status});
            return "";
        }
        
        /// <summary>
        /// Unlike the other two helpers, an unmatched status falls back to the NOTINUSE key rather
        /// than an empty string. Because every branch returns a real key, FieldBusState is never
        /// empty.
        /// </summary>
        private String GetFieldBusStateLangId(FieldbusStatus status)
        {
            FieldbusStatus value = status;
            switch (value)
            {
                case FieldbusStatus.Status_Fault:
                    return "MONITORING.FIELDBUS.STATUS_FAULT";
                case FieldbusStatus.Status_Comm_Fault_Crc:
                    return "MONITORING.FIELDBUS.STATUS_COMM_FAULT_CRC";
                case FieldbusStatus.Status_Comm_Fault_WD:
                    return "MONITORING.FIELDBUS.STATUS_COMM_FAULT_WD";
                case FieldbusStatus.Status_Fail:
                    return "MONITORING.FIELDBUS.STATUS_FAIL";
                case FieldbusStatus.Status_NotinUse:
                    return "MONITORING.FIELDBUS.STATUS_NOTINUSE";
                case FieldbusStatus.Status_Connected:
                    return "MONITORING.FIELDBUS.STATUS_CONNECTED";
            }
            this.logger.Warn("Unkown fieldbus status {0}", new object[] {
                        status});
            return "MONITORING.FIELDBUS.STATUS_NOTINUSE";
        }
    }
}
