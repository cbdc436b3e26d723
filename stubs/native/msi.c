/*
 * Stand-in for msi.dll (Windows Installer) used by SQLtoolbox on Linux. Built as
 * libmsi.so beside SQLtoolbox.exe, where Mono finds it for [DllImport("msi.dll")].
 * Exports MsiSetInternalUI, MsiSetExternalUI and MsiInstallProduct (strings
 * arrive as UTF-8).
 *
 * A package is a text file: ProductName=..., ProductVersion=..., and one
 * File=<name> line per file. MsiInstallProduct reads TARGETDIR from the command
 * line (TARGETDIR="<dir>") and calls the external handler, for the message
 * types its filter takes, as Windows Installer does: a PROGRESS reset, an INFO
 * line, ACTIONSTART CreateFolders with ACTIONDATA "Folder: <dir>", ACTIONSTART
 * InstallFiles with, per file, ACTIONDATA "File: <name>,  Directory: <dir>,
 * Size: <n>" and a PROGRESS advance of n (creating the file in TARGETDIR),
 * ACTIONSTART ProcessComponents and RegisterProduct. Then it writes the key
 * HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Uninstall\<ProductName>
 * with DisplayName, DisplayVersion and InstallLocation into the registry
 * stand-in's folder (see registry_path.h).
 * Returns 0; 1602 when the handler answers IDCANCEL (2); 1620 when the package
 * can't be read; 1603 when a folder or file can't be written.
 */
#define _DEFAULT_SOURCE

#include <stdarg.h>
#include <stdint.h>
#include <time.h>

#include "registry_path.h"

#define ERROR_SUCCESS 0
#define ERROR_INSTALL_USEREXIT 1602
#define ERROR_INSTALL_FAILURE 1603
#define ERROR_INSTALL_PACKAGE_INVALID 1620

#define INSTALLMESSAGE_INFO 0x04000000u
#define INSTALLMESSAGE_ACTIONSTART 0x08000000u
#define INSTALLMESSAGE_ACTIONDATA 0x09000000u
#define INSTALLMESSAGE_PROGRESS 0x0A000000u
#define IDCANCEL 2

#define MAX_FILES 64
#define NAME_SIZE 256

typedef int (*INSTALLUI_HANDLER)(void *pvContext, uint32_t iMessageType, const char *szMessage);

static int ui_level = 1;
static INSTALLUI_HANDLER ui_handler;
static uint32_t ui_filter;
static void *ui_context;

int MsiSetInternalUI(int dwUILevel, void *phWnd)
{
    int previous = ui_level;
    ui_level = dwUILevel;
    return previous;
}

INSTALLUI_HANDLER MsiSetExternalUI(INSTALLUI_HANDLER puiHandler, uint32_t dwMessageFilter, void *pvContext)
{
    INSTALLUI_HANDLER previous = ui_handler;
    ui_handler = puiHandler;
    ui_filter = dwMessageFilter;
    ui_context = pvContext;
    return previous;
}

/* Sends a message to the handler when its filter takes the type; returns 1 on IDCANCEL. */
static int send(uint32_t type, const char *format, ...)
{
    char message[2 * PATH_SIZE];
    va_list args;

    if (ui_handler == NULL || (ui_filter & (1u << (type >> 24))) == 0)
    {
        return 0;
    }
    va_start(args, format);
    vsnprintf(message, sizeof message, format, args);
    va_end(args);
    return ui_handler(ui_context, type, message) == IDCANCEL;
}

/* Sends ACTIONSTART "Action HH:MM:SS: <action>. <description>". */
static int action_start(const char *action, const char *description)
{
    char clock[16];
    time_t now = time(NULL);
    strftime(clock, sizeof clock, "%H:%M:%S", localtime(&now));
    return send(INSTALLMESSAGE_ACTIONSTART, "Action %s: %s. %s", clock, action, description);
}

/* Writes value name of the Uninstall key folder. */
static int write_value(const char *key, const char *name, const char *value)
{
    char file[PATH_SIZE];
    snprintf(file, sizeof file, "%s/%s", key, name);
    return write_file(file, value, strlen(value));
}

uint32_t MsiInstallProduct(const char *szPackagePath, const char *szCommandLine)
{
    char line[PATH_SIZE];
    char name[NAME_SIZE] = "";
    char version[NAME_SIZE] = "";
    char files[MAX_FILES][NAME_SIZE];
    char contents[MAX_FILES][2 * NAME_SIZE];
    char dir[PATH_SIZE] = "";
    char path[PATH_SIZE];
    const char *target = strstr(szCommandLine, "TARGETDIR=");
    size_t count = 0;
    size_t total = 0;
    size_t i;
    FILE *f = fopen(szPackagePath, "r");

    if (f == NULL)
    {
        return ERROR_INSTALL_PACKAGE_INVALID;
    }
    while (fgets(line, sizeof line, f) != NULL)
    {
        line[strcspn(line, "\r\n")] = '\0';
        if (strncmp(line, "ProductName=", 12) == 0)
        {
            snprintf(name, sizeof name, "%s", line + 12);
        }
        else if (strncmp(line, "ProductVersion=", 15) == 0)
        {
            snprintf(version, sizeof version, "%s", line + 15);
        }
        else if (strncmp(line, "File=", 5) == 0 && count < MAX_FILES)
        {
            snprintf(files[count++], NAME_SIZE, "%s", line + 5);
        }
    }
    fclose(f);
    if (name[0] == '\0')
    {
        return ERROR_INSTALL_PACKAGE_INVALID;
    }
    if (target != NULL)
    {
        target += (target[10] == '"') ? 11 : 10;
        snprintf(dir, sizeof dir, "%s", target);
        dir[strcspn(dir, "\"")] = '\0';
    }
    for (i = 0; i < count; i++)
    {
        snprintf(contents[i], sizeof contents[i], "%s %s: %s\n", name, version, files[i]);
        total += strlen(contents[i]);
    }

    if (send(INSTALLMESSAGE_PROGRESS, "1: 0 2: %zu 3: 0 4: 0 ", total)
        || send(INSTALLMESSAGE_INFO, "Installing %s %s into %s", name, version, dir)
        || action_start("CreateFolders", "Creating folders")
        || send(INSTALLMESSAGE_ACTIONDATA, "Folder: %s", dir))
    {
        return ERROR_INSTALL_USEREXIT;
    }
    if (make_folders(dir) != 0)
    {
        return ERROR_INSTALL_FAILURE;
    }
    if (action_start("InstallFiles", "Copying new files"))
    {
        return ERROR_INSTALL_USEREXIT;
    }
    for (i = 0; i < count; i++)
    {
        size_t size = strlen(contents[i]);
        if (send(INSTALLMESSAGE_ACTIONDATA, "File: %s,  Directory: %s,  Size: %zu", files[i], dir, size))
        {
            return ERROR_INSTALL_USEREXIT;
        }
        snprintf(path, sizeof path, "%s/%s", dir, files[i]);
        if (write_file(path, contents[i], size) != 0)
        {
            return ERROR_INSTALL_FAILURE;
        }
        if (send(INSTALLMESSAGE_PROGRESS, "1: 2 2: %zu ", size))
        {
            return ERROR_INSTALL_USEREXIT;
        }
    }
    if (action_start("ProcessComponents", "Updating component registration")
        || action_start("RegisterProduct", "Registering product"))
    {
        return ERROR_INSTALL_USEREXIT;
    }

    registry_folder(line);
    snprintf(path, sizeof path, "%s/HKEY_LOCAL_MACHINE/Software/Microsoft/Windows/CurrentVersion/Uninstall/%s", line, name);
    if (make_folders(path) != 0 || write_value(path, "DisplayName", name) != 0
        || write_value(path, "DisplayVersion", version) != 0 || write_value(path, "InstallLocation", dir) != 0)
    {
        return ERROR_INSTALL_FAILURE;
    }
    return ERROR_SUCCESS;
}
