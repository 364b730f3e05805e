/*
 * Extends ToC_BASE with one dictionary mapping string keys to P_Message values.
 */
using System.Collections.Generic;

public class ToC_MESSAGE_LIST : ToC_BASE
{
    public Dictionary<string,P_Message> messages;
}
