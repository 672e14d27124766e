/*
 * Builds absolute path strings and never touches the file system.
 */
using UnityEngine;
using System.Text;
public class FileUtils : Singleton<FileUtils> {

    public string GetWritePath(string fileName)
    {
        StringBuilder strBuilder = new StringBuilder();
        // Only the Windows editor writes under StreamingAssets; every other platform, including
        // the editor on other systems, uses persistentDataPath, so "save.json" becomes
        // persistentDataPath + "/save.json".
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            strBuilder.Append(Application.streamingAssetsPath).Append("/").Append(fileName);
        }
        else
        {
            strBuilder.Append(Application.persistentDataPath).Append("/").Append(fileName);
        }

        return strBuilder.ToString();
    }

    public string GetResPath(string path)
    {
        StringBuilder strBuilder = new StringBuilder();
        // Resource paths ignore the platform and always sit in a Resources folder under
        // persistentDataPath.
        strBuilder.Append(Application.persistentDataPath).Append("/Resources/").Append(path);

        return strBuilder.ToString();
    }
}
