/*
 * Helpers shared by the native stand-ins in this folder (advapi32.c and msi.c
 * are built separately; each gets its own copy).
 *
 * The registry stand-in keeps its data under one folder: $SQLTOOLBOX_REGISTRY,
 * or $HOME/.sqltoolbox/registry when that is unset. A key is a folder, e.g.
 * <registry>/HKEY_LOCAL_MACHINE/Software/Microsoft; a REG_SZ value is a file in
 * it holding exactly the value's bytes.
 */
#ifndef SQLTOOLBOX_REGISTRY_PATH_H
#define SQLTOOLBOX_REGISTRY_PATH_H

#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/types.h>

#define PATH_SIZE 4096

/* Writes the registry folder into buf; read on every call, so a change of
 * SQLTOOLBOX_REGISTRY counts from the next key opened. */
static void registry_folder(char *buf)
{
    const char *dir = getenv("SQLTOOLBOX_REGISTRY");
    if (dir != NULL && dir[0] != '\0')
    {
        snprintf(buf, PATH_SIZE, "%s", dir);
    }
    else
    {
        snprintf(buf, PATH_SIZE, "%s/.sqltoolbox/registry", getenv("HOME"));
    }
}

/* mkdir -p. Returns 0, or -1 when a folder can't be made. */
static int make_folders(const char *path)
{
    char tmp[PATH_SIZE];
    size_t i;

    snprintf(tmp, sizeof tmp, "%s", path);
    for (i = 1; i <= strlen(path); i++)
    {
        if (tmp[i] == '/' || tmp[i] == '\0')
        {
            tmp[i] = '\0';
            if (mkdir(tmp, 0777) != 0 && errno != EEXIST)
            {
                return -1;
            }
            tmp[i] = path[i];
        }
    }
    return 0;
}

/* Replaces the file at path with len bytes of data. Returns 0 or -1. */
static int write_file(const char *path, const void *data, size_t len)
{
    FILE *f = fopen(path, "wb");
    if (f == NULL)
    {
        return -1;
    }
    fwrite(data, 1, len, f);
    return fclose(f) == 0 ? 0 : -1;
}

#endif
