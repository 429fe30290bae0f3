/*
 * Declares a class-only, non-inherited, single-use attribute that holds a type name, and an
 * Odin-serialized asset base with an Id and a display Name, each with a default.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
internal sealed class ConfigTypeAttribute : Attribute
{
    public ConfigTypeAttribute(string typeName) { TypeName = typeName; }
    public string TypeName { get; private set; }
}
public class CustomSerializedScriptableObject : 
    SerializedScriptableObject
{
    public string Id = "Unknow";
    public string Name = "未设置";
}
