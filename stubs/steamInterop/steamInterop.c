/*
 * Stands in for steamInterop.dll, the game's native bridge to Steam, its sign-in and achievements
 * host (the DllImports at src/PlatformerGame.cs:21-32). It reports a signed-in client and prints
 * each unlocked achievement's name on standard output; it does nothing else.
 */
#include <stdio.h>

static int client;

/* Signs in; the game exits when this returns no handle. */
void *initializeSteam(void)
{
    return &client;
}

void unlockAchievement(char *name, void *instance)
{
    printf("achievement: %s\n", name);
    fflush(stdout);
}

void shutDownProgram(void *instance)
{
}

void SteamCallBacks(void)
{
}
