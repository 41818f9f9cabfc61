/* Stand-in for the Windows API function GetPrivateProfileString (kernel32), for Linux, where
   there is no kernel32: the test project compiles it to libkernel32.dll.so, which
   DllImport("kernel32.dll") finds. It reads the INI file for real. */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

static char *Trim(char *_text)
{
    char *end;

    while (isspace((unsigned char)*_text))
        _text++;
    end = _text + strlen(_text);
    while (end > _text && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return _text;
}

/* Copies the value of key in section of fileName, trimmed, to buffer; the default where the file,
   the section or the key is missing. Section and key are matched without regard to case. At most
   size - 1 characters are copied, then a NUL; returns the number of characters copied. */
int GetPrivateProfileString(const char *section, const char *key, const char *defaultValue,
                            char *buffer, int size, const char *fileName)
{
    char line[1024];
    const char *value = defaultValue != NULL ? defaultValue : "";
    int inSection = 0;
    int length;
    FILE *file = fopen(fileName, "r");

    if (file != NULL)
    {
        while (fgets(line, sizeof line, file) != NULL)
        {
            char *text = Trim(line);
            char *separator;

            if (*text == '[')
            {
                separator = strchr(text, ']');
                if (separator != NULL)
                    *separator = '\0';
                inSection = strcasecmp(Trim(text + 1), section) == 0;
            }
            else if (inSection && (separator = strchr(text, '=')) != NULL)
            {
                *separator = '\0';
                if (strcasecmp(Trim(text), key) == 0)
                {
                    value = Trim(separator + 1);
                    break;
                }
            }
        }
        fclose(file);
    }

    if (size <= 0)
        return 0;
    length = (int)strlen(value);
    if (length > size - 1)
        length = size - 1;
    memcpy(buffer, value, length);
    buffer[length] = '\0';
    return length;
}
