/*
 * Application identifiers, with two members: MiteVelD and ToastNoti.
 */
namespace WelbeLio.APIs
{
    public enum ApplicationIDEnum
    {
        MiteVelD,
        ToastNoti
    }
}
