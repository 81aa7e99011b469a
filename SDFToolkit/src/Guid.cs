/*
 * Gives a GameObject a persistent unique id string, generated only when the id is empty, on Awake
 * or editor validation. The string is kept in step with a parsed System.Guid across Unity
 * serialization. GuidAttribute is an empty marker attribute placed on the id field.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
[DisallowMultipleComponent]
public class GUID : MonoBehaviour, ISerializationCallbackReceiver
{
    [Guid]
    public string id;
    private System.Guid guid = System.Guid.Empty;

    private void Create()
    {
        // Only an empty id gets a new value, so a stored id is not replaced here.
        if (string.IsNullOrEmpty(id))
        {
            guid = System.Guid.NewGuid();
            id = guid.ToString();
        }
    }

    public void SetGuid(string id)
    {
        // A malformed string throws FormatException. id is set too, so the save entry keyed by it
        // follows the object.
        guid = new System.Guid(id);
        this.id = id;
    }

    public void OnBeforeSerialize()
    {
        // When a parsed guid exists it wins over the string on save.
        if (guid != System.Guid.Empty)
        {
            id = guid.ToString();
        }
    }

    public void OnAfterDeserialize()
    {
        if (!string.IsNullOrEmpty(id))
        {
            // Parsing throws on a malformed string.
            guid = new System.Guid(id);
        }
    }

    private void Awake()
    {
        Create();
    }

    private void OnValidate()
    {
        Create();
    }

    public System.Guid GetGuid()
    {
        // Parses id on first use when guid is still Empty, so callers get the parsed value even if
        // deserialization never ran.
        if (guid == System.Guid.Empty && !string.IsNullOrEmpty(id))
        {
            guid = new System.Guid(id);
        }
        return guid;
    }
}

public class GuidAttribute : PropertyAttribute
{
}
