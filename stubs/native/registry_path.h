/*
 * Helpers shared by the native stand-ins in this folder (advapi32.c and msi.c
 * are built separately; each gets its own copy).
 *
 * The registry stand-in keeps its data under one folder: $SQLTOOLBOX_REGISTRY,
 * or $HOME/.sqltoolbox/registry when that is unset. A key is a folder, e.g.
 * <registry>/HKEY_LOCAL_MACHINE/Software/Microsoft; a REG_SZ value is a file in
 * it holding exactly the value's bytes. A value is written to a temporary file
 * in its key's folder and renamed over the value's file, so the value's file
 * holds the old value or the new one, never a part.
 */
#ifndef SQLTOOLBOX_REGISTRY_PATH_H
#define SQLTOOLBOX_REGISTRY_PATH_H

#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/types.h>
#include <unistd.h>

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

/* Numbers this process's temporary files, so that threads writing at once
 * don't share one. */
static unsigned int temp_count;

/* Replaces the file at path with len bytes of data, through a temporary file
 * beside it. Returns 0 or -1. */
static int write_file(const char *path, const void *data, size_t len)
{
    char temp[PATH_SIZE + 32];
    FILE *f;

    snprintf(temp, sizeof temp, "%s.%d.%u.tmp", path, (int)getpid(), __sync_fetch_and_add(&temp_count, 1));
    f = fopen(temp, "wb");
    if (f == NULL)
    {
        return -1;
    }
    fwrite(data, 1, len, f);
    if (fclose(f) != 0 || rename(temp, path) != 0)
    {
        remove(temp);
        return -1;
    }
    return 0;
}

#endif
