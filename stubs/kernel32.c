/*
 * Stand-in for three Windows Kernel32 calls: GetUserPreferredUILanguages and
 * GetSystemPreferredUILanguages (LocalizationSupport), and WTSGetActiveConsoleSessionId
 * (LaunchUserProcess). Built with cc on Linux only; WelbeLio.dll.config (a Mono dllmap) sends those
 * three entries here. The console session is 0, the session Mono reports for its processes.
 * The language comes from LANG, written the Windows way (fr_FR.UTF-8 -> fr-FR), as a
 * double-NUL-terminated list of one name in UTF-16, as Windows' wide calls write it.
 * A first call with no buffer reports the size needed in characters; a second call fills the buffer.
 */
#include <stdlib.h>
#include <string.h>

static int preferred_languages(unsigned int flags, unsigned int *count, unsigned short *buffer, unsigned int *size)
{
    unsigned short name[64];
    const char *lang = getenv("LANG");
    unsigned int i, needed;

    (void)flags;
    if (lang == NULL || lang[0] == '\0' || strcmp(lang, "C") == 0 || strncmp(lang, "C.", 2) == 0 || strcmp(lang, "POSIX") == 0)
        return 0;
    for (i = 0; lang[i] != '\0' && lang[i] != '.' && lang[i] != '@' && i < sizeof(name) / sizeof(name[0]) - 1; i++)
        name[i] = (unsigned char)(lang[i] == '_' ? '-' : lang[i]);
    name[i] = 0;

    needed = i + 2;
    *count = 1;
    if (buffer == NULL)
    {
        *size = needed;
        return 1;
    }
    if (*size < needed)
        return 0;
    memcpy(buffer, name, (i + 1) * sizeof(name[0]));
    buffer[i + 1] = 0;
    *size = needed;
    return 1;
}

int GetUserPreferredUILanguages(unsigned int flags, unsigned int *count, unsigned short *buffer, unsigned int *size)
{
    return preferred_languages(flags, count, buffer, size);
}

int GetSystemPreferredUILanguages(unsigned int flags, unsigned int *count, unsigned short *buffer, unsigned int *size)
{
    return preferred_languages(flags, count, buffer, size);
}

unsigned int WTSGetActiveConsoleSessionId(void)
{
    return 0;
}
