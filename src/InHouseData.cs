/*
 * A serializable record of a name and a click URL, so Unity can serialize it.
 */
using System;

[Serializable]
public class InHouseData
{
    public string name;
    public string clickUrl;
}
