namespace PM1610 {
    /// <summary>
    /// Byte-sized parameter identifiers numbered consecutively from zero, so D_LANGUAGE is 0,
    /// SOUND_LEVEL 1 and HISTORY_TYPE 16; inserting a member shifts every later value.
    /// </summary>
    enum ConfigureParams : byte {
        D_LANGUAGE = 0,
        SOUND_LEVEL,
        LIGHT_SIGNAL,
        VIBRO_SIGNAL,
        MEASURE_UNITS,
        HISTORY_STEP,
        HISTORY_DELAY,
        DOSE_RATE_TH1_ENABLED,
        DOSE_RATE_TH2_ENABLED,
        DOSE_TH1_ENABLED,
        DOSE_TH2_ENABLED,
        DOSE_RATE_TH1,
        DOSE_RATE_TH2,
        DOSE_TH1,
        DOSE_TH2,
        NEXT_CALIBRATION_DATE,
        HISTORY_TYPE
    }
}
