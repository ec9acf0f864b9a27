/*
 * Extends ISmartCollector with an asynchronous lookup of a history file's FormatedText content.
 */
using System.Threading.Tasks;

namespace WelbeLio.APIs
{
    public interface IHistoryCollector : ISmartCollector
    {
        Task<FormatedText> GetHistoryFileFormatedContent(string filePath);
    }
}
