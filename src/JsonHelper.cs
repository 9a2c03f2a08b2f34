/*
 * Wraps raw JSON arrays in an object so that JsonUtility, which cannot read a top-level array, can
 * parse them.
 */
using UnityEngine;

public class JsonHelper
{


    public static T[] getJsonArray<T>(string json)
    {
        // The "array" key must match the name of Wrapper<T>.array for the items to load.
        string wrapped = "{ \"array\": " + json + "}";
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(wrapped);
        return wrapper.array;
    }
    public static string toArrayJson(string json)
    {
        return "{ \"items\": " + json + "}";
    }
    [System.Serializable]
    public class Wrapper<T>
    {
        public T[] array;
    }


}
