// Stand-in for the Windows API that the header VT_TE_Function.h calls, called members only.
// The INI work is handed on to iniparser (Debian's libiniparser-dev).
#ifndef _WINDOWS_STUB_H
#define _WINDOWS_STUB_H
#include <string.h>
#include <stdlib.h>
#include <math.h>
#include <stdio.h>
#include <unistd.h>
#include <string>
#include <iniparser/iniparser.h>

typedef unsigned long DWORD;
typedef const char *LPCSTR;
typedef const char *LPCTSTR;
#define TEXT(s) s
#define MB_OK 0

inline int GetComputerName(char *name, DWORD *size) {
    return gethostname(name, *size) == 0;
}

inline int MessageBoxA(void *, LPCSTR text, LPCSTR caption, unsigned) {
    fprintf(stderr, "%s: %s\n", caption, text);
    return 1;
}

inline int DeleteFile(LPCSTR path) {
    return remove(path) == 0;
}

inline int WritePrivateProfileString(LPCSTR section, LPCSTR key, LPCSTR value, LPCSTR file) {
    dictionary *ini = access(file, F_OK) == 0 ? iniparser_load(file) : dictionary_new(0);
    std::string entry = std::string(section) + ":" + key;
    iniparser_set(ini, section, NULL);
    iniparser_set(ini, entry.c_str(), value);
    FILE *out = fopen(file, "w");
    if (out != NULL) {
        iniparser_dump_ini(ini, out);
        fclose(out);
    }
    iniparser_freedict(ini);
    return out != NULL;
}

inline DWORD GetPrivateProfileString(LPCSTR section, LPCSTR key, LPCSTR def, char *buffer, DWORD size, LPCSTR file) {
    dictionary *ini = access(file, F_OK) == 0 ? iniparser_load(file) : NULL;
    std::string entry = std::string(section) + ":" + key;
    snprintf(buffer, size, "%s", ini == NULL ? def : iniparser_getstring(ini, entry.c_str(), def));
    if (ini != NULL) iniparser_freedict(ini);
    return strlen(buffer);
}
#endif
