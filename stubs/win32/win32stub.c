/*
 * STAND-IN, not the real thing: the Windows calls that LockDownSvc makes into kernel32,
 * Wtsapi32, advapi32 and userenv, for Linux under Mono. LockDownSvc.exe.config's dllmaps send
 * those DLLs here (Windows ignores dllmap). What Windows itself does is played as follows:
 *  - sessions: every process is in session 0 (as Mono reports); the session's user is the owner
 *    of a running process named "explorer" (stubs/explorer.c), and logging off ends that process;
 *  - starting a process as a user: the command line (an .exe) is started for real through mono;
 *    tokens and environment blocks are plain handles;
 *  - the service control manager: one record per installed service in SCM_DIR, and a service is
 *    started under mono-service with its lock file there; stopping sends SIGTERM to its pid.
 * Errors are reported through errno, which Mono hands to Marshal.GetLastWin32Error.
 */
#include <dirent.h>
#include <errno.h>
#include <pthread.h>
#include <pwd.h>
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/wait.h>
#include <unistd.h>

#define SCM_DIR "/var/lib/win32stub/services"

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_ACCESS_DENIED 5
#define ERROR_SERVICE_DOES_NOT_EXIST 1060
#define ERROR_SERVICE_NOT_ACTIVE 1062
#define ERROR_SERVICE_EXISTS 1073

#define SERVICE_STOPPED 1

typedef int BOOL;

/* ---------------------------------------------------------------- processes and sessions */

/* The pid of the first process named "explorer" after 'after', or 0. */
static pid_t next_explorer(pid_t after)
{
    DIR *proc = opendir("/proc");
    struct dirent *entry;
    pid_t found = 0;
    if (!proc)
        return 0;
    while (!found && (entry = readdir(proc)) != NULL) {
        pid_t pid = (pid_t)atoi(entry->d_name);
        char path[64], comm[64] = "";
        FILE *f;
        if (pid <= after)
            continue;
        snprintf(path, sizeof path, "/proc/%d/comm", (int)pid);
        if ((f = fopen(path, "r")) != NULL) {
            if (fgets(comm, sizeof comm, f) && strcmp(comm, "explorer\n") == 0)
                found = pid;
            fclose(f);
        }
    }
    closedir(proc);
    return found;
}

/* Reaps one child, so that an ended one does not linger as a zombie. */
static void *reap(void *arg)
{
    waitpid((pid_t)(intptr_t)arg, NULL, 0);
    return NULL;
}

static void reap_later(pid_t pid)
{
    pthread_t thread;
    if (pthread_create(&thread, NULL, reap, (void *)(intptr_t)pid) == 0)
        pthread_detach(thread);
}

BOOL AttachConsole(int process_id)
{
    (void)process_id;
    return 1;
}

int WTSGetActiveConsoleSessionId(void)
{
    return 0;
}

/* Only WTSUserName (5): the owner of the session's explorer, as UTF-16; empty when there is none. */
BOOL WTSQuerySessionInformationW(void *server, int session, int info_class, uint16_t **buffer, intptr_t *bytes)
{
    const char *name = "";
    pid_t pid = next_explorer(0);
    size_t i, len;
    (void)server;
    (void)session;
    (void)info_class;
    if (pid) {
        char path[64];
        struct stat st;
        struct passwd *pw;
        snprintf(path, sizeof path, "/proc/%d", (int)pid);
        if (stat(path, &st) == 0 && (pw = getpwuid(st.st_uid)) != NULL)
            name = pw->pw_name;
    }
    len = strlen(name);
    *buffer = calloc(len + 1, sizeof(uint16_t));
    for (i = 0; i < len; i++)
        (*buffer)[i] = (unsigned char)name[i];
    *bytes = (intptr_t)((len + 1) * sizeof(uint16_t));
    return 1;
}

void WTSFreeMemory(void *memory)
{
    free(memory);
}

/* Ends the session's desktop shell. */
BOOL WTSLogoffSession(void *server, int session, BOOL wait)
{
    pid_t pid = 0;
    (void)server;
    (void)session;
    (void)wait;
    while ((pid = next_explorer(pid)) != 0)
        kill(pid, SIGTERM);
    return 1;
}

static intptr_t s_lastHandle = 0x100;

BOOL OpenProcessToken(void *process, unsigned access, intptr_t *token)
{
    (void)process;
    (void)access;
    *token = __sync_add_and_fetch(&s_lastHandle, 1);
    return 1;
}

BOOL DuplicateTokenEx(intptr_t token, unsigned access, void *attributes, int level, int type, intptr_t *new_token)
{
    (void)token;
    (void)access;
    (void)attributes;
    (void)level;
    (void)type;
    *new_token = __sync_add_and_fetch(&s_lastHandle, 1);
    return 1;
}

BOOL CloseHandle(intptr_t handle)
{
    (void)handle;
    return 1;
}

BOOL CreateEnvironmentBlock(void **environment, intptr_t token, BOOL inherit)
{
    (void)token;
    (void)inherit;
    *environment = calloc(2, sizeof(uint16_t)); /* an empty block */
    return *environment != NULL;
}

BOOL DestroyEnvironmentBlock(void *environment)
{
    free(environment);
    return 1;
}

typedef struct {
    void *hProcess;
    void *hThread;
    uint32_t dwProcessId;
    uint32_t dwThreadId;
} PROCESS_INFORMATION;

/* The last .exe on this process's own command line other than mono-service.exe: the service. */
static int own_assembly(char *out, size_t size)
{
    char args[8192];
    size_t len, i;
    FILE *f = fopen("/proc/self/cmdline", "r");
    if (!f)
        return 0;
    len = fread(args, 1, sizeof args - 1, f);
    fclose(f);
    args[len] = '\0';
    out[0] = '\0';
    for (i = 0; i < len; i += strlen(args + i) + 1) {
        const char *arg = args + i;
        size_t n = strlen(arg);
        if (n > 4 && strcmp(arg + n - 4, ".exe") == 0 && !strstr(arg, "mono-service.exe"))
            snprintf(out, size, "%s", arg);
    }
    return out[0] != '\0';
}

/* Starts "<path>.exe args" through mono; the new process id comes back in info. */
BOOL CreateProcessAsUser(intptr_t token, const char *application, const char *command_line,
                         void *process_attributes, void *thread_attributes, BOOL inherit,
                         unsigned flags, void *environment, const char *directory,
                         void *startup_info, PROCESS_INFORMATION *info)
{
    char exe[4096], rest[4096];
    char *argv[64];
    int argc = 0;
    const char *end = command_line ? strstr(command_line, ".exe") : NULL;
    pid_t pid;
    (void)token; (void)application; (void)process_attributes; (void)thread_attributes;
    (void)inherit; (void)flags; (void)environment; (void)directory; (void)startup_info;
    if (!end) {
        errno = ERROR_FILE_NOT_FOUND;
        return 0;
    }
    snprintf(exe, sizeof exe, "%.*s", (int)(end + 4 - command_line), command_line);
    snprintf(rest, sizeof rest, "%s", end + 4);
    /* Under mono-service the program's own path reads as mono-service.exe. */
    if (strstr(exe, "mono-service.exe") && !own_assembly(exe, sizeof exe)) {
        errno = ERROR_FILE_NOT_FOUND;
        return 0;
    }
    argv[argc++] = "mono";
    argv[argc++] = exe;
    for (char *arg = strtok(rest, " "); arg && argc < 63; arg = strtok(NULL, " "))
        argv[argc++] = arg;
    argv[argc] = NULL;

    pid = fork();
    if (pid < 0) {
        errno = ERROR_ACCESS_DENIED;
        return 0;
    }
    if (pid == 0) {
        setsid();
        execvp("mono", argv);
        _exit(127);
    }
    reap_later(pid);
    memset(info, 0, sizeof *info);
    info->dwProcessId = (uint32_t)pid;
    return 1;
}

/* ---------------------------------------------------------------- service control manager */

typedef struct {
    char name[256];
} SC_HANDLE;

typedef struct {
    char display[256];
    char description[1024];
    char path[4096];
    unsigned start_type;
} RECORD;

static void scm_file(char *out, size_t size, const char *name, const char *ext)
{
    snprintf(out, size, "%s/%s.%s", SCM_DIR, name, ext);
}

static int read_record(const char *name, RECORD *record)
{
    char file[512], line[4096];
    FILE *f;
    scm_file(file, sizeof file, name, "service");
    if ((f = fopen(file, "r")) == NULL)
        return 0;
    memset(record, 0, sizeof *record);
    while (fgets(line, sizeof line, f)) {
        char *value = strchr(line, '=');
        if (!value)
            continue;
        *value++ = '\0';
        value[strcspn(value, "\n")] = '\0';
        if (strcmp(line, "DisplayName") == 0)
            snprintf(record->display, sizeof record->display, "%s", value);
        else if (strcmp(line, "Description") == 0)
            snprintf(record->description, sizeof record->description, "%s", value);
        else if (strcmp(line, "BinaryPath") == 0)
            snprintf(record->path, sizeof record->path, "%s", value);
        else if (strcmp(line, "StartType") == 0)
            record->start_type = (unsigned)atoi(value);
    }
    fclose(f);
    return 1;
}

static int write_record(const char *name, const RECORD *record)
{
    char file[512];
    FILE *f;
    scm_file(file, sizeof file, name, "service");
    if ((f = fopen(file, "w")) == NULL)
        return 0;
    fprintf(f, "DisplayName=%s\nDescription=%s\nBinaryPath=%s\nStartType=%u\n",
            record->display, record->description, record->path, record->start_type);
    return fclose(f) == 0;
}

static SC_HANDLE *new_handle(const char *name)
{
    SC_HANDLE *handle = calloc(1, sizeof *handle);
    if (handle)
        snprintf(handle->name, sizeof handle->name, "%s", name);
    return handle;
}

/* The pid in the service's lock file while that process lives, else 0. */
static pid_t running_pid(const char *name)
{
    char file[512], stat_path[64], state = 0;
    int pid = 0;
    FILE *f;
    scm_file(file, sizeof file, name, "lock");
    if ((f = fopen(file, "r")) == NULL)
        return 0;
    if (fscanf(f, "%d", &pid) != 1)
        pid = 0;
    fclose(f);
    snprintf(stat_path, sizeof stat_path, "/proc/%d/stat", pid);
    if (pid <= 0 || (f = fopen(stat_path, "r")) == NULL)
        return 0;
    if (fscanf(f, "%*d (%*[^)]) %c", &state) != 1)
        state = 0;
    fclose(f);
    return (state && state != 'Z') ? (pid_t)pid : 0;
}

SC_HANDLE *OpenSCManager(const char *machine, const char *database, unsigned access)
{
    (void)machine;
    (void)database;
    (void)access;
    mkdir("/var/lib/win32stub", 0755);
    if (mkdir(SCM_DIR, 0755) != 0 && errno != EEXIST) {
        errno = ERROR_ACCESS_DENIED;
        return NULL;
    }
    return new_handle("");
}

SC_HANDLE *CreateService(SC_HANDLE *scm, const char *name, const char *display, unsigned access,
                         unsigned type, unsigned start_type, unsigned error_control, const char *path,
                         const char *group, void *tag, const char *dependencies, const char *account,
                         const char *password)
{
    RECORD record;
    (void)scm; (void)access; (void)type; (void)error_control; (void)group; (void)tag;
    (void)dependencies; (void)account; (void)password;
    if (read_record(name, &record)) {
        errno = ERROR_SERVICE_EXISTS;
        return NULL;
    }
    memset(&record, 0, sizeof record);
    snprintf(record.display, sizeof record.display, "%s", display ? display : name);
    snprintf(record.path, sizeof record.path, "%s", path);
    record.start_type = start_type;
    if (!write_record(name, &record)) {
        errno = ERROR_ACCESS_DENIED;
        return NULL;
    }
    return new_handle(name);
}

/* Only SERVICE_CONFIG_DESCRIPTION (1), whose info is a pointer to the text. */
BOOL ChangeServiceConfig2(SC_HANDLE *service, unsigned level, const char **info)
{
    RECORD record;
    if (!read_record(service->name, &record)) {
        errno = ERROR_SERVICE_DOES_NOT_EXIST;
        return 0;
    }
    (void)level;
    snprintf(record.description, sizeof record.description, "%s", *info ? *info : "");
    if (!write_record(service->name, &record)) {
        errno = ERROR_ACCESS_DENIED;
        return 0;
    }
    return 1;
}

SC_HANDLE *OpenService(SC_HANDLE *scm, const char *name, unsigned access)
{
    RECORD record;
    (void)scm;
    (void)access;
    if (!read_record(name, &record)) {
        errno = ERROR_SERVICE_DOES_NOT_EXIST;
        return NULL;
    }
    return new_handle(name);
}

/* Runs the program under mono-service, as Windows would start it, and waits for its lock file. */
BOOL StartService(SC_HANDLE *service, int argc, const char **argv)
{
    RECORD record;
    char lock[512], lock_arg[600], dir_arg[4200];
    pid_t pid;
    int tries;
    (void)argc;
    (void)argv;
    if (!read_record(service->name, &record)) {
        errno = ERROR_SERVICE_DOES_NOT_EXIST;
        return 0;
    }
    scm_file(lock, sizeof lock, service->name, "lock");
    unlink(lock);
    snprintf(lock_arg, sizeof lock_arg, "-l:%s", lock);
    snprintf(dir_arg, sizeof dir_arg, "-d:%s", record.path);
    *strrchr(dir_arg, '/') = '\0';
    pid = fork();
    if (pid < 0) {
        errno = ERROR_ACCESS_DENIED;
        return 0;
    }
    if (pid == 0) {
        setsid();
        execlp("mono-service", "mono-service", lock_arg, dir_arg, record.path, (char *)NULL);
        _exit(127);
    }
    reap_later(pid);
    for (tries = 0; tries < 100 && !running_pid(service->name); tries++)
        usleep(100000);
    return 1;
}

/* Only SERVICE_CONTROL_STOP: SIGTERM to the service, which then runs its OnStop. */
BOOL ControlService(SC_HANDLE *service, unsigned control, uint32_t *status)
{
    pid_t pid = running_pid(service->name);
    int tries;
    char lock[512];
    (void)control;
    if (!pid) {
        errno = ERROR_SERVICE_NOT_ACTIVE;
        return 0;
    }
    kill(pid, SIGTERM);
    for (tries = 0; tries < 200 && running_pid(service->name) == pid; tries++)
        usleep(100000);
    scm_file(lock, sizeof lock, service->name, "lock");
    unlink(lock);
    status[1] = SERVICE_STOPPED; /* dwCurrentState */
    return 1;
}

BOOL DeleteService(SC_HANDLE *service)
{
    char file[512];
    scm_file(file, sizeof file, service->name, "service");
    if (unlink(file) != 0) {
        errno = ERROR_SERVICE_DOES_NOT_EXIST;
        return 0;
    }
    return 1;
}

BOOL CloseServiceHandle(SC_HANDLE *handle)
{
    free(handle);
    return 1;
}
