using System.IO;
using Newtonsoft.Json;

public class FileMgr : UnitySingleton<FileMgr>
{
    /// <summary>
    /// Writes data as JSON to the file of that name under FileUtils' write path, replacing it.
    /// </summary>
    public void WriteFile<T>(T data, string fileName)
    {
        File.WriteAllText(Singleton<FileUtils>.Ins.GetWritePath(fileName), JsonConvert.SerializeObject(data));
    }
}
