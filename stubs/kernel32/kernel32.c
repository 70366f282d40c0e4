/*
 * Stand-in for the Windows kernel32.dll entry points that the program's long path layer
 * (Microsoft.Experimental.IO.Interop.NativeMethods) calls, for running under Mono on Linux.
 * Built by the program's build into libkernel32.so and loaded through the dllmap in App.config.
 *
 * Paths arrive as UTF-16 in the Windows form the program uses: an optional \\?\ prefix and
 * backslashes between folders. They are turned into POSIX paths, the work is done with POSIX
 * calls, and names and paths go back in backslash form. On failure errno carries the Win32 error
 * code, which Marshal.GetLastWin32Error() hands to the caller. FILE_ATTRIBUTE_READONLY is the
 * owner's write bit, and a read-only file refuses to be overwritten or deleted, as on Windows.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <fnmatch.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

typedef int BOOL;
typedef uint16_t WCHAR;
typedef uint32_t DWORD;

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_PATH_NOT_FOUND 3
#define ERROR_ACCESS_DENIED 5
#define ERROR_NOT_SAME_DEVICE 17
#define ERROR_NO_MORE_FILES 18
#define ERROR_GEN_FAILURE 31
#define ERROR_FILE_EXISTS 80
#define ERROR_DIR_NOT_EMPTY 145
#define ERROR_ALREADY_EXISTS 183
#define ERROR_FILENAME_EXCED_RANGE 206

#define FILE_ATTRIBUTE_READONLY 0x1
#define FILE_ATTRIBUTE_DIRECTORY 0x10
#define FILE_ATTRIBUTE_NORMAL 0x80
#define INVALID_FILE_ATTRIBUTES 0xFFFFFFFFu

typedef struct
{
    DWORD dwFileAttributes;
    DWORD ftCreationTime[2];
    DWORD ftLastAccessTime[2];
    DWORD ftLastWriteTime[2];
    DWORD nFileSizeHigh;
    DWORD nFileSizeLow;
    DWORD dwReserved0;
    DWORD dwReserved1;
    WCHAR cFileName[260];
    WCHAR cAlternateFileName[14];
} WIN32_FIND_DATAW;

/* A search: the matching names of one folder, read at once and sorted without regard to case as
   an NTFS listing is. */
typedef struct
{
    char folder[PATH_MAX];
    struct dirent **names;
    int count;
    int next;
} FIND_HANDLE;

/* UTF-16 to UTF-8; returns 0 when the result does not fit. */
static int to_utf8(const WCHAR *in, char *out, size_t size)
{
    size_t n = 0;
    for (; *in; in++)
    {
        uint32_t c = *in;
        if (c >= 0xD800 && c < 0xDC00 && in[1] >= 0xDC00 && in[1] < 0xE000)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (in[1] - 0xDC00);
            in++;
        }
        char buf[4];
        size_t len;
        if (c < 0x80) { buf[0] = (char)c; len = 1; }
        else if (c < 0x800) { buf[0] = (char)(0xC0 | (c >> 6)); buf[1] = (char)(0x80 | (c & 0x3F)); len = 2; }
        else if (c < 0x10000) { buf[0] = (char)(0xE0 | (c >> 12)); buf[1] = (char)(0x80 | ((c >> 6) & 0x3F)); buf[2] = (char)(0x80 | (c & 0x3F)); len = 3; }
        else { buf[0] = (char)(0xF0 | (c >> 18)); buf[1] = (char)(0x80 | ((c >> 12) & 0x3F)); buf[2] = (char)(0x80 | ((c >> 6) & 0x3F)); buf[3] = (char)(0x80 | (c & 0x3F)); len = 4; }
        if (n + len >= size)
            return 0;
        memcpy(out + n, buf, len);
        n += len;
    }
    out[n] = 0;
    return 1;
}

/* UTF-8 to UTF-16, cut to size - 1 units; returns the number of units written. */
static size_t to_utf16(const char *in, WCHAR *out, size_t size)
{
    const unsigned char *s = (const unsigned char *)in;
    size_t n = 0;
    while (*s && n + 1 < size)
    {
        uint32_t c;
        if (*s < 0x80) { c = *s++; }
        else if ((*s & 0xE0) == 0xC0 && s[1]) { c = ((s[0] & 0x1F) << 6) | (s[1] & 0x3F); s += 2; }
        else if ((*s & 0xF0) == 0xE0 && s[1] && s[2]) { c = ((s[0] & 0x0F) << 12) | ((s[1] & 0x3F) << 6) | (s[2] & 0x3F); s += 3; }
        else if ((*s & 0xF8) == 0xF0 && s[1] && s[2] && s[3]) { c = ((s[0] & 0x07) << 18) | ((s[1] & 0x3F) << 12) | ((s[2] & 0x3F) << 6) | (s[3] & 0x3F); s += 4; }
        else { c = '?'; s++; }
        if (c >= 0x10000)
        {
            if (n + 2 >= size)
                break;
            c -= 0x10000;
            out[n++] = (WCHAR)(0xD800 + (c >> 10));
            out[n++] = (WCHAR)(0xDC00 + (c & 0x3FF));
        }
        else
        {
            out[n++] = (WCHAR)c;
        }
    }
    out[n] = 0;
    return n;
}

/* Windows path (UTF-16) to POSIX path: drops \\?\ and turns backslashes into slashes. */
static int to_posix(const WCHAR *path, char *out, size_t size)
{
    if (path == NULL || !to_utf8(path, out, size))
        return 0;
    if (strncmp(out, "\\\\?\\", 4) == 0)
        memmove(out, out + 4, strlen(out + 4) + 1);
    for (char *p = out; *p; p++)
        if (*p == '\\')
            *p = '/';
    return 1;
}

/* Win32 code for the errno of a failed call on path: a missing last part is "file not found",
   a missing folder on the way "path not found". */
static int win32_error(int err, const char *path)
{
    switch (err)
    {
    case ENOENT:
    {
        char parent[PATH_MAX];
        struct stat st;
        snprintf(parent, sizeof parent, "%s", path);
        char *slash = strrchr(parent, '/');
        if (slash == NULL)
            return ERROR_FILE_NOT_FOUND;
        *(slash == parent ? slash + 1 : slash) = 0;
        return (stat(parent, &st) == 0 && S_ISDIR(st.st_mode)) ? ERROR_FILE_NOT_FOUND : ERROR_PATH_NOT_FOUND;
    }
    case ENOTDIR: return ERROR_PATH_NOT_FOUND;
    case EACCES:
    case EPERM:
    case EROFS: return ERROR_ACCESS_DENIED;
    case EEXIST: return ERROR_ALREADY_EXISTS;
    case ENOTEMPTY: return ERROR_DIR_NOT_EMPTY;
    case EXDEV: return ERROR_NOT_SAME_DEVICE;
    case ENAMETOOLONG: return ERROR_FILENAME_EXCED_RANGE;
    default: return ERROR_GEN_FAILURE;
    }
}

static BOOL fail(int code)
{
    errno = code;
    return 0;
}

static BOOL fail_errno(const char *path)
{
    return fail(win32_error(errno, path));
}

static int is_read_only(const struct stat *st)
{
    return (st->st_mode & S_IWUSR) == 0;
}

static DWORD attributes_of(const struct stat *st)
{
    DWORD attributes = 0;
    if (S_ISDIR(st->st_mode))
        attributes |= FILE_ATTRIBUTE_DIRECTORY;
    if (is_read_only(st))
        attributes |= FILE_ATTRIBUTE_READONLY;
    return attributes ? attributes : FILE_ATTRIBUTE_NORMAL;
}

BOOL DeleteFileW(const WCHAR *lpFileName)
{
    char path[PATH_MAX];
    struct stat st;
    if (!to_posix(lpFileName, path, sizeof path))
        return fail(ERROR_FILENAME_EXCED_RANGE);
    if (lstat(path, &st) != 0)
        return fail_errno(path);
    if (S_ISDIR(st.st_mode) || is_read_only(&st))
        return fail(ERROR_ACCESS_DENIED);
    if (unlink(path) != 0)
        return fail_errno(path);
    return 1;
}

BOOL RemoveDirectoryW(const WCHAR *lpPathName)
{
    char path[PATH_MAX];
    if (!to_posix(lpPathName, path, sizeof path))
        return fail(ERROR_FILENAME_EXCED_RANGE);
    if (rmdir(path) != 0)
        return fail_errno(path);
    return 1;
}

BOOL CreateDirectoryW(const WCHAR *lpPathName, void *lpSecurityAttributes)
{
    char path[PATH_MAX];
    (void)lpSecurityAttributes;
    if (!to_posix(lpPathName, path, sizeof path))
        return fail(ERROR_FILENAME_EXCED_RANGE);
    if (mkdir(path, 0777) != 0)
        return fail_errno(path);
    return 1;
}

BOOL MoveFileW(const WCHAR *lpExistingFileName, const WCHAR *lpNewFileName)
{
    char from[PATH_MAX], to[PATH_MAX];
    struct stat st;
    if (!to_posix(lpExistingFileName, from, sizeof from) || !to_posix(lpNewFileName, to, sizeof to))
        return fail(ERROR_FILENAME_EXCED_RANGE);
    if (lstat(from, &st) != 0)
        return fail_errno(from);
    if (lstat(to, &st) == 0)
        return fail(ERROR_ALREADY_EXISTS);
    if (rename(from, to) != 0)
        return fail_errno(to);
    return 1;
}

BOOL CopyFileW(const WCHAR *lpExistingFileName, const WCHAR *lpNewFileName, BOOL bFailIfExists)
{
    char from[PATH_MAX], to[PATH_MAX];
    struct stat source, target;
    if (!to_posix(lpExistingFileName, from, sizeof from) || !to_posix(lpNewFileName, to, sizeof to))
        return fail(ERROR_FILENAME_EXCED_RANGE);
    if (stat(from, &source) != 0)
        return fail_errno(from);
    if (S_ISDIR(source.st_mode))
        return fail(ERROR_ACCESS_DENIED);
    if (stat(to, &target) == 0)
    {
        if (bFailIfExists)
            return fail(ERROR_FILE_EXISTS);
        if (S_ISDIR(target.st_mode) || is_read_only(&target))
            return fail(ERROR_ACCESS_DENIED);
    }
    int in = open(from, O_RDONLY);
    if (in < 0)
        return fail_errno(from);
    int out = open(to, O_WRONLY | O_CREAT | O_TRUNC, 0666);
    if (out < 0)
    {
        int code = win32_error(errno, to);
        close(in);
        return fail(code);
    }
    char buffer[65536];
    ssize_t n;
    int code = 0;
    while ((n = read(in, buffer, sizeof buffer)) > 0)
    {
        for (ssize_t done = 0; done < n;)
        {
            ssize_t w = write(out, buffer + done, (size_t)(n - done));
            if (w < 0)
            {
                code = win32_error(errno, to);
                break;
            }
            done += w;
        }
        if (code)
            break;
    }
    if (n < 0 && !code)
        code = win32_error(errno, from);
    /* the copy keeps the source's attributes, read-only included */
    fchmod(out, source.st_mode & 07777);
    close(in);
    close(out);
    return code ? fail(code) : 1;
}

DWORD GetFileAttributesW(const WCHAR *lpFileName)
{
    char path[PATH_MAX];
    struct stat st;
    if (!to_posix(lpFileName, path, sizeof path))
    {
        errno = ERROR_FILENAME_EXCED_RANGE;
        return INVALID_FILE_ATTRIBUTES;
    }
    if (stat(path, &st) != 0)
    {
        errno = win32_error(errno, path);
        return INVALID_FILE_ATTRIBUTES;
    }
    return attributes_of(&st);
}

BOOL SetFileAttributesW(const WCHAR *lpFileName, DWORD dwFileAttributes)
{
    char path[PATH_MAX];
    struct stat st;
    if (!to_posix(lpFileName, path, sizeof path))
        return fail(ERROR_FILENAME_EXCED_RANGE);
    if (stat(path, &st) != 0)
        return fail_errno(path);
    mode_t mode = st.st_mode & 07777;
    mode = (dwFileAttributes & FILE_ATTRIBUTE_READONLY) ? (mode & ~S_IWUSR) : (mode | S_IWUSR);
    if (chmod(path, mode) != 0)
        return fail_errno(path);
    return 1;
}

/* The absolute path, "." and ".." resolved, in backslash form. Returns the length without the
   terminating zero, or the size needed when the buffer is too small. */
DWORD GetFullPathNameW(const WCHAR *lpFileName, DWORD nBufferLength, WCHAR *lpBuffer, WCHAR **lpFilePart)
{
    char path[PATH_MAX], full[PATH_MAX * 2], result[PATH_MAX * 2];
    if (!to_posix(lpFileName, path, sizeof path) || path[0] == 0)
    {
        errno = ERROR_FILENAME_EXCED_RANGE;
        return 0;
    }
    if (path[0] == '/')
    {
        snprintf(full, sizeof full, "%s", path);
    }
    else
    {
        char cwd[PATH_MAX];
        if (getcwd(cwd, sizeof cwd) == NULL)
        {
            errno = win32_error(errno, path);
            return 0;
        }
        snprintf(full, sizeof full, "%s/%s", cwd, path);
    }
    int trailing = full[strlen(full) - 1] == '/';
    size_t n = 0;
    result[0] = 0;
    for (char *part = strtok(full, "/"); part; part = strtok(NULL, "/"))
    {
        if (strcmp(part, ".") == 0)
            continue;
        if (strcmp(part, "..") == 0)
        {
            char *last = strrchr(result, '\\');
            n = last ? (size_t)(last - result) : 0;
            result[n] = 0;
            continue;
        }
        n += (size_t)snprintf(result + n, sizeof result - n, "\\%s", part);
    }
    if (n == 0 || trailing)
        n += (size_t)snprintf(result + n, sizeof result - n, "\\");

    WCHAR wide[PATH_MAX * 2];
    size_t length = to_utf16(result, wide, sizeof wide / sizeof wide[0]);
    if (length + 1 > nBufferLength)
        return (DWORD)(length + 1);
    memcpy(lpBuffer, wide, (length + 1) * sizeof(WCHAR));
    if (lpFilePart)
    {
        size_t i = length;
        while (i > 0 && lpBuffer[i - 1] != '\\')
            i--;
        *lpFilePart = i < length ? lpBuffer + i : NULL;
    }
    return (DWORD)length;
}

static int by_name(const struct dirent **a, const struct dirent **b)
{
    return strcasecmp((*a)->d_name, (*b)->d_name);
}

/* Fills data with the next entry of the search; errno 18 when none is left. */
static BOOL find_next(FIND_HANDLE *handle, WIN32_FIND_DATAW *data)
{
    if (handle->next >= handle->count)
        return fail(ERROR_NO_MORE_FILES);
    const char *name = handle->names[handle->next++]->d_name;
    char path[PATH_MAX * 2];
    struct stat st;
    snprintf(path, sizeof path, "%s/%s", handle->folder, name);
    memset(data, 0, sizeof *data);
    if (stat(path, &st) == 0)
    {
        data->dwFileAttributes = attributes_of(&st);
        data->nFileSizeHigh = (DWORD)((uint64_t)st.st_size >> 32);
        data->nFileSizeLow = (DWORD)((uint64_t)st.st_size & 0xFFFFFFFFu);
    }
    else
    {
        data->dwFileAttributes = FILE_ATTRIBUTE_NORMAL;
    }
    to_utf16(name, data->cFileName, 260);
    return 1;
}

static void free_search(FIND_HANDLE *handle)
{
    for (int i = 0; i < handle->count; i++)
        free(handle->names[i]);
    free(handle->names);
    free(handle);
}

/* scandir filter: the last part of the searched path, a pattern such as *, is kept here. */
static __thread const char *search_pattern;

static int matches_pattern(const struct dirent *entry)
{
    return fnmatch(search_pattern, entry->d_name, 0) == 0;
}

intptr_t FindFirstFileW(const WCHAR *lpFileName, WIN32_FIND_DATAW *lpFindFileData)
{
    char path[PATH_MAX];
    if (!to_posix(lpFileName, path, sizeof path))
    {
        errno = ERROR_FILENAME_EXCED_RANGE;
        return -1;
    }
    FIND_HANDLE *handle = calloc(1, sizeof *handle);
    if (handle == NULL)
    {
        errno = ERROR_GEN_FAILURE;
        return -1;
    }
    char *slash = strrchr(path, '/');
    search_pattern = slash ? slash + 1 : path;
    if (slash == NULL)
        snprintf(handle->folder, sizeof handle->folder, ".");
    else
        snprintf(handle->folder, sizeof handle->folder, "%.*s", (int)(slash == path ? 1 : slash - path), path);
    handle->count = scandir(handle->folder, &handle->names, matches_pattern, by_name);
    if (handle->count < 0)
    {
        int code = errno == ENOENT || errno == ENOTDIR ? ERROR_PATH_NOT_FOUND : win32_error(errno, handle->folder);
        free(handle);
        errno = code;
        return -1;
    }
    if (!find_next(handle, lpFindFileData))
    {
        free_search(handle);
        errno = ERROR_FILE_NOT_FOUND;
        return -1;
    }
    return (intptr_t)handle;
}

BOOL FindNextFileW(intptr_t hFindFile, WIN32_FIND_DATAW *lpFindFileData)
{
    return find_next((FIND_HANDLE *)hFindFile, lpFindFileData);
}

BOOL FindClose(intptr_t hFindFile)
{
    free_search((FIND_HANDLE *)hFindFile);
    return 1;
}
