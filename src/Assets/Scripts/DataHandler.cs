/*
 * Saves and loads two string-keyed dictionaries as BinaryFormatter files under
 * Application.persistentDataPath. USERDATA.bin holds the saved logins, and USERCHANNELDATA.bin
 * holds channel data per username. A save replaces the whole file, so callers read the dictionary,
 * change it and save all of it back, as GameController.Delete does. When a file is missing, the
 * loaders return an empty dictionary, or null for the single-user lookup.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class DataHandler : MonoBehaviour
{
    public static void SaveUsersdata(Dictionary<string, USERDATA> report)
    {
        string filePath = Application.persistentDataPath + "/" + "USERDATA" + ".bin";
        // FileMode.Create truncates an existing file, so report must hold every entry that should
        // survive, not just the changed ones.
        using (Stream stream1 = File.Open(filePath, FileMode.Create))
        {
            BinaryFormatter bformatter = new BinaryFormatter();
            bformatter.Serialize(stream1, report);
        }
    }

    public static Dictionary<string, USERDATA> GetUsersdata()
    {
        Dictionary<string, USERDATA> userdata = new Dictionary<string, USERDATA>();
        // The existence check builds the path by string concatenation, and the open uses
        // Path.Combine on a directory with a trailing slash; both name the same file.
        if (File.Exists(Application.persistentDataPath + "/" + "USERDATA" + ".bin"))
        {
            string directory = Application.persistentDataPath + "/";
            string destination = Path.Combine(directory, "USERDATA" + ".bin");
            using (Stream stream = File.Open(destination, FileMode.Open))
            {
                BinaryFormatter bformatter = new BinaryFormatter();
                // If the file holds some other type, the cast throws InvalidCastException;
                // deserialization errors also reach the caller unhandled.
                userdata = (Dictionary<string, USERDATA>)bformatter.Deserialize(stream);
            }
        }
        return userdata;
    }

    public static void SaveUsers_ChannelInfo(Dictionary<string, ServerAPIDATA> report)
    {
        string directory = Application.persistentDataPath;
        string filePath = Path.Combine(directory, "USERCHANNELDATA" + ".bin");
        using (Stream stream1 = File.Open(filePath, FileMode.Create))
        {
            BinaryFormatter bformatter = new BinaryFormatter();
            bformatter.Serialize(stream1, report);
        }
    }
    public static ServerAPIDATA GetChannelInfo(string username)
    {
        Dictionary<string, ServerAPIDATA> userdata = new Dictionary<string, ServerAPIDATA>();
        if (File.Exists(Application.persistentDataPath + "/" + "USERCHANNELDATA" + ".bin"))
        {
            string directory = Application.persistentDataPath + "/";
            string destination = Path.Combine(directory, "USERCHANNELDATA" + ".bin");
            using (Stream stream = File.Open(destination, FileMode.Open))
            {
                BinaryFormatter bformatter = new BinaryFormatter();
                userdata = (Dictionary<string, ServerAPIDATA>)bformatter.Deserialize(stream);
            }
        }
        ServerAPIDATA userInternalData = null;
        // TryGetValue leaves the result null when the file is missing or has no entry for
        // username. GameController.GetChannels treats null as "fetch from the server". A null
        // username throws ArgumentNullException.
        userdata.TryGetValue(username, out userInternalData);
        return userInternalData;
    }

    /// <summary>
    /// This overload returns the whole per-user map, or an empty one if the file is absent.
    /// </summary>
    public static Dictionary<string, ServerAPIDATA> GetChannelInfo()
    {
        Dictionary<string, ServerAPIDATA> userdata = new Dictionary<string, ServerAPIDATA>();
        if (File.Exists(Application.persistentDataPath + "/" + "USERCHANNELDATA" + ".bin"))
        {
            string directory = Application.persistentDataPath + "/";
            string destination = Path.Combine(directory, "USERCHANNELDATA" + ".bin");
            using (Stream stream = File.Open(destination, FileMode.Open))
            {
                BinaryFormatter bformatter = new BinaryFormatter();
                userdata = (Dictionary<string, ServerAPIDATA>)bformatter.Deserialize(stream);
            }
        }
        return userdata;
    }
}
