/*
 * Stand-in for kernel32's high-resolution counter (QueryPerformanceCounter/Frequency), which the
 * file transfer's rate timer (020 PerformanceTimer) reads: the monotonic clock in nanoseconds.
 */
#include <stdint.h>
#include <time.h>

int QueryPerformanceFrequency(int64_t *frequency)
{
    if (frequency == NULL)
        return 0;
    *frequency = 1000000000;
    return 1;
}

int QueryPerformanceCounter(int64_t *counter)
{
    struct timespec now;
    if (counter == NULL || clock_gettime(CLOCK_MONOTONIC, &now) != 0)
        return 0;
    *counter = (int64_t)now.tv_sec * 1000000000 + now.tv_nsec;
    return 1;
}
