/*
 * Plain container of four strings, a string array and a string dictionary; it derives from no base
 * type.
 */
using System.Collections.Generic;

public class ToS_AUTH
{
    public string authMethod;
    public string userId;
    public string authToken;
    public string versionInfo;
    public string[] friends;
    public Dictionary<string,string> authParams;
}
