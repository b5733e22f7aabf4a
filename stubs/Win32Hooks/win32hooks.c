/* Stand-in for the Windows hook entry points of user32 and kernel32 that the translation library
   calls (mono on Linux has neither): a hook is accepted and released, but the system never calls
   it, since there is no Windows shell here to report window creation. */
#define _GNU_SOURCE
#include <unistd.h>
#include <sys/syscall.h>

/* The handle of the one hook that the stand-in hands out. */
static int hook_handle;

void *SetWindowsHookExA(int id_hook, void *callback, void *module, void *thread_id)
{
    return &hook_handle;
}

int UnhookWindowsHookEx(void *hook)
{
    return hook == &hook_handle;
}

int CallNextHookEx(void *hook, int code, void *wparam, void *lparam)
{
    return 0;
}

void *GetCurrentThreadId(void)
{
    return (void *)(long)syscall(SYS_gettid);
}
