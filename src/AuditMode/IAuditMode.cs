/*
 * Tells whether the machine is currently in audit mode.
 */
namespace WelbeLio.AuditMode
{
    public interface IAuditMode
    {
        bool IsInAuditMode();
    }
}
