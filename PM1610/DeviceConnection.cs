/*
 * Drives a PM1610 dosimeter through the DeviceDrv driver over a serial port, and turns what it
 * reads into the shared HistoryRecord and DeviceInfo shapes. Most public operations follow one
 * pattern: Connect, one or more driver calls, then Disconnect. A failing driver call raises an
 * error event, closes the port and throws. The _isPortInit flag is the shared state: Connect sets
 * it, Disconnect clears it, and the single-parameter getter and setter refuse to run without it,
 * so they are reached through the bulk methods that open the port first. History reading pulls the
 * whole event log once. It then either replays the log into dose increments inside a date window,
 * or into dose, rate and event records.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PM1610wrap;
using DALSANOShared;
using DALSANOShared.Properties;

namespace PM1610
{
    /// <summary>
    /// Calls go to DeviceDrv on the type itself, so the open port is held by the driver; this class
    /// only tracks whether it opened it.
    /// </summary>
    internal class DeviceConnection : ADeviceConnection
    {
        #region constructors
        #endregion

        #region private members
        /// <summary>
        /// True from a successful InitPort until the next Disconnect. While it is set, Connect
        /// returns early and Disconnect closes the port. While it is clear, the single-parameter
        /// get and set methods throw.
        /// </summary>
        private bool _isPortInit = false;

        /// <summary>
        /// The connection info of a PM1610 carries its COM port and baud rate
        /// </summary>
        private new PM1610ConnectionInfo ConnectionInfo
        {
            // Narrows the base connection info by a cast; if the base holds any other type, every
            // access throws InvalidCastException, starting with the ComPort write in Connect.
            get { return (PM1610ConnectionInfo)base.ConnectionInfo; }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Opens the serial port. A null comPort asks the driver for its first port, and a baudRate
        /// of 0 keeps the rate ConnectionInfo already holds. Each failure raises the
        /// connection-error event before throwing, and success raises the connected event with a
        /// null argument.
        /// </summary>
        public void Connect(string comPort, uint baudRate)
        {
            // Re-entry while open does nothing: the arguments are ignored and no connected event
            // is raised, so a second Connect neither reopens nor switches ports.
            if (_isPortInit)
            {
                return;
            }

            // Driver logging is turned on only in debug mode, on each Connect that goes on to open
            // the port.
            if (RadiationDoseTracker.Program.DEBUG_MODE)
            {
                DeviceDrv.SetLogFileName("PM1610_drv.log");
            }

            // find device COM port
            ConnectionInfo.ComPort = (comPort == null) ? DeviceDrv.GetFirstPort() : comPort;
            // An empty string from GetFirstPort means no port was found; an empty comPort passed
            // by the caller takes the same path.
            if (ConnectionInfo.ComPort == string.Empty)
            {
                Exception exception = new Exception(Resources.ResourceManager.GetString("CantFindDeviceOnAvailablePorts", Culture));
                InvokeConnectionError(exception);
                throw exception;
            }

            // Only a positive value replaces the stored rate; Connect() passes 0, so its rate
            // comes from ConnectionInfo.
            if (baudRate > 0)
            { ConnectionInfo.BaudRate = baudRate; } // overriding baud rate

            // open port
            _isPortInit = DeviceDrv.InitPort(ConnectionInfo.ComPort, ConnectionInfo.BaudRate);
            // The flag is stored before this check, so after a failed open it stays false and the
            // next Connect tries again.
            if (!_isPortInit)
            {
                // The port name follows the message in angle brackets, e.g. port COM3 gives the
                // resource text followed by <COM3>.
                Exception exception = new Exception(Resources.ResourceManager.GetString("CantIntializePort", Culture) + " <" + ConnectionInfo.ComPort + ">");
                InvokeConnectionError(exception);
                throw exception;
            }

            // Only reached after a real open, because the early return above skips this event.
            InvokeConnected(null);
        }

        /// <summary>
        /// Parameterless form used by the operations below: auto-detected port and the stored baud
        /// rate.
        /// </summary>
        public override void Connect()
        {
            Connect(null, 0);
        }

        /// <summary>
        /// Can be called when nothing is open: the port is closed only if the flag is set, yet the
        /// disconnected event is raised on every call, including the calls on the error paths.
        /// </summary>
        public override void Disconnect()
        {
            if (_isPortInit)
            {
                DeviceDrv.ClosePort();
                _isPortInit = false;
            }

            InvokeDisonnected(null);
        }

        /// <summary>
        /// Opens the port, then reads serial number, firmware version and manufacture date in that
        /// order, then closes the port. The first failing read raises the data-reading error,
        /// closes the port and throws, so later reads are skipped and no partial DeviceInfo is
        /// returned.
        /// </summary>
        public override DeviceInfo FindDevice()
        {
            Connect();

            if (!_isPortInit)
            { throw new Exception(Resources.ResourceManager.GetString("PortIsNotConnected", Culture)); }

            int id;
            if (!DeviceDrv.GetDeviceID(out id))
            {
                Exception getDeviceIdError = new Exception(Resources.ResourceManager.GetString("CantGetDeviceNumber", Culture));
                InvokeDataReadingError(getDeviceIdError);
                Disconnect();
                throw getDeviceIdError;
            }

            string version;
            if (!DeviceDrv.GetDeviceVersion(out version))
            {
                Exception getDeviceVersinError = new Exception(Resources.ResourceManager.GetString("CantGetFirmwareVersion", Culture));
                InvokeDataReadingError(getDeviceVersinError);
                Disconnect();
                throw getDeviceVersinError;
            }

            DateTime manufactureDate;
            if (!DeviceDrv.GetManufactureDate(out manufactureDate))
            {
                Exception getMnfdateError = new Exception(Resources.ResourceManager.GetString("CantGetDeviceManufactureDate", Culture));
                InvokeDataReadingError(getMnfdateError);
                Disconnect();
                throw getMnfdateError;
            }

            // The driver's numeric device ID becomes SerialNumber; the port is closed before
            // returning, so the caller is left with no open connection.
            DeviceInfo dInfo = new DeviceInfo { SerialNumber = id, FirmwareVersion = version, ManufacturedDate = manufactureDate };
            Disconnect();
            return dInfo;
        }

        /// <summary>
        /// Returns dose increments for events in the window from startDate to endDate, plus a
        /// dose-rate record for each such event. The state below is passed by ref so
        /// _DETECT_DOSE_ITEM can carry the running total, first-record flag, window-start flag and
        /// last timestamp from one event to the next. Events before startDate still go through it,
        /// so the total and the timestamp are current when the window opens.
        /// </summary>
        public override List<HistoryRecord> GetDoseHistory(DeviceInfo deviceInfo, DateTime startDate, DateTime endDate)
        {            
            List<DeviceDrv.CEventData> drvList = GetEventsData(deviceInfo);
            var hlist = new List<HistoryRecord>();

            // Running total fed to _GET_DELTA; it starts at 0 and is seeded by the first event.
            double accumulated = 0;
            bool isFirst = true;
            DateTime? previousItemDate = null;
            // Stays true until the first in-window event is reported; that event gets an
            // interpolated value in place of its raw delta.
            bool startCollecting = true;

            foreach (var record in drvList)
            {
                // Events are handled in the order the driver returned them; out-of-order detection
                // relies on that order.
                _DETECT_DOSE_ITEM(ref isFirst, ref accumulated, ref startCollecting, ref previousItemDate, hlist, record, endDate, startDate);
            }

            return hlist;
        }

        /// <summary>
        /// Turns the device's cumulative dose readings into per-event increments. The first record
        /// only seeds the running total and yields 0. After that, a reading below the total counts
        /// as a counter restart, and its whole value is the increment; otherwise the increment is
        /// the difference. Each non-first case leaves the total equal to the reading. Example:
        /// readings 5, 8, 3 give deltas 0, 3, 3 and totals 5, 8, 3.
        /// </summary>
        private static double _GET_DELTA(ref bool isFirst, ref double accumulated, DeviceDrv.CEventData record){
            double delta = 0;
            if (isFirst)
            {
                isFirst = false;
                accumulated += record.ev_Dose;
            }
            else
            {
                // Strictly greater: an equal reading gives a delta of 0 and is not a restart.
                if (accumulated > record.ev_Dose)
                {
                    delta = record.ev_Dose;
                    // Zeroing first means the += below leaves accumulated equal to the new
                    // reading.
                    accumulated = 0;
                }
                else
                {
                    delta = record.ev_Dose - accumulated;
                }

                accumulated += delta;
            }

            return delta;
        }

        /// <summary>
        /// Handles one event for GetDoseHistory. An event dated before the previous one produces
        /// only an EVENT_PASSED marker and leaves the running total and last timestamp untouched,
        /// so the next event is still compared with the last in-order one. Every other event
        /// updates the delta state and the last timestamp. Only those inside the window add a dose
        /// record and a dose-rate record.
        /// </summary>
        private static void _DETECT_DOSE_ITEM(ref bool isFirst, ref double accumulated,
            ref bool startCollecting, ref DateTime? previousItemDate, ICollection<HistoryRecord> hlist, DeviceDrv.CEventData record,
            DateTime endDate, DateTime startDate){
                        
            // previousItemDate is null only before the first in-order event, so the first event is
            // never taken as out of order.
            if (previousItemDate != null && previousItemDate > record.ev_DateTime)
            {
                // The marker sets no Value and no units; it keeps the device's reading in
                // DeviceDose, on channel 0.
                var hrecord = new HistoryRecord
                {
                    Channel = 0,
                    DateTime = record.ev_DateTime,
                    Type = HistoryRecordType_Base.EVENT_PASSED,
                    ValueUnits = ADeviceConnection.HistoryValueTypes.None,
                    DeviceDose = record.ev_Dose
                };
                hlist.Add(hrecord);
                return;
            }
            
            var delta = _GET_DELTA(ref isFirst, ref accumulated, record);

            // Both bounds are inclusive; an event exactly at startDate or endDate is reported.
            if (record.ev_DateTime <= endDate && record.ev_DateTime >= startDate)
            {
                // dose report
                HistoryRecord doseHistoryRecord = new HistoryRecord
                {
                    Channel = 2,
                    DateTime = record.ev_DateTime,
                    Type = HistoryRecordType_Base.ACCUMULATED_DOSE_DELTA,
                    ValueUnits = ADeviceConnection.HistoryValueTypes.Gray,
                    DeviceDose = record.ev_Dose
                };

                if (startCollecting)
                {
                    // Estimates the dose between startDate and this event from the rate over the
                    // preceding gap. Example: previous event at 10:00, this event at 10:10 with a
                    // delta of 60, startDate 10:05. The rate is 60/600 = 0.1 per second, and 300
                    // seconds have passed since startDate. The value is 30, which becomes 0.03
                    // after the division below.
                    if(previousItemDate != null)
                    {
                        //calculation of the accumulated dose at the start of set period
                        var durationBetweenItems = record.ev_DateTime.Subtract(previousItemDate.Value);

                        // Rate is dose per second across the gap between the previous in-order
                        // event and this one.
                        var rate = delta / durationBetweenItems.TotalSeconds; //get the rate of applying the dose

                        // Seconds from startDate up to this event, the part of the gap that lies
                        // inside the window.
                        var durationSinceNow = record.ev_DateTime.Subtract(startDate);                        
                        doseHistoryRecord.Value = durationSinceNow.TotalSeconds * rate; //calculate dose
                    } else
                    {
                        // With no earlier event there is no gap to take a rate from; the first
                        // event's delta is 0 anyway.
                        doseHistoryRecord.Value = 0;
                    }
                    startCollecting = false;
                } else
                {
                    // After the first in-window event, each record carries its plain increment
                    // from _GET_DELTA.
                    doseHistoryRecord.Value = delta;
                }
                // Applies to both branches, so interpolated and plain values are scaled alike.
                doseHistoryRecord.Value = doseHistoryRecord.Value / 1000;
                hlist.Add(doseHistoryRecord);

                // dose rate report
                hlist.Add(new HistoryRecord
                {
                    Channel = 2,
                    DateTime = record.ev_DateTime,
                    Type = HistoryRecordType_Base.DOSE_RATE,
                    Value = record.ev_Rate / 1000, //10*3 (i.e 1000) is a microgray/hourin a (microgray/hour) so it shoud be devded by a 1000;
                    ValueUnits = ADeviceConnection.HistoryValueTypes.MicrogrypPerHour,
                    DeviceDose = record.ev_Dose
                });
            }

            // Set for each in-order event, inside the window or not, which gives the first
            // in-window event a gap to interpolate over.
            previousItemDate = record.ev_DateTime;
        }

        /// <summary>
        /// Returns the whole log with no date filter. For each event it adds a dose-increment
        /// record and a dose-rate record on channel 2, then an event record typed from ev_Code.
        /// Unlike GetDoseHistory, this path does not check timestamp order, so out-of-order events
        /// go straight into _GET_DELTA.
        /// </summary>
        public override List<HistoryRecord> GetHistory(DeviceInfo deviceInfo)
        {
            List<DeviceDrv.CEventData> drvList = GetEventsData(deviceInfo);
            var hlist = new List<HistoryRecord>();

            double accumulated = 0;
            bool isFirst = true;
            foreach (var record in drvList)
            {
                // Same running-total rules as GetDoseHistory: the first increment is 0 and a
                // falling reading counts as a restart.
                var delta = _GET_DELTA(ref isFirst, ref accumulated, record);

                HistoryRecord doseHistoryRecord = new HistoryRecord
                {
                    Channel = 2,
                    DateTime = record.ev_DateTime,
                    Type = HistoryRecordType_Base.ACCUMULATED_DOSE_DELTA,
                    ValueUnits = ADeviceConnection.HistoryValueTypes.Gray,
                    Value = delta / 1000,
                    DeviceDose = record.ev_Dose
                };
                hlist.Add(doseHistoryRecord);

                hlist.Add(new HistoryRecord
                {
                    Channel = 2,
                    DateTime = record.ev_DateTime,
                    Type = HistoryRecordType_Base.DOSE_RATE,
                    Value = record.ev_Rate / 1000, //10*3 (i.e 1000) is a microgray/hourin a (microgray/hour) so it shoud be devded by a 1000;
                    ValueUnits = ADeviceConnection.HistoryValueTypes.MicrogrypPerHour,
                    DeviceDose = record.ev_Dose
                });

                // Starts on channel 0 with the default Type; the switch sets Type and moves some
                // codes to channel 2.
                HistoryRecord historyRecord = new HistoryRecord
                {
                    Channel = 0,
                    DateTime = record.ev_DateTime,
                    DeviceDose = record.ev_Dose
                };

                // Each case maps one driver code to one DeviceEventTypes value stored as int; a
                // case that also sets Channel moves the record from channel 0 to 2.
                switch (record.ev_Code)
                {
                    case DeviceDrv.EVENTTYPE.EVENT_ALARM_DOSE_EQ:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Alarm_DoseEquivalent;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_ALARM_C_DOSEFULL:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Alarm_Dose;
                            historyRecord.Channel = 2;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_ALARM_C_POWERVERYLOW:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Alarm_BatteryVeryLow;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_ALARM_COINC_ERR:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Alarm_Chanals;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_ALARM_OVER_RANGE:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Alarm_RangeExceeded;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_FAIL_POWERFAIL:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Alarm_Power;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_SETUP_RESET:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Setup_Reset;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_ALARM_SETLEVELDOSERATE:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Alarm_DoseRateThreshold;
                            historyRecord.Channel = 2;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_ALARM_CL_DOSEFULL:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.AlarmRemovedOrReset_Dose;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_ALARM_CL_DOSERATEFULL:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.AlarmRemovedOrReset_DoseRate;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_ALARM_DOSERATE_EQ:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Alarm_DoseRateEquivalent;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_ALARM_C_DOSERATEFULL:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Alarm_DoseRate;
                            historyRecord.Channel = 2;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_ALARM_MEASERROR:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Alarm_Measurement;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_FAIL_DISPLAY:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Alarm_Display;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_FAIL_M4:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Alarm_InnerDenegeration;
                            historyRecord.Channel = 2;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_FAIL_M3:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Alarm_InnerScin;
                            historyRecord.Channel = 2;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_FAIL_M2:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Alarm_AnodeShift;
                            historyRecord.Channel = 2;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_FAIL_M1:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Alarm_AnodeLow;
                            historyRecord.Channel = 2;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_INFO_STATECHANGE_SWITCHOFF:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.StatusChange_PowerOff;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_INFO_STATECHANGE_SWITCHON:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.StatusChange_PowerOn;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_INFO_INNERDOSEOBSERVANCE:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Message_InnerDosePermission;
                            historyRecord.Channel = 2;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_INFO_INNERCHANGEINTERVAL:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Message_InnerDoseAllowed;
                            historyRecord.Channel = 2;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_CALIB_START:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Calibration_Start;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_CALIB_END:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Calibration_End;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_INFO_INNERNONREACTIONBTIN:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Message_NotInformativeDiagnostic;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_INFO_SETCALDATA:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Calibration_SetData;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_INFO_ADJUST:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Calibration_Adjust;
                            break;
                        }
                    case DeviceDrv.EVENTTYPE.EVENT_CALIB_CANCEL:
                        {
                            historyRecord.Type = (int)ADeviceConnection.DeviceEventTypes.Calibration_Cancel;
                            break;
                        }
                    }

                // Records whose mapped type is BACKGROUND are left out of the result. Unmapped
                // codes keep type 0 and are still added.
                if (historyRecord.Type != HistoryRecordType.BACKGROUND)
                {
                    hlist.Add(historyRecord);
                }
            }
            return hlist;
        }

        /// <summary>
        /// Reads the entire stored event log in one request. The count is read first and passed by
        /// ref to GetHistory, starting at index 0. The port is closed on success and on failure, so
        /// callers get a plain list and no open connection.
        /// </summary>
        private List<DeviceDrv.CEventData> GetEventsData(DeviceInfo deviceInfo)
        {
            CheckDevice(deviceInfo);
            Connect();

            List<DeviceDrv.CEventData> dList = new List<DeviceDrv.CEventData>();

            int count;
            // A count failure stops before any history is read; both failures raise the
            // data-reading error, close the port and throw.
            if (!DeviceDrv.GetHistoryCount(out count))
            {
                Exception exception = new Exception(Resources.ResourceManager.GetString("ErrorWhileGettingHistoryCount", Culture));
                InvokeDataReadingError(exception);
                Disconnect();
                throw exception;
            }

            if (!DeviceDrv.GetHistory(0, ref count, out dList))
            {
                Exception exception = new Exception(Resources.ResourceManager.GetString("ErrorWhileReadingHistoryFromDevice", Culture));
                InvokeDataReadingError(exception);
                Disconnect();
                throw exception;
            }
            Disconnect();
            return dList;
        }

        /// <summary>
        /// Erases the history stored on the device. A driver failure raises the data-writing error,
        /// not the reading one, then closes the port and throws.
        /// </summary>
        public override void ClearHistory(DeviceInfo deviceInfo)
        {
            CheckDevice(deviceInfo);
            Connect();

            if (!DeviceDrv.ClearHistory())
            {
                Exception exception = new Exception(Resources.ResourceManager.GetString("ErrorWhileClearingHistoryFromDevice", Culture));
                InvokeDataWritingError(exception);
                Disconnect();
                throw exception;
            }
            Disconnect();
        }

        /// <summary>
        /// Writes one setting and needs the port already open, which SetDeviceParameters arranges.
        /// Parameter bytes that match no case, NEXT_CALIBRATION_DATE among them, are ignored
        /// without error.
        /// </summary>
        public override void SetDeviceParameter(byte parameter, object parameterValue)
        {
            if (!_isPortInit)
            {
                throw new Exception(Resources.ResourceManager.GetString("ConnectionIsNotInitialized", Culture));
            }

            switch (parameter)
            {
                // The (int) and (bool) casts are unboxing casts, so the value must be exactly a
                // boxed int or bool; a long or a string throws InvalidCastException. Thresholds,
                // delay, step and sound level go through Convert and accept any convertible value.
                case (byte)ConfigureParams.D_LANGUAGE: DeviceDrv.SetLang((int)parameterValue); break;
                // Thresholds are addressed by index 1 or 2; a threshold's value and its enabled
                // state are written by separate calls.
                case (byte)ConfigureParams.DOSE_RATE_TH1: DeviceDrv.SetDERThreshValue(1, Convert.ToDouble(parameterValue)); break;
                case (byte)ConfigureParams.DOSE_RATE_TH1_ENABLED: DeviceDrv.SetDERThreshState(1, (bool)parameterValue); break;
                case (byte)ConfigureParams.DOSE_RATE_TH2: DeviceDrv.SetDERThreshValue(2, Convert.ToDouble(parameterValue)); break;
                case (byte)ConfigureParams.DOSE_RATE_TH2_ENABLED: DeviceDrv.SetDERThreshState(2, (bool)parameterValue); break;
                case (byte)ConfigureParams.DOSE_TH1: DeviceDrv.SetDEThreshValue(1, Convert.ToDouble(parameterValue)); break;
                case (byte)ConfigureParams.DOSE_TH1_ENABLED: DeviceDrv.SetDEThreshState(1, (bool)parameterValue); break;
                case (byte)ConfigureParams.DOSE_TH2: DeviceDrv.SetDEThreshValue(2, Convert.ToDouble(parameterValue)); break;
                case (byte)ConfigureParams.DOSE_TH2_ENABLED: DeviceDrv.SetDEThreshState(2, (bool)parameterValue); break;
                // Delay and step arrive in minutes; e.g. 1.5 becomes a 90-second TimeSpan.
                case (byte)ConfigureParams.HISTORY_DELAY: DeviceDrv.SetHistoryDelay(TimeSpan.FromMinutes(Convert.ToDouble(parameterValue))); break;
                case (byte)ConfigureParams.HISTORY_STEP: DeviceDrv.SetHistoryStep(TimeSpan.FromMinutes(Convert.ToDouble(parameterValue))); break;
                case (byte)ConfigureParams.LIGHT_SIGNAL: DeviceDrv.SetLight((bool)parameterValue); break;
                case (byte)ConfigureParams.MEASURE_UNITS: DeviceDrv.SetMeasUnits((bool)parameterValue); break;
                case (byte)ConfigureParams.SOUND_LEVEL: DeviceDrv.SetSound(Convert.ToInt32(parameterValue)); break;
                case (byte)ConfigureParams.VIBRO_SIGNAL: DeviceDrv.SetVibro((bool)parameterValue); break;
                case (byte)ConfigureParams.HISTORY_TYPE: DeviceDrv.SetHistoryMode((int)parameterValue); break;
            }
        }

        /// <summary>
        /// Reads one setting with the port already open and returns it boxed, or null for a
        /// parameter byte that matches no case. A failed driver read goes to ConfigReadingError,
        /// which throws, so res is never set from a failed read.
        /// </summary>
        public override object GetDeviceParameter(byte parameter)
        {
            if (!_isPortInit)
            {
                throw new Exception(Resources.ResourceManager.GetString("ConnectionIsNotInitialized",Culture));
            }

            object res = null;            
            // ts is initialised because the delay and step reads take it by ref, which C# requires
            // to be definitely assigned.
            TimeSpan ts = new TimeSpan();
            bool flag = true;
            int value;
            double val;
            bool pf;
            int vol;
            bool vib;
            DateTime calDate;

            switch (parameter)
            {
                case (byte)ConfigureParams.D_LANGUAGE:
                    {
                        if (!DeviceDrv.GetLang(out value))
                        { ConfigReadingError(); }
                        res = value;
                        break;
                    }
                case (byte)ConfigureParams.DOSE_RATE_TH1:
                    {
                        // The driver returns a threshold's value and its enabled flag together;
                        // each case keeps only the half it was asked for, so reading both costs
                        // two driver calls.
                        if (!DeviceDrv.GetDERThresh(1, out val, out pf))
                        { ConfigReadingError(); }
                        res = val;
                        break;
                    }
                case (byte)ConfigureParams.DOSE_RATE_TH1_ENABLED:
                    {
                        if (!DeviceDrv.GetDERThresh(1, out val, out pf))
                        { ConfigReadingError(); }
                        res = pf;
                        break;
                    }
                case (byte)ConfigureParams.DOSE_RATE_TH2:
                    {
                        if (!DeviceDrv.GetDERThresh(2, out val, out pf))
                        { ConfigReadingError(); }
                        res = val;
                        break;
                    }
                case (byte)ConfigureParams.DOSE_RATE_TH2_ENABLED:
                    {
                        if (!DeviceDrv.GetDERThresh(2, out val, out pf))
                        { ConfigReadingError(); }
                        res = pf;
                        break;
                    }
                case (byte)ConfigureParams.DOSE_TH1:
                    {
                        if (!DeviceDrv.GetDEThresh(1, out val, out pf))
                        { ConfigReadingError(); }
                        res = val;
                        break;
                    }
                case (byte)ConfigureParams.DOSE_TH1_ENABLED:
                    {
                        if (!DeviceDrv.GetDEThresh(1, out val, out pf))
                        { ConfigReadingError(); }
                        res = pf;
                        break;
                    }
                case (byte)ConfigureParams.DOSE_TH2:
                    {
                        if (!DeviceDrv.GetDEThresh(2, out val, out pf))
                        { ConfigReadingError(); }
                        res = val;
                        break;
                    }
                case (byte)ConfigureParams.DOSE_TH2_ENABLED:
                    {
                        if (!DeviceDrv.GetDEThresh(2, out val, out pf))
                        { ConfigReadingError(); }
                        res = pf;
                        break;
                    }
                case (byte)ConfigureParams.HISTORY_DELAY:
                    {
                        if (!DeviceDrv.GetHistoryDelay(ref ts))
                        { ConfigReadingError(); }
                        // The cast truncates to whole minutes, e.g. a 90-second delay reads back
                        // as 1 and a 59-second one as 0.
                        res = (int)ts.TotalMinutes;
                        break;
                    }
                case (byte)ConfigureParams.HISTORY_STEP:
                    {
                        if (!DeviceDrv.GetHistoryStep(ref ts))
                        { ConfigReadingError(); }
                        res = (int)ts.TotalMinutes;
                        break;
                    }
                case (byte)ConfigureParams.LIGHT_SIGNAL:
                    {
                        if (!DeviceDrv.GetLight(out flag))
                        { ConfigReadingError(); }
                        res = flag;
                        break;
                    }
                case (byte)ConfigureParams.MEASURE_UNITS:
                    {
                        if (!DeviceDrv.GetMeasUnits(out flag))
                        { ConfigReadingError(); }
                        res = flag;
                        break;
                    }
                case (byte)ConfigureParams.SOUND_LEVEL:
                    {
                        if (!DeviceDrv.GetSound(out vol))
                        { ConfigReadingError(); }
                        res = vol;                        
                        break;
                    }
                case (byte)ConfigureParams.VIBRO_SIGNAL:
                    {
                        if (!DeviceDrv.GetVibro(out vib))
                        { ConfigReadingError(); }
                        res = vib;
                        break;
                    }
                // Read-only setting: SetDeviceParameter has no case for it.
                case (byte)ConfigureParams.NEXT_CALIBRATION_DATE:
                    {
                        if (!DeviceDrv.GetNextCalibrationDate(out calDate))
                        { ConfigReadingError(); }
                        res = calDate;
                        break;
                    }
                case (byte)ConfigureParams.HISTORY_TYPE:
                    {
                        int d = 0;
                        if(!DeviceDrv.GetHistoryMode(out d))
                        { ConfigReadingError(); }
                        res = d;
                        break;
                    }
            }
            return res;
        }

        /// <summary>
        /// Opens the port once, writes the parameters in dictionary enumeration order, then closes
        /// the port. On the first exception the port is closed and the exception is rethrown
        /// unchanged. Parameters already written stay written, and the rest are skipped.
        /// </summary>
        public override void SetDeviceParameters(DeviceInfo deviceInfo, Dictionary<byte, object> parameters)
        {
            CheckDevice(deviceInfo);
            Connect();

            foreach (var param in parameters)
            {
                try
                {
                    SetDeviceParameter(param.Key, param.Value);
                }
                catch (Exception)
                {
                    Disconnect();
                    throw;
                }
            }
            Disconnect();
        }

        /// <summary>
        /// Fills in the values for the keys the caller put in the dictionary; the incoming values
        /// are replaced. On the first failing read the port is closed and the exception is
        /// rethrown, so earlier keys are updated and later ones keep their old values.
        /// </summary>
        public override void GetDeviceParameters(DeviceInfo deviceInfo, ref Dictionary<byte, object> parameters)
        {
            CheckDevice(deviceInfo);
            Connect();

            // Keys are copied out first, because assigning through the indexer while enumerating
            // Keys would invalidate the enumerator.
            byte[] parKeys = new byte[parameters.Keys.Count];
            parameters.Keys.CopyTo(parKeys, 0);

            for (int i = 0; i < parKeys.Length; i++)
            {
                try
                {
                    parameters[parKeys[i]] = GetDeviceParameter(parKeys[i]);
                }
                catch (Exception)
                {
                    Disconnect();
                    throw;
                }
            }
            Disconnect();
        }

        /// <summary>
        /// Opens the port, asks the driver to set the device clock, then closes the port; a driver
        /// failure raises the data-writing error before closing and throwing.
        /// </summary>
        public override void SetDateTime(DeviceInfo deviceInfo, DateTime dateTime)
        {
            CheckDevice(deviceInfo);
            Connect();

            if (!DeviceDrv.SetDeviceTime())
            {
                Exception exception = new Exception(Resources.ResourceManager.GetString("UnableToSetDeviceDatetime", Culture));
                InvokeDataWritingError(exception);
                Disconnect();
                throw exception;
            }
            Disconnect();
        }

        /// <summary>
        /// Returns the device clock as the driver reads it; the return type is nullable, but this
        /// path returns a value or throws.
        /// </summary>
        public override DateTime? GetDateTime(DeviceInfo deviceInfo)
        {            
            CheckDevice(deviceInfo);
            Connect();

            DateTime devtime;
            if (!DeviceDrv.GetDeviceTime(out devtime))
            {
                Exception exception = new Exception(Resources.ResourceManager.GetString("UnableToGetDeviceConfigurationParameter", Culture));
                InvokeDataReadingError(exception);
                Disconnect();
                throw exception;
            }
            Disconnect();
            return devtime;
        }

        /// <summary>
        /// Returns only the dose value; the TimeSpan the driver returns with it is discarded.
        /// </summary>
        public override double GetDose(DeviceInfo deviceInfo)
        {
            CheckDevice(deviceInfo);
            Connect();

            double dose;
            TimeSpan time;
            if (!DeviceDrv.GetDose(out dose, out time))
            {
                Exception exception = new Exception(Resources.ResourceManager.GetString("UnableGetDoseFromDevice", Culture));
                InvokeDataReadingError(exception);
                Disconnect();
                throw exception;
            }
            Disconnect();
            return dose;
        }

        /// <summary>
        /// Resets the dose counter on the device; a failure raises the data-writing error, closes
        /// the port and throws.
        /// </summary>
        public override void ResetDose(DeviceInfo deviceInfo)
        {
            CheckDevice(deviceInfo);
            Connect();

            if (!DeviceDrv.ResetDose())
            {
                Exception exception = new Exception(Resources.ResourceManager.GetString("UnableResetDoseInDevice", Culture));
                InvokeDataWritingError(exception);
                Disconnect();
                throw exception;
            }
            Disconnect();
        }

        /// <summary>
        /// Raises the data-reading error and throws without closing the port; GetDeviceParameters
        /// closes it in its catch before rethrowing.
        /// </summary>
        private void ConfigReadingError()
        {
            Exception exception = new Exception(Resources.ResourceManager.GetString("UnableToGetDeviceConfigurationParameter", Culture));
            InvokeDataReadingError(exception);
            throw exception;
        }

        #endregion
    }
}
