using System;
using DALSANOShared;

namespace Module_PM1603
{
    /// <summary>
    /// Configuration component of the PM1603: one editor for each ConfigureParams member
    /// </summary>
    class ConfigureDevice : AConfigureDevice
    {
        public ConfigureDevice()
        {
            foreach (ConfigureParams parameter in Enum.GetValues(typeof(ConfigureParams)))
            {
                AddParameter(parameter, PM1603Work.ParameterType(parameter), PM1603Work.IsReadOnly(parameter));
            }
        }
    }
}
