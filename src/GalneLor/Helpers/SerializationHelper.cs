/*
 * Stores one object per type T in a file under Application.persistentDataPath named after T,
 * written with BinaryFormatter for .dat and DataContractSerializer for .xml. Each save overwrites
 * its file. Each load logs and returns null on any exception, and also returns null when the
 * stored object is not a T.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace GalneLor.Helpers
{
/// <summary>
/// Keeps one object per type under Application.persistentDataPath, in binary form or as XML. A missing
/// or unreadable file loads as null.
/// </summary>
public static class SerializationHelper<T> where T : class
{
    private static string FilePath(string extension)
    {
        // Only the short type name is used, so two types of the same name in different namespaces
        // share one file.
        return Path.Combine(Application.persistentDataPath, typeof(T).Name + extension);
    }

    public static void Save(T data)
    {
        using (FileStream stream = File.Create(FilePath(".dat")))
        {
            new BinaryFormatter().Serialize(stream, data);
        }
    }

    public static T Load()
    {
        try
        {
            using (FileStream stream = File.OpenRead(FilePath(".dat")))
            {
                return new BinaryFormatter().Deserialize(stream) as T;
            }
        }
        catch (Exception e)
        {
            Debug.Log("No " + typeof(T).Name + " loaded: " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// DataContractSerializer builds the object without calling its constructor.
    /// </summary>
    public static void SaveXML(T data)
    {
        using (FileStream stream = File.Create(FilePath(".xml")))
        {
            new DataContractSerializer(typeof(T)).WriteObject(stream, data);
        }
    }

    public static T LoadXML()
    {
        try
        {
            // The .dat and .xml files are separate, so each Load reads only what its own Save
            // wrote.
            using (FileStream stream = File.OpenRead(FilePath(".xml")))
            {
                return new DataContractSerializer(typeof(T)).ReadObject(stream) as T;
            }
        }
        catch (Exception e)
        {
            Debug.Log("No " + typeof(T).Name + " loaded: " + e.Message);
            return null;
        }
    }
}
}
