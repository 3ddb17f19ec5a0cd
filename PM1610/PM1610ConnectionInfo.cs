using DALSANOShared;

namespace PM1610
{
    /// <summary>
    /// Connection data of a PM1610: its COM port and baud rate
    /// </summary>
    public class PM1610ConnectionInfo : AConnectionInfo
    {
        public string ComPort { get; set; }

        /// <summary>
        /// Kept when Connect is given 0
        /// </summary>
        public uint BaudRate { get; set; } = 115200;
    }
}
