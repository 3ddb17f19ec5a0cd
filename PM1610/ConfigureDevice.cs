using System;
using DALSANOShared;

namespace PM1610
{
    /// <summary>
    /// Configuration component of the PM1610: one editor for each ConfigureParams member, each
    /// value boxed as DeviceConnection casts it
    /// </summary>
    class ConfigureDevice : AConfigureDevice
    {
        public ConfigureDevice()
        {
            foreach (ConfigureParams parameter in Enum.GetValues(typeof(ConfigureParams)))
            {
                byte n = (byte)parameter;
                Type type = typeof(double);
                if (n == 0 || n == 1 || n == 16) type = typeof(int);
                else if (n == 2 || n == 3 || n == 4 || (n >= 7 && n <= 10)) type = typeof(bool);
                else if (parameter == ConfigureParams.NEXT_CALIBRATION_DATE) type = typeof(DateTime);
                AddParameter(parameter, type, parameter == ConfigureParams.NEXT_CALIBRATION_DATE);
            }
        }
    }
}
