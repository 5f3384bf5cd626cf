/*
 * Supplies the device's local clock time for ITimeService.
 */
using System;

public class TimeController : ITimeService
{
    public DateTime GetTime()
    {
        return DateTime.Now;
    }
}
