/*
 * Stand-in for the vendor's native brand library (brandyexu-17.0.dll, brandyexbu-17.0.dll) that
 * 004's BrandyMgr and BrandyMgr_blu call: only the exports they import. It answers from the brand
 * root shared by every part's stand-in: the folder in the environment variable BRAND_ROOT, else
 * "brand" beside the folder of this library. brand.ini there gives id, lang, component, platform,
 * installtype and description; install/Lang/instruments.ini gives the products' names as
 * instrument_xxx=Name lines, in a [<lang>] section or before any section. Strings are UTF-16
 * (CharSet.Unicode). The activation (the edition licence) is always BRAND_ACTIVETYPE_UNKNOWN
 * unless a test calls StandIn_SetActiveProductType in its own process.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <libgen.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

typedef uint16_t wchar16;

static unsigned char active_product_type = 0xFF;

static void brand_root(char *out, size_t size)
{
    const char *env = getenv("BRAND_ROOT");
    if (env && *env) {
        snprintf(out, size, "%s", env);
        return;
    }
    Dl_info info;
    char self[PATH_MAX];
    dladdr((void *)brand_root, &info);
    snprintf(self, sizeof self, "%s", info.dli_fname);
    char *dir = dirname(self);
    char parent[PATH_MAX];
    snprintf(parent, sizeof parent, "%s", dir);
    snprintf(out, size, "%s/brand", dirname(parent));
}

static void mkdirs(const char *path)
{
    char tmp[PATH_MAX];
    snprintf(tmp, sizeof tmp, "%s", path);
    for (char *p = tmp + 1; *p; p++)
        if (*p == '/') {
            *p = 0;
            mkdir(tmp, 0755);
            *p = '/';
        }
    mkdir(tmp, 0755);
}

/* The value of key in an ini file: in [section] when one is given and found, else before any section. */
static int ini_value(const char *file, const char *section, const char *key, char *out, size_t size)
{
    FILE *f = fopen(file, "r");
    if (!f)
        return 0;
    char line[1024], current[256] = "";
    int found = 0, found_in_section = 0;
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == '[') {
            char *end = strchr(line, ']');
            if (end)
                *end = 0;
            snprintf(current, sizeof current, "%s", line + 1);
            continue;
        }
        char *eq = strchr(line, '=');
        if (!eq)
            continue;
        *eq = 0;
        if (strcasecmp(line, key) != 0)
            continue;
        int in_section = section && strcasecmp(current, section) == 0;
        if (in_section || (!found_in_section && current[0] == 0)) {
            snprintf(out, size, "%s", eq + 1);
            found = 1;
            found_in_section |= in_section;
        }
    }
    fclose(f);
    return found;
}

static int brand_value(const char *key, char *out, size_t size)
{
    char root[PATH_MAX], file[PATH_MAX];
    brand_root(root, sizeof root);
    snprintf(file, sizeof file, "%s/brand.ini", root);
    return ini_value(file, "brand", key, out, size);
}

static int to_utf16(const char *s, wchar16 *dest, int len)
{
    int n = 0;
    const unsigned char *p = (const unsigned char *)s;
    while (*p && n < len - 1) {
        uint32_t c = *p++;
        if (c >= 0xC0 && c < 0xE0 && *p) c = ((c & 0x1F) << 6) | (*p++ & 0x3F);
        else if (c >= 0xE0 && c < 0xF0 && p[0] && p[1]) { c = ((c & 0x0F) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F); p += 2; }
        dest[n++] = (wchar16)c;
    }
    dest[n] = 0;
    return 1;
}

static void from_utf16(const wchar16 *s, char *out, size_t size)
{
    size_t n = 0;
    while (s && *s && n < size - 3) {
        wchar16 c = *s++;
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = 0xC0 | (c >> 6); out[n++] = 0x80 | (c & 0x3F); }
        else { out[n++] = 0xE0 | (c >> 12); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
    }
    out[n] = 0;
}

static int string_value(const char *key, const char *fallback, wchar16 *dest, int len)
{
    char value[1024];
    if (!brand_value(key, value, sizeof value))
        snprintf(value, sizeof value, "%s", fallback);
    return to_utf16(value, dest, len);
}

unsigned char GetID(unsigned char *id)
{
    char value[64];
    *id = brand_value("id", value, sizeof value) ? (unsigned char)atoi(value) : 0;
    return 1;
}

unsigned char GetDescription(wchar16 *str, int len) { return string_value("description", "Brand", str, len); }
unsigned char GetLang(wchar16 *str, int len) { return string_value("lang", "en-GB", str, len); }
unsigned char GetRegistryKey(wchar16 *str, int len) { return string_value("registrykey", "SOFTWARE\\Brand", str, len); }

unsigned char GetLogo(wchar16 *str, int len)
{
    char root[PATH_MAX], path[PATH_MAX];
    brand_root(root, sizeof root);
    snprintf(path, sizeof path, "%s/install/SkinImages/logo.png", root);
    return to_utf16(path, str, len);
}

unsigned char GetLogoEx(wchar16 *str, int len) { return GetLogo(str, len); }

unsigned char GetClockColor(uint32_t *text, uint32_t *background)
{
    *text = 0x000000;
    *background = 0xFFFFFF;
    return 1;
}

int FreeResources(void) { return 1; }

unsigned char GetInstrumentLangName(const wchar16 *instrument, const wchar16 *lang, wchar16 *dest, int len)
{
    char id[256], language[64], root[PATH_MAX], file[PATH_MAX], name[1024];
    from_utf16(instrument, id, sizeof id);
    from_utf16(lang, language, sizeof language);
    brand_root(root, sizeof root);
    snprintf(file, sizeof file, "%s/install/Lang/instruments.ini", root);
    if (!ini_value(file, language, id, name, sizeof name))
        return 0;
    return to_utf16(name, dest, len);
}

static const char *component_name(void)
{
    static char value[64];
    if (!brand_value("component", value, sizeof value))
        snprintf(value, sizeof value, "CAR");
    return value;
}

unsigned char GetComponent(unsigned char *component)
{
    static const char *names[] = { "UNKNOWN", "COMMON", "CAR", "TRUCK", "BIKE", "AGRI", "MARINE" };
    *component = 0;
    for (unsigned char i = 0; i < 7; i++)
        if (strcasecmp(component_name(), names[i]) == 0)
            *component = i;
    return 1;
}

unsigned char GetPlatform(unsigned char *platform)
{
    static const char *names[] = { "AXONE3", "PEGASO_MOBILE", "PC", "PEGASO_EXPANDER", "MULTI_PEGASO", "AXONE4", "MULTIPEGASO2" };
    char value[64];
    *platform = 2;
    if (brand_value("platform", value, sizeof value))
        for (unsigned char i = 0; i < 7; i++)
            if (strcasecmp(value, names[i]) == 0)
                *platform = i;
    return 1;
}

unsigned char GetInstallProductType(unsigned char *type)
{
    char value[64];
    *type = 0xFF;
    if (brand_value("installtype", value, sizeof value))
        *type = strcasecmp(value, "SERVICE") == 0 ? 0x03 : strcasecmp(value, "UNIQUE") == 0 ? 0x04 : 0xFF;
    return 1;
}

unsigned char GetActiveProductType(unsigned char *type)
{
    *type = active_product_type;
    return 1;
}

/* For tests only: the activation that GetActiveProductType reports in this process. */
void StandIn_SetActiveProductType(unsigned char type) { active_product_type = type; }

unsigned char IsMpGasCompliant(unsigned char *type) { *type = 0x00; return 1; }
unsigned char IsMp2GasCompliant(unsigned char *type) { *type = 0x00; return 1; }

/* Folders as AbstractBrandyMgr.CSIDL_BRAND describes them; folders are created when asked for. */
unsigned char GetBrandPath(int csidl, wchar16 *dest, int len)
{
    static const char *install[] = { "", "install", "install/Bin", "install/Conf", "install/Data", "install/Lang", "install/SkinIni", "install/SkinImages" };
    static const char *common[] = { "commondata", "commondata/Bin", "commondata/Conf", "commondata/Data", "commondata/Data/Log", "commondata/Data/Temp", "commondata/Lang" };
    char root[PATH_MAX], path[PATH_MAX], folder[PATH_MAX];
    const char *file = NULL, *component = component_name();
    brand_root(root, sizeof root);
    if (csidl >= 0 && csidl <= 7)
        snprintf(folder, sizeof folder, "%s/%s", root, install[csidl]);
    else if (csidl >= 257 && csidl <= 263)
        snprintf(folder, sizeof folder, "%s/%s", root, common[csidl - 257]);
    else if (csidl == 264 || csidl == 265) {
        snprintf(folder, sizeof folder, "%s/commondata/%s/Conf", root, component);
        file = csidl == 264 ? "commonconfig.xml" : "confwizard.xml";
    } else if (csidl == 266) {
        snprintf(folder, sizeof folder, "%s/commondata/%s/Data", root, component);
        file = "mpdata.xml";
    } else if (csidl == 267) {
        snprintf(folder, sizeof folder, "%s/commondata/Data", root);
        file = "mpreg.xml";
    } else {
        static const struct { int id; const char *name; } types[] = {
            { 280, "COMMON" }, { 296, "CAR" }, { 312, "TRUCK" }, { 328, "BIKE" }, { 344, "AGRI" }, { 360, "MARINE" } };
        int found = 0;
        for (int i = 0; i < 6; i++)
            if (types[i].id == csidl) {
                snprintf(folder, sizeof folder, "%s/commondata/%s/Conf", root, types[i].name);
                file = "commonconfig.xml";
                found = 1;
            }
        if (!found)
            return 0;
    }
    mkdirs(folder);
    if (file)
        snprintf(path, sizeof path, "%s/%s", folder, file);
    else
        snprintf(path, sizeof path, "%s", folder);
    return to_utf16(path, dest, len);
}
