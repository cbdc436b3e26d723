/*
 * Stand-in for advapi32.dll (the Windows registry) used by SQLtoolbox on Linux.
 * Built as libadvapi32.so beside SQLtoolbox.exe, where Mono finds it for
 * [DllImport("advapi32.dll")]. It exports the functions that
 * src/Helper/RegistryHelper.cs imports, with its signatures (strings arrive as
 * UTF-8).
 *
 * Storage (see registry_path.h): the folder $SQLTOOLBOX_REGISTRY, default
 * $HOME/.sqltoolbox/registry. A key is a folder: the root handles
 * 0x80000000..0x80000003 are the folders HKEY_CLASSES_ROOT, HKEY_CURRENT_USER,
 * HKEY_LOCAL_MACHINE and HKEY_USERS, and the backslashes of a subkey path
 * become folder separators. A REG_SZ value is a file of that name holding the
 * value's bytes. The WOW64 view flags and access masks are ignored.
 * Results as Windows gives them: 0, 2 for a missing key or value, 234 for a
 * short buffer, 259 past the last subkey.
 */
#define _DEFAULT_SOURCE

#include <dirent.h>
#include <pthread.h>
#include <stdint.h>
#include <unistd.h>

#include "registry_path.h"

#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_ENOUGH_MEMORY 8
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259

#define REG_SZ 1
#define REG_CREATED_NEW_KEY 1
#define REG_OPENED_EXISTING_KEY 2

#define ROOT_FIRST 0x80000000u
static const char *const root_names[] = {
    "HKEY_CLASSES_ROOT", "HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE", "HKEY_USERS"
};

/* Open keys: handle HANDLE_BASE + i holds the folder of slot i (NULL when free). */
#define HANDLE_BASE 0x1000u
#define HANDLE_COUNT 4096
static char *handles[HANDLE_COUNT];
static pthread_mutex_t handle_lock = PTHREAD_MUTEX_INITIALIZER;

/* Writes the folder of subkey sub (may be NULL) of an open key into buf. */
static int32_t key_path(uint32_t hKey, const char *sub, char *buf)
{
    char *p;

    if (hKey >= ROOT_FIRST && hKey < ROOT_FIRST + 4)
    {
        char registry[PATH_SIZE];
        registry_folder(registry);
        snprintf(buf, PATH_SIZE, "%s/%s", registry, root_names[hKey - ROOT_FIRST]);
    }
    else
    {
        pthread_mutex_lock(&handle_lock);
        p = (hKey >= HANDLE_BASE && hKey < HANDLE_BASE + HANDLE_COUNT) ? handles[hKey - HANDLE_BASE] : NULL;
        if (p != NULL)
        {
            snprintf(buf, PATH_SIZE, "%s", p);
        }
        pthread_mutex_unlock(&handle_lock);
        if (p == NULL)
        {
            return ERROR_INVALID_HANDLE;
        }
    }
    if (sub != NULL && sub[0] != '\0')
    {
        size_t len = strlen(buf);
        snprintf(buf + len, PATH_SIZE - len, "/%s", sub);
        for (p = buf + len; *p != '\0'; p++)
        {
            if (*p == '\\')
            {
                *p = '/';
            }
        }
    }
    return ERROR_SUCCESS;
}

static int is_folder(const char *path)
{
    struct stat st;
    return stat(path, &st) == 0 && S_ISDIR(st.st_mode);
}

static int32_t new_handle(const char *folder, uint32_t *phkResult)
{
    int32_t result = ERROR_NOT_ENOUGH_MEMORY;
    uint32_t i;

    pthread_mutex_lock(&handle_lock);
    for (i = 0; i < HANDLE_COUNT; i++)
    {
        if (handles[i] == NULL)
        {
            handles[i] = strdup(folder);
            *phkResult = HANDLE_BASE + i;
            result = ERROR_SUCCESS;
            break;
        }
    }
    pthread_mutex_unlock(&handle_lock);
    return result;
}

static int only_folders(const struct dirent *entry)
{
    return entry->d_type == DT_DIR && entry->d_name[0] != '.';
}

static int only_files(const struct dirent *entry)
{
    return entry->d_type == DT_REG;
}

/* Lists the subkeys or the values of an open key, sorted. Returns the count
 * (the caller frees the list), or -1 when the key is missing. */
static int list_key(uint32_t hKey, int (*filter)(const struct dirent *), struct dirent ***list)
{
    char folder[PATH_SIZE];
    if (key_path(hKey, NULL, folder) != ERROR_SUCCESS)
    {
        return -1;
    }
    return scandir(folder, list, filter, alphasort);
}

static void free_list(struct dirent **list, int count)
{
    int i;
    for (i = 0; i < count; i++)
    {
        free(list[i]);
    }
    free(list);
}

int32_t RegCreateKeyEx(uint32_t hKey, const char *lpSubKey, uint32_t Reserved, const char *lpClass,
                       uint32_t dwOptions, uint32_t samDesired, uint32_t lpSecurityAttributes,
                       uint32_t *phkResult, uint32_t *lpdwDisposition)
{
    char folder[PATH_SIZE];
    int32_t result = key_path(hKey, lpSubKey, folder);
    int existed = is_folder(folder);

    if (result != ERROR_SUCCESS)
    {
        return result;
    }
    if (!existed && make_folders(folder) != 0)
    {
        return ERROR_FILE_NOT_FOUND;
    }
    *lpdwDisposition = existed ? REG_OPENED_EXISTING_KEY : REG_CREATED_NEW_KEY;
    return new_handle(folder, phkResult);
}

int32_t RegOpenKeyEx(uint32_t hKey, const char *lpSubKey, uint32_t ulOptions, uint32_t samDesired,
                     uint32_t *phkResult)
{
    char folder[PATH_SIZE];
    int32_t result = key_path(hKey, lpSubKey, folder);

    if (result != ERROR_SUCCESS)
    {
        return result;
    }
    return is_folder(folder) ? new_handle(folder, phkResult) : ERROR_FILE_NOT_FOUND;
}

int32_t RegCloseKey(uint32_t hKey)
{
    if (hKey < HANDLE_BASE || hKey >= HANDLE_BASE + HANDLE_COUNT)
    {
        return ERROR_SUCCESS;
    }
    pthread_mutex_lock(&handle_lock);
    free(handles[hKey - HANDLE_BASE]);
    handles[hKey - HANDLE_BASE] = NULL;
    pthread_mutex_unlock(&handle_lock);
    return ERROR_SUCCESS;
}

/* Deletes a key that has no subkeys, with its values. */
int32_t RegDeleteKeyEx(uint32_t hKey, const char *lpSubKey, uint32_t samDesired, uint32_t Reserved)
{
    char folder[PATH_SIZE];
    char file[PATH_SIZE];
    struct dirent **values;
    int count;
    int i;

    if (key_path(hKey, lpSubKey, folder) != ERROR_SUCCESS || (count = scandir(folder, &values, only_files, NULL)) < 0)
    {
        return ERROR_FILE_NOT_FOUND;
    }
    for (i = 0; i < count; i++)
    {
        snprintf(file, sizeof file, "%s/%s", folder, values[i]->d_name);
        unlink(file);
    }
    free_list(values, count);
    return rmdir(folder) == 0 ? ERROR_SUCCESS : ERROR_FILE_NOT_FOUND;
}

int32_t RegDeleteValue(uint32_t hKey, const char *lpValueName)
{
    char file[PATH_SIZE];
    if (key_path(hKey, lpValueName, file) != ERROR_SUCCESS || unlink(file) != 0)
    {
        return ERROR_FILE_NOT_FOUND;
    }
    return ERROR_SUCCESS;
}

/* With lpData NULL it gives the size; with a buffer shorter than the value, the
 * size and 234. */
int32_t RegQueryValueEx(uint32_t hKey, const char *lpValueName, uint32_t lpReserved, uint32_t *lpType,
                        unsigned char *lpData, uint32_t *lpcbData)
{
    char file[PATH_SIZE];
    struct stat st;
    FILE *f;
    uint32_t size;

    if (key_path(hKey, lpValueName, file) != ERROR_SUCCESS || stat(file, &st) != 0 || !S_ISREG(st.st_mode))
    {
        return ERROR_FILE_NOT_FOUND;
    }
    size = (uint32_t)st.st_size;
    *lpType = REG_SZ;
    if (lpData != NULL && *lpcbData < size)
    {
        *lpcbData = size;
        return ERROR_MORE_DATA;
    }
    if (lpData != NULL)
    {
        f = fopen(file, "rb");
        if (f == NULL)
        {
            return ERROR_FILE_NOT_FOUND;
        }
        size = (uint32_t)fread(lpData, 1, size, f);
        fclose(f);
    }
    *lpcbData = size;
    return ERROR_SUCCESS;
}

int32_t RegSetValueEx(uint32_t hKey, const char *lpValueName, int32_t Reserved, int32_t dwType,
                      const unsigned char *lpData, int32_t cbData)
{
    char file[PATH_SIZE];
    int32_t result = key_path(hKey, lpValueName, file);

    if (result != ERROR_SUCCESS)
    {
        return result;
    }
    return write_file(file, lpData, (size_t)cbData) == 0 ? ERROR_SUCCESS : ERROR_FILE_NOT_FOUND;
}

/* Gives the name of subkey dwIndex, in sorted order; *lpcchName holds the
 * buffer's size on entry and the name's length on return. */
int32_t RegEnumKeyEx(uint32_t hKey, uint32_t dwIndex, char *lpName, uint32_t *lpcchName, void *lpReserved,
                     void *lpClass, void *lpcchClass, int64_t *lpftLastWriteTime)
{
    struct dirent **keys;
    int count = list_key(hKey, only_folders, &keys);
    int32_t result = ERROR_SUCCESS;
    size_t len;

    if (count < 0)
    {
        return ERROR_FILE_NOT_FOUND;
    }
    if (dwIndex >= (uint32_t)count)
    {
        result = ERROR_NO_MORE_ITEMS;
    }
    else if ((len = strlen(keys[dwIndex]->d_name)) + 1 > *lpcchName)
    {
        *lpcchName = (uint32_t)(len + 1);
        result = ERROR_MORE_DATA;
    }
    else
    {
        memcpy(lpName, keys[dwIndex]->d_name, len + 1);
        *lpcchName = (uint32_t)len;
    }
    free_list(keys, count);
    return result;
}

/* Gives the number of subkeys, the longest subkey name and the number of values. */
int32_t RegQueryInfoKey(uint32_t hKey, unsigned char *lpClass, uint32_t *lpcbClass, uint32_t *lpReserved,
                        uint32_t *lpcSubKeys, uint32_t *lpcbMaxSubKeyLen, uint32_t *lpcbMaxClassLen,
                        uint32_t *lpcValues, uint32_t *lpcbMaxValueNameLen, uint32_t *lpcbMaxValueLen,
                        uint32_t *lpcbSecurityDescriptor, int64_t *lpftLastWriteTime)
{
    struct dirent **list;
    int count = list_key(hKey, only_folders, &list);
    int i;

    if (count < 0)
    {
        return ERROR_FILE_NOT_FOUND;
    }
    *lpcSubKeys = (uint32_t)count;
    *lpcbMaxSubKeyLen = 0;
    for (i = 0; i < count; i++)
    {
        if (strlen(list[i]->d_name) > *lpcbMaxSubKeyLen)
        {
            *lpcbMaxSubKeyLen = (uint32_t)strlen(list[i]->d_name);
        }
    }
    free_list(list, count);
    count = list_key(hKey, only_files, &list);
    *lpcValues = (uint32_t)(count < 0 ? 0 : count);
    free_list(list, count < 0 ? 0 : count);
    return ERROR_SUCCESS;
}
