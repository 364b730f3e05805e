/*
 * Extends ToS_BASE with a single string-to-string dictionary field, null until assigned.
 */
using System.Collections.Generic;

public class ToS_INIT : ToS_BASE
{
    public Dictionary<string,string> initParams;
}
