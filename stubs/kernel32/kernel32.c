/* Stand-in for kernel32's GetPrivateProfileString and WritePrivateProfileString, which exist only
   on Windows. Built as libkernel32.so, the name Mono loads for "kernel32", it reads and writes INI
   files for real: "[section]" lines, "key=value" lines, ';' comments, names matched without
   regard to case. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Reads the whole file; NULL when it can't be read. */
static char *read_all(const char *path, long *size)
{
    FILE *file = fopen(path, "rb");
    char *text;
    *size = 0;
    if (file == NULL)
        return NULL;
    fseek(file, 0, SEEK_END);
    *size = ftell(file);
    fseek(file, 0, SEEK_SET);
    text = malloc(*size + 1);
    if (text != NULL && fread(text, 1, *size, file) != (size_t)*size)
    {
        free(text);
        text = NULL;
    }
    fclose(file);
    if (text != NULL)
        text[*size] = '\0';
    return text;
}

/* Narrows [*start, *end) to leave out surrounding spaces, tabs and a carriage return. */
static void trim(const char **start, const char **end)
{
    while (*start < *end && (**start == ' ' || **start == '\t'))
        (*start)++;
    while (*end > *start && ((*end)[-1] == ' ' || (*end)[-1] == '\t' || (*end)[-1] == '\r'))
        (*end)--;
}

static int same_name(const char *start, const char *end, const char *name)
{
    size_t length = strlen(name);
    return (size_t)(end - start) == length && strncasecmp(start, name, length) == 0;
}

/* Looks at one line [line, end): 1 for a section header, whose name it gives; 2 for a key line,
   whose key and value it gives; 0 for anything else. */
static int parse_line(const char *line, const char *end, const char **name, const char **name_end,
                      const char **value, const char **value_end)
{
    const char *equals;
    trim(&line, &end);
    if (line < end && *line == '[' && end[-1] == ']')
    {
        *name = line + 1;
        *name_end = end - 1;
        trim(name, name_end);
        return 1;
    }
    if (line == end || *line == ';')
        return 0;
    equals = memchr(line, '=', end - line);
    if (equals == NULL)
        return 0;
    *name = line;
    *name_end = equals;
    *value = equals + 1;
    *value_end = end;
    trim(name, name_end);
    trim(value, value_end);
    return 2;
}

/* Copies the key's value, or the default where the section or key is missing, into returned:
   at most size - 1 characters and the terminator. Returns the number of characters copied. */
int GetPrivateProfileString(const char *section, const char *key, const char *default_value,
                            char *returned, int size, const char *path)
{
    long length;
    char *text = read_all(path, &length);
    const char *found = default_value != NULL ? default_value : "";
    const char *found_end = found + strlen(found);
    const char *line, *end, *name, *name_end, *value, *value_end;
    int in_section = 0, count;
    for (line = text; text != NULL && line < text + length; line = end + 1)
    {
        end = memchr(line, '\n', text + length - line);
        if (end == NULL)
            end = text + length;
        switch (parse_line(line, end, &name, &name_end, &value, &value_end))
        {
        case 1:
            in_section = same_name(name, name_end, section);
            break;
        case 2:
            if (in_section && same_name(name, name_end, key))
            {
                found = value;
                found_end = value_end;
                if (found_end - found >= 2 && (*found == '"' || *found == '\'') && found_end[-1] == *found)
                {
                    found++;
                    found_end--;
                }
                line = text + length;
                end = line;
            }
            break;
        }
    }
    if (size <= 0)
    {
        free(text);
        return 0;
    }
    count = found_end - found < size - 1 ? (int)(found_end - found) : size - 1;
    memcpy(returned, found, count);
    returned[count] = '\0';
    free(text);
    return count;
}

/* Sets key=value in the section, replacing the key's line, or adding the key at the end of the
   section, or the section at the end of the file. Returns nonzero on success. */
long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *path)
{
    long length;
    char *text = read_all(path, &length);
    size_t room = length + strlen(section) + strlen(key) + strlen(value) + 8;
    char *out = malloc(room);
    size_t used = 0;
    const char *line, *end, *name, *name_end, *unused, *unused_end;
    int in_section = 0, done = 0;
    FILE *file;
    if (out == NULL)
    {
        free(text);
        return 0;
    }
    for (line = text; text != NULL && line < text + length; line = end + 1)
    {
        end = memchr(line, '\n', text + length - line);
        if (end == NULL)
            end = text + length;
        switch (parse_line(line, end, &name, &name_end, &unused, &unused_end))
        {
        case 1:
            if (in_section && !done)
            {
                used += sprintf(out + used, "%s=%s\n", key, value);
                done = 1;
            }
            in_section = same_name(name, name_end, section);
            break;
        case 2:
            if (in_section && !done && same_name(name, name_end, key))
            {
                used += sprintf(out + used, "%s=%s\n", key, value);
                done = 1;
                continue;
            }
            break;
        }
        memcpy(out + used, line, end - line);
        used += end - line;
        out[used++] = '\n';
    }
    if (!done)
        used += in_section ? sprintf(out + used, "%s=%s\n", key, value)
                           : sprintf(out + used, "[%s]\n%s=%s\n", section, key, value);
    free(text);
    file = fopen(path, "wb");
    if (file == NULL || fwrite(out, 1, used, file) != used)
    {
        if (file != NULL)
            fclose(file);
        free(out);
        return 0;
    }
    free(out);
    return fclose(file) == 0;
}
