/* Stand-in for the phone app's native library "kira": each call prints one line,
   "native NAME ARG...", and flushes, so the host's output shows what the app was asked to do. */
#include <stdio.h>

void toNativeView(const char *route, const char *label)
{
    printf("native toNativeView %s %s\n", route, label);
    fflush(stdout);
}

void changeButtonState(void)
{
    printf("native changeButtonState\n");
    fflush(stdout);
}

void toPersonalFromUnity(const char *id)
{
    printf("native toPersonalFromUnity %s\n", id);
    fflush(stdout);
}

void toBagFromUnity(const char *id)
{
    printf("native toBagFromUnity %s\n", id);
    fflush(stdout);
}

void StartLoad(void)
{
    printf("native StartLoad\n");
    fflush(stdout);
}
