/*
 * Size limit for WCF data, set to the largest Int32 value.
 */
namespace WelbeLio.App
{
    public class Constants
    {
        public const int MAX_WCF_DATA_SIZE = int.MaxValue;
    }
}
