/*
 * Formatted-text type that declares no members of its own.
 */
namespace WelbeLio.APIs
{
    public class FormatedText
    {
    }
}
