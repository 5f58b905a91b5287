/*
 * Stand-in for the Windows Mpr.dll (network enumeration), for running under Mono on Linux.
 * The folder named by the environment variable ENHANCED_COPY_NETWORK stands for the network:
 * each subfolder is a server (\\name), each of its subfolders a share (\\name\share). With the
 * variable unset the network is empty. A folder that is missing stands for a network or server
 * that cannot be reached: its enumeration opens, and then fails with ERROR_BAD_NETPATH. Strings
 * are UTF-8, as Mono marshals CharSet.Auto.
 */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define NO_ERROR 0
#define ERROR_BAD_NETPATH 53
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_NOT_CONTAINER 1207
#define RESOURCE_GLOBALNET 2
#define RESOURCETYPE_DISK 1
#define RESOURCEDISPLAYTYPE_SERVER 2
#define RESOURCEDISPLAYTYPE_SHARE 3
#define RESOURCEUSAGE_CONNECTABLE 1
#define RESOURCEUSAGE_CONTAINER 2

typedef struct {
    unsigned int dwScope;
    unsigned int dwType;
    unsigned int dwDisplayType;
    unsigned int dwUsage;
    char *lpLocalName;
    char *lpRemoteName;
    char *lpComment;
    char *lpProvider;
} NETRESOURCE;

typedef struct {
    char **names;
    int count;
    int next;
    long error;
    unsigned int displayType;
    unsigned int usage;
} ENUMERATION;

static int compareNames(const void *a, const void *b)
{
    return strcmp(*(char *const *)a, *(char *const *)b);
}

long WNetOpenEnum(unsigned int scope, unsigned int type, unsigned int usage, NETRESOURCE *resource, void **handle)
{
    const char *root = getenv("ENHANCED_COPY_NETWORK");
    const char *server = NULL;
    char folder[4096];
    ENUMERATION *enumeration = calloc(1, sizeof(ENUMERATION));

    enumeration->displayType = RESOURCEDISPLAYTYPE_SERVER;
    enumeration->usage = RESOURCEUSAGE_CONTAINER;
    if (resource != NULL && resource->lpRemoteName != NULL) {
        server = resource->lpRemoteName;
        while (*server == '\\') {
            server++;
        }
        if (strchr(server, '\\') != NULL) {
            /* A share holds no further network resources. */
            free(enumeration);
            return ERROR_NOT_CONTAINER;
        }
        enumeration->displayType = RESOURCEDISPLAYTYPE_SHARE;
        enumeration->usage = RESOURCEUSAGE_CONNECTABLE;
    }
    *handle = enumeration;

    /* A usage of containers or connectables asks for those alone. */
    if ((usage & (RESOURCEUSAGE_CONTAINER | RESOURCEUSAGE_CONNECTABLE)) != 0 && (usage & enumeration->usage) == 0) {
        return NO_ERROR;
    }
    if (root == NULL || *root == '\0') {
        return NO_ERROR;
    }
    snprintf(folder, sizeof(folder), "%s/%s", root, server != NULL ? server : "");

    DIR *directory = opendir(folder);
    if (directory == NULL) {
        enumeration->error = ERROR_BAD_NETPATH;
        return NO_ERROR;
    }
    struct dirent *entry;
    while ((entry = readdir(directory)) != NULL) {
        char path[4400];
        struct stat info;
        snprintf(path, sizeof(path), "%s/%s", folder, entry->d_name);
        if (entry->d_name[0] == '.' || stat(path, &info) != 0 || !S_ISDIR(info.st_mode)) {
            continue;
        }
        char *name = malloc(strlen(entry->d_name) + (server != NULL ? strlen(server) : 0) + 4);
        if (server != NULL) {
            sprintf(name, "\\\\%s\\%s", server, entry->d_name);
        } else {
            sprintf(name, "\\\\%s", entry->d_name);
        }
        enumeration->names = realloc(enumeration->names, (enumeration->count + 1) * sizeof(char *));
        enumeration->names[enumeration->count++] = name;
    }
    closedir(directory);
    qsort(enumeration->names, enumeration->count, sizeof(char *), compareNames);
    return NO_ERROR;
}

/*
 * Fills the buffer with as many entries as *count asks for (-1: as many as fit), the structures
 * first and their strings from the buffer's end. What does not fit waits for the next call.
 */
long WNetEnumResource(void *handle, int *count, void *buffer, int *size)
{
    ENUMERATION *enumeration = handle;
    NETRESOURCE *resources = buffer;
    char *strings = (char *)buffer + *size;
    unsigned int wanted = (unsigned int)*count;
    unsigned int written = 0;

    if (enumeration->error != NO_ERROR) {
        return enumeration->error;
    }
    if (enumeration->next >= enumeration->count) {
        *count = 0;
        return ERROR_NO_MORE_ITEMS;
    }
    while (enumeration->next < enumeration->count && written < wanted) {
        const char *name = enumeration->names[enumeration->next];
        size_t length = strlen(name) + 1;
        if ((char *)(resources + written + 1) + length > strings) {
            break;
        }
        strings -= length;
        memcpy(strings, name, length);
        memset(&resources[written], 0, sizeof(NETRESOURCE));
        resources[written].dwScope = RESOURCE_GLOBALNET;
        resources[written].dwType = RESOURCETYPE_DISK;
        resources[written].dwDisplayType = enumeration->displayType;
        resources[written].dwUsage = enumeration->usage;
        resources[written].lpRemoteName = strings;
        written++;
        enumeration->next++;
    }
    if (written == 0) {
        *size = sizeof(NETRESOURCE) + strlen(enumeration->names[enumeration->next]) + 1;
        *count = 0;
        return ERROR_MORE_DATA;
    }
    *count = written;
    return NO_ERROR;
}

long WNetCloseEnum(void *handle)
{
    ENUMERATION *enumeration = handle;
    for (int i = 0; i < enumeration->count; i++) {
        free(enumeration->names[i]);
    }
    free(enumeration->names);
    free(enumeration);
    return NO_ERROR;
}
