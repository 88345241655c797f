/* Stand-in for the two KERNEL32 calls of sliver.Diagnostics.Tracer (QueryPerformanceCounter and
 * QueryPerformanceFrequency), which Mono can't find off Windows. Built into libKERNEL32.so on a
 * monotonic clock counted in nanoseconds. */
#include <time.h>

int QueryPerformanceCounter(long long *count)
{
    struct timespec now;
    if (clock_gettime(CLOCK_MONOTONIC, &now) != 0)
        return 0;
    *count = (long long)now.tv_sec * 1000000000LL + now.tv_nsec;
    return 1;
}

int QueryPerformanceFrequency(long long *frequency)
{
    *frequency = 1000000000LL;
    return 1;
}
