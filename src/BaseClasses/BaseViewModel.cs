/*
 * Base for view models that adds nothing to ObservableObject.
 */
namespace WelbeLio.BaseClasses
{
    public class BaseViewModel : ObservableObject
    {
    }
}
