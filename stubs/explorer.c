/*
 * STAND-IN, not the real thing: on Windows, explorer.exe is a signed-in user's desktop shell. Here
 * a running process named "explorer" stands for a user's session: the SENS stand-in reports its
 * start as a logon and its end as a logoff, the native stand-in takes its owner as the session's
 * user, and logging that user off ends it. It does nothing but wait until it is ended.
 */
#include <unistd.h>

int main(void)
{
    for (;;)
        pause();
    return 0;
}
