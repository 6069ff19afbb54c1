/*
 * Stand-in for the Windows user32 and kernel32 calls that Mono lacks (see shared mono notes):
 * only the ones 002 and 004 import. Window messages have no other Windows program to reach here:
 * RegisterWindowMessage hands out one id per name (the same name, the same id), and posting or
 * sending reaches nobody. The INI functions really read and write INI files ('\' in a path is
 * taken as '/'). ExitWindowsEx never shuts this machine down: it appends the request to the file
 * named by EXITWINDOWS_RECORD (or exitwindows.log in the temp folder).
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAX_MESSAGES 64
static char *message_names[MAX_MESSAGES];
static int message_count;

unsigned int RegisterWindowMessage(const char *name)
{
    for (int i = 0; i < message_count; i++)
        if (strcmp(message_names[i], name) == 0)
            return 0xC000 + i;
    if (message_count == MAX_MESSAGES)
        return 0;
    message_names[message_count] = strdup(name);
    return 0xC000 + message_count++;
}

intptr_t PostMessage(intptr_t hwnd, unsigned int msg, intptr_t wparam, intptr_t lparam) { return 1; }
intptr_t SendMessage(intptr_t hwnd, unsigned int msg, intptr_t wparam, intptr_t lparam) { return 0; }
int SetWindowPos(intptr_t hwnd, intptr_t after, int x, int y, int cx, int cy, unsigned int flags) { return 1; }
intptr_t SetForegroundWindow(intptr_t hwnd) { return 1; }
int ReleaseCapture(void) { return 1; }
int DestroyWindow(intptr_t hwnd) { return 1; }
int ChangeWindowMessageFilter(unsigned int msg, unsigned int flag) { return 1; }
intptr_t FindWindow(const char *class_name, const char *window_name) { return 0; }

int ExitWindowsEx(unsigned int flags, unsigned int reason)
{
    const char *record = getenv("EXITWINDOWS_RECORD");
    char path[4096];
    if (!record || !*record) {
        const char *tmp = getenv("TMPDIR");
        snprintf(path, sizeof path, "%s/exitwindows.log", tmp && *tmp ? tmp : "/tmp");
        record = path;
    }
    FILE *f = fopen(record, "a");
    if (!f)
        return 0;
    fprintf(f, "ExitWindowsEx flags=0x%x reason=0x%x\n", flags, reason);
    fclose(f);
    return 1;
}

static void unix_path(const char *path, char *out, size_t size)
{
    snprintf(out, size, "%s", path);
    for (char *p = out; *p; p++)
        if (*p == '\\')
            *p = '/';
}

static void trim(char *s)
{
    char *end = s + strlen(s);
    while (end > s && (end[-1] == ' ' || end[-1] == '\t' || end[-1] == '\r' || end[-1] == '\n'))
        *--end = 0;
    size_t lead = strspn(s, " \t");
    memmove(s, s + lead, strlen(s + lead) + 1);
}

unsigned int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, unsigned int size, const char *file)
{
    char path[4096], line[4096], current[1024] = "";
    unix_path(file, path, sizeof path);
    snprintf(ret, size, "%s", def ? def : "");
    FILE *f = fopen(path, "r");
    if (!f)
        return (unsigned int)strlen(ret);
    while (fgets(line, sizeof line, f)) {
        trim(line);
        if (line[0] == '[') {
            char *end = strchr(line, ']');
            if (end)
                *end = 0;
            snprintf(current, sizeof current, "%s", line + 1);
            continue;
        }
        char *eq = strchr(line, '=');
        if (!eq || !section || strcasecmp(current, section) != 0)
            continue;
        *eq = 0;
        trim(line);
        if (key && strcasecmp(line, key) == 0) {
            char *value = eq + 1;
            trim(value);
            snprintf(ret, size, "%s", value);
            break;
        }
    }
    fclose(f);
    return (unsigned int)strlen(ret);
}

/* Sets key=value in [section], adding the section or the key when missing; a null value removes the key. */
int64_t WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    char path[4096], line[4096], name[1024], current[1024] = "";
    unix_path(file, path, sizeof path);
    FILE *in = fopen(path, "r");
    size_t cap = 4096, len = 0;
    char *out = malloc(cap);
    int written = 0, in_section = 0;
    out[0] = 0;
#define APPEND(...) do { int n = snprintf(NULL, 0, __VA_ARGS__); while (len + n + 1 > cap) out = realloc(out, cap *= 2); sprintf(out + len, __VA_ARGS__); len += n; } while (0)
    while (in && fgets(line, sizeof line, in)) {
        snprintf(name, sizeof name, "%s", line);
        trim(name);
        if (name[0] == '[') {
            if (in_section && !written && key && value) {
                APPEND("%s=%s\n", key, value);
                written = 1;
            }
            char *end = strchr(name, ']');
            if (end)
                *end = 0;
            snprintf(current, sizeof current, "%s", name + 1);
            in_section = strcasecmp(current, section) == 0;
        } else if (in_section && key) {
            char *eq = strchr(name, '=');
            if (eq) {
                *eq = 0;
                trim(name);
                if (strcasecmp(name, key) == 0) {
                    if (value && !written)
                        APPEND("%s=%s\n", key, value);
                    written = 1;
                    continue;
                }
            }
        }
        APPEND("%s", line);
        if (len && out[len - 1] != '\n')
            APPEND("\n");
    }
    if (in)
        fclose(in);
    if (!written && key && value) {
        if (!in_section)
            APPEND("[%s]\n", section);
        APPEND("%s=%s\n", key, value);
    }
    FILE *f = fopen(path, "w");
    if (!f) {
        free(out);
        return 0;
    }
    fputs(out, f);
    fclose(f);
    free(out);
    return 1;
}
