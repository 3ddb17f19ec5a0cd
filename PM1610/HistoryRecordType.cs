namespace PM1610 {
    /// <summary>
    /// Byte codes for history record kinds, held as constants rather than an enum so they compare
    /// with raw byte values without casts; they run without gaps from 5 to 35.
    /// </summary>
    public static class HistoryRecordType {
        /// <summary>
        /// No constant here names 0 through 4, so such bytes match none of these names.
        /// </summary>
        public const byte AUTOMATIC_STATISTICS_RESET = 5;
        public const byte BACKGROUND = 6;
        public const byte CHARGE_START = 7;
        public const byte CHARGE_STOP = 8;
        public const byte DEVICE_RESET = 9;
        public const byte DETECTOR_MALFUNCTION = 10;
        public const byte DOSEALARM1_EXCESS = 11;
        public const byte DOSEALARM2_EXCESS = 12;
        public const byte HIGH_TEMPERATURE = 13;
        public const byte HISTORY_WIPE = 14;
        public const byte HV_MALFUNCTION = 15;
        public const byte LOW_TEMPERATURE = 16;
        public const byte LOW_VOLTAGE = 17;
        public const byte MANUAL_STATISTICS_RESET = 18;
        public const byte OVERLOAD_RATE = 19;
        public const byte OVERLOAD_DOSE = 20;
        public const byte RATEALARM1_EXCESS = 21;
        /// <summary>
        /// Each rate alarm's excess and descent codes are adjacent, excess first.
        /// </summary>
        public const byte RATEALARM1_DESCENT = 22;
        public const byte RATEALARM2_EXCESS = 23;
        public const byte RATEALARM2_DESCENT = 24;
        public const byte RESET_DOSE = 25;
        public const byte RESET_TOTAL_DOSE = 26;
        /// <summary>
        /// Codes 27 through 32 record setting changes: time, history mode and four alarm
        /// thresholds.
        /// </summary>
        public const byte SET_TIME = 27;
        public const byte SET_HISTORY_MODE = 28;
        public const byte SET_RATE_ALARM1 = 29;
        public const byte SET_RATE_ALARM2 = 30;
        public const byte SET_DOSE_ALARM1 = 31;
        public const byte SET_DOSE_ALARM2 = 32;
        /// <summary>
        /// USB start and stop form a consecutive pair, like charge start and stop.
        /// </summary>
        public const byte USB_START = 33;
        public const byte USB_STOP = 34;
        public const byte USER_REQUEST = 35;
    }
}
