using System.Collections.Generic;

/// <summary>
/// One entry of resources.txt: the asset's name, its path, the names it depends on, its version.
/// </summary>
public class ResConfig
{
    public string name = string.Empty;
    public string path = string.Empty;
    public List<string> dependence = new List<string>();
    public float version;
}
