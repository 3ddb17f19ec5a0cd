using DALSANOShared;

namespace Module_PM1603
{
    /// <summary>
    /// Connection data of the PM1603 reader line
    /// </summary>
    public class PM1603ConnectionInfo : AConnectionInfo
    {
    }
}
