/*
 * Agreement acceptance and documents: an accepted state and path per EulaType, plus markers whose
 * combined result GetSEULAState reports.
 */
namespace WelbeLio.APIs
{
    public interface IEula
    {
        void SetEulaState(bool bIsAccepted, EulaType eulaType);
        EulaState GetEulaState(EulaType eulaType);
        string GetEulaPath(EulaType eulaType);
        string GetSonyEulaPath();
        void SetSEulaState(EULAStateFlag flag);
        EULAResult GetSEULAState();
        void DeleteSEULAFlag(EULAStateFlag flag);
    }
}
