/*
 * Stand-in for the Windows user32 and kernel32 calls that Mono lacks (see shared mono notes):
 * only the ones 002 and 004 import. Window messages have no other Windows program to reach here:
 * RegisterWindowMessage hands out one id per name (the same name, the same id), and posting or
 * sending reaches nobody. The INI functions really read and write INI files ('\' in a path is
 * taken as '/'). ExitWindowsEx never shuts this machine down: it appends the request to the file
 * named by EXITWINDOWS_RECORD (or exitwindows.log in the temp folder), and so does a broadcast of
 * a registered message (its name). The advapi32 calls grant the shutdown privilege.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAX_MESSAGES 64
static char *message_names[MAX_MESSAGES];
static int message_count;

uintptr_t RegisterWindowMessage(const char *name)
{
    for (int i = 0; i < message_count; i++)
        if (strcmp(message_names[i], name) == 0)
            return 0xC000 + i;
    if (message_count == MAX_MESSAGES)
        return 0;
    message_names[message_count] = strdup(name);
    return 0xC000 + message_count++;
}

static void record(const char *text, unsigned int a, unsigned int b);

/* A broadcast (HWND_BROADCAST) of a registered message is recorded with ExitWindowsEx's requests. */
intptr_t PostMessage(intptr_t hwnd, unsigned int msg, intptr_t wparam, intptr_t lparam)
{
    if (hwnd == 0xffff && msg >= 0xC000 && msg < 0xC000 + (unsigned int)message_count)
        record(message_names[msg - 0xC000], (unsigned int)wparam, (unsigned int)lparam);
    return 1;
}
intptr_t SendMessage(intptr_t hwnd, unsigned int msg, intptr_t wparam, intptr_t lparam) { return 0; }
int SetWindowPos(intptr_t hwnd, intptr_t after, int x, int y, int cx, int cy, unsigned int flags) { return 1; }
intptr_t SetForegroundWindow(intptr_t hwnd) { return 1; }
int ReleaseCapture(void) { return 1; }
int DestroyWindow(intptr_t hwnd) { return 1; }
int ChangeWindowMessageFilter(unsigned int msg, unsigned int flag) { return 1; }
intptr_t FindWindow(const char *class_name, const char *window_name) { return 0; }

static void record(const char *text, unsigned int a, unsigned int b)
{
    const char *file = getenv("EXITWINDOWS_RECORD");
    char path[4096];
    if (!file || !*file) {
        const char *tmp = getenv("TMPDIR");
        snprintf(path, sizeof path, "%s/exitwindows.log", tmp && *tmp ? tmp : "/tmp");
        file = path;
    }
    FILE *f = fopen(file, "a");
    if (!f)
        return;
    fprintf(f, "%s 0x%x 0x%x\n", text, a, b);
    fclose(f);
}

int ExitWindowsEx(unsigned int flags, unsigned int reason)
{
    record("ExitWindowsEx", flags, reason);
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

/* advapi32 / kernel32: the shutdown privilege is always granted; the registry value is not kept. */
intptr_t GetCurrentProcess(void) { return -1; }
int OpenProcessToken(intptr_t process, int access, intptr_t *token) { *token = 1; return 1; }
int LookupPrivilegeValue(const char *host, const char *name, int64_t *luid) { *luid = 19; return 1; }
int AdjustTokenPrivileges(intptr_t token, int disable_all, void *state, int length, void *previous, void *return_length) { return 1; }
int CloseHandle(intptr_t handle) { return 1; }
int RegSetValue(int key, const char *sub_key, int type, const char *data, int length) { return 0; }
intptr_t FindWindowEx(intptr_t parent, intptr_t child_after, const char *class_name, intptr_t window_name) { return 0; }
