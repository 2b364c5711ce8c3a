/*
 * Stores per-scene widget state for a profile and turns it into JSON text or nested dictionaries.
 * SaveData maps scene ids to WidgetStateData trees. saveScene captures a scene's state and merges
 * it into that map, and loadScene pushes a stored tree back into the scene. ApplyStateData
 * rebuilds trees from dictionaries of the shape getData produces. Each WidgetStateData node holds
 * a flat key/value map in rawData plus named child nodes, and merging, serializing and reading all
 * recurse through the children.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SaveData
{
    public myProfile profile;
    /// <summary>
    /// Keyed by scene id; the object first stored for a scene stays in place, and later saves merge
    /// into it.
    /// </summary>
    public Dictionary<string, WidgetStateData> sceneStates = new Dictionary<string, WidgetStateData>();
    public Dictionary<string, object> _userObjectData = new Dictionary<string, object>();

    public SaveData() { }

    public SaveData(myProfile theCallingProfile)
    {
        profile = theCallingProfile;
    }

    /// <summary>
    /// The first save for a scene id stores the captured object as is; later saves merge into the
    /// stored tree through UpdateData, so keys missing from the new capture keep their old values.
    /// When the capture holds any data, SetDefaultProperties is then called on
    /// Game.current.currentScene rather than on the scene passed in.
    /// </summary>
    public void saveScene(ref Scene scene)
    {
        WidgetStateData stateData = scene.getState();

        if (sceneStates.ContainsKey(scene.id))
        {
            sceneStates[scene.id].UpdateData(stateData);
        }
        else
        {
            sceneStates.Add(scene.id, stateData);
        }

        string stateUrlString = GetStateURL(scene.id, stateData);

        if (!string.IsNullOrEmpty(stateUrlString))
        {
            Game.current.currentScene.SetDefaultProperties();
        }
    }

    /// <summary>
    /// Leaves the scene untouched when no state was ever saved for its id.
    /// </summary>
    public void loadScene(ref Scene scene)
    {
        if (sceneStates.ContainsKey(scene.id))
        {
            scene.applyState(sceneStates[scene.id]);
        }
    }

    /// <summary>
    /// Gives a JSON object whose only key is sceneID, or an empty string when no node in the tree
    /// has raw values, because getData then returns null.
    /// </summary>
    public string GetStateURL(string sceneID, WidgetStateData data)
    {
        string outString = string.Empty;

        Dictionary<string, object> outJson = new Dictionary<string, object>();

        if (data.getData() != null)
        {
            outJson.Add(sceneID, data.getData());
        }

        if (outJson.Count > 0)
        {
            outString = MiniJSON.Json.Serialize(outJson);
        }

        return outString;
    }

 
    /// <summary>
    /// Unlike the overload, scenes whose getData is null are still added and serialize as null; the
    /// result is empty only when no scene is stored.
    /// </summary>
    public string GetStateURL()
    {
        string outString = string.Empty;

        Dictionary<string, object> outJson = new Dictionary<string, object>();
        
        foreach (KeyValuePair<string, WidgetStateData> kvp in sceneStates)
        {
            outJson.Add(kvp.Key, kvp.Value.getData());
        }

        if (outJson.Count > 0)
        {
            outString = MiniJSON.Json.Serialize(outJson);
        }

        return outString;
    }

    /// <summary>
    /// Values are the nested dictionaries from getData, null for empty scenes, and hold the live
    /// rawData maps rather than copies.
    /// </summary>
    public Dictionary<string, object> getStateChanges()
    {
        Dictionary<string, object> outJson = new Dictionary<string, object>();
        foreach (KeyValuePair<string, WidgetStateData> kvp in sceneStates)
        {
            outJson.Add(kvp.Key, kvp.Value.getData());
        }
        return outJson;
    }

    public Dictionary<string, object> GetStateData()
    {
        Dictionary<string, object> outJson = new Dictionary<string, object>();
        foreach (KeyValuePair<string, WidgetStateData> kvp in sceneStates)
        {
            outJson.Add(kvp.Key, kvp.Value.getData());
        }
        return outJson;
    }

    /// <summary>
    /// Expects each value to be a dictionary with optional rawData and childData entries. Null
    /// values are skipped, and a key already in sceneStates makes Add throw, so this suits a
    /// SaveData with no scenes yet.
    /// </summary>
    internal void ApplyStateData(Dictionary<string, object> data)
    {
        if (data != null)
        {
            foreach (KeyValuePair<string, object> kvp in data)
            {
                if (kvp.Value != null)
                {
                    sceneStates.Add(kvp.Key, new WidgetStateData(kvp.Value as Dictionary<string, object>));
                }
            }
        }
    }

    /// <summary>
    /// Builds {"widget": {"id1":..., "id2":...} } by hand, with a comma before every entry after
    /// the first; with no scenes it returns a single space, not an empty string.
    /// </summary>
    public string writeDataText()
    {
        if (sceneStates.Count == 0)
        {
            return " ";
        }

        string dataString = "{\"widget\": {";

        foreach (KeyValuePair<string, WidgetStateData> kvp in sceneStates)
        {
            if (dataString != "{\"widget\": {")
            {
                dataString += ", ";
            }

            dataString += "\"" + kvp.Key + "\":" + kvp.Value.writeDataText();
        }

        return dataString + "} }";
    }

}


[System.Serializable]
public class WidgetData
{
    public Dictionary<string, object> dataList = new Dictionary<string, object>();

    public WidgetData()
    {
    }

    public void Enqueue(int item)
    {
    }

    public int Dequeue()
    {
        return 0;
    }
}

[System.Serializable]
public class WidgetStateData
{
    public Dictionary<string, WidgetStateData> childData = new Dictionary<string, WidgetStateData>();
    public WidgetData rawData = new WidgetData();

    public WidgetStateData()
    {
    }

    /// <summary>
    /// Reads the dictionary form made by getData: rawData is taken over by reference and each
    /// childData entry is rebuilt recursively.
    /// </summary>
    public WidgetStateData(Dictionary<string, object> dict)
    {

        if (dict.ContainsKey("rawData"))
        {
            rawData.dataList = dict["rawData"] as Dictionary<string, object>;
        }
        if (dict.ContainsKey("childData"))
        {
            Dictionary<string, object> cdata = dict["childData"] as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> kvp in cdata)
            {
                childData.Add(kvp.Key, new WidgetStateData(kvp.Value as Dictionary<string, object>));
            }
        }

    }


    /// <summary>
    /// Each level is serialized on its own, so rawData and childData end up as JSON strings nested
    /// inside the parent's JSON; an empty node gives an empty JSON object.
    /// </summary>
    public string writeDataText()
    {
        Dictionary<string, object> jsonData = new Dictionary<string, object>();

        if (rawData.dataList.Count > 0)
        {
            jsonData.Add("rawData", MiniJSON.Json.Serialize(rawData.dataList));
        }

        if (childData.Count > 0)
        {
            Dictionary<string, object> jsonChildData = new Dictionary<string, object>();

            foreach (KeyValuePair<string, WidgetStateData> kvp in childData)
            {
                jsonChildData.Add(kvp.Key, kvp.Value.writeDataText());
            }

            if (jsonChildData.Count > 0)
            {
                jsonData.Add("childData", MiniJSON.Json.Serialize(jsonChildData));
            }
        }

        return MiniJSON.Json.Serialize(jsonData);
    }

    /// <summary>
    /// Returns null instead of an empty dictionary when neither this node nor any descendant has
    /// raw values, which lets parents drop empty children and GetStateURL skip empty scenes.
    /// </summary>
    public Dictionary<string, object> getData()
    {
        Dictionary<string, object> jsonData = new Dictionary<string, object>();

        if (rawData.dataList.Count > 0)
        {
            jsonData.Add("rawData", rawData.dataList);
        }

        if (childData.Count > 0)
        {
            Dictionary<string, object> jsonChildData = new Dictionary<string, object>();

            foreach (KeyValuePair<string, WidgetStateData> kvp in childData)
            {
                Dictionary<string, object> childDataItem = kvp.Value.getData();

                if (childDataItem != null)
                {
                    jsonChildData.Add(kvp.Key, childDataItem);
                }
            }

            if (jsonChildData.Count > 0)
            {
                jsonData.Add("childData", jsonChildData);
            }
        }

        if(jsonData.Count > 0)
        {
            return jsonData;
        }
        else
        {
            return null;
        }
    }

    public void debugPrint()
    {
        string datastring = string.Empty;
        foreach(KeyValuePair<string, object> kvp in rawData.dataList)
        {
            datastring += kvp.Key + "," + kvp.Value.ToString() + " ";
        }
        MonoBehaviour.print(datastring);
    }

    /// <summary>
    /// Raw values overwrite or add by key, existing children merge recursively, and children new to
    /// this tree are attached as the incoming objects themselves; nothing is ever removed.
    /// </summary>
    public void UpdateData(WidgetStateData newData)
    {
        foreach(KeyValuePair<string, object> kvp in newData.rawData.dataList)
        {
            if (rawData.dataList.ContainsKey(kvp.Key))
            {
                rawData.dataList[kvp.Key] = kvp.Value;
            }
            else
            {
                rawData.dataList.Add(kvp.Key, kvp.Value);
            }
        }
        foreach (KeyValuePair<string, WidgetStateData> kvp in newData.childData)
        {
            if (childData.ContainsKey(kvp.Key))
            {
                childData[kvp.Key].UpdateData(kvp.Value);
            }
            else
            {
                childData.Add(kvp.Key, kvp.Value);
            }
        }
    }

}
