/*
 * Supplies PELVOVANManualFilePath, the file path of a manual.
 */
namespace WelbeLio.LanguageMappingMgr
{
    public interface ILanguageMapping
    {
        string PELVOVANManualFilePath { get; }
    }
}
